/*
 * Holds sentence tags in ascending order of range start, and finds a tag's nearest neighbours that
 * do not overlap it.
 */
using System;
using System.Collections.Generic;

using Microsoft.Office.Interop.Word;

namespace CalnoRix
{
    class XSentenceTags : LinkedList<XSentenceTag>
    {
        /// <summary>
        /// Duplicates are ignored. A new tag goes before the first one whose start is not smaller:
        /// with starts 5 and 20, a tag at 12 goes between them and a tag at 20 goes before the
        /// existing 20.
        /// </summary>
        public void Add(XSentenceTag s) 
        {
            if (!Contains(s))
            {
                LinkedListNode<XSentenceTag> cur = First;
                if (cur != null)
                {
                    int sentenceStart = s.Range.Start;
                    while(cur != null && (cur.Value.Range.Start < sentenceStart))
                    {
                        cur = cur.Next;
                    }
                    if (cur != null)
                    {
                        AddBefore(cur, s);
                    }
                    else
                    {
                        AddLast(s); 
                    }
                }
                else
                {
                    AddLast(s); 
                }
            }
        }

        /// <summary>
        /// Depends on the sort order: left becomes the last tag ending strictly before st starts,
        /// right the first starting at or after st ends. With tags 0–10, 12–30, 40–50 and st at
        /// 15–30, left is 0–10 and right is 40–50.
        /// </summary>
        public void GetLeftAndRight(XSentenceTag st, out XSentenceTag left, out XSentenceTag right)
        {
            left = null;
            right = null;

            XUtilities.Refresh(st.Range);
            int sentenceStart = st.Range.Start;
            int sentenceEnd = st.Range.End;
            for (LinkedListNode<XSentenceTag> cur = this.First; cur != null; cur = cur.Next)
            {
                if (cur.Value.Range.End < sentenceStart)
                {
                    left = cur.Value;
                }
                if (cur.Value.Range.Start >= sentenceEnd)
                {
                    right = cur.Value;
                    break;
                }
            }
        }
    }
}
