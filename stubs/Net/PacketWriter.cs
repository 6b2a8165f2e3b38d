// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process.
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// Collects the values of one packet in a memory stream; LocalNetworkGamer.SendData takes them
    /// and leaves the writer empty for the next packet.
    /// </summary>
    public class PacketWriter : BinaryWriter
    {
        #region Constructors

        public PacketWriter()
            : base(new MemoryStream())
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the colour as its packed 32-bit value.
        /// </summary>
        public void Write(Color value)
        {
            Write(value.PackedValue);
        }

        public void Write(Vector2 value)
        {
            Write(value.X);
            Write(value.Y);
        }

        /// <summary>
        /// Returns the bytes written so far and empties the writer.
        /// </summary>
        internal byte[] TakeData()
        {
            Flush();
            MemoryStream stream = (MemoryStream)BaseStream;
            byte[] data = stream.ToArray();
            stream.SetLength(0);
            return data;
        }

        #endregion
    }
}
