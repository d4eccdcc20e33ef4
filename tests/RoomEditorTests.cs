/*
 * Tests RoomForm: a click on a screen panel places the object picked in the list at the mouse
 * position on that panel's screen (top or bottom), and painting a panel draws only that screen's
 * instances.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    public class RoomEditorTests
    {
        [Fact]
        public void ClickPlacesThePickedObjectOnThatScreenAndPaintDrawsIt()
        {
            DsProject project = new DsProject("p");
            Object obj = project.NewObject();
            obj._Sprite = project.NewSprite();
            Room room = project.NewRoom();

            using (RoomForm form = new RoomForm(room))
            {
                form._Objects.SelectedItem = obj;
                // The handlers are called directly, and the sender panel decides which screen gets
                // the instance.
                form.Screen_MouseClick(form._TopPanel, new MouseEventArgs(MouseButtons.Left, 1, 40, 50, 0));
                form.Screen_MouseClick(form._BottomPanel, new MouseEventArgs(MouseButtons.Left, 1, 100, 70, 0));

                Assert.Equal(new Point(40, 50), room._Top._Objects[0]._Position);
                Assert.Equal(new Point(100, 70), room._Bottom._Objects[0]._Position);
                Assert.Same(obj, room._Bottom._Objects[0]._Object);
                // The pixel 5 to the right of the click point is expected to be red.
                Assert.Equal(Color.Red.ToArgb(), Painted(form, form._TopPanel).GetPixel(40 + 5, 50).ToArgb());
                Bitmap bottom = Painted(form, form._BottomPanel);
                Assert.Equal(Color.Red.ToArgb(), bottom.GetPixel(100 + 5, 70).ToArgb());
                // The bottom panel has nothing red where the top instance was placed, so each
                // panel paints only its own screen.
                Assert.NotEqual(Color.Red.ToArgb(), bottom.GetPixel(40 + 5, 50).ToArgb());
            }
        }

        private static Bitmap Painted(RoomForm form, Panel screen)
        {
            // Painted draws a panel into a 256 by 192 bitmap so that its pixels can be read back.
            Bitmap b = new Bitmap(256, 192);
            using (Graphics g = Graphics.FromImage(b))
                form.Screen_Paint(screen, new PaintEventArgs(g, new Rectangle(0, 0, 256, 192)));
            return b;
        }
    }
}
