/*
 * Tests the parts that reach outside the program: a PAGfx.exe copied from the stubs folder, a
 * shell script put on PATH under the name mspaint.exe, sound playback through the configured audio
 * device, and the HTML page an action writes. Each test works in a fresh temporary folder from
 * NewFolder. The paint test changes PATH and restores it in a finally block.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    public class OutsideProgramTests
    {
        /// <summary>
        /// The stubs folder is found four levels above the folder holding the test binaries.
        /// </summary>
        private static string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs"));

        private static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void CompileWritesRoomsInstancesAndActionsAndRunsPAGfx()
        {
            DsProject.AppPath = NewFolder();
            string gfx = Path.Combine(DsProject.AppPath, "temp", "gfx");
            Directory.CreateDirectory(gfx);
            // project.Compile exports the sprite PNGs into temp/gfx and runs PAGfx there. The
            // assertions at the end read PAGfx.ini and PAGfx.log from this folder.
            File.Copy(Path.Combine(Stubs, "PAGfx.exe"), Path.Combine(gfx, "PAGfx.exe"));
            DsProject.Actions.Clear();
            DsProject.ReadAction();

            DsProject project = new DsProject("p");
            Sprite sprite = project.NewSprite();
            Object obj = project.NewObject();
            obj._Sprite = sprite;
            ObjectEvent key = new ObjectEvent(obj, ObjectEvent.TEventType.KeyHeld, "Right");
            obj._Events.Add(key);
            EventAction move = new EventAction(key, DsProject.Actions.Find(a => a._Name == "MoveSprite"));
            move._ParameterValues["dx"] = "3";
            move._ParameterValues["dy"] = "-4";
            key._Actions.Add(move);
            Room room = project.NewRoom();
            room._Top.AddObject(obj, new Point(10, 20));
            // The same object is placed on both screens, so its key event is compiled once for
            // each instance.
            room._Bottom.AddObject(obj, new Point(30, 40));

                MemoryStream mem = new MemoryStream();
            using (StreamWriter w = new StreamWriter(mem)) project.Compile(w);
            string c = System.Text.Encoding.UTF8.GetString(mem.ToArray());

            Assert.Contains("int Room_" + room._Naam + "(void) {", c);
            Assert.Contains("int Room_Step_" + room._Naam + "(void) {", c);
            // The placed point (10, 20) becomes the sprite's start coordinates.
            Assert.Contains("PA_CreateSprite(Top, " + room._Top._Objects[0]._Number + ", (void*) " + sprite.Naam + "_Sprite, OBJ_SIZE_32X32, 1, 0, 10,20);", c);
            Assert.Contains("PA_CreateSprite(Bottom, " + room._Bottom._Objects[0]._Number + ", (void*) " + sprite.Naam + "_Sprite, OBJ_SIZE_32X32, 1, 0, 30,40);", c);
            Assert.Contains("if( Pad.Held.Right ) {", c);
            Assert.Contains("PA_SetSpriteXY(Bottom,", c);
            // dx 3 is added to the bottom instance's current X.
            Assert.Contains(") + 3,PA_GetSpriteY(Bottom,", c);
            // Removing "!=" first allows C comparisons while still catching an unreplaced marker.
            Assert.DoesNotContain("!", c.Replace("!=", ""));

            Assert.True(File.Exists(Path.Combine(gfx, sprite.Naam + ".png")));
            Assert.Contains(sprite.Naam + ".png 256Colors DefaultPalet", File.ReadAllText(Path.Combine(gfx, "PAGfx.ini")));
            Assert.Contains(sprite.Naam + ".png", File.ReadAllText(Path.Combine(gfx, "PAGfx.log")));
        }

        [Fact]
        public void EditByPaintTakesBackThePictureThatPaintLeft()
        {
            string paint = NewFolder();
            string green = Path.Combine(paint, "green.bmp");
            Bitmap edited = new Bitmap(8, 8);
            edited.SetPixel(1, 1, Color.Lime);
            edited.Save(green, System.Drawing.Imaging.ImageFormat.Bmp);
            // The script copies the green bitmap over the file it is given, so EditByPaint must
            // read back that 8x8 picture.
            File.WriteAllText(Path.Combine(paint, "mspaint.exe"), "#!/bin/sh\ncp '" + green + "' \"$1\"\n");
            Process.Start("chmod", "+x " + Path.Combine(paint, "mspaint.exe")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // ':' is the Unix PATH separator. The script's folder goes first so it is found before
            // any other program of that name.
            Environment.SetEnvironmentVariable("PATH", paint + ":" + path);
            try
            {
                Sprite s = new Sprite("s", 32, 32);
                s.EditByPaint();
                // A width of 8 instead of 32 shows that the bitmap was replaced, not drawn on.
                Assert.Equal(8, s.bitmap.Width);
                Assert.Equal(Color.Lime.ToArgb(), s.bitmap.GetPixel(1, 1).ToArgb());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void PlayPlaysTheWavFileToItsEnd()
        {
            string wav = Path.Combine(NewFolder(), "beep.wav");
            // 40000 mono 16-bit frames at 8000 Hz make five seconds of sound, or 80000 data bytes.
            int frames = 40000;
            using (BinaryWriter w = new BinaryWriter(File.Create(wav)))
            {
                // The RIFF size counts the 36 header bytes after this field plus the data.
                w.Write(System.Text.Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + frames * 2);
                w.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt ")); w.Write(16);
                // PCM format 1, one channel, 8000 Hz, 16000 bytes per second, 2-byte blocks, 16
                // bits per sample.
                w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
                w.Write(System.Text.Encoding.ASCII.GetBytes("data")); w.Write(frames * 2);
                // A sine wave with amplitude 8000, well inside the 16-bit range.
                for (int i = 0; i < frames; i++) w.Write((short)(8000 * Math.Sin(i * 0.3)));
            }
            // Deleting any earlier output means the length read below comes only from this
            // playback.
            File.Delete("/tmp/ds-editor-sound.wav");
            Sound s = new Sound("beep");
            s._FileName = wav;

            // The length is read as soon as Play returns, so Play has to finish and release the
            // device first.
            s.Play();

            // The stand-in sound card (stubs/asound.conf) writes what is played to this file; ALSA
            // holds back its last buffer until the device is closed.
            long written = new FileInfo("/tmp/ds-editor-sound.wav").Length;
            // The header is 44 bytes and the data 80000, so more than 44 + 40000 means over half
            // the samples reached the device.
            Assert.True(written > 44 + frames, written + " bytes written");
        }

        [Fact]
        public void WriteAsHtmlWritesTheActionsPage()
        {
            Action a = new Action("Jump", "Jumps up");
            a._Parameters.Add(new IntegerParameter("height", 1));
            a._Parameters[0].Comment = "pixels";
            a._ActionCodes[0] = "init();";
            // The parameter marker !1! is expected verbatim in the page.
            a._ActionCodes[2] = "jump(!1!);";

            // WriteAsHtml returns the path of the file it wrote.
            string file = a.WriteAsHtml();

            string page = File.ReadAllText(file);
            Assert.Contains("<H2>Jump</H2>", page);
            Assert.Contains("Jumps up", page);
            Assert.Contains("<B>ARG</B> height, Integer  (pixels)", page);
            Assert.Contains("<B>[AtStart]</B> init();", page);
            Assert.Contains("<B>[InsideLoop]</B> jump(!1!);", page);
            // A position with no code gets no section.
            Assert.DoesNotContain("[BeforeLoop]", page);
        }
    }
}
