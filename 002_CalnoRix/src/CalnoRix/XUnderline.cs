/*
 * Remembers an underline style and color for a Word range so they can be written back or compared
 * later.
 */
using System;

using Microsoft.Office.Interop.Word;

namespace CalnoRix
{
    class XUnderline
    {
        private WdUnderline _underline;
        private WdColor _underlineColor;
        private Range _range;

        public Range Range
        {
            get
            {
                return _range;
            }
        }

        /// <summary>
        /// Takes a snapshot of the range's underline as it is now.
        /// </summary>
        public XUnderline(Range r)
        {
            _range = r;
            _underline = XUtilities.GetUnderline(r);
            _underlineColor = XUtilities.GetUnderlineColor(r);
        }

        public XUnderline(Range r, WdUnderline underline, WdColor underlineColor)
        {
            _range = r;
            _underline = underline;
            _underlineColor = underlineColor;
        }

        /// <summary>
        /// An empty range is left unchanged.
        /// </summary>
        public void Apply()
        {
            if (_range.Start < _range.End)
            {
                XUtilities.SetUnderlineAndColor(_range, _underline, _underlineColor);
            }
        }

        public override string ToString()
        {
            return _range.Text;
        }

        /// <summary>
        /// Reads the range's Font directly instead of going through the XUtilities getters.
        /// </summary>
        public bool SameFormat(Range r)
        {
            return SameFormat(r.Font.Underline, r.Font.UnderlineColor);
        }

        public bool SameFormat(WdUnderline underline, WdColor underlineColor)
        {
            return underline == _underline && underlineColor == _underlineColor;
        }

        /// <summary>
        /// True when the range's current underline or its color differs from the remembered one.
        /// </summary>
        public bool IsChanged()
        {
            return XUtilities.GetUnderline(_range) != _underline || XUtilities.GetUnderlineColor(_range) != _underlineColor;
        }
    }
}
