/*
 * Keeps sentences in a doubly linked chain of private XNode wrappers with a movable cursor,
 * _current, and keeps each sentence's Index in step as nodes are added, inserted or removed.
 * Adding or inserting gives the new sentence its neighbour's Index plus one and then shifts every
 * later sentence up by one, while removal shifts later ones down by one. The cursor is read either
 * iterator-style through Next after ResetToFirst, or by GoNext and GoPrev together with Current
 * and the Peek methods. Most members lock on the list instance, but ResetToFirst, MoveToLast,
 * First, Last, IsEmpty and ToString read or set the fields without the lock.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Elvera
{
    public class XSentenceList
    {
        /// <summary>
        /// _first and _last are null together exactly when the list is empty; every add, remove and
        /// Clear keeps them in step.
        /// </summary>
        private XNode _first = null; 
        private XNode _last = null; 
        /// <summary>
        /// A null cursor means it is unplaced or has run past the end, and then Next, Current and
        /// both Peek methods return null.
        /// </summary>
        private XNode _current = null;

        public XSentence Last
        {
            get
            {
                if (this._last != null)
                    return this._last._sentence;
                return null;
            }
        }

        public XSentence First
        {
            get
            {
                if (this._first != null)
                    return this._first._sentence;
                return null;
            }
        }

        public void ResetToFirst()
        {
            this._current = this._first;
        }

        /// <summary>
        /// Returns the sentence under the cursor and then advances, so after ResetToFirst repeated
        /// calls yield each sentence once in order and then null.
        /// </summary>
        public XSentence Next()
        {
            lock (this)
            {
                if (this._current != null)
                {
                    XSentence s = this._current._sentence;
                    this._current = this._current._next;
                    return s;
                }
            }
            return null;
        }
        /// <summary>
        /// When there is no previous node, or the cursor is null, the cursor snaps to _first
        /// instead of becoming null; on an empty list it stays null.
        /// </summary>
        public void GoPrev()
        {
            lock (this)
            {
                // Move back
                if (this._current != null && this._current._prev != null)
                    this._current = this._current._prev;
                else
                    this._current = this._first;
            }
        }
        /// <summary>
        /// Mirror of GoPrev: with no next node, or a null cursor, the cursor snaps to _last.
        /// </summary>
        public void GoNext()
        {
            lock (this)
            {
                // Move forward
                if (this._current != null && this._current._next != null)
                    this._current = this._current._next;
                else
                    this._current = this._last;
            }
        }
        /// <summary>
        /// Reads a neighbour without moving the cursor; PeekNext works the same way.
        /// </summary>
        public XSentence PeekPrev()
        {
            lock (this)
            {
                if (this._current != null && this._current._prev != null)
                    return this._current._prev._sentence;
            }
            return null;
        }
        public XSentence PeekNext()
        {
            lock (this)
            {
                if (this._current != null && this._current._next != null)
                    return this._current._next._sentence;
            }
            return null;
        }

        public XSentence Current
        {
            get
            {
                lock (this)
                {
                    if (this._current != null)
                        return this._current._sentence;
                }
                return null;
            }
        }

        /// <summary>
        /// Later indexes are shifted down before unlinking, while n._next still leads to them. A
        /// removed cursor moves to the following node, so removing the last node leaves it null.
        /// Public callers already hold the lock; re-entering it on the same thread is allowed.
        /// </summary>
        private void Remove(XNode n)
        {
            lock (this)
            {
                this.DecreaseIndexesAfter(n);
                if (n == this._first)
                    this._first = n._next;
                if (n == this._last)
                    this._last = n._prev;
                if (n._prev != null)
                    n._prev._next = n._next;
                if (n._next != null)
                    n._next._prev = n._prev;
                if (n == this._current)
                    this._current = n._next;
            }
        }

        public void RemoveCurrent()
        {
            lock (this)
            {
                if (this._current != null)
                    this.Remove(this._current);
            }
        }

        /// <summary>
        /// Only the first node whose sentence matches s is removed; nothing happens if none
        /// matches.
        /// </summary>
        public void Remove(XSentence s)
        {
            lock (this)
            {
                for (XNode n = this._first; n != null; n = n._next)
                {
                    if (n._sentence == s)
                    {
                        this.Remove(n);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The first sentence added to an empty list keeps whatever Index it already had; each
        /// later one gets the old last Index plus one, so a last Index of 4 gives 5.
        /// </summary>
        public void AddToRight(XSentence s)
        {
            lock (this)
            {
                s.SentenceList = this;
                XNode n = new XNode(s);
                if (this._last == null)
                {
                    this._first = n;
                    this._last = n;
                }
                else
                {
                    this._last.Link(n);
                    s.Index = this._last._sentence.Index + 1;
                    this._last = n;
                }
            }
        }

        /// <summary>
        /// The new head's own Index is not assigned; every sentence after it moves up by one.
        /// </summary>
        public void AddToLeft(XSentence s)
        {
            lock (this)
            {
                s.SentenceList = this;
                XNode n = new XNode(s);
                if (this._first == null)
                {
                    this._first = n;
                    this._last = n;
                }
                else
                {
                    n.Link(this._first);
                    this._first = n;
                    this.IncreaseIndexesAfter(n);
                }
            }
        }
        /// <summary>
        /// Does nothing while the cursor is null. The new node goes between current and its old
        /// successor with current's Index plus one, and later sentences move up, so current 2
        /// followed by 3 and 4 gives new 3, then 4 and 5. The cursor stays put.
        /// </summary>
        public void InsertAfterCurrent(XSentence s)
        {
            lock (this)
            {
                if (this._current != null)
                {
                    s.SentenceList = this;
                    XNode n = new XNode(s);
                    XNode next = this._current._next;
                    // Link overwrites current._next, which is why the old successor is saved
                    // beforehand.
                    this._current.Link(n);
                    s.Index = this._current._sentence.Index + 1;
                    if (next != null)
                        n.Link(next);
                    if (this._current == this._last)
                        this._last = n;
                    this.IncreaseIndexesAfter(n);
                }
            }
        }
        /// <summary>
        /// Only the nodes after n are changed, never n itself.
        /// </summary>
        private void IncreaseIndexesAfter(XNode n)
        {
            while ((n = n._next) != null)
            {
                ++n._sentence.Index;
            }
        }
        private void DecreaseIndexesAfter(XNode n)
        {
            while ((n = n._next) != null)
            {
                --n._sentence.Index;
            }
        }
        /// <summary>
        /// Does nothing while the cursor is null. With a predecessor the new Index is that
        /// predecessor's plus one; at the head the new node becomes _first and keeps its own Index.
        /// Either way current and everything after it move up by one.
        /// </summary>
        public void InsertBeforeCurrent(XSentence s)
        {
            lock (this)
            {
                if (this._current != null)
                {
                    s.SentenceList = this;
                    XNode n = new XNode(s);
                    XNode prev = this._current._prev;
                    n.Link(this._current);
                    if (prev != null)
                    {
                        prev.Link(n);
                        s.Index = prev._sentence.Index + 1;
                    }
                    else
                        this._first = n;
                    this.IncreaseIndexesAfter(n);
                }
            }
        }

        /// <summary>
        /// Null comes back both when s is the last sentence and when s is not in the list.
        /// </summary>
        public XSentence GetNext(XSentence s)
        {
            lock (this)
            {
                for (XNode n = this._first; n != null; n = n._next)
                {
                    if (n._sentence == s)
                    {
                        if (n._next != null)
                            return n._next._sentence;
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Scans from the head; on a miss the cursor ends null rather than where it was.
        /// </summary>
        public bool MoveToSentence(XSentence s)
        {
            lock (this)
            {
                this._current = this._first;
                while (this._current != null)
                {
                    if (this._current._sentence == s)
                        return true;
                    this._current = this._current._next;
                }
            }
            return false;
        }

        /// <summary>
        /// Like GetNext, null means either s is first or s was not found.
        /// </summary>
        public XSentence GetSentenceBefore(XSentence s)
        {
            lock (this)
            {
                for (XNode n = this._first; n != null; n = n._next)
                {
                    if (n._sentence == s)
                    {
                        if (n._prev != null)
                            return n._prev._sentence;
                        return null;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Walks while the next node's Index is not above index, so the cursor stops on the last
        /// node before a larger Index. With indexes 0, 1 and 2, index 1 stops on 1, index 7 reaches
        /// the last node and index -1 stays on the first; an empty list leaves it null.
        /// </summary>
        public void MoveToIndex(int index)
        {
            lock (this)
            {
                this._current = this._first;
                while (this._current != null && this._current._next != null)
                {
                    if (this._current._next._sentence.Index > index)
                        break;
                    this._current = this._current._next;
                }
            }
        }

        public void MoveToLast()
        {
            this._current = this._last;
        }
        
        /// <summary>
        /// Writes each sentence's Text, its CheckNeeded flag and one "class: text" line per
        /// mistake, ending each block with a dashed line.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            for (XNode n = this._first; n != null; n = n._next)
            {
                sb.AppendLine(n._sentence.Text);
                sb.Append("CheckNeeded = ");
                sb.AppendLine(n._sentence.CheckNeeded.ToString());
                foreach (XMistake x in n._sentence.Mistakes)
                {
                    sb.Append(x.MistakeClass);
                    sb.Append(": ");
                    sb.AppendLine(x.TextContainingMistake);
                }
                sb.AppendLine("--------------");
            }
            return sb.ToString();
        }

        public bool IsEmpty()
        {
            return this._first == null;
        }

        /// <summary>
        /// With clearMistakes set, each sentence's mistakes are cleared before the chain is
        /// dropped; the sentences keep their SentenceList and Index values.
        /// </summary>
        public void Clear(bool clearMistakes)
        {
            lock (this)
            {
                if (clearMistakes)
                {
                    for (XNode n = this._first; n != null; n = n._next)
                    {
                        n._sentence.ClearMistakes();
                    }
                }
                this._first = null;
                this._last = null;
                this._current = null;
            }
        }

        public bool Contains(XSentence s)
        {
            lock (this)
            {
                for (XNode n = this._first; n != null; n = n._next)
                {
                    if (n._sentence == s)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Link sets only this._next and n._prev, leaving the other two links untouched, so each
        /// insert splices the far side with a second Link call.
        /// </summary>
        class XNode
        {
            public XSentence _sentence = null;
            public XNode _next = null;
            public XNode _prev = null;
            public XNode(XSentence s)
            {
                this._sentence = s;
            }

            public void Link(XNode n)
            {
                this._next = n;
                n._prev = this;
            }
        }
    }
}
