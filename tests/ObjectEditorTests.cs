/*
 * Drives the object editor the way a user would and checks the object model behind it. The first
 * test picks a sprite, adds a KeyHeld A event and a GotoRoom action, and picks the second room in
 * the action's parameter. It then checks both the labels and the generated C. The others check
 * ShowActionsForEvent, the event type list and the label of an action without parameters.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    public class ObjectEditorTests
    {
        [Fact]
        public void EditorAddsAnEventAndAnActionWithAPickedParameter()
        {
            DsProject.Actions.Clear();
            DsProject.ReadAction();
            DsProject project = new DsProject("p");
            Sprite sprite = project.NewSprite();
            project.NewRoom();
            Room second = project.NewRoom();
            Object obj = project.NewObject();

            using (ObjectForm form = new ObjectForm(obj))
            {
                // The form is shown so its controls get handles and their selection events fire as
                // they do in use.
                form.Show();
                form._Sprites.SelectedItem = sprite;
                form._EventTypes.SelectedItem = "KeyHeld";
                form._EventArgument.SelectedItem = "A";
                form._AddEvent.PerformClick();
                form._ActionTypes.SelectedItem = DsProject.Actions.Find(a => a._Name == "GotoRoom");
                form._AddAction.PerformClick();
                PropertyTable table = (PropertyTable)form._Parameters.SelectedObject;
                ((MyCollection)table["Room"]).SelectedItem = 1;

                Assert.Same(sprite, obj._Sprite);
                // A new object starts with its Step event, so the added event comes second.
                Assert.Equal(new object[] { "Step", "KeyHeld A" }, new ArrayList(form._Events.Items).ToArray());
                Assert.Equal("GotoRoom(" + second._Naam + ")", form._Actions.Items[0].Text);
                // Index 1 is the KeyHeld event the form added.
                EventAction ea = obj._Events[1]._Actions[0];
                using (StreamWriter w = new StreamWriter(new MemoryStream()))
                {
                    ea.Compile(w, Action.TCodePosition.InsideLoop, 0, new ObjectInstance(obj, Point.Empty, second._Top));
                    w.Flush();
                    w.BaseStream.Position = 0;
                    // The room's number, not its name, ends up in the C call.
                    Assert.Contains("goto_room(" + second._Number + ");", new StreamReader(w.BaseStream).ReadToEnd());
                }
            }
        }

        [Fact]
        public void ShowActionsForEventListsThatEventsActions()
        {
            Object obj = new Object("o", null);
            obj._Events.Add(new ObjectEvent(obj, ObjectEvent.TEventType.Create));
            // Index 1, because the new object already holds an event at 0.
            EventAction first = new EventAction(obj._Events[1], new Action("Jump", ""));
            EventAction second = new EventAction(obj._Events[1], new Action("Land", ""));
            obj._Events[1]._Actions.Add(first);
            obj._Events[1]._Actions.Add(second);
            ListView lv = new ListView();
            // A stale row that ShowActionsForEvent must remove.
            lv.Items.Add("old");

            obj.ShowActionsForEvent(lv, 1);

            Assert.Equal(2, lv.Items.Count);
            Assert.Same(first, lv.Items[0].Tag);
            Assert.Equal("Land()", lv.Items[1].Text);
        }

        [Fact]
        public void PossibleEventsAreTheEventTypes()
        {
            Assert.Equal(System.Enum.GetNames(typeof(ObjectEvent.TEventType)), ObjectEvent.PossibleEvents().ToArray());
        }

        [Fact]
        public void EventActionWithoutParametersShowsEmptyBrackets()
        {
            Assert.Equal("Jump()", new EventAction(null, new Action("Jump", "")).ToString());
        }
    }
}
