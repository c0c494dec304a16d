namespace CalnoRix.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public int TaskPaneWidth {
            get {
                return ((int)(this["TaskPaneWidth"]));
            }
            set {
                this["TaskPaneWidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int FormElveraPaneLeft {
            get {
                return ((int)(this["FormElveraPaneLeft"]));
            }
            set {
                this["FormElveraPaneLeft"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int FormElveraPaneTop {
            get {
                return ((int)(this["FormElveraPaneTop"]));
            }
            set {
                this["FormElveraPaneTop"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public int FormElveraPaneWidth {
            get {
                return ((int)(this["FormElveraPaneWidth"]));
            }
            set {
                this["FormElveraPaneWidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        public int FormElveraPaneHeight {
            get {
                return ((int)(this["FormElveraPaneHeight"]));
            }
            set {
                this["FormElveraPaneHeight"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int WordInteractionInterval {
            get {
                return ((int)(this["WordInteractionInterval"]));
            }
            set {
                this["WordInteractionInterval"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("OfficeDocument")]
        public string GenreWord {
            get {
                return ((string)(this["GenreWord"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("OfficeEmail")]
        public string GenreOutlook {
            get {
                return ((string)(this["GenreOutlook"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int NotRestoredAutosaveInterval {
            get {
                return ((int)(this["NotRestoredAutosaveInterval"]));
            }
            set {
                this["NotRestoredAutosaveInterval"] = value;
            }
        }
    }
}
