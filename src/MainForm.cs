/*
 * Builds the main window around one DsProject. A toolbar holds commands that create, delete or
 * clear project items, and a TreeView is refilled from the project; a Compile command writes the
 * generated C to a fixed path. Double-clicking a node hands its Tag to Open, which picks an editor
 * by the item's type. The tree and the project stay in step only because every command calls
 * RefreshTree after changing the project.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// The main window: the project's tree and the commands that change the project.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// This is the single project the window edits. New clears it in place rather than
        /// replacing it.
        /// </summary>
        public DsProject _Project = new DsProject("Project");
        public TreeView _Tree = new TreeView();
        public ToolStrip _Commands = new ToolStrip();

        public MainForm()
        {
            Text = "DS Game Editor";
            Size = new Size(600, 520);

            // Blank placeholder icons for the image indices that the AddToTree methods set.
            _Tree.ImageList = new ImageList();
            for (int i = 0; i <= 6; i++) _Tree.ImageList.Images.Add(new Bitmap(16, 16));
            _Tree.Dock = DockStyle.Fill;
            // In the order of DsProject's node indices.
            foreach (string s in new string[] { "Sprites", "Sounds", "Backgrounds", "Objects", "Rooms" })
                _Tree.Nodes.Add(s);

            _Commands.Items.Add("New", null, delegate { _Project.Clear(); RefreshTree(); });
            _Commands.Items.Add("Sprite", null, delegate { _Project.NewSprite(); RefreshTree(); });
            _Commands.Items.Add("Sound", null, AddSound);
            _Commands.Items.Add("Background", null, AddBackground);
            _Commands.Items.Add("Object", null, delegate { _Project.NewObject(); RefreshTree(); });
            _Commands.Items.Add("Room", null, delegate { _Project.NewRoom(); RefreshTree(); });
            _Commands.Items.Add("Delete", null, delegate
            {
                if (_Tree.SelectedNode != null) _Project.Delete(_Tree.SelectedNode.Tag);
                RefreshTree();
            });

            _Commands.Items.Add("Compile", null, delegate
            {
                MessageBox.Show(this, "Wrote " + Compile());
            });
            // Only a double-click reaches Open; a single click just selects the node that Delete
            // acts on.
            _Tree.NodeMouseDoubleClick += delegate(object sender, TreeNodeMouseClickEventArgs e) { Open(e.Node.Tag); };

            Controls.Add(_Tree);
            // The ToolStrip is added last, so WinForms docks it first and it takes the top edge
            // before the tree fills the rest.
            Controls.Add(_Commands);
        }

        public void RefreshTree()
        {
            // FillTree receives the whole TreeView and rebuilds its nodes from the project.
            // Expanding afterwards keeps every category open.
            _Project.FillTree(_Tree);
            _Tree.ExpandAll();
        }

        /// <summary>
        /// Compiles the project into temp/source/main.c in the program folder and returns its path.
        /// </summary>
        public string Compile()
        {
            // Project compilation also works in temp/gfx, where the PAGfx test finds its output,
            // so that folder is created before main.c is opened.
            Directory.CreateDirectory(Path.Combine(DsProject.AppPath, "temp", "gfx"));
            string file = Path.Combine(DsProject.AppPath, "temp", "source", "main.c");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // The using block disposes the writer, which flushes main.c before its path is
            // returned for the message box.
            using (StreamWriter w = new StreamWriter(file)) _Project.Compile(w);
            return file;
        }

        /// <summary>
        /// Each check is separate rather than else-if. Inside this namespace, Object resolves to
        /// the project's Object class, not System.Object, so any other tag, or null, falls through
        /// with no action.
        /// </summary>
        public void Open(object item)
        {
            if (item is Sprite) ((Sprite)item).EditByPaint();
            if (item is Background) ((Background)item).EditByPaint();
            if (item is Sound) ((Sound)item).Play();
            if (item is Object) new ObjectForm((Object)item).Show(this);
            if (item is Room) new RoomForm((Room)item).Show(this);
        }

        private string AskFile(string filter)
        {
            OpenFileDialog d = new OpenFileDialog();
            d.Filter = filter;
            // Cancel or close returns null, which both Add handlers treat as doing nothing.
            if (d.ShowDialog(this) != DialogResult.OK) return null;
            return d.FileName;
        }

        private void AddSound(object sender, EventArgs e)
        {
            string file = AskFile("WAV files|*.wav");
            if (file == null) return;
            // The sound is created in the project first and its file set afterwards; RefreshTree
            // then shows it.
            Sound s = _Project.NewSound();
            s._FileName = file;
            RefreshTree();
        }

        private void AddBackground(object sender, EventArgs e)
        {
            string file = AskFile("Images|*.png;*.bmp;*.gif;*.jpg");
            if (file == null) return;
            Background b = _Project.NewBackground();
            b._FileName = file;
            // Bitmap's constructor reads the file now and throws if GDI+ cannot open it as an
            // image.
            b.bitmap = new Bitmap(file);
            RefreshTree();
        }
    }
}
