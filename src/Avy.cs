/*
 * Holds one combatant's state for a showdown round, either a human on a PlayerIndex or a computer
 * opponent. Initialize decides which one it is, Update times the reaction once the Flash phase
 * starts, and HandleInput marks the response. A human responds with a button press, and a computer
 * responds when the elapsed time reaches CPtime.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input.Touch;

namespace Avatar_Showdown
{
    class Avy
    {
        public short GamerIndex;
        public PlayerIndex PlayerIndex;
        public byte[] AvatarDescription;
        public bool hasInitialized;
        public bool isCP;
        public double CPtime;
        public int CPlevel;
        public bool hasResponded;
        public bool hasLoaded;
        public double timeFlash;
        public double timeResponse;
        /// <summary>
        /// A level of 0 means a human player.
        /// </summary>
        public void Initialize(SignedInGamer gamer)
        {
            Initialize(gamer, 0);
        }
        /// <summary>
        /// Any cpLevel below 1 reads the gamer's avatar and index, so gamer must then be non-null;
        /// the computer branch never touches gamer. SetCP returns the reaction time and fills
        /// AvatarDescription, and its text output is discarded.
        /// </summary>
        public void Initialize(SignedInGamer gamer, int cpLevel)
        {
            if (cpLevel < 1)
            {
                AvatarDescription = gamer.Avatar.Description;
                PlayerIndex = gamer.PlayerIndex;
                hasLoaded = false;
                isCP = false;
            }
            else
            {
                CPlevel = cpLevel;
                isCP = true;
                GamerIndex = 1;
                string s = "";
                this.CPtime = Descriptions.SetCP(cpLevel, out AvatarDescription, out s);
            }
            hasInitialized = true;
        }

        public void Update(GameTime gameTime, ShowdownPhase phase, bool reset)
        {
            // Accumulates only until a response, so timeResponse ends up as the reaction time.
            if (phase == ShowdownPhase.Flash && !hasResponded) // When Flash
            {
                timeResponse += gameTime.ElapsedGameTime.TotalSeconds;
            }
            // Reset runs after the accumulation, so a frame that both times and resets leaves the
            // timers at zero.
            if (reset)
            {
                timeFlash = 0;
                timeResponse = 0;
                hasResponded = false;
            }
        }

        public void HandleInput(InputState input)
        {
            if (hasResponded == false)
            {
                if(isCP)
                    { // Response for CPs are taken care of internally
                        // For example, with CPtime 0.3 the computer responds on the first
                        // HandleInput after 0.3 s of Flash time has been summed.
                        if(timeResponse >= CPtime)
                            hasResponded = true;
                    }
                else
                { // Player response - Check for a button press
                    PlayerIndex playerIndex;
                    if(Tools.GetAnyButtonPress(input, PlayerIndex, out playerIndex))
                        hasResponded = true;
                }
            }
        }
    }
}
