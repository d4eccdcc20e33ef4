/*
 * Holds one project's sprites, sounds, backgrounds, objects and rooms, plus a static library of
 * actions shared by every project. The New methods create items, name them by list count and link
 * them back to the project. Lookups by number or name are linear first-match searches, and removal
 * is by reference. FillTree lists the items under the category nodes, which are the first five
 * top-level nodes of a TreeView. Compile first exports graphics and runs the converter. It then
 * writes a PAlib C program in which each room gets setup and step functions, goto_room switches on
 * room numbers, and main runs every room's step each frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    [Serializable]
    public class DsProject
    {
        /// <summary>
        /// Taken once from the current directory when the class is first used, so later changes of
        /// the current directory do not move it; LoadOldActions, by contrast, reads the current
        /// directory afresh.
        /// </summary>
        public static string AppPath = Directory.GetCurrentDirectory();
        public string _Name = "";
        /// <summary>
        /// These are positions of the category nodes among the TreeView's top-level nodes: sprites
        /// 0, sounds 1, backgrounds 2, objects 3 and rooms 4. The tree must therefore have at least
        /// five top-level nodes in this order.
        /// </summary>
        public const int SpriteNodeIndex = 0;
        public const int SoundNodeIndex = 1;
        public const int RoomNodeIndex = 4;
        public const int ObjectNodeIndex = 3;
        public const int BackgroundNodeIndex = 2;

        public List<Sprite> _Sprites = new List<Sprite>();
        public List<Object> _Objects = new List<Object>();
        public List<Room> _Rooms = new List<Room>();
        public List<Background> _Backgrounds = new List<Background>();
        public List<Sound> _Sound = new List<Sound>();
        /// <summary>
        /// Static, so actions loaded, built or saved here are shared by all projects; nothing in
        /// this class empties it.
        /// </summary>
        public static List<Action> Actions = new List<Action>();

        public void Clear()
        {
            _Sprites.Clear();
            _Sound.Clear();
            _Rooms.Clear();
            _Backgrounds.Clear();
            _Objects.Clear();
        }

        /// <summary>
        /// Reads every .act file directly in Actions\Old into a new list, which is returned and not
        /// added to Actions. Subfolders are not scanned, and a missing folder makes GetFiles throw.
        /// </summary>
        public static List<Action> LoadOldActions()
        {
            List<Action> Acts = new List<Action>();
            DirectoryInfo di = new DirectoryInfo(Directory.GetCurrentDirectory() + "\\Actions\\Old");
            if (di != null)
            {
                foreach (FileInfo f in di.GetFiles())
                {
                    if (f.Extension == ".act")
                    {
                        Action a = new Action();
                        a.ReadFromXtenDS(f.FullName);
                        Acts.Add(a);
                    }
                }
            }
            return Acts;
        }

        /// <summary>
        /// Appends every .act file in Actions and in each direct subfolder, without clearing first,
        /// so calling it twice lists each action twice. Subfolder files get the subfolder name as
        /// Folder. Deeper folders are not scanned, and Old is itself a subfolder, so its files are
        /// loaded here too with Folder "Old".
        /// </summary>
        public static void LoadActions()
        {
            DirectoryInfo di = new DirectoryInfo(AppPath + "\\Actions");
            foreach (FileInfo f in di.GetFiles())
            {
                if (f.Extension == ".act")
                {
                    Action a = new Action();
                    a.ReadFromXtenDS(f.FullName);
                    Actions.Add(a);
                }
            }

            foreach (DirectoryInfo d in di.GetDirectories())
            {
                foreach (FileInfo f in d.GetFiles())
                {
                    if (f.Extension == ".act")
                    {
                        Action a = new Action();
                        a.Folder = d.Name;
                        a.ReadFromXtenDS(f.FullName);
                        Actions.Add(a);
                    }
                }
            }
        }

        /// <summary>
        /// Writes each action to Actions joined with its Folder, so an action loaded from Actions\X
        /// is saved back under Actions\X.
        /// </summary>
        public static void SaveActions()
        {
            String s = AppPath + "\\Actions";
            foreach (Action a in Actions)
            {
                a.Save(Path.Combine(s, a.Folder));
            }
        }

        public DsProject(String Name)
        {
            _Name = Name;
        }

        /// <summary>
        /// Each lookup below walks its list in order and returns the first match or null. Name
        /// matches use String.Compare, which is case-sensitive, so "room_0" does not find "Room_0".
        /// </summary>
        public Object GetObject(int ObjectNumber)
        {
            foreach (Object o in _Objects)
                if (o._Number == ObjectNumber)
                    return o;
            return null;
        }
        public Object GetObject(String ObjectName)
        {
            foreach (Object o in _Objects)
                if (String.Compare(o._Naam, ObjectName) == 0)
                    return o;
            return null;
        }

        public Room GetRoom(int RoomNumber)
        {
            foreach (Room r in _Rooms)
                if (r._Number == RoomNumber)
                    return r;
            return null;
        }

        public Room GetRoom(String RoomName)
        {
            foreach (Room r in _Rooms)
                if (String.Compare(r._Naam, RoomName) == 0)
                    return r;
            return null;
        }

        public Background GetBackground(int BgNumber)
        {
            foreach (Background b in _Backgrounds)
                if (b._Number == BgNumber)
                    return b;
            return null;
        }
        public Background GetBackground(String BgName)
        {
            foreach (Background b in _Backgrounds)
                if (String.Compare(b.Naam, BgName) == 0)
                    return b;
            return null;
        }


        public Sound GetSound(int SoundNumber)
        {
            foreach (Sound s in _Sound)
                if (s._Number == SoundNumber)
                    return s;
            return null;
        }
        public Sound GetSound(String SoundName)
        {
            foreach (Sound s in _Sound)
                if (String.Compare(s._Name, SoundName) == 0)
                    return s;
            return null;
        }

        /// <summary>
        /// Saves every sprite and background bitmap as &lt;name&gt;.png in temp\gfx under AppPath,
        /// writes PAGfx.ini listing them, then runs PAGfx.exe there. A sprite named Sprite_0 gives
        /// "Sprite_0.png 256Colors DefaultPalet", matching the DefaultPalet_Pal palette that
        /// ObjectInstance.Compile loads. Two items with one name write to the same PNG.
        /// </summary>
        public void PrepareResources()
        {
            foreach (Sprite s in _Sprites)
            {
                s.bitmap.Save(Path.Combine(AppPath, "temp", "gfx", s.Naam + ".png"), System.Drawing.Imaging.ImageFormat.Png);
            }
            foreach (Background s in _Backgrounds)
            {
                s.bitmap.Save(Path.Combine(AppPath, "temp", "gfx", s.Naam + ".png"), System.Drawing.Imaging.ImageFormat.Png);
            }

            StreamWriter w = new StreamWriter(AppPath + "\\temp\\gfx\\PAGfx.ini");
            w.WriteLine("#TranspColor Magenta");
            w.WriteLine("#Sprites :");
            foreach (Sprite s in _Sprites)
            {
                w.WriteLine(s.Naam + ".png 256Colors DefaultPalet");
            }
            w.WriteLine("#Backgrounds :");
            foreach (Background s in _Backgrounds)
            {
                w.WriteLine(s.Naam + ".png EasyBg " + s.Naam);
            }
            w.Close();
            Utilities.Exec(Path.Combine(AppPath, "temp", "gfx", "PAGfx.exe"), "", Path.Combine(AppPath, "temp", "gfx"));
        }

        /// <summary>
        /// Writes the C helper insideSprite, which tests whether point (x,y) lies within a sprite's
        /// current position and size. The pieces are joined without newlines, so the helper lands
        /// on one line of output.
        /// </summary>
        private void DoRoutines(StreamWriter w)
        {
            w.WriteLine("bool insideSprite(bool screen, int sprite, s16 x, s16 y){" +
                "    u8 sw = PA_GetSpriteLx(screen, sprite);" +
                "    u8 sh = PA_GetSpriteLy(screen, sprite);" +
                "    u8 sx = (PA_GetSpriteX(screen, sprite));" +
                "    u8 sy = (PA_GetSpriteY(screen, sprite));" +
                "    return (x >= sx && x <= sx + sw && y >= sy && y < sy + sh);" +
                "}");
        }

        /// <summary>
        /// Output order: includes and the globals score, health, lives and curr_room; then each
        /// room's Room_ and Room_Step_ functions; then the helpers and goto_room; and last main.
        /// Main calls goto_room(1), then every frame calls each room's step before waiting for the
        /// vertical blank. Only the room whose number equals curr_room acts, since each step
        /// function tests that.
        /// </summary>
        public void Compile(StreamWriter w)
        {
            PrepareResources();
            w.WriteLine("#include <PA9.h>");
            w.WriteLine("#include \"all_gfx.h\"");
            w.WriteLine("");
            // ObjectInstance.Compile writes the TScreen enum by name, so "Top" and "Bottom" in the
            // output resolve through these defines to 0 and 1.
            w.WriteLine("#define Top 0");
            w.WriteLine("#define Bottom 1");
            w.WriteLine("");
            w.WriteLine("u8 score = 0;");
            w.WriteLine("u8 health = 100;");
            w.WriteLine("u8 lives = 3;");
            w.WriteLine("u8 curr_room = 0;");
            foreach (Room r in _Rooms)
            {
                w.WriteLine("");
                r.Compile(w, Action.TCodePosition.AtStart, 0);
            }
            DoRoutines(w);

            w.WriteLine("");
            w.WriteLine("int goto_next_room(){");
            w.WriteLine("   curr_room++;");
            w.WriteLine("   goto_room(curr_room);");
            w.WriteLine("}");
            w.WriteLine("");


            w.WriteLine("int goto_room(int no){");
            w.WriteLine("   curr_room = no;");
            w.WriteLine("   switch(no)");
            w.WriteLine("   {");
            foreach (Room r in _Rooms)
            {
                // Each room becomes one case keyed by its number; a room numbered 1 and named
                // Room_0 gives "case 1: Room_Room_0(); break;".
                w.WriteLine("       case " + r._Number + ": Room_" + r._Naam + "(); break;");

            }

            w.WriteLine("   }");
            w.WriteLine("}");

            w.WriteLine("");
            w.WriteLine("int main (void){");
            w.WriteLine("   PA_Init();");
            w.WriteLine("   PA_InitVBL();");
            w.WriteLine("   PA_InitText(0, 0);");
            w.WriteLine("   PA_InitText(1, 0);");
            w.WriteLine("");
            // Starts in the room numbered 1; the Room counter gives 1 to the first room created in
            // a fresh session.
            w.WriteLine("   goto_room(1);");
            w.WriteLine("   while(true) {");
            foreach (Room r in _Rooms)
            {
                r.Compile(w, Action.TCodePosition.InsideLoop, 2);
            }

            w.WriteLine("PA_WaitForVBL();");
            w.WriteLine("}");
            w.WriteLine("}");
        }

        public static void ReadAction()
        {
            Action a = new Action("GotoRoom", "Goto room X");
            a._Parameters.Add(new RoomParameter("Room", 1));
            a._ActionCodes[2] += "goto_room(!room(@1@).number!);";
            Actions.Add(a);

            Action b = new Action("MoveSprite", "Move the sprite by (dx,dy)");
            b._Parameters.Add(new IntegerParameter("dx", 1));
            b._Parameters.Add(new IntegerParameter("dy", 2));
            b._ActionCodes[2] += "PA_SetSpriteXY(!self_screen!,!self_sprite!,PA_GetSpriteX(!self_screen!,!self_sprite!) + !1!,PA_GetSpriteY(!self_screen!,!self_sprite!) + !2!);";
            Actions.Add(b);

            Action c = new Action("AddSprite", "New sprite on (x,y)");
            c._Parameters.Add(new ObjectParameter("object number", 1));
            c._Parameters.Add(new IntegerParameter("x", 2));
            c._Parameters.Add(new IntegerParameter("y", 3));
            c._ActionCodes[2] += "PA_CreateSprite(!self_screen!, !object(@1@).number!, (void*) !object(@1@).sprite.naam!_Sprite, OBJ_SIZE_!object(@1@).sprite.dx!X!object(@1@).sprite.dy!, 1, 0, !2!,!3!);";
            Actions.Add(c);

            Action d = new Action("MoveBackground", "Move the BACKGROUND by (dx,dy)");
            d._Parameters.Add(new BackgroundParameter("background", 1));
            d._Parameters.Add(new IntegerParameter("dx", 2));
            d._Parameters.Add(new IntegerParameter("dy", 3));
            d._ActionCodes[2] += "PA_LargeScrollXY(!self_screen!,!background(@1@)!,!2!, !3!);";
            Actions.Add(d);
        }

        /// <summary>
        /// These return the category nodes by the fixed indices above; a tree with fewer top-level
        /// nodes makes the indexer throw.
        /// </summary>
        public TreeNode SpriteNode(TreeView tv)
        {
            return tv.Nodes[DsProject.SpriteNodeIndex];
        }
        public TreeNode ObjectNode(TreeView tv)
        {
            return tv.Nodes[DsProject.ObjectNodeIndex];
        }
        public TreeNode RoomNode(TreeView tv)
        {
            return tv.Nodes[DsProject.RoomNodeIndex];
        }
        public TreeNode SoundNode(TreeView tv)
        {
            return tv.Nodes[DsProject.SoundNodeIndex];
        }
        public TreeNode BackgroundNode(TreeView tv)
        {
            return tv.Nodes[DsProject.BackgroundNodeIndex];
        }



        /// <summary>
        /// New items are named by the current list count, so the first sprite is Sprite_0, and get
        /// _Project pointing back here. Sprites start at 32 by 32.
        /// </summary>
        public Sprite NewSprite()
        {
            Sprite s = new Sprite("Sprite_" + _Sprites.Count, 32, 32);
            s._Project = this;
            _Sprites.Add(s);
            return s;
        }
        public Object NewObject()
        {
            Object o = new Object("Object_" + _Objects.Count, null);
            o._Project = this;
            _Objects.Add(o);
            return o;
        }
        public Room NewRoom()
        {

            Room r = new Room("Room_" + _Rooms.Count);
            r._Project = this;
            _Rooms.Add(r);
            return r;
        }
        public Sound NewSound()
        {
            Sound s = new Sound("Sound_" + _Sound.Count);
            s._Project = this;
            _Sound.Add(s);
            return s;
        }

        public Background NewBackground()
        {
            Background b = new Background("Background_" + _Backgrounds.Count);
            b._Project = this;
            _Backgrounds.Add(b);
            return b;
        }


        /// <summary>
        /// Dispatches on the runtime type to the matching overload, and an argument of none of the
        /// five types is ignored. A missing item is a no-op, because List.Remove then just returns
        /// false.
        /// </summary>
        public void Delete(object o)
        {
            if (o is Sprite) Delete(o as Sprite);
            if (o is Object) Delete(o as Object);
            if (o is Room) Delete(o as Room);
            if (o is Sound) Delete(o as Sound);
            if (o is Background) Delete(o as Background);
        }

        public void Delete(Sprite s)
        {
            _Sprites.Remove(s);
        }
        public void Delete(Object o)
        {
            _Objects.Remove(o);
        }
        public void Delete(Room r)
        {
            _Rooms.Remove(r);
        }
        public void Delete(Sound s)
        {
            _Sound.Remove(s);
        }
        public void Delete(Background b)
        {
            _Backgrounds.Remove(b);
        }




        /// <summary>
        /// Rebuilds each category from scratch: its children are cleared and re-added in list
        /// order, so the tree mirrors the lists after any change.
        /// </summary>
        public void FillTree(TreeView treeView)
        {
            SpriteNode(treeView).Nodes.Clear();
            foreach (Sprite s in _Sprites)
                s.AddToTree(SpriteNode(treeView));

            ObjectNode(treeView).Nodes.Clear();
            foreach (Object o in _Objects)
                o.AddToTree(ObjectNode(treeView));

            RoomNode(treeView).Nodes.Clear();
            foreach (Room r in _Rooms)
                r.AddToTree(RoomNode(treeView));

            SoundNode(treeView).Nodes.Clear();
            foreach (Sound s in _Sound)
                s.AddToTree(SoundNode(treeView));

            BackgroundNode(treeView).Nodes.Clear();
            foreach (Background b in _Backgrounds)
                b.AddToTree(BackgroundNode(treeView));
        }
    }
}
