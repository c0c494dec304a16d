// Stands in for the Word host: the application (documents, windows, selection, options, templates,
// command bars, events) that the add-in is loaded into. Host side: OpenDocument, ActivateDocument,
// SaveDocument, PrintDocument, CloseDocument, ResizeWindow, RightClick, ClickControl.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;

namespace OfficeStandIn
{
    public class WordApplication : Microsoft.Office.Interop.Word.Application
    {
        private readonly List<WordDocument> _documents = new List<WordDocument>();
        private readonly OfficeCommandBars _commandBars = new OfficeCommandBars();
        private readonly WordTemplate _normalTemplate = new WordTemplate();
        private readonly WordOptions _options = new WordOptions();
        private WordWindow _activeWindow;

        public WordApplication()
        {
            // Only these two built-in bars exist here, each with a few controls, whereas Word has
            // many more. Looking up any other built-in bar name through the indexer throws.
            _commandBars.AddBuiltIn("Standard", MsoBarType.msoBarTypeNormal, "New", "Open", "Save", "Print");
            _commandBars.AddBuiltIn("Text", MsoBarType.msoBarTypePopup, "Cut", "Copy", "Paste");
            CustomizationContext = _normalTemplate;
        }

        public event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
        public event ApplicationEvents4_DocumentBeforePrintEventHandler DocumentBeforePrint;
        public event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;
        public event ApplicationEvents4_WindowActivateEventHandler WindowActivate;
        public event ApplicationEvents4_WindowSelectionChangeEventHandler WindowSelectionChange;
        public event ApplicationEvents4_WindowBeforeRightClickEventHandler WindowBeforeRightClick;
        public event ApplicationEvents4_WindowSizeEventHandler WindowSize;

        /// <summary>Host side: settable, e.g. "11.0" for a Word 2003 without a ribbon.</summary>
        public string Build { get; set; } = "16.0.0.0 (stand-in)";

        /// <summary>Throws with no document open, as Word does.</summary>
        public Document ActiveDocument { get { return WordActiveWindow.WordDocument; } }
        public Window ActiveWindow { get { return WordActiveWindow; } }
        public Documents Documents { get { return new WordDocuments(_documents); } }
        public CommandBars CommandBars { get { return _commandBars; } }
        public object CustomizationContext { get; set; }
        public Template NormalTemplate { get { return _normalTemplate; } }
        public Options Options { get { return _options; } }

        public float PixelsToPoints(float Pixels, ref object fVertical)
        {
            // This always converts at 96 pixels per inch and ignores fVertical, whereas Word uses
            // the screen's actual horizontal or vertical resolution. For example, 96 pixels always
            // gives 72 points here.
            return Pixels * 72f / 96f;
        }

        public float PointsToLines(float Points)
        {
            return Points / 12f;
        }

        private WordWindow WordActiveWindow
        {
            get
            {
                if (_activeWindow == null)
                {
                    throw new COMException("This command is not available because no document is open.");
                }
                return _activeWindow;
            }
        }

        // ---- host side ----

        /// <summary>Opens a document holding text (\n or \r end paragraphs), makes it active and raises WindowActivate.</summary>
        public WordDocument OpenDocument(string text, string fullName = null, bool readOnly = false)
        {
            WordDocument doc = new WordDocument(this, text, fullName ?? "Document" + (_documents.Count + 1), readOnly);
            _documents.Add(doc);
            ActivateDocument(doc);
            return doc;
        }

        public void ActivateDocument(WordDocument doc)
        {
            _activeWindow = doc.Window;
            if (WindowActivate != null)
            {
                WindowActivate(doc, doc.Window);
            }
        }

        /// <summary>Saves as the user does: raises DocumentBeforeSave; returns its Cancel.</summary>
        public bool SaveDocument(WordDocument doc, bool saveAsUI = false)
        {
            return doc.Save(saveAsUI);
        }

        /// <summary>Raises DocumentBeforePrint; prints (PrintCount) unless cancelled; returns Cancel.</summary>
        public bool PrintDocument(WordDocument doc)
        {
            bool cancel = false;
            if (DocumentBeforePrint != null)
            {
                DocumentBeforePrint(doc, ref cancel);
            }
            if (!cancel)
            {
                doc.PrintCount++;
            }
            return cancel;
        }

        /// <summary>
        /// Raises DocumentBeforeClose; unless cancelled, raises the document's Close, drops it and
        /// activates the last other document. Returns Cancel.
        /// </summary>
        public bool CloseDocument(WordDocument doc)
        {
            bool cancel = false;
            if (DocumentBeforeClose != null)
            {
                DocumentBeforeClose(doc, ref cancel);
            }
            if (!cancel)
            {
                doc.OnClose();
                _documents.Remove(doc);
                if (_activeWindow == doc.Window)
                {
                    _activeWindow = null;
                    if (_documents.Count > 0)
                    {
                        ActivateDocument(_documents[_documents.Count - 1]);
                    }
                }
            }
            return cancel;
        }

        public void ResizeWindow(WordDocument doc, int left, int top, int width, int height)
        {
            doc.Window.SetBounds(left, top, width, height);
            if (WindowSize != null)
            {
                WindowSize(doc, doc.Window);
            }
        }

