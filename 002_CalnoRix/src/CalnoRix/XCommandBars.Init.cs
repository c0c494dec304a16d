using System;
using System.Drawing;

using Microsoft.Office.Core;

using CalnoRix.Properties;

namespace CalnoRix
{
    public partial class XOffice2003CommandBar
    {
        private const string _commandBarName = "Elvera";

        /// <summary>
        /// Builds a temporary bar at the top with the Check and Login buttons and shows it.
        /// </summary>
        private void Init()
        {
            _commandBar = _commandBars.Add(_commandBarName, MsoBarPosition.msoBarTop, false, true);
            _buttonSpellcheck = AddButton("Check", _tagSpellcheck, Resources.G16, null);
            _buttonLogin = AddButton("Login", _tagLogin, Resources.Login2003, Resources.Login2003Mask);
            HookButtons();
            _commandBar.Visible = true;
        }

        private CommandBarButton AddButton(string caption, string tag, Image picture, Image mask)
        {
            CommandBarButton button = (CommandBarButton)_commandBar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
            button.Caption = caption;
            button.Tag = tag;
            button.Style = MsoButtonStyle.msoButtonIconAndCaption;
            button.Picture = PictureConverter.ImageToPictureDisp(picture);
            if (mask != null)
            {
                button.Mask = PictureConverter.ImageToPictureDisp(mask);
            }
            return button;
        }

        /// <summary>
        /// Called by Init once the buttons exist. A subclass with click handlers of its own hooks
        /// those instead.
        /// </summary>
        protected virtual void HookButtons()
        {
            _buttonSpellcheck.Click += new _CommandBarButtonEvents_ClickEventHandler(_buttonSpellcheck_Click);
            _buttonLogin.Click += new _CommandBarButtonEvents_ClickEventHandler(_buttonLogin_Click);
        }
    }
}
