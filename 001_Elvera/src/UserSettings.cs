/*
 * Persists per-user add-in preferences as named values under one HKCU registry key, reached
 * through a lazily created singleton. The first access to Instance opens that key for writing and
 * creates it if it is missing, and every property then reads or writes a value on it. Getters
 * return a fixed default when the value is absent, and a fallback, not always that same default,
 * when the read or the cast throws. Most setters swallow write errors, two retry after reopening
 * the key, and one lets errors through.
 */
using Microsoft.Win32;

namespace Elvera
{
    public class UserSettings
    {
        static private UserSettings _instance;
        static public UserSettings Instance
        {
            // Created on first access, and later accesses reuse the same instance and its open
            // registry key.
            get { return _instance ?? (_instance = new UserSettings()); }
        }

        private RegistryKey _reg;

        /// <summary>
        /// Holds the last value given to NotRestoredAutosaveInterval in memory, so its getter still
        /// has an answer when the registry read fails; it is -1 until set.
        /// </summary>
        private int _notRestoredAutosaveInterval = -1;

        private UserSettings()
        {
            OpenOrCreateReg();
        }

        /// <summary>
        /// OpenSubKey with write access returns null when the key does not exist, and only then is
        /// the key created; in both cases _reg ends up writable.
        /// </summary>
        private void OpenOrCreateReg()
        {
            _reg = Registry.CurrentUser.OpenSubKey(@"Software\Elvera\CalnoRix", true) ??
                Registry.CurrentUser.CreateSubKey(@"Software\Elvera\CalnoRix");
        }

        public string Login
        {
            get
            {
                // The cast throws if the value was stored as a kind other than a string, and the
                // catch then returns an empty string.
                try { return (string)_reg.GetValue("Login", ""); }
                catch { return ""; }
            }
            set
            {
                try { _reg.SetValue("Login", value); }
                catch { }
            }
        }

        public string PasswordHash
        {
            get
            {
                try { return (string)_reg.GetValue("PasswordHash", ""); }
                catch { return ""; }
            }
            set
            {
                try { _reg.SetValue("PasswordHash", value); }
                catch { }
            }
        }

        public bool RememberMyPassword
        {
            get
            {
                // Booleans are written as DWORD 1 or 0, so the read compares against 1. With no
                // stored value the default 1 makes this true, while a failed read gives false.
                try { return (int)_reg.GetValue("RememberMyPassword", 1) == 1; }
                catch { return false; }
            }
            set
            {
                try { _reg.SetValue("RememberMyPassword", value, RegistryValueKind.DWord); }
                catch { }
            }
        }

        public bool ShowStartWindow
        {
            get
            {
                try { return (int)_reg.GetValue("ShowStartWindow", 1) == 1; }
                catch { return false; }
            }
            set
            {
                // If the first write throws, the key is reopened. The second write sits outside
                // the try, runs even after a successful first write, and passes any new error to
                // the caller.
                try { _reg.SetValue("ShowStartWindow", value, RegistryValueKind.DWord); }
                catch { OpenOrCreateReg(); }
                _reg.SetValue("ShowStartWindow", value, RegistryValueKind.DWord);
            }
        }

        public bool ShowChangeTrackingWindow
        {
            get
            {
                // Unlike RememberMyPassword and ShowStartWindow, this getter returns true when the
                // read fails.
                try { return (int)_reg.GetValue("ShowChangeTrackingWindow", 1) == 1; }
                catch { return true; }
            }
            set
            {
                try { _reg.SetValue("ShowChangeTrackingWindow", value, RegistryValueKind.DWord); }
                catch { }
            }
        }

        public int ShowLoginInterval
        {
            get
            {
                try { return (int)_reg.GetValue("ShowLoginInterval", 3000); }
                catch { return 3000; }
            }
            set
            {
                try { _reg.SetValue("ShowLoginInterval", value, RegistryValueKind.DWord); }
                catch { }
            }
        }

        public int FormInfoMessageHorisontalOffsetFromCenter
        {
            get
            {
                try { return (int)_reg.GetValue("FormInfoMessageHorisontalOffsetFromCenter", 0); }
                catch { return 0; }
            }
            set
            {
                try { _reg.SetValue("FormInfoMessageHorisontalOffsetFromCenter", value, RegistryValueKind.DWord); }
                catch { }
            }
        }

        public int FormInfoMessageVerticalOffset
        {
            get
            {
                try { return (int)_reg.GetValue("FormInfoMessageVerticalOffset", 10); }
                catch { return 10; }
            }
            set
            {
                try { _reg.SetValue("FormInfoMessageVerticalOffset", value, RegistryValueKind.DWord); }
                catch { }
            }
        }

        public int TaskPaneWidth
        {
            get
            {
                try { return (int)_reg.GetValue("TaskPaneWidth", 420); }
                catch { return 420; }
            }
            set
            {
                try { _reg.SetValue("TaskPaneWidth", value, RegistryValueKind.DWord); }
                catch { }
            }
        }

        public int FormElveraPaneLeft
        {
            get
            {
                try { return (int)_reg.GetValue("FormElveraPaneLeft", -1); }
                catch { return -1; }
            }
            set
            {
                try { _reg.SetValue("FormElveraPaneLeft", value, RegistryValueKind.DWord); }
                catch { }
            }
        }

        public int FormElveraPaneTop
        {
            get
            {
                try { return (int)_reg.GetValue("FormElveraPaneTop", -1); }
                catch { return -1; }
            }
            // This setter has no try, so registry errors reach the caller, unlike the setters
            // around it.
            set { _reg.SetValue("FormElveraPaneTop", value, RegistryValueKind.DWord); }
        }

        public int FormElveraPaneWidth
        {
            get
            {
                try { return (int)_reg.GetValue("FormElveraPaneWidth", 420); }
                catch { return 420; }
            }
            set
            {
                try { _reg.SetValue("FormElveraPaneWidth", value, RegistryValueKind.DWord); }
                catch { }
            }
        }

        public int FormElveraPaneHeight
        {
            get
            {
                try { return (int)_reg.GetValue("FormElveraPaneHeight", 550); }
                catch { return 550; }
            }
            set
            {
                try { _reg.SetValue("FormElveraPaneHeight", value, RegistryValueKind.DWord); }
                catch { }
            }
        }

        public int NotRestoredAutosaveInterval
        {
            get
            {
                // A missing value gives -1 through the registry default, and only an exception
                // falls back to the cached field.
                try { return (int)_reg.GetValue("NotRestoredAutosaveInterval", -1); }
                catch { return _notRestoredAutosaveInterval; }
            }
            set
            {
                // Cached before the write, so the getter's fallback returns this value even if
                // both writes below fail.
                _notRestoredAutosaveInterval = value;
                try { _reg.SetValue("NotRestoredAutosaveInterval", value, RegistryValueKind.DWord); }
                catch { OpenOrCreateReg(); }
                _reg.SetValue("NotRestoredAutosaveInterval", value, RegistryValueKind.DWord);
            }
        }

        public bool ShowMistakeStatisticsPanel
        {
            get
            {
                try {return (int)_reg.GetValue("ShowMistakeStatisticsPanel", 1) == 1; }
                catch { return true; }
            }
            set
            {
                try { _reg.SetValue("ShowMistakeStatisticsPanel", value, RegistryValueKind.DWord); }
                catch { }
            }
        }
    }
}
