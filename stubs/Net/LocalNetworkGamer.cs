// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process.
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// A session gamer playing on this machine: a signed-in profile, which sets its own ready flag
    /// and sends and receives packets.
    /// </summary>
    public class LocalNetworkGamer : NetworkGamer
    {
        #region Fields

        /// <summary>
        /// Packets delivered to this gamer and not yet read, oldest first, each with its sender.
        /// </summary>
        private Queue<(NetworkGamer Sender, byte[] Data)> packets = new Queue<(NetworkGamer Sender, byte[] Data)>();

        #endregion

        #region Constructors

        internal LocalNetworkGamer(NetworkSession session, SignedInGamer signedInGamer)
            : base(session, signedInGamer.Gamertag)
        {
            SignedInGamer = signedInGamer;
        }

        #endregion

        #region Properties

        public SignedInGamer SignedInGamer { get; private set; }

        /// <summary>
        /// Whether this gamer is ready to play; unlike a remote gamer's, it can be set here.
        /// </summary>
        public new bool IsReady
        {
            get { return isReady; }
            set { isReady = value; }
        }

        public bool IsDataAvailable
        {
            get { return packets.Count > 0; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Delivers what the writer holds to every other gamer in the session and empties the
        /// writer. Every gamer is in this process, so each packet arrives, in order.
        /// </summary>
        public void SendData(PacketWriter data, SendDataOptions options)
        {
            byte[] packet = data.TakeData();
            foreach (NetworkGamer gamer in session.AllGamers)
            {
                LocalNetworkGamer recipient = gamer as LocalNetworkGamer;
                if (recipient != null && recipient != this)
                    recipient.packets.Enqueue((this, packet));
            }
        }

        /// <summary>
        /// Puts the oldest packet delivered to this gamer into the reader, from its start, and
        /// gives who sent it. Returns the packet's length in bytes.
        /// </summary>
        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            (NetworkGamer Sender, byte[] Data) packet = packets.Dequeue();
            data.SetData(packet.Data);
            sender = packet.Sender;
            return packet.Data.Length;
        }

        #endregion
    }
}
