/*
 * Builds the object editor as linked columns whose selections drive each other. The sprite box
 * writes straight to the object. The event list is kept in the same order as the object's events,
 * so its index picks the event; picking an event fills the action list through the object, and
 * picking an action puts its PropertyTable in the grid. Every parameter change in the grid comes
 * back through ParameterChanged, which writes it into the action and relabels its row. Adding an
 * event or an action selects the new row, which runs the same chain.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// The object editor: the object's sprite, its events, the selected event's actions and the
    /// selected action's parameters.
    /// </summary>
    public class ObjectForm : Form
    {
        public Object _Object;
        public ComboBox _Sprites = new ComboBox();
        public ComboBox _EventTypes = new ComboBox();
        public ComboBox _EventArgument = new ComboBox();
        public Button _AddEvent = new Button();
        public ListBox _Events = new ListBox();
        public ComboBox _ActionTypes = new ComboBox();
        public Button _AddAction = new Button();
        public ListView _Actions = new ListView();
        public PropertyGrid _Parameters = new PropertyGrid();

        public ObjectForm(Object o)
        {
            _Object = o;
            Text = o._Naam;
            ClientSize = new Size(700, 400);

            Place(new Label(), "Sprite", 10, 12, 50);
            Place(_Sprites, "", 60, 10, 150);
            foreach (Sprite s in o._Project._Sprites) _Sprites.Items.Add(s);
            // The current sprite is selected before the handler is attached, so opening the form
            // writes nothing back.
            _Sprites.SelectedItem = o._Sprite;
            _Sprites.SelectedIndexChanged += delegate { _Object._Sprite = (Sprite)_Sprites.SelectedItem; };

            Place(_EventTypes, "", 10, 40, 100);
            foreach (string s in ObjectEvent.PossibleEvents()) _EventTypes.Items.Add(s);
            _EventTypes.SelectedIndexChanged += delegate { FillEventArgument(); };
            Place(_EventArgument, "", 115, 40, 95);
            Place(_AddEvent, "Add event", 10, 68, 200);
            _AddEvent.Click += delegate { AddEvent(); };
            Place(_Events, "", 10, 98, 200);
            _Events.Height = 290;
            // The list holds label strings, not events. AddAction reads _Object._Events by this
            // list's index, so the two must stay in the same order.
            foreach (ObjectEvent e in o._Events) _Events.Items.Add(e.ToString());
            _Events.SelectedIndexChanged += delegate
            {
                // ShowActionsForEvent replaces the list's rows with that event's actions, each
                // tagged with its EventAction. The grid is cleared because the action it showed
                // may belong to another event.
                if (_Events.SelectedIndex >= 0) _Object.ShowActionsForEvent(_Actions, _Events.SelectedIndex);
                _Parameters.SelectedObject = null;
            };

            Place(_ActionTypes, "", 220, 40, 200);
            foreach (Action a in DsProject.Actions) _ActionTypes.Items.Add(a);
            Place(_AddAction, "Add action", 220, 68, 200);
            _AddAction.Click += delegate { AddAction(); };
            Place(_Actions, "", 220, 98, 200);
            _Actions.Height = 290;
            _Actions.View = View.Details;
            _Actions.HeaderStyle = ColumnHeaderStyle.None;
            _Actions.Columns.Add("", 195);
            _Actions.MultiSelect = false;
            // With HideSelection off, the chosen action stays highlighted while focus is in the
            // parameter grid.
            _Actions.HideSelection = false;
            _Actions.SelectedIndexChanged += delegate { ShowParameters(); };

            Place(_Parameters, "", 430, 10, 260);
            _Parameters.Height = 380;
            _Parameters.ToolbarVisible = false;
        }

        private void Place(Control c, string text, int x, int y, int width)
        {
            c.Text = text;
            c.Location = new Point(x, y);
            c.Width = width;
            // DropDownList forbids typed text, so SelectedItem is one of the listed items or null.
            if (c is ComboBox) ((ComboBox)c).DropDownStyle = ComboBoxStyle.DropDownList;
            Controls.Add(c);
        }

        private void FillEventArgument()
        {
            // The box is cleared on every type change, so a type that takes no argument leaves it
            // empty and AddEvent uses the plain constructor.
            _EventArgument.Items.Clear();
            string type = (string)_EventTypes.SelectedItem;
            // Collision offers every project object, this one included. The key types offer fixed
            // pad key names, which ObjectEvent.Compile writes into the C as Pad field names.
            if (type == "Collision")
                foreach (Object o in _Object._Project._Objects) _EventArgument.Items.Add(o);
            if (type.StartsWith("Key"))
                foreach (string key in new string[] { "A", "B", "X", "Y", "L", "R", "Start", "Select", "Left", "Right", "Up", "Down" })
                    _EventArgument.Items.Add(key);
            // Preselecting the first entry means an event type with arguments is never added
            // without one.
            if (_EventArgument.Items.Count > 0) _EventArgument.SelectedIndex = 0;
        }

        private void AddEvent()
        {
            if (_EventTypes.SelectedItem == null) return;
            // The combo holds the enum's own names, so the parse finds a member.
            ObjectEvent.TEventType type = (ObjectEvent.TEventType)Enum.Parse(typeof(ObjectEvent.TEventType), (string)_EventTypes.SelectedItem);
            ObjectEvent e = new ObjectEvent(_Object, type);
            // The argument's type picks the constructor: an Object for Collision, or a key name
            // string for the key types.
            if (_EventArgument.SelectedItem is Object) e = new ObjectEvent(_Object, type, (Object)_EventArgument.SelectedItem);
            if (_EventArgument.SelectedItem is string) e = new ObjectEvent(_Object, type, (string)_EventArgument.SelectedItem);
            _Object.AddAndShowEvent(_Events, e);
            // Selecting the new row fires SelectedIndexChanged, which shows its empty action list
            // and clears the grid.
            _Events.SelectedIndex = _Events.Items.Count - 1;
        }

        private void AddAction()
        {
            // Both an event and an action type are needed; otherwise nothing happens.
            if (_Events.SelectedIndex < 0 || _ActionTypes.SelectedItem == null) return;
            ObjectEvent e = _Object._Events[_Events.SelectedIndex];
            _Object.AddAndShowAction(_Actions, _Events.SelectedIndex, new EventAction(e, (Action)_ActionTypes.SelectedItem));
            // Selecting the new row runs ShowParameters, so the new action's values are written
            // back at once.
            _Actions.Items[_Actions.Items.Count - 1].Selected = true;
        }

        /// <summary>
        /// Shows the selected action's parameters; what the grid shows is written back at once, so
        /// that a new action compiles with the values shown.
        /// </summary>
        private void ShowParameters()
        {
            if (_Actions.SelectedItems.Count == 0) return;
            EventAction ea = (EventAction)_Actions.SelectedItems[0].Tag;
            PropertyTable table = ea.GetPropertyTable(_Object._Project);
            // Removing the handler before adding it keeps a single subscription when the same
            // table is shown again.
            table.SetValue -= ParameterChanged;
            table.SetValue += ParameterChanged;
            _Parameters.SelectedObject = table;
            ParameterChanged(table, null);
        }

        private void ParameterChanged(object sender, PropertySpecEventArgs e)
        {
            // The event carries only the table, so every row is scanned for the action whose
            // _PropertyTable is the sender.
            foreach (ListViewItem i in _Actions.Items)
            {
                EventAction ea = (EventAction)i.Tag;
                if (ea._PropertyTable != sender) continue;
                ea.WriteBackValues();
                i.Text = ea.ToString();
            }
            // Refresh makes the grid read every row from the table again.
            _Parameters.Refresh();
        }
    }
}
