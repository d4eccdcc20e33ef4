/*
 * Defines game objects that expose a few named properties and own a list of events with their
 * actions. PropertyObject answers null for every name; Object answers 'sprite', 'naam' and
 * 'number' after trimming and lower-casing, which is how placeholder lookups reach an object's
 * sprite. The other methods add events or actions to the stored lists and show them in Windows
 * Forms controls in the same call, so the lists and what the user sees stay in step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    [Serializable]
    public class PropertyObject
    {
        public virtual object GetProperty(string Name)
        {
            return null;
            
        }





    }


    [Serializable]
    public class Object : PropertyObject
    {
        /// <summary>
        /// Shared by all objects; each constructor raises it before using it, so the first object
        /// created gets number 1.
        /// </summary>
        private static int sNumber = 0;
        public Sprite _Sprite = null;
        public int _Number = -1;
        public DsProject _Project; //For quick access
        public string _Naam;

        public List<ObjectEvent> _Events;

        public override object GetProperty(string Name)
        {
            // Build in properties
            Name = Name.ToLower().Trim();
            if (Name == "sprite")
                return _Sprite;
            else if (Name == "naam")
                return _Naam;
            else if (Name == "number")
                return _Number;
            else
                return null;
        }

        public Object(string n, Sprite s)
        {
            _Naam = n;
            _Sprite = s;
            _Events = new List<ObjectEvent>();
            // Every new object starts with one Step event, so event index 0 exists from creation.
            _Events.Add(new ObjectEvent(this, ObjectEvent.TEventType.Step));
            sNumber++;
            _Number = sNumber;

        }

        /// <summary>
        /// A loaded project keeps its numbers, so the counter moves past them for the next new one.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        private void AfterLoad(System.Runtime.Serialization.StreamingContext c)
        {
            if (_Number > sNumber) sNumber = _Number;
        }
        /// <summary>
        /// EventIndex indexes _Events; each list item carries its EventAction in Tag so a selection
        /// leads back to it.
        /// </summary>
        public void ShowActionsForEvent(ListView lv, int EventIndex)
        {
            lv.Items.Clear();
            foreach (EventAction ea in _Events[EventIndex]._Actions)
            {
                ListViewItem i = lv.Items.Add(ea.ToString());
                i.Tag = ea;
            }
        }

        public void AddAndShowAction(ListBox lv, int EventIndex,EventAction a)
        {
            _Events[EventIndex]._Actions.Add(a);
            lv.Items.Add(a);
        }

        public void AddAndShowAction(ListView lv, int EventIndex,EventAction ea)
        {
            _Events[EventIndex]._Actions.Add(ea);
            ListViewItem i = lv.Items.Add(ea.ToString());
            i.Tag = ea;
        }
        public void AddAndShowEvent(ListBox lv, ObjectEvent e)
        {
            _Events.Add(e);
            lv.Items.Add(e.ToString());
        }

        /// <summary>
        /// The new node is labelled with _Naam and carries this object in Tag.
        /// </summary>
        public TreeNode AddToTree(TreeNode Node)
        {
            TreeNode nd = Node.Nodes.Add(ToString());
            nd.Tag = this;
            nd.ImageIndex = 3;
            nd.SelectedImageIndex = 3;
            return nd;
        }

        public override string ToString()
        {
            return _Naam;

        }

    }
}
