/*
 * Groups mistakes into sublists by their MistakeClass, and also keeps every mistake whose sublist
 * is not ignored in the inherited flat list. Add puts each mistake into its type's sublist,
 * creating that sublist the first time the type is seen. It copies the mistake into the flat list
 * only when that sublist is not ignored. Remove starts from the flat list and only then touches
 * the sublist. Ignoring a type flags its sublist, undoing puts the sublist's mistakes back into
 * the flat list, and the three events tell listeners about each change.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Collections.Specialized;

namespace Elvera
{
    public class XMistakeTypesList : XMistakeList
    {

        private XMistakes _mistakes;
        private MistakeCategory _mistakeCategory;

        /// <summary>
        /// Maps a MistakeClass to its sublist; an entry appears only when the first mistake of that
        /// class is added.
        /// </summary>
        private Dictionary<string, XMistakeList> _mistakeListsIndex = new Dictionary<string, XMistakeList>();
        private List<XMistakeList> _mistakeListsInOrder = new List<XMistakeList>();
        /// <summary>
        /// Type order fixed at construction; any duplicate names in typeNames are kept as given.
        /// </summary>
        private List<string> _mistakeTypesInOrder = new List<string>();

        public event EventHandler CountChanged;

        private void RaiseCountChanged()
        {
            if (CountChanged != null)
                CountChanged(this, EventArgs.Empty);
        }

        public MistakeCategory MistakeCategory
        {
            get { return _mistakeCategory; }
        }

        public XMistakeTypesList(StringCollection typeNames, XMistakes mistakes, MistakeCategory mistakeCategory)
        {
            _mistakeCategory = mistakeCategory;
            _mistakes = mistakes;
            foreach (var typeName in typeNames)
            {
                _mistakeTypesInOrder.Add(typeName);
            }
        }

        public IEnumerable<XMistakeList> EnumerateMistakeLists()
        {
            // Walks the constructor order, not the index, so sublists for classes missing from
            // typeNames are never yielded and listed types with no mistakes yet are skipped. E.g.
            // order [A, B] with sublists for B and C yields only B.
            foreach (var typeName in _mistakeTypesInOrder)
            {                
                XMistakeList ml;
                if (_mistakeListsIndex.TryGetValue(typeName, out ml))
                    yield return ml;
            }
        }

        public override void Add(XMistake newMistake)
        {
            XMistakeList list = null;
            if (!_mistakeListsIndex.TryGetValue(newMistake.MistakeClass, out list))
            {
                list = new XMistakeList(newMistake.MistakeClass, _mistakes);
                
                _mistakeListsIndex[newMistake.MistakeClass] = list;             
            }
            // The mistake goes into its sublist even when the type is ignored, so a later undo can
            // bring it back.
            list.Add(newMistake);

            if (!list.Ignored)
            {
                base.Add(newMistake);
                RaiseMistakeFound(newMistake);
                RaiseCountChanged();
                
            }
        }

        public override bool Remove(XMistake m)
        {
            // The sublist is updated only when the inherited list reports a removal, so a mistake
            // that Add kept out of the flat list stays in its sublist.
            if (base.Remove(m))
            {
                XMistakeList list = null;
                if (_mistakeListsIndex.TryGetValue(m.MistakeClass, out list))
                {
                    list.Remove(m);
                }
                RaiseMistakeDeleted(m);
                RaiseCountChanged();
                
                return true;
            }
            else
            {
                return false;
            }

        }

        public override List<XMistake> IgnoreAllMistakesOfType(string mistakeType)
        {
            XMistakeList list = null;
            if (_mistakeListsIndex.TryGetValue(mistakeType, out list))
            {
                // Flagging the sublist makes later Add calls for this type keep new mistakes out
                // of the flat list.
                list.Ignored = true;
            }

            List<XMistake> result = base.IgnoreAllMistakesOfType(mistakeType);
            RaiseCountChanged();

            return result;
        }

        public void UndoIgnoreAllMistakesOfType(string mistakeType)
        {
            XMistakeList list = null;
            if (_mistakeListsIndex.TryGetValue(mistakeType, out list))
            {
                list.Ignored = false;
                // Each mistake put back raises its own MistakeFound, but CountChanged fires once
                // after the loop, even when the type has no sublist.
                foreach (var m in list)
                {
                    base.Add(m);
                    RaiseMistakeFound(m);
                }
            }
            RaiseCountChanged();
        }

        private void RaiseMistakeDeleted(XMistake m)
        {
            if (MistakeDeleted != null)
            {
                MistakeDeleted(this, new EventArgs<XMistake>(m));
            }
        }

        public event EventHandler<EventArgs<XMistake>> MistakeFound;

        private void RaiseMistakeFound(XMistake m)
        {
            if (MistakeFound != null)
            {
                MistakeFound(this, new EventArgs<XMistake>(m));
            }
        }

        public event EventHandler<EventArgs<XMistake>> MistakeDeleted;
    }

}
