using System.Media;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Plays a WAV file; with SND_SYNC Play returns when the sound has ended.
    /// </summary>
    public class WAVSounds
    {
        public int SND_SYNC = 0;

        public void Play(string fileName, int flags)
        {
            SoundPlayer player = new SoundPlayer(fileName);
            if (flags == SND_SYNC) player.PlaySync();
            else player.Play();
        }
    }
}
