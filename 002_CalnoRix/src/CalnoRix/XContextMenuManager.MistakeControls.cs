using System;
using Microsoft.Office.Core;
using Elvera;
using CalnoRix.Properties;

using stdole;

namespace CalnoRix {
	partial class XContextMenuManager {
		/// <summary>
		/// Fills a mistake's popup: one button per replacement, then Ignore, Ignore All and the
		/// mistake's card, each bound to the mistake for its click handler.
		/// </summary>
		private void CreateMistakeControls(CommandBarControls controls, XMistake m) {
			if (m.Replacements != null) {
				foreach (string replacement in m.Replacements) {
					AddMistakeButton(controls, replacement, _elveraIcon, null, false, replacementButton_Click, m);
				}
			}
			AddMistakeButton(controls, "Ignore", PictureConverter.ImageToPictureDisp(Resources.context_ignore),
				PictureConverter.ImageToPictureDisp(Resources.context_ignore_mask), true, ignoreButton_Click, m);
			AddMistakeButton(controls, "Ignore All", PictureConverter.ImageToPictureDisp(Resources.context_ignore_all),
				PictureConverter.ImageToPictureDisp(Resources.context_ignore_all_mask), false, ignoreAllButton_Click, m);
			AddMistakeButton(controls, "Open card", PictureConverter.ImageToPictureDisp(Resources.context_opencard),
				PictureConverter.ImageToPictureDisp(Resources.context_opencard_mask), true, MistakeButton_Click, m);
		}

		private void AddMistakeButton(CommandBarControls controls, string caption, IPictureDisp picture, IPictureDisp mask,
			bool beginGroup, _CommandBarButtonEvents_ClickEventHandler click, XMistake m) {
			// Temporary like the popups, so nothing is saved into the document or template.
			CommandBarButton cb = (CommandBarButton)controls.Add(MsoControlType.msoControlButton, System.Type.Missing, System.Type.Missing, System.Type.Missing, true);
			cb.Caption = caption;
			cb.Style = MsoButtonStyle.msoButtonIconAndCaption;
			cb.Picture = picture;
			if (mask != null) {
				cb.Mask = mask;
			}
			cb.BeginGroup = beginGroup;
			cb.Visible = true;
			cb.Click += click;
			SaveAndBindControl(cb, m);
		}
	}
}
