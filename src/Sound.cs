/*
 * Represents a named sound entry with a file path and number, which it exposes by name through
 * GetProperty, shows as a tree node and plays through WAVSounds.
 */
namespace WindowsFormsApplication1
{
    [System.Serializable]
    public class Sound : PropertyObject
    {
        public string _FileName = "";
        public string _Name = "";
        public int _Number = 0;
        public DsProject _Project = null;

        public Sound(string Name)
        {
            this._Name = Name;
        }

        public override object GetProperty(string Name)
        {
            // Lower-casing and trimming first means " FileName " and "FILENAME" both match the
            // "filename" case.
            Name = Name.ToLower().Trim();
            switch (Name)
            {
                case "filename":
                    return this._FileName;
                case "name":
                    return this._Name;
                case "number":
                    return this._Number;
                // Any unrecognised property name yields null.
                default:
                    return null;
            }
        }

        public System.Windows.Forms.TreeNode AddToTree(System.Windows.Forms.TreeNode Node)
        {
            System.Windows.Forms.TreeNode node = Node.Nodes.Add(this.ToString());
            // Tagging the node with this sound lets code that handles the tree get the Sound back
            // from a selected node.
            node.Tag = this;
            node.ImageIndex = 5;
            // Using the same image index as ImageIndex keeps the icon unchanged when the node is
            // selected.
            node.SelectedImageIndex = 5;
            return node;
        }

        public override string ToString()
        {
            return this._Name;
        }

        public void Play()
        {
            WAVSounds player = new WAVSounds();
            // Passes the player's SND_SYNC flag along with the stored file name.
            player.Play(this._FileName, player.SND_SYNC);
        }
    }
}
