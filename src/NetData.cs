/*
 * Tracks one player's response in a timed round. Initialize stores the gamer's avatar description
 * and index. Update adds elapsed seconds to ResponseTime during the Flash phase until the player
 * responds, and HandleInput marks the response on that player's first button press. A reset clears
 * the round, and NetDataHost also clears its decision flags and times.
 */
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Avatar_Showdown
{
    class NetData
    {
        public byte[] AvatarDescription;
        public int PlayerIndex;

        public bool IsInitialized;



        public bool HasResponded;
        public double ResponseTime;

        public virtual void Initialize(SignedInGamer gamer)
        {
            AvatarDescription = gamer.Avatar.Description;
            PlayerIndex = (int)gamer.PlayerIndex;

            IsInitialized = true;
        }

        public virtual void Update(GameTime gameTime, MatchPhase phase, bool reset)
        {
            if (phase == MatchPhase.Flash && !HasResponded)
            {
                ResponseTime += gameTime.ElapsedGameTime.TotalSeconds;
            }


            // The reset runs after the time is added, so a reset frame always ends with
            // ResponseTime at 0.
            if (reset)
            {
                ResponseTime = 0;
                HasResponded = false;
            }
        }

        public virtual void HandleInput(InputState input)
        {
            PlayerIndex index;

            // HasResponded gates this check, so only the first press in a round counts until the
            // next reset.
            if (!HasResponded && Tools.GetAnyButtonPress(input, (PlayerIndex)PlayerIndex, out index))
            {
                HasResponded = true;
            }
        }
    }

    class NetDataClient : NetData
    {

    }
    class NetDataHost : NetData
    {
        public int ScoreHost;
        public int ScoreClient;

        public int FoulsHost;
        public int FoulsClient;

        public bool TimeDecided;
        public bool GoodHostTime;
        public bool GoodClientTime;


        public bool WinnerDecided;

        public double FlashTime;
        public double BestTime;

        public override void Initialize(SignedInGamer gamer)
        {
            // Both good-time flags start true here, but any reset sets them to false.
            GoodHostTime = GoodClientTime = true;
            base.Initialize(gamer);
        }


        public override void Update(GameTime gameTime, MatchPhase phase, bool reset)
        {
            base.Update(gameTime, phase, reset);

            if (reset)
            {
                TimeDecided = GoodHostTime = GoodClientTime = WinnerDecided = false;

                FlashTime = BestTime = 0;
            }
        }
    }
}
