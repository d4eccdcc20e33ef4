/*
 * xUnit tests that drive DsProject and its editors: the property table an event action shows and
 * how its values get back into the action, loading and saving action files from the folder under
 * AppPath, numbering after a project is saved and loaded with BinaryFormatter, and the main window
 * tree after toolbar commands. The tests change static state (DsProject.AppPath, DsProject.Actions
 * and the private static sNumber counters), so the assembly attribute below makes them run one at
 * a time.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsFormsApplication1.Tests
{
    public class ProjectTests
    {
        [Fact]
        public void PropertyGridReadsAndWritesActionParameters()
        {
            DsProject project = new DsProject("p");
            project.NewRoom();
            Room second = project.NewRoom();
            Action a = new Action("Act", "");
            a._Parameters.Add(new RoomParameter("Room", 1));
            a._Parameters.Add(new StringParameter("Text", 2));
            EventAction ea = new EventAction(null, a);

            // The table is read through TypeDescriptor, as a PropertyGrid would read it, and the
            // test expects exactly one row for each parameter.
            PropertyTable table = ea.GetPropertyTable(project);
            PropertyDescriptorCollection rows = TypeDescriptor.GetProperties(table);
            Assert.Equal(2, rows.Count);

            // A Room parameter gets the FlagsEditor, and its value is a MyCollection that holds
            // the project's rooms in order.
            Assert.IsType<FlagsEditor>(rows["Room"].GetEditor(typeof(UITypeEditor)));
            MyCollection rooms = (MyCollection)rows["Room"].GetValue(table);
            Assert.Equal(project._Rooms.ToArray(), rooms._Collection.ToArray());
            // Index 1 is the second room, created above as second, so its name should be the value
            // written back.
            rooms.SelectedItem = 1;

            Assert.Equal(typeof(string), rows["Text"].PropertyType);
            rows["Text"].SetValue(table, "hello");

            // Values set on the table show up in _ParameterValues only after WriteBackValues.
            ea.WriteBackValues();
            Assert.Equal(second._Naam, ea._ParameterValues["Room"].ToString());
            Assert.Equal("hello", ea._ParameterValues["Text"]);
        }

        [Fact]
        public void LoadActionsReadsTheFolderAndItsSubfolders()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dir, "Actions", "Extra"));
            File.WriteAllText(Path.Combine(dir, "Actions", "Go.act"), "TYPE 1\nARG Room, Room\ngoto_room(!1!);\n");
            File.WriteAllText(Path.Combine(dir, "Actions", "Extra", "Wait.act"), "TYPE 1\nARG frames, Integer\nwait(!1!);\n");
            // AppPath and Actions are static, so they are set and cleared here before loading.
            DsProject.AppPath = dir;
            DsProject.Actions.Clear();

            DsProject.LoadActions();

            Assert.Equal(2, DsProject.Actions.Count);
            // The file in the top Actions folder is expected first, with Folder "", and the file
            // in the subfolder second, with the subfolder's name as Folder.
            Action go = DsProject.Actions[0], wait = DsProject.Actions[1];
            Assert.Equal("Go", go._Name);
            Assert.Equal("", go.Folder);
            Assert.IsType<RoomParameter>(go._Parameters[0]);
            Assert.Equal("Wait", wait._Name);
            Assert.Equal("Extra", wait.Folder);
            Assert.IsType<IntegerParameter>(wait._Parameters[0]);
            Assert.Contains("wait(!1!);", wait._ActionCodes[2]);

            // Saving and then loading again must keep the subfolder as the action's Folder.
            DsProject.SaveActions();
            DsProject.Actions.Clear();
            DsProject.LoadActions();
            Assert.Equal(2, DsProject.Actions.Count);
            Assert.Equal("Extra", DsProject.Actions[1].Folder);
        }

        [Fact]
        public void ALoadedProjectNumbersNewPartsOnAndShowsItsActions()
        {
            DsProject project = new DsProject("p");
            Object obj = project.NewObject();
            Room room = project.NewRoom();
            room._Top.AddObject(obj, new Point(0, 0));
            Action a = new Action("Act", "");
            a._Parameters.Add(new StringParameter("Text", 1));
            obj._Events[0]._Actions.Add(new EventAction(obj._Events[0], a));
            obj._Events[0]._Actions[0]._ParameterValues["Text"] = "hello";
            MemoryStream saved = new MemoryStream();
            new BinaryFormatter().Serialize(saved, project);
            // As in a new run of the program, the counters start again from zero.
            foreach (System.Type t in new System.Type[] { typeof(Object), typeof(Room), typeof(ObjectInstance) })
                t.GetField("sNumber", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);

            saved.Position = 0;
            DsProject loaded = (DsProject)new BinaryFormatter().Deserialize(saved);
            Screen top = loaded._Rooms[0]._Top;
            // This adds a second instance next to the one that was saved, so its number can be
            // compared below.
            top.AddObject(loaded._Objects[0], new Point(50, 0));

            // After the counters were set back to zero, new objects, rooms and instances must
            // still get numbers above the saved ones.
            Assert.True(loaded.NewObject()._Number > obj._Number);
            Assert.True(loaded.NewRoom()._Number > room._Number);
            Assert.True(top._Objects[1]._Number > top._Objects[0]._Number);
            // Parameter values survive serialization and can be read from the property table by
            // parameter name.
            Assert.Equal("hello", loaded._Objects[0]._Events[0]._Actions[0].GetPropertyTable(loaded)["Text"]);
        }

        [Fact]
        public void MainWindowTreeFollowsAddAndDelete()
        {
            using (MainForm form = new MainForm())
            {
                Click(form, "Sprite");
                Click(form, "Object");
                Click(form, "Room");
                Click(form, "Room");
                // Tree nodes are found through the index constants on DsProject, not by node text.
                TreeNode rooms = form._Tree.Nodes[DsProject.RoomNodeIndex];
                Assert.Equal(2, rooms.Nodes.Count);
                Assert.Single(form._Tree.Nodes[DsProject.SpriteNodeIndex].Nodes);
                Assert.Same(form._Project._Objects[0], form._Tree.Nodes[DsProject.ObjectNodeIndex].Nodes[0].Tag);

                // Delete works on the selected node, here the first room.
                form._Tree.SelectedNode = rooms.Nodes[0];
                Click(form, "Delete");
                Assert.Single(form._Tree.Nodes[DsProject.RoomNodeIndex].Nodes);
                Assert.Single(form._Project._Rooms);

                // New replaces the project, so the sprite made at the start disappears from the
                // tree.
                Click(form, "New");
                Assert.Empty(form._Tree.Nodes[DsProject.SpriteNodeIndex].Nodes);
            }
        }

        /// <summary>
        /// Click finds toolbar items by their text and calls PerformClick on each item whose text
        /// matches.
        /// </summary>
        private static void Click(MainForm form, string command)
        {
            foreach (ToolStripItem item in form._Commands.Items)
                if (item.Text == command) item.PerformClick();
        }
    }
}
