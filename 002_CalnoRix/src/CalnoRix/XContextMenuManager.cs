/*
 * Adds the add-in's entries to Word's "Text" right-click menu. UpdateMenu asks the XDocChecker for
 * the mistakes in the selected range, sorts them, removes the popups left from the previous call,
 * and then adds one popup per mistake. Each popup is filled by CreateMistakeControls. A button's
 * numeric Parameter maps through _controlMistakes back to its XMistake, so the click handlers can
 * pass it to _docChecker.DoAction. ShowContextMenu must run before any click, because it sets
 * _docChecker.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Elvera;
using CalnoRix.Properties;
using Ui2007.Office;
using Outlook = Microsoft.Office.Interop.Outlook;

using stdole;

namespace CalnoRix {
	partial class XContextMenuManager : IDisposable {
		/// <summary>
		/// Maps each button's numeric id, stored as a string in CommandBarButton.Parameter, to the
		/// mistake it acts on.
		/// </summary>
		private Dictionary<long, XMistake> _controlMistakes = new Dictionary<long, XMistake>();
		private List<CommandBarButton> _buttons = new List<CommandBarButton>();

		private const string _mistakeClassCommandBarTag = "Elvera.MistakeClassCommandBar";

		private CommandBar _textCommandBar;
		/// <summary>
		/// Static, so ids are shared by all instances and keep growing across menu rebuilds; the
		/// first bound button gets "1".
		/// </summary>
		private static long _id = 0;

		private stdole.IPictureDisp _elveraIcon = PictureConverter.ImageToPictureDisp(Resources.G16);

		private Application _app;
		private XDocChecker _docChecker;
		private List<CommandBarPopup> _mistakeClassCommandBars = new List<CommandBarPopup>();

		private string _grammarTag = "Elvera.Grammar";
		private string _spellingTag = "Elvera.Spelling";
		private string _enhancementTag = "Elvera.Enhancement";

		public XContextMenuManager(Application app) {
			_app = app;
		}

		private CommandBars CommandBars {
			get {
				return _app.CommandBars;
			}
		}

		/// <summary>
		/// Returns null when the id has no entry. long.Parse throws if the Parameter is not
		/// numeric.
		/// </summary>
		private XMistake GetMistake(CommandBarButton cb) {
			XMistake result = null;
			if (_controlMistakes.TryGetValue(long.Parse(cb.Parameter), out result)) {
				return result;
			}

			return null;
		}

		/// <summary>
		/// Each call takes a new id, so a button bound twice keeps only its latest mapping in
		/// Parameter, though both ids stay in the dictionary.
		/// </summary>
		private void SaveAndBindControl(CommandBarButton cb, XMistake m) {
			_buttons.Add(cb);
			_id++;
			cb.Parameter = _id.ToString();
			_controlMistakes[_id] = m;
		}

		/// <summary>
		/// Each context is set before its Reset, so the reset lands in that store. The order is the
		/// document, then its attached template, then Normal, each saved after its reset.
		/// </summary>
		private void ResetShortcutMenu(Microsoft.Office.Interop.Word.Application myApplication) {
			myApplication.CustomizationContext = myApplication.ActiveDocument;

			myApplication.CommandBars["Text"].Reset();
			myApplication.ActiveDocument.Save();

			myApplication.CustomizationContext = myApplication.ActiveDocument.AttachedTemplate;
			myApplication.CommandBars["Text"].Reset();
			((Template)myApplication.ActiveDocument.AttachedTemplate).Save();

			myApplication.CustomizationContext = myApplication.NormalTemplate;
			myApplication.CommandBars["Text"].Reset();
			myApplication.NormalTemplate.Save();
		}

		private CommandBarPopup CreateOrFindPopup(string tag, string caption, bool beginGroup) {
			// Searches by tag at the top level only (the last argument is false), so a matching
			// popup nested deeper is not found and a new one is added.
			CommandBarPopup cbp = (CommandBarPopup)TextCommandBar.FindControl(MsoControlType.msoControlPopup, System.Type.Missing, tag, System.Type.Missing, false);
			if (cbp == null) {
				cbp = (CommandBarPopup)TextCommandBar.Controls.Add(MsoControlType.msoControlPopup, System.Type.Missing, System.Type.Missing, System.Type.Missing, true);
				cbp.Caption = caption;
				cbp.BeginGroup = beginGroup;
				cbp.Tag = tag;
			}

			return cbp;
		}

		private CommandBar TextCommandBar {
			get {
				try {
					// Reading Controls[1] tests whether the cached COM bar still works; if it
					// throws, the cache is dropped and the bar is looked up again.
					if (_textCommandBar != null) {
						CommandBarControl ctrl = _textCommandBar.Controls[1];
					}
				} catch {
					_textCommandBar = null;
				}

				if (_textCommandBar == null) {
					// CommandBars is 1-based. If no popup bar is named "Text", the property
					// returns null, and callers check for that.
					for (int i = 1; i <= CommandBars.Count; i++) {
						if (CommandBars[i].Type == MsoBarType.msoBarTypePopup
							&& CommandBars[i].Name == "Text") {
							_textCommandBar = CommandBars[i];

							break;
						}
					}

				}

				return _textCommandBar;
			}
		}


		public void ShowContextMenu(Microsoft.Office.Interop.Word.Selection sel, XDocChecker docChecker) {
		  UpdateMenu(sel.Range, docChecker);
		}

		private void ClearControls(CommandBarPopup cbp) {
			try {
				CommandBarButton cb;
				// Iterates from the end, because deleting a control shifts the indexes of the
				// controls after it. The first failing cast or parse ends the loop silently and
				// leaves the remaining controls in place.
				for (int i = cbp.Controls.Count; i > 0; i--) {
					cb = (CommandBarButton)cbp.Controls[i];
					_controlMistakes.Remove(long.Parse(cb.Parameter));
					_buttons.Remove(cb);
					cb.Delete(false);
				}
			} catch {
			}
		}

		private void replacementButton_Click(CommandBarButton Ctrl, ref bool CancelDefault) {
			try {
				XMistake m = GetMistake(Ctrl);
				if (m != null && _docChecker != null) {
					// The button caption, trimmed, is the replacement text passed to the checker.
					_docChecker.DoAction(m, Actions.Replace, Ctrl.Caption.Trim());
				}
			} catch (Exception ex) {
				XErrorManager.Instance.ShowError(ex);
			}
		}

		private void MistakeButton_Click(CommandBarButton Ctrl, ref bool CancelDefault) {
			try {
				XMistake m = GetMistake(Ctrl);
				if (m != null && _docChecker != null) {
					_docChecker.DoAction(m, Actions.ShowCard, Ctrl.Caption.Trim());
				}
			} catch (Exception ex) {
				XErrorManager.Instance.ShowError(ex);
			}
		}

		private void ignoreAllButton_Click(CommandBarButton Ctrl, ref bool CancelDefault) {
			try {
				XMistake m = GetMistake(Ctrl);
				if (m != null && _docChecker != null) {
					_docChecker.DoAction(m, Actions.IgnoreAll, null);
				}
			} catch (Exception ex) {
				XErrorManager.Instance.ShowError(ex);
			}
		}

		private void ignoreButton_Click(CommandBarButton Ctrl, ref bool CancelDefault) {
			try {
				XMistake m = GetMistake(Ctrl);
				if (m != null && _docChecker != null) {
					_docChecker.DoAction(m, Actions.Ignore, null);
				}
			} catch (Exception ex) {
				XErrorManager.Instance.ShowError(ex);
			}
		}


		/// <summary>
		/// Orders by category first, then by class title; for example, two spelling mistakes titled
		/// "B" and "A" sort as "A", "B".
		/// </summary>
		int CompareMistakes(XMistake m1, XMistake m2) {
			int result = m1.Category.CompareTo(m2.Category);
			if (result == 0) {
				result = m1.MistakeClassTitle.CompareTo(m2.MistakeClassTitle);
			}

			return result;
		}

		void ClearMistakeClassCommandBars() {
			// Only a bar that is already cached is cleaned; with none cached there is nothing to
			// remove, but the tracking list is still cleared.
			if (_textCommandBar != null) {
				CommandBarControls cbcs = TextCommandBar.Controls;
				// Goes backwards for the same index-shifting reason as ClearControls. Popups with
				// any of the four add-in tags are emptied, deleted and released.
				for (int i = cbcs.Count; i > 0; i--) {
					CommandBarControl cbc = TextCommandBar.Controls[i];

					if (cbc.Type == MsoControlType.msoControlPopup) {
						if (cbc.Tag == _mistakeClassCommandBarTag ||
							cbc.Tag == _grammarTag ||
							cbc.Tag == _spellingTag ||
							cbc.Tag == _enhancementTag) {
							ClearControls((CommandBarPopup)cbc);
							cbc.Delete(false);
							XUtilities.Release(cbc);
						}
					}
				}
			}

			_mistakeClassCommandBars.Clear();
		}

		void CreateMistakeClassCommandBar(XMistake m, bool beginGroup) {
			if (TextCommandBar != null) {
				// The last Add argument marks the popup as temporary. Each mistake gets its own
				// popup, even when several share a class.
				CommandBarPopup cbp = (CommandBarPopup)TextCommandBar.Controls.Add(MsoControlType.msoControlPopup, System.Type.Missing, System.Type.Missing, System.Type.Missing, true);
				// Thesaurus (enhancement) findings are captioned "Synonyms" instead of their class title.
				if (m.Category == MistakeCategory.Enhancement) {
					cbp.Caption = "Synonyms";
				} else {
					cbp.Caption = m.MistakeClassTitle;
				}
				cbp.BeginGroup = beginGroup;
				cbp.Tag = _mistakeClassCommandBarTag;
				cbp.Visible = true;

				_mistakeClassCommandBars.Add(cbp);

				CreateMistakeControls(cbp.Controls, m);
			}
		}


		private void UpdateMenu(Microsoft.Office.Interop.Word.Range range, XDocChecker docChecker) {
			if (TextCommandBar != null) {
				_docChecker = docChecker;
				List<XMistake> mistakes = _docChecker.FindMistakes(range);
				// Sorting keeps mistakes of one class next to each other, which the
				// group-separator logic below relies on.
				mistakes.Sort(CompareMistakes);

				ClearMistakeClassCommandBars();
				
				string lastMistakeClass = null;
				foreach (XMistake m in mistakes) {
					// A separator starts whenever the class title changes. For sorted titles X, X,
					// Y, the first and third popups begin groups, since null differs from "X" on
					// the first pass.
					CreateMistakeClassCommandBar(m, lastMistakeClass != m.MistakeClassTitle);

					lastMistakeClass = m.MistakeClassTitle;
				}
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Removes the added popups while the bar is still cached, then drops the COM references.
		/// </summary>
		public void Dispose() {
			if (_textCommandBar != null) {
				ClearMistakeClassCommandBars();

				_textCommandBar = null;
			}

			_app = null;
		}

		#endregion
	}
}
