// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process.
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// Reads back one received packet; LocalNetworkGamer.ReceiveData replaces its contents with the
    /// next packet and moves it to the start.
    /// </summary>
    public class PacketReader : BinaryReader
    {
        #region Constructors

        public PacketReader()
            : base(new MemoryStream())
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads a colour written by PacketWriter.Write(Color).
        /// </summary>
        public Color ReadColor()
        {
            Color value = new Color();
            value.PackedValue = ReadUInt32();
            return value;
        }

        public Vector2 ReadVector2()
        {
            float x = ReadSingle();
            float y = ReadSingle();
            return new Vector2(x, y);
        }

        /// <summary>
        /// Makes the packet's bytes the reader's whole contents, read from the start.
        /// </summary>
        internal void SetData(byte[] data)
        {
            MemoryStream stream = (MemoryStream)BaseStream;
            stream.SetLength(0);
            stream.Write(data, 0, data.Length);
            stream.Position = 0;
        }

        #endregion
    }
}
