/*
 * One placement of an Object on a room Screen at a starting point. Its number comes from a static
 * counter shared by every instance, so numbers are unique across all rooms within a session and
 * serve as the sprite number in the generated C.
 */
using System;
using System.IO;
using System.Drawing;

namespace WindowsFormsApplication1
{
    [Serializable]
    public class ObjectInstance : PropertyObject
    {
        public Object _Object = null;
        public Screen _Screen = null;
        public Point _Position;
        public int _Number = -1;

        public override object GetProperty(string Name)
        {
            // Keys are matched case-insensitively after trimming; any other key gives null.
            Name = Name.ToLower().Trim();
            if (Name == "object") return _Object;
            if (Name == "initial_position") return _Position;
            if (Name == "number") return _Number;
            return null;
        }

        private static int sNumber = 0;
        public ObjectInstance(Object o, Point p, Screen s)
        {
            _Object = o;
            _Position = p;
            _Screen = s;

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
        /// At start the instance loads the default palette and creates its sprite. For example,
        /// number 2 on the top screen at (10,20), with a sprite whose Dx and Dy are 32, gives
        /// PA_CreateSprite(Top, 2, ..., OBJ_SIZE_32X32, 1, 0, 10,20); _Object._Sprite must be set.
        /// Inside the loop it compiles each of its object's events one tab deeper.
        /// </summary>
        public void Compile(StreamWriter w, Action.TCodePosition Pos, int Indent)
        {
            String Ind = "";
            for (int i = 0; i < Indent; i++)
                Ind += "\t";
            if (Pos == Action.TCodePosition.AtStart)
            {
                w.WriteLine(Ind + "PA_LoadSpritePal(" + _Screen._Screen + ", 0, (void*)DefaultPalet_Pal);");

                w.WriteLine(Ind + "PA_CreateSprite(" + _Screen._Screen + ", " + this._Number + ", (void*) " + _Object._Sprite.Naam + "_Sprite, OBJ_SIZE_" + _Object._Sprite.Dx + "X" + _Object._Sprite.Dy + ", 1, 0, " + _Position.X.ToString() + "," + _Position.Y.ToString() + ");");
            }
            if (Pos == Action.TCodePosition.InsideLoop)
            {
                foreach (ObjectEvent e in _Object._Events)
                {
                    e.Compile(w, Pos, Indent + 1, this);
                }
            }
        }
    }
}
