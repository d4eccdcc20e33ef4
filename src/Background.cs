using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace WindowsFormsApplication1
{
    [Serializable]
    public class Background : PropertyObject
    {
        public Bitmap bitmap;

        /// <summary>
        /// Matching ignores case and surrounding spaces, and any unknown property name returns
        /// null.
        /// </summary>
        public override object GetProperty(string Name)
        {
            Name = Name.ToLower().Trim();
            if (Name == "filename") return _FileName;
            else if (Name == "name") return Naam;
            else if (Name == "number") return _Number;
            else return null;

        }

        public string _FileName = "";
        public string Naam = "";
        public int _Number = 0;
        public DsProject _Project = null;

        public bool _ScrollingBackground = false;
      
        /// <summary>
        /// Temp file counter. Is used when editin a background, to prevent some access problems to the file.
        /// </summary>
        private int TempFileCounter = 0;

        public Background(string Name)
        {
            Naam = Name;
        }
       

        /// <summary>
        /// Only AtStart emits code, and Naam goes in unquoted as an identifier. Example: Indent 2,
        /// screen 1 gives two tabs then "PA_EasyBgLoad(1, 0 , name);".
        /// </summary>
        public void Compile(StreamWriter w, Action.TCodePosition Pos, int Indent, int screen)
        {
            string TabsS = "";
            for (int t = 0; t < Indent; t++) TabsS += "\t";

            if (Pos == Action.TCodePosition.AtStart)
            {
               
                    w.WriteLine(TabsS + "PA_EasyBgLoad("+screen.ToString()+", 0 , " + Naam + ");");
            }

        }
        public TreeNode AddToTree(TreeNode Node)
        {
            TreeNode t = Node.Nodes.Add(ToString());
            t.Tag = this;
            t.ImageIndex = 2;
            t.SelectedImageIndex = 2;
            return t;
        }

        public override string ToString()
        {
            return Naam;
        }

        public void EditByPaint()
        {

            if (bitmap != null)
            {
                // Each edit gets a new numbered file name in the temp folder, so "temp3.bmp"
                // follows "temp2.bmp". When bitmap is null nothing happens.
                TempFileCounter++;
                using (Bitmap tempBitmap = new Bitmap(bitmap))
              tempBitmap.Save(Path.GetTempPath() + "temp" + TempFileCounter.ToString() + ".bmp", System.Drawing.Imaging.ImageFormat.Bmp);
              Utilities.Exec("mspaint.exe", Path.GetTempPath() + "temp" + TempFileCounter.ToString() + ".bmp", Path.GetTempPath());
             // Whatever is in the file when Exec returns replaces the current bitmap, as a copy
             // so that the file is not held open.
             using (Bitmap edited = new Bitmap(Path.GetTempPath() + "temp" + TempFileCounter.ToString() + ".bmp"))
             {
                 bitmap.Dispose();
                 bitmap = new Bitmap(edited);
             }
           
                
            }

        }
    }
}
