/*
 * Holds the Word range of one mistake and changes how it looks: Mark underlines it, and the
 * Highlighted property shades its background with a fixed color and later puts the old shading
 * back. Turning the highlight on first records the range's existing background colors as runs of
 * equal color. Turning it off clears the highlight color, including any that reaches neighbouring
 * characters, and reapplies those runs.
 */
using System;
using System.Collections.Generic;

using Microsoft.Office.Interop.Word;
using Elvera;

namespace CalnoRix
{
    class XMistakeTag
    {
        /// <summary>
        /// Restoring treats every adjacent character in this color as part of the highlight, so
        /// text already shaded this color beside the range is cleared as well.
        /// </summary>
        private const WdColor _highlightColor = WdColor.wdColorTan;

        private Microsoft.Office.Interop.Word.Range _range;
        public Microsoft.Office.Interop.Word.Range Range
        {
            get
            {
                return _range;
            }
        }

        public XMistakeTag(Microsoft.Office.Interop.Word.Range r)
        {
            _range = r;
        }

        public void Mark(WdUnderline underlineStyle, WdColor underlineColor)
        {
            XUtilities.SetUnderlineAndColor(_range, underlineStyle, underlineColor);
        }

        private bool _highlighted = false;
        public bool Highlighted
        {
            get 
            {
                return _highlighted;
            }
            // Only a change of state does work; setting the current value again just reassigns the
            // field. An empty range is never shaded, yet the flag still becomes true; turning it
            // off then does nothing, because no shading was saved.
            set
            {
                if (_highlighted && !value)
                {
                    RestoreHighlightFormatting();
                }
                else if (!_highlighted && value)
                {
                    XUtilities.Refresh(_range);

                    if (_range.Start < _range.End)
                    {
                        SaveHighlightFormatting(_range);
                        XUtilities.SetBackgroundColor(_range, _highlightColor);

                        XUtilities.Refresh(_range);
                    }
                }

                _highlighted = value;
            }
        }

        private Range GetRange(int start, int end)
        {
            return XUtilities.GetRange(_range, start, end);
        }

        /// <summary>
        /// Null means nothing is saved; otherwise the original background runs to put back.
        /// </summary>
        private List<XShading> _shadings = null;

        private class XShading
        {
            private WdColor _shadingColor;
            private Range _range;

            public XShading(Range r, WdColor shadingColor)
            {
                _range = r;
                _shadingColor = shadingColor;
            }

            public void Apply()
            {
                XUtilities.SetBackgroundColor(_range, _shadingColor);
            }

            public override string ToString()
            {
                return _range.Text;
            }
        }

        const int MixedFormat = 9999999;
        /// <summary>
        /// Example: range 10–15 with backgrounds A A B B B. At i=10, A differs from the starting
        /// automatic color, but no run is cut at the first character; at i=12, B differs, so run
        /// 10–12 is saved with A and start becomes 12; after the loop, run 12–15 is saved with B.
        /// </summary>
        private void SaveHighlightFormatting(Range targetRange)
        {
            // Only the first save counts until a restore nulls the list, so a second save cannot
            // record the highlight color as the original.
            if (_shadings == null)
            {
                _shadings = new List<XShading>();

                XUtilities.Refresh(targetRange);

                WdColor background = WdColor.wdColorAutomatic;
                WdColor curBackground = XUtilities.GetBackgroundColor(targetRange);
                Range cur = targetRange.Duplicate;
                int first = targetRange.Start;
                int end = targetRange.End;
                if (first < end)
                {
                    int start = first;
                    for (int i = first; i < end; i++)
                    {
                        cur.SetRange(i, i + 1);

                        curBackground = XUtilities.GetBackgroundColor(cur);

                        if (curBackground != background)
                        {
                            if (i > first)
                            {
                                cur.SetRange(start, i);

                                // Interior runs are kept only for non-negative color values, so
                                // negative ones such as wdColorAutomatic are not saved; the final
                                // run after the loop is added whatever its color.
                                if ((int)background >= 0)
                                {
                                    _shadings.Add(new XShading(cur.Duplicate, background));
                                }
                                start = i;
                            }

                            background = curBackground;
                        }
                    }

                    cur.SetRange(start, end);
                    _shadings.Add(new XShading(cur.Duplicate, background));
                }
            }
        }

        private void RestoreHighlightFormatting()
        {
            if (_shadings != null)
            {
                XUtilities.Refresh(_range);

                Range cur = _range.Duplicate;
                int first = cur.Start;
                int end = cur.End;

                // Widens the range leftwards over every preceding character still in the highlight
                // color.
                for (; first > 0; first--)
                {
                    cur.SetRange(first - 1, first);
                    if (XUtilities.GetBackgroundColor(cur) != _highlightColor)
                    {
                        break;
                    }
                }

                // Widens rightwards the same way, stopping at the story's end or on any failure to
                // read a character.
                int storyLength = cur.StoryLength;
                while (end < storyLength)
                {
                    try
                    {
                        cur.SetRange(end, end + 1);
                        if (XUtilities.GetBackgroundColor(cur) == _highlightColor)
                        {
                            end++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    catch
                    {
                        break;
                    }
                }

                cur.SetRange(first, end);
                XUtilities.SetBackgroundColor(cur, WdColor.wdColorWhite);

                XUtilities.Refresh(_range);

                // The widened range ends with an automatic background, and the saved runs are
                // applied over it.
                XUtilities.SetBackgroundColor(cur, WdColor.wdColorAutomatic);

                foreach (XShading s in _shadings)
                {
                    s.Apply();
                }

                XUtilities.Refresh(_range);

                // Nulling the list lets the next highlight take a fresh snapshot.
                _shadings = null;
            }
        }

        public string Text
        {
            get
            {
                return _range.Text;
            }
        }

        /// <summary>
        /// Returns null for a mistake without a tag.
        /// </summary>
        static public Range GetRange(XMistake m)
        {
            XMistakeTag tag = (XMistakeTag)m.Tag;
            return tag != null ? tag.Range : null;
        }
    }
}
