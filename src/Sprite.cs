/*
 * Sprite keeps a named Dx by Dy bitmap that starts with a red one-pixel border, exposes its fields
 * by name through GetProperty, and hangs itself under a tree node. EditByPaint writes the bitmap
 * to a temp BMP, opens it in mspaint through Utilities.Exec, and reloads the file. This only works
 * because Exec blocks until the program exits.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace WindowsFormsApplication1
{
    [Serializable()] 
    public class Sprite:PropertyObject
    {
        public DsProject _Project;
        public int Dx;
        public int Dy;

        public string Naam;
        public Bitmap bitmap;

        public override object GetProperty(string Name)
        {
            // Matching ignores case and surrounding spaces, so " DX " returns Dx; any other name
            // returns null.
            Name = Name.ToLower().Trim();
            if (Name == "dx") return Dx;
            if (Name == "dy") return Dy;
            if (Name == "naam") return Naam;

            return null;
        }


        /// <summary>
        /// Each edit by this sprite bumps the counter, giving temp1.bmp, then temp2.bmp, and so on.
        /// </summary>
        int TempFileCounter = 0;
        public Sprite(string naam, int DX, int DY)
        {
            Naam = naam;
            Dx = DX;
            Dy = DY;
            bitmap = new Bitmap(DX,DY);

            // Paints the top and bottom rows, then the left and right columns, which together make
            // the border.
            for( int x=0;x<DX;x++)
            {
                bitmap.SetPixel(x,0,Color.Red);
                bitmap.SetPixel(x,DY-1,Color.Red);
            }
            for (int y = 0; y < DY; y++)
            {
                bitmap.SetPixel(0,y, Color.Red);
                bitmap.SetPixel(DX - 1,y, Color.Red);



            }

        }



        public TreeNode AddToTree(TreeNode Node)
        {
            TreeNode sn = Node.Nodes.Add(this.ToString());
            // The node's Tag points back to this sprite.
            sn.Tag = this;
            sn.ImageIndex = 6;
            sn.SelectedImageIndex = 6;
            return sn;


        }
        public void EditByPaint()
        {
            TempFileCounter++;
            using (Bitmap bmp1 = new Bitmap(bitmap))
                bmp1.Save(Path.GetTempPath() + "temp" + TempFileCounter.ToString()+".bmp",System.Drawing.Imaging.ImageFormat.Bmp);

            Utilities.Exec(@"mspaint.exe", Path.GetTempPath() + "temp" + TempFileCounter.ToString()+".bmp", Path.GetTempPath());
            // A copy, so that the temp file is not held open after the edit.
            using (Bitmap edited = new Bitmap(Path.GetTempPath() + "temp" + TempFileCounter.ToString() + ".bmp"))
            {
                // The old bitmap is released before its reference is replaced.
                bitmap.Dispose();
                bitmap = new Bitmap(edited);
            }
        }
        public override string ToString()
        {
            return Naam;
        }
    }
    public class Utilities
    {
        public static void Exec(string Command, string Pars, string WorkingDir)
        {
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = Command;
            p.StartInfo.Arguments = Pars;
            p.StartInfo.WorkingDirectory = WorkingDir;
            p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
            p.StartInfo.CreateNoWindow = false;
            p.Start();
            // This blocks the calling thread, and with it the UI, until the started program
            // closes.
            p.WaitForExit();
            p.Dispose();

        }
    }
}
