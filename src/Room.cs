/*
 * A room with a top and a bottom Screen, grid settings and up to three optional backgrounds. A
 * static counter numbers the rooms, so the first room created in a session gets 1. It compiles
 * into Room_<name>, which resets the sprite and background systems and sets up objects and
 * backgrounds. It also compiles into Room_Step_<name>, which runs the objects' events only while
 * curr_room equals its number. Painting goes to the screen asked for.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace WindowsFormsApplication1
{
    [Serializable]
    public class Room : PropertyObject
    {
        public DsProject _Project;
        public String _Naam = "New";
        public Screen _Top = null;
        public Screen _Bottom = null;
        public int _GridX = 32;
        public int _GridY = 32;
        public bool _UseGrid = false;
        public bool _ShowGrid = false;
        public int _Number = -1;

        public Background _DualScreen = null;
        public Background _BottomScreen = null;
        public Background _TopScreen = null;

        private static int sNumber = 0;

        public override object GetProperty(string Name)
        {
            // Keys are matched case-insensitively after trimming; unknown keys give null.
            Name = Name.ToLower().Trim();
            if (Name == "top") return _Top;
            if (Name == "bottom") return _Bottom;
            if (Name == "naam") return _Naam;
            if (Name == "number") return _Number;
            return null;
        }

        public enum TScreenType { Top, Bottom };
        public Room(String Naam)
        {
            _Naam = Naam;
            _Top = new Screen(this, Screen.TScreen.Top);
            _Bottom = new Screen(this, Screen.TScreen.Bottom);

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
        /// The room name is pasted into C function names, so it must be a valid C identifier; a
        /// room named Level1 yields Room_Level1 and Room_Step_Level1. The setup code ignores Indent
        /// and compiles the screens at one tab. The InsideLoop branch only writes the call to the
        /// step function at the given indent.
        /// </summary>
        public void Compile(StreamWriter w, Action.TCodePosition Pos, int Indent)
        {
            String Ind = "";
            for (int i = 0; i < Indent; i++)
                Ind += "\t";
            if (Pos == Action.TCodePosition.AtStart)
            {
                w.WriteLine("int Room_" + _Naam + "(void) {");
                w.WriteLine("PA_ResetBgSys();");
                w.WriteLine("PA_ResetSpriteSys();");
                w.WriteLine("PA_InitText(0, 0);");
                w.WriteLine("PA_InitText(1, 0);");
                _Top.Compile(w, Pos, 1);
                _Bottom.Compile(w, Pos, 1);
                // Backgrounds are compiled after the screens' objects, each with its own constant
                // as the last argument.
                if (_DualScreen != null)
                    _DualScreen.Compile(w, Pos, Indent, 3);
                if (_BottomScreen != null)
                    _BottomScreen.Compile(w, Pos, Indent, 0);
                if (_TopScreen != null)
                    _TopScreen.Compile(w, Pos, Indent, 1);




                w.WriteLine("}");

                w.WriteLine("int Room_Step_" + _Naam + "(void) {");
                w.WriteLine("if( curr_room == " + _Number + " )");
                w.WriteLine("{");
                _Top.Compile(w, Action.TCodePosition.InsideLoop, 1);
                _Bottom.Compile(w, Action.TCodePosition.InsideLoop, 1);
                w.WriteLine("}");
                w.WriteLine("}");
            }
            if (Pos == Action.TCodePosition.InsideLoop)
            {
                w.WriteLine(Ind + "Room_Step_" + _Naam + "();");
            }
        }

        public TreeNode AddToTree(TreeNode Node)
        {
            // The node shows the room name and carries the room in Tag, so the room can be found
            // again from the node.
            TreeNode n = Node.Nodes.Add(ToString());
            n.Tag = this;
            n.ImageIndex = 4;
            n.SelectedImageIndex = 4;
            return n;
        }

        public void Paint(TScreenType Position, PaintEventArgs e)
        {
            if (Position == TScreenType.Top) _Top.Paint(e);
            if (Position == TScreenType.Bottom) _Bottom.Paint(e);
        }

        public override string ToString()
        {
            return _Naam;
        }
    }
}
