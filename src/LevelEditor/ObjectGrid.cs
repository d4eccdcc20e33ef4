/*
 * Stores items placed in the level editor: each Object keeps an image and its x and y, with Level
 * and the coordinates at -1 until set, and ObjectGrid keeps a list of them with dx, dy and a
 * default size of 10 by 10.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace LevelEditor
{
    public class Object
    {
        public int Level = -1;
        public int x = -1, y = -1;
        public Image image = null;
        
        public Object(int xx, int yy, Image img)
        {
            x = xx;
            y = yy;
            image = img;
        }        
    }

    public class ObjectGrid
    {
        public List<Object> Grid = new List<Object>();
        public int dx = -1, dy = -1;

        public int Width = 10, Height = 10;

        public ObjectGrid(int dx, int dy)
        {
            this.dx = dx;
            this.dy = dy;
        }
    }
}
