/*
 * Checks the C the code generator writes, and the round trip of action definitions through save
 * and load. The first test builds a room with two instances of one object on the top screen, one
 * on the bottom and a different object on top. It compiles only the room and looks for the text
 * each event and action should produce per instance. The second test saves an edited action list
 * into a fresh folder, reloads it and compares.
 */
using System.Drawing;
using System.IO;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    public class CodeGenerationTests
    {
        private static EventAction Add(ObjectEvent e, string action)
        {
            // The action is looked up by name in the shared static list, so that list must be
            // filled before this runs.
            EventAction ea = new EventAction(e, DsProject.Actions.Find(a => a._Name == action));
            e._Actions.Add(ea);
            return ea;
        }

        [Fact]
        public void EventsAndActionsNameTheInstanceAndTheScreen()
        {
            // The action list is static and shared across tests, so each test clears and refills
            // it first.
            DsProject.Actions.Clear();
            DsProject.ReadAction();
            DsProject project = new DsProject("p");
            Object obj = project.NewObject();
            obj._Sprite = project.NewSprite();
            Background bg = project.NewBackground();
            Room room = project.NewRoom();
            // A new object already has one event at index 0, used here as the Step event, which
            // has no guard.
            ObjectEvent step = obj._Events[0];
            EventAction move = Add(step, "MoveSprite");
            move._ParameterValues["dx"] = "1";
            move._ParameterValues["dy"] = "2";
            EventAction scroll = Add(step, "MoveBackground");
            scroll._ParameterValues["background"] = bg;
            scroll._ParameterValues["dx"] = "3";
            scroll._ParameterValues["dy"] = "4";
            Add(step, "GotoRoom");
            // A collision of obj with itself, so each instance tests only against the other obj
            // instances on its screen.
            obj._Events.Add(new ObjectEvent(obj, ObjectEvent.TEventType.Collision, obj));
            obj._Events.Add(new ObjectEvent(obj, ObjectEvent.TEventType.Stylus));
            room._Top.AddObject(obj, new Point(0, 0));
            room._Top.AddObject(obj, new Point(50, 0));
            room._Bottom.AddObject(obj, new Point(0, 0));
            Object other = project.NewObject();
            other._Sprite = obj._Sprite;
            // A different object on the top screen, which the collision guard must leave out.
            room._Top.AddObject(other, new Point(100, 0));
            int top1 = room._Top._Objects[0]._Number, top2 = room._Top._Objects[1]._Number;
            int bottom = room._Bottom._Objects[0]._Number;

            MemoryStream mem = new MemoryStream();
            using (StreamWriter w = new StreamWriter(mem))
                room.Compile(w, Action.TCodePosition.AtStart, 0);
            string c = System.Text.Encoding.UTF8.GetString(mem.ToArray());

            Assert.Contains("PA_SetSpriteXY(Top," + top1 + ",PA_GetSpriteX(Top," + top1 + ") + 1", c);
            Assert.Contains("PA_SetSpriteXY(Top," + top2 + ",PA_GetSpriteX(Top," + top2 + ") + 1", c);
            Assert.Contains("PA_SetSpriteXY(Bottom," + bottom + ",PA_GetSpriteX(Bottom," + bottom + ") + 1", c);
            // Top instance 1 sees only top instance 2, since `other` is a different object.
            Assert.Contains("if( 0 || Collision(Top, " + top1 + ", " + top2 + ") ) {", c);
            // The lone bottom instance has no partner, so its guard keeps only the leading 0.
            Assert.Contains("if( 0 ) {", c);
            // Equal piece counts mean equal counts of { and }, so every guard opened is closed.
            Assert.Equal(c.Split('{').Length, c.Split('}').Length);
            Assert.Contains("goto_room();", c);
            Assert.Contains("if( Stylus.Held && insideSprite(Bottom," + bottom + ", Stylus.X, Stylus.Y)) {", c);
            Assert.Contains("PA_LargeScrollXY(Top," + bg._Number + ",3, 4);", c);
            // No "!" may remain, so every parameter marker in the action code was replaced.
            Assert.DoesNotContain("!", c);
        }

        [Fact]
        public void SavedActionsLoadBackWithTypedParametersAndComments()
        {
            // A random folder under the temp path gives SaveActions an empty Actions directory.
            DsProject.AppPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(DsProject.AppPath, "Actions"));
            DsProject.Actions.Clear();
            DsProject.ReadAction();
            Action saved = DsProject.Actions.Find(a => a._Name == "AddSprite");
            saved._Parameters[0].Comment = "the object, by name";
            saved._ActionCodes[0] = "first();\nsecond();";

            DsProject.SaveActions();
            DsProject.Actions.Clear();
            DsProject.LoadActions();

            Assert.Equal(4, DsProject.Actions.Count);
            Action loaded = DsProject.Actions.Find(a => a._Name == "AddSprite");
            Assert.Equal(saved.ToString(), loaded.ToString());
            Assert.IsType<ObjectParameter>(loaded._Parameters[0]);
            Assert.IsType<IntegerParameter>(loaded._Parameters[2]);
            // The third parameter keeps its Pos of 3 through the round trip.
            Assert.Equal(3, loaded._Parameters[2].Pos);
            Assert.Equal("the object, by name", loaded._Parameters[0].Comment);
            // Codes are compared after Trim, so saving may add surrounding whitespace. The
            // two-line code at index 0 must keep its second line.
            Assert.Equal(saved._ActionCodes[2].Trim(), loaded._ActionCodes[2].Trim());
            Assert.Contains("second();", loaded._ActionCodes[0]);
            // Only the start is compared, so loading may append text to the comment.
            Assert.StartsWith(saved._Comment, loaded._Comment);
        }
    }
}
