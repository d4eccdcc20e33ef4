/*
 * One display of a room. It owns the object instances placed on it and answers property lookups,
 * including indexed access to those instances. It forwards compilation to each instance in list
 * order, and paints an editing grid with the instances' sprites on top.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Drawing.Drawing2D;

namespace WindowsFormsApplication1
{
    [Serializable]
    public class Screen : PropertyObject
    {
        public int Width = 200;
        public int Height = 150;
        public int dx = 32;
        public int dy = 32;
        public Room _Room = null;
        public enum TScreen { Top, Bottom };
        public TScreen _Screen = TScreen.Top;
        public List<ObjectInstance> _Objects = new List<ObjectInstance>();

        public override object GetProperty(string Name)
        {
            Name = Name.ToLower().Trim();

            if (Name == "width") return Width;
            if (Name == "height") return Height;
            // A key like "objectinstance(2)" returns the third placed instance, since the index is
            // zero-based. A key without both brackets, with a non-number inside, or with an index
            // outside 0 to Count-1 gives null.
            if (Name.Length >= 14 && Name.Substring(0, 14) == "objectinstance")
            {
                int brac1 = Name.IndexOf('(');
                int brac2 = Name.IndexOf(')', brac1 + 1);
                if (brac1 < 0 || brac2 < 0)
                    return null;
                int index;
                if (!int.TryParse(Name.Substring(brac1 + 1, brac2 - brac1 - 1), out index) || index < 0 || index >= _Objects.Count)
                    return null;
                return _Objects[index];
            }

            return null;
        }

        public Screen(Room r, TScreen screen)
        {
            _Room = r;
            _Screen = screen;
        }

        public void AddObject(Object o, Point p)
        {
            // The new instance takes the next number from the shared ObjectInstance counter.
            _Objects.Add(new ObjectInstance(o, p, this));
        }

        public void Compile(StreamWriter w, Action.TCodePosition Pos, int Indent)
        {
            foreach (ObjectInstance i in _Objects)
            {
                i.Compile(w, Pos, Indent);
            }
        }


        public void Paint(PaintEventArgs e)
        {
            using (Pen Solid = new Pen(Color.Black))
            using (Pen DashedGreen = new Pen(Color.Green))
            {
                // Width and Height count grid cells, not pixels. With the defaults 200 and 150 and
                // 32-pixel cells, 201 vertical lines run down to y 4800 and 151 horizontal lines
                // run across to x 6400.
                for (int i = 0; i <= Width; i++)
                    e.Graphics.DrawLine(Solid, new Point(i * dx, 0), new Point(i * dx, dy * Height));
                for (int i = 0; i <= Height; i++)
                    e.Graphics.DrawLine(Solid, new Point(0, i * dy), new Point(Width * dx, i * dy));

                e.Graphics.DrawLine(DashedGreen, new Point(0, 128), new Point(192, 128));
                e.Graphics.DrawLine(DashedGreen, new Point(192, 0), new Point(192, 128));

                // Sprites are drawn after the grid, unscaled at their initial positions, so they
                // cover the lines.
                foreach (ObjectInstance o in _Objects)
                {
                    e.Graphics.DrawImageUnscaled(o._Object._Sprite.bitmap, o._Position);
                }
            }
        }
    }
}
