/*
 * Edits one room. Two panels stand for its top and bottom screens and let the Room paint each one.
 * A click on a panel places the object picked in the Objects box at that point on that screen, and
 * three boxes set the room's top, bottom and dual-screen backgrounds. Both handlers decide which
 * screen a panel means by comparing the sender with _TopPanel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// The room editor: the top and the bottom screen, where a click places the picked object, and
    /// the room's backgrounds.
    /// </summary>
    public class RoomForm : Form
    {
        public Room _Room;
        public Panel _TopPanel = new Panel();
        public Panel _BottomPanel = new Panel();
        public ComboBox _Objects = new ComboBox();
        public ComboBox _TopBackground = new ComboBox();
        public ComboBox _BottomBackground = new ComboBox();
        public ComboBox _DualBackground = new ComboBox();

        public RoomForm(Room r)
        {
            _Room = r;
            Text = r._Naam;
            ClientSize = new Size(440, 414);

            foreach (Panel p in new Panel[] { _TopPanel, _BottomPanel })
            {
                // Both panels share one size. Click points are in panel coordinates and go to
                // AddObject unchanged as screen positions.
                p.Size = new Size(256, 192);
                p.BackColor = Color.White;
                p.BorderStyle = BorderStyle.FixedSingle;
                p.Paint += Screen_Paint;
                p.MouseClick += Screen_MouseClick;
                Controls.Add(p);
            }
            _TopPanel.Location = new Point(10, 10);
            _BottomPanel.Location = new Point(10, 212);

            Place(_Objects, "Object", 10);
            foreach (Object o in r._Project._Objects) _Objects.Items.Add(o);
            // The first object is preselected so that a click places something; with no objects,
            // clicks are ignored.
            if (_Objects.Items.Count > 0) _Objects.SelectedIndex = 0;

            Place(_TopBackground, "Top background", 60);
            Place(_BottomBackground, "Bottom background", 110);
            Place(_DualBackground, "Dual screen background", 160);
            FillBackgrounds(_TopBackground, r._TopScreen, delegate(Background b) { _Room._TopScreen = b; });
            FillBackgrounds(_BottomBackground, r._BottomScreen, delegate(Background b) { _Room._BottomScreen = b; });
            FillBackgrounds(_DualBackground, r._DualScreen, delegate(Background b) { _Room._DualScreen = b; });
        }

        private void Place(ComboBox c, string label, int y)
        {
            Label l = new Label();
            l.Text = label;
            l.Location = new Point(276, y);
            l.Width = 155;
            // Each label sits at y with its box 22 pixels below, to the right of the panels (10 +
            // 256 + 10 = 276).
            c.Location = new Point(276, y + 22);
            c.Width = 155;
            c.DropDownStyle = ComboBoxStyle.DropDownList;
            Controls.Add(l);
            Controls.Add(c);
        }

        private void FillBackgrounds(ComboBox c, Background current, Action<Background> set)
        {
            // Index 0 is the string "(none)", so `as Background` turns picking it into null.
            c.Items.Add("(none)");
            foreach (Background b in _Room._Project._Backgrounds) c.Items.Add(b);
            // A background not in the list gives IndexOf -1, which leaves no selection. The
            // handler is attached after this line, so the initial selection writes nothing back.
            c.SelectedIndex = current == null ? 0 : c.Items.IndexOf(current);
            c.SelectedIndexChanged += delegate { set(c.SelectedItem as Background); };
        }

        public void Screen_Paint(object sender, PaintEventArgs e)
        {
            _Room.Paint(sender == _TopPanel ? Room.TScreenType.Top : Room.TScreenType.Bottom, e);
        }

        public void Screen_MouseClick(object sender, MouseEventArgs e)
        {
            if (_Objects.SelectedItem == null) return;
            Screen s = sender == _TopPanel ? _Room._Top : _Room._Bottom;
            // The new instance is added to the screen's object list. The panel is then invalidated
            // so Screen_Paint draws it.
            s.AddObject((Object)_Objects.SelectedItem, e.Location);
            ((Panel)sender).Invalidate();
        }
    }
}
