/*
 * Keeps mistakes of one class in a doubly linked list ordered by story, then sentence, then
 * position within the sentence, with a cursor that callers step through to visit them one at a
 * time. Add walks from the head to find each new node's place, while Remove and
 * IgnoreAllMistakesOfType unlink nodes and move the cursor off any node they remove. Add, Remove,
 * the bulk ignore and setting Ignored raise PropertyChanged for MistakeTypeAndCount, whose text
 * shows the class title with the count, "Ok" or "Ignored". The mutating methods, the MoveTo
 * searches and enumeration lock on the instance; the single cursor steps do not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Windows.Forms;

namespace Elvera
{
    public class XMistakeList : INotifyPropertyChanged, IEnumerable<XMistake>
    {
        /// <summary>
        /// A removed node keeps its own _next and _prev, and IgnoreAllMistakesOfType relies on that
        /// to keep walking after unlinking it.
        /// </summary>
        class XNode
        {
            public XMistake _mistake;
            public XNode _next;
            public XNode _prev;

            public XNode(XMistake m)
            {
                _mistake = m;
            }

            /// <summary>
            /// Sets only this node's successor and n's predecessor; n's old _next and this node's
            /// old successor are untouched, so callers link both neighbours themselves, as Add
            /// does.
            /// </summary>
            public void Link(XNode n)
            {
                _next = n; n._prev = this;
            }
        }

        /// <summary>
        /// Head of the list, null when empty; there is no tail pointer, so MoveToLast and appending
        /// in Add walk the whole list.
        /// </summary>
        XNode _first;
        /// <summary>
        /// Cursor read by Current, Next, Prev and the Have properties; null exactly when the list
        /// is empty.
        /// </summary>
        XNode _current;
        XMistakes _mistakes;
        int _count;
        bool _ignored;
        string _mistakeClass;

        /// <summary>
        /// Counts the mistake and raises PropertyChanged before linking the node, so a handler sees
        /// the new Count while enumeration does not yet include the mistake. The cursor moves only
        /// when the list was empty, onto the new sole node.
        /// </summary>
        public virtual void Add(XMistake newMistake)
        {
            lock (this)
            {
                _count++;

                RaisePropertyChanged("MistakeTypeAndCount");

                XNode n = new XNode(newMistake);
                if (_first == null)
                {
                    _first = n;
                    _current = n;
                }
                else
                {
                    // Sort key of the new mistake: story, sentence and the mistake's position in
                    // its sentence's Mistakes list.
                    int sentenceIdx = newMistake.Sentence.Index;
                    int storyIdx = newMistake.Sentence.StoryIndex;
                    int mistakeIdx = newMistake.Sentence.Mistakes.IndexOf(newMistake);

                    XNode a = _first;
                    XNode aPrev = null;
                    while (true)
                    {
                        XMistake storedMistake = a._mistake;

                        int storedSentenceIdx = storedMistake.Sentence.Index;
                        int storedStoryIdx = storedMistake.Sentence.StoryIndex;

                        // The new node goes before the first stored node that is in the same
                        // sentence at a later position, or whose sentence index is higher in the
                        // same or a later story. Example: stored (story 0, sentence 2) and (0, 5),
                        // new (0, 3): the first node fails both tests, the second passes the
                        // second test, so the new node lands between them. A mistake at an equal
                        // position goes after the stored one.
                        if ((sentenceIdx == storedSentenceIdx && storyIdx == storedStoryIdx
                                && mistakeIdx < storedMistake.Sentence.Mistakes.IndexOf(storedMistake))
                            || (storyIdx <= storedStoryIdx && sentenceIdx < storedSentenceIdx))
                        {
                            n.Link(a);
                            if (aPrev != null)
                            { aPrev.Link(n); }
                            else
                            { _first = n; }
                            break;
                        }

                        aPrev = a;
                        a = a._next;
                        // The end was reached without finding a later node, so the new node
                        // becomes the tail.
                        if (a == null)
                        {
                            aPrev.Link(n);
                            break;
                        }
                    }
                }
            }
        }

        public XMistake Current
        {
            get { return _current == null ? null :_current._mistake; }
        }

        public void MoveToFirst()
        {
            _current = _first;
        }

        /// <summary>
        /// Expects a non-empty list, since it reads _first._next without a null check.
        /// </summary>
        public void MoveToLast()
        {
            XNode last = _first;
            while (last._next != null)
            {
                last = last._next;
            }

            _current = last;
        }

        /// <summary>
        /// Returns false and leaves the cursor unchanged at the tail or on an empty list; MovePrev
        /// does the same at the head.
        /// </summary>
        public bool MoveNext()
        {
            if (_current != null && _current._next != null)
            {
                _current = _current._next;
                return true;
            }

            return false;
        }

        public bool MovePrev()
        {
            if (_current != null && _current._prev != null)
            {
                _current = _current._prev;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Next and Prev peek at the neighbours without moving the cursor and give null at either
        /// end.
        /// </summary>
        public XMistake Next
        {
            get
            {
                if (_current != null && _current._next != null)
                {
                    return _current._next._mistake;
                }
                return null;
            }
        }

        public XMistake Prev
        {
            get
            {
                if (_current != null && _current._prev != null)
                {
                    return _current._prev._mistake;
                }
                return null;
            }
        }
  
        public bool HaveNext
        {
            get { return _current != null && _current._next != null; }
        }

        public bool HavePrev
        {
            get { return _current != null && _current._prev != null; }
        }

        /// <summary>
        /// Unlinks only the first node holding m, compared with ==, and returns false when none
        /// does. If that node was the cursor, the cursor moves to the following node, or to the
        /// preceding one at the tail, and becomes null when the list empties.
        /// </summary>
        public virtual bool Remove(XMistake m)
        {
            lock (this)
            {
                for (XNode d = _first; d != null; d = d._next)
                {
                    if (d._mistake == m)
                    {
                        if (d == _first)
                        {
                            _first = d._next;
                        }
                        if (d._prev != null)
                        {
                            d._prev._next = d._next;
                        }
                        if (d._next != null)
                        {
                            d._next._prev = d._prev;
                        }
                        if (d == _current)
                        {
                            if (d._next != null)
                            {
                                _current = d._next;
                            }
                            else
                            {
                                _current = d._prev;
                            }
                        }

                        _count--;

                        RaisePropertyChanged("MistakeTypeAndCount");

                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Removes every node whose MistakeClass equals mistakeType and returns those mistakes in
        /// list order; it leaves Ignored unchanged and raises PropertyChanged once per removed
        /// node.
        /// </summary>
        public virtual List<XMistake> IgnoreAllMistakesOfType(string mistakeType)
        {
            List<XMistake> removedMistakes = new List<XMistake>();
            
            lock (this)
            {
                // The loop still advances through d._next after unlinking d, because unlinking
                // changes the neighbours' links and not d's own.
                for (XNode d = _first; d != null; d = d._next)
                {
                    if (d._mistake.MistakeClass == mistakeType)
                    {
                        removedMistakes.Add(d._mistake);

                        if (d == _first)
                        {
                            _first = d._next;
                        }
                        if (d._prev != null)
                        {
                            d._prev._next = d._next;
                        }
                        if (d._next != null)
                        {
                            d._next._prev = d._prev;
                        }
                        if (d == _current)
                        {
                            if (d._next != null)
                            {
                                _current = d._next;
                            }
                            else
                            {
                                _current = d._prev;
                            }
                        }

                        _count--;

                        RaisePropertyChanged("MistakeTypeAndCount");
                    }
                }
            }

            return removedMistakes;
        }

  
        /// <summary>
        /// Drops all nodes at once without raising PropertyChanged, so listeners are not told of
        /// the new zero count.
        /// </summary>
        public void Clear()
        {
            lock (this)
            {
                _first = null;
                _current = null;
                _count = 0;
            }
        }

        /// <summary>
        /// Puts the cursor on the earliest node in list order whose mistake the given list
        /// contains, by List.Contains; returns false and leaves the cursor alone when none matches.
        /// </summary>
        public bool MoveToOneOf(List<XMistake> mistakes)
        {
            lock (this)
            {
                for (XNode d = _first; d != null; d = d._next)
                {
                    if (mistakes.Contains(d._mistake))
                    {
                        _current = d;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same search for one mistake compared with ==.
        /// </summary>
        public bool MoveTo(XMistake mistake)
        {
            lock (this)
            {
                for (XNode d = _first; d != null; d = d._next)
                {
                    if (d._mistake == mistake)
                    {
                        _current = d;
                        return true;
                    }
                }
            }

            return false;
        }

        public int Count
        {
            get { return _count; }
        }

        public bool Ignored
        {
            get { return _ignored; }
            set 
            {
                _ignored = value;

                RaisePropertyChanged("MistakeTypeAndCount");
            }
        }

        /// <summary>
        /// Does nothing unless the list is ignored and was built with a class and an XMistakes
        /// owner by the two-argument constructor; the undo itself is left to that owner.
        /// </summary>
        public void UndoIgnore()
        {
            if (_ignored && _mistakes != null && !string.IsNullOrEmpty(_mistakeClass))
            {
                _mistakes.UndoIgnoreAllMistakesOfType(_mistakeClass);
            }
        }

        /// <summary>
        /// Builds "title (n)", for example "title (3)" for three mistakes. A count of zero gives
        /// "(Ok)" even when Ignored is set, since the zero test comes first.
        /// </summary>
        public string MistakeTypeAndCount
        {
            get
            {
                StringBuilder sb = new StringBuilder(50);
                sb.Append(XMistake.GetMistakeClassTitle(_mistakeClass))
                    .Append(" (")
                    ;
                    
                if (_count == 0)
                {
                    sb.Append("Ok");
                }
                else if (_ignored)
                {
                    sb.Append("Ignored");
                }
                else
                {
                    sb.Append(_count);
                }
                
                
                sb.Append (")")
                    ;

                return sb.ToString();
            }
        }

        public XMistakeList()
        { }

        public XMistakeList(string mistakeClass, XMistakes mistakes)
        {
            _mistakeClass = mistakeClass;
            _mistakes = mistakes;
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Private backing field behind explicit add and remove accessors; RaisePropertyChanged
        /// invokes it directly.
        /// </summary>
        event PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        void RaisePropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            { _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        }
        #endregion

        #region IEnumerable<XMistake> Members

        /// <summary>
        /// The lock is taken on the first MoveNext and held across every yield until the loop ends
        /// or the enumerator is disposed, so Add or Remove from another thread waits for a foreach
        /// in progress to finish.
        /// </summary>
        public System.Collections.Generic.IEnumerator<XMistake> GetEnumerator()
        {
            lock (this)
            {
                XNode n = _first;
                while (n != null)
                {
                    yield return n._mistake;
                    n = n._next;
                }
            }
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