        /// <summary>
        /// Right-clicks at a position: the caret moves there unless it is inside the selection,
        /// WindowBeforeRightClick is raised, and unless cancelled the "Text" menu's visible controls
        /// are returned (an empty list when cancelled).
        /// </summary>
        public IList<CommandBarControl> RightClick(WordDocument doc, int position)
        {
            WordSelection sel = doc.Window.WordSelection;
            if (position < sel.Start || position > sel.End)
            {
                doc.Select(position, position);
            }
            bool cancel = false;
            if (WindowBeforeRightClick != null)
            {
                WindowBeforeRightClick(sel, ref cancel);
            }
            List<CommandBarControl> shown = new List<CommandBarControl>();
            if (!cancel)
            {
                foreach (CommandBarControl c in _commandBars["Text"].Controls)
                {
                    if (c.Visible)
                    {
                        shown.Add(c);
                    }
                }
            }
            return shown;
        }

        /// <summary>Clicks the visible control with this caption on any shown bar or menu; false if none.</summary>
        public bool ClickControl(string caption)
        {
            return _commandBars.ClickControl(caption);
        }

        internal void OnWindowSelectionChange(WordSelection sel)
        {
            if (WindowSelectionChange != null)
            {
                WindowSelectionChange(sel);
            }
        }

        internal bool OnDocumentBeforeSave(WordDocument doc, bool saveAsUI)
        {
            bool cancel = false;
            if (DocumentBeforeSave != null)
            {
                DocumentBeforeSave(doc, ref saveAsUI, ref cancel);
            }
            return cancel;
        }
    }

    /// <summary>A document's window. Host side: SetBounds via WordApplication.ResizeWindow, ScrolledLines.</summary>
    public class WordWindow : Window
    {
        private readonly WordApplication _app;
        private readonly WordDocument _doc;

        internal WordWindow(WordApplication app, WordDocument doc)
        {
            _app = app;
            _doc = doc;
            SetBounds(0, 0, 1024, 768);
            WordSelection = new WordSelection(doc);
        }

        public Microsoft.Office.Interop.Word.Application Application { get { return _app; } }
        public Document Document { get { return _doc; } }
        public Selection Selection { get { return WordSelection; } }
        /// <summary>
        /// The position and size can be set only by the host through SetBounds, whereas in Word an
        /// add-in can set a window's Left, Top, Width and Height.
        /// </summary>
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        /// <summary>Lines scrolled down by SmallScroll.</summary>
        public int ScrolledLines { get; private set; }

        internal WordDocument WordDocument { get { return _doc; } }
        internal WordSelection WordSelection { get; private set; }

        internal void SetBounds(int left, int top, int width, int height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Screen pixels of a range laid out as 16-pixel lines (one per paragraph) of 7-pixel
        /// characters, below a 120-pixel ribbon, moved up by the scrolled lines.
        /// </summary>
        public void GetPoint(out int ScreenPixelsLeft, out int ScreenPixelsTop, out int ScreenPixelsWidth, out int ScreenPixelsHeight, object obj)
        {
            Range r = (Range)obj;
            string before = ((WordDocument)r.Document).Text.Substring(0, r.Start);
            int line = before.Split('\r').Length - 1;
            int column = before.Length - (before.LastIndexOf('\r') + 1);
            ScreenPixelsLeft = Left + 40 + column * 7;
            ScreenPixelsTop = Top + 120 + (line - ScrolledLines) * 16;
            ScreenPixelsWidth = (r.End - r.Start) * 7;
            ScreenPixelsHeight = 16;
        }

        public void SmallScroll(ref object Down, ref object Up, ref object ToRight, ref object ToLeft)
        {
            int down = WordRange.IsMissing(Down) ? 0 : Convert.ToInt32(Down);
            int up = WordRange.IsMissing(Up) ? 0 : Convert.ToInt32(Up);
            ScrolledLines = Math.Max(0, ScrolledLines + down - up);
        }

        internal void SetSelection(int start, int end, bool raise)
        {
            WordSelection sel = WordSelection;
            int oldStart = sel.Start;
            int oldEnd = sel.End;
            sel.Extent.SetRange(start, end);
            if (raise && (sel.Start != oldStart || sel.End != oldEnd))
            {
                _app.OnWindowSelectionChange(sel);
            }
        }
    }

    /// <summary>The window's selection; it moves with edits as a range does.</summary>
    public class WordSelection : Selection
    {
        private readonly WordDocument _doc;

        internal WordSelection(WordDocument doc)
        {
            _doc = doc;
            Extent = new WordRange(doc, 0, 0);
        }

        internal WordRange Extent { get; private set; }

        public Document Document { get { return _doc; } }
        public Range Range { get { return Extent.Duplicate; } }
        public int Start { get { return Extent.Start; } }
        public int End { get { return Extent.End; } }
    }

    public class WordDocuments : Documents
    {
        private readonly List<WordDocument> _documents;

        internal WordDocuments(List<WordDocument> documents)
        {
            _documents = documents;
        }

        public int Count { get { return _documents.Count; } }

        public IEnumerator GetEnumerator()
        {
            return _documents.ToArray().GetEnumerator();
        }
    }

    public class WordTemplate : Template
    {
        public int SaveCount { get; private set; }

        public void Save()
        {
            // Save only counts calls in this stub and writes nothing, unlike Word, which saves the
            // template file.
            SaveCount++;
        }
    }

    public class WordOptions : Options
    {
        public int SaveInterval { get; set; } = 10;
    }
}
