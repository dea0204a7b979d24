// Stand-in for UnityEngine.TextAsset: the text (and bytes) of a data file.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this("") { }
        public TextAsset(string text)
        {
            this.text = text ?? "";
            data = Encoding.UTF8.GetBytes(this.text);
        }
        internal TextAsset(byte[] bytes)
        {
            data = bytes;
            text = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        }

        public string text { get; }
        /// <summary>
        /// Gives the held array itself; Unity gives a new copy on each read.
        /// </summary>
        public byte[] bytes { get { return data; } }
    }
}
