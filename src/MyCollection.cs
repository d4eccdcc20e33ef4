/*
 * Keeps a list of items with a selected index, shows the selected item as text, and reports each
 * change of index to a callback along with its name.
 */
using System;
using System.Collections.Generic;

namespace WindowsFormsApplication1
{
    [Serializable]
    public class MyCollection
    {
        public List<object> _Collection = null;
        private int _SelectedItem = -1;
        public string _Name = "";
        public PropertyTable.ValueChangedFunction _ValueChangedCallback = null;

        /// <summary>
        /// The index is stored unchecked and the callback is not called here.
        /// </summary>
        public MyCollection(string n, List<object> c, int s, PropertyTable.ValueChangedFunction f)
        {
            _Name = n;
            _Collection = c;
            _SelectedItem = s;
            _ValueChangedCallback = f;
        }

        public override string ToString()
        {
            // An index of -1, or one equal to Count, gives the fixed text instead.
            if (_SelectedItem >= 0 && _SelectedItem < _Collection.Count)
                return _Collection[_SelectedItem].ToString();
            return "index out of range";
        }

        public string SelectedItemString
        {
            get { return ToString(); }
            set
            {
                // The match ignores case and the loop goes on, so the last match wins; with no
                // match the selection stays.
                for (int i = 0; i < _Collection.Count; i++)
                    if (String.Compare(_Collection[i].ToString(), value, true) == 0)
                        SelectedItem = i; 

            }
        }
        public int SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                bool changed = _SelectedItem != value;

                // The new index is stored before the callback runs, so the callback reads the new
                // value.
                _SelectedItem = value;

                if (changed)
                {
                    if (_ValueChangedCallback != null)
                        _ValueChangedCallback(_Name, this);
                }
            }
        }
    }
}
