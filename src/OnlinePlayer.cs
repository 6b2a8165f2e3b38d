/*
 * Provides a game component for a networked player that carries the player's gamer, avatar bytes,
 * Avatar, Showdown and taunt face as public fields. Its overrides only forward to the base class,
 * and HandleInput and SetUpAvatar do nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Avatar_Showdown;

namespace Avatar_Showdown
{
    class OnlinePlayer: DrawableGameComponent
    {
        #region Fields (6)

        public AvatarExpression TauntExpression;
        public SignedInGamer Gamer;
        public Showdown Showdown;
        public byte[] AvatarDescription;
        public Avatar Avatar;
        public bool HasInitialized;

        #endregion

        #region Constructors (1)

        /// <summary>
        /// Reads the game from Assets.ScreenManager, which must be set before any OnlinePlayer is
        /// built.
        /// </summary>
        public OnlinePlayer():base(Assets.ScreenManager.Game)
        {
            
        }

        #endregion

        #region Methods (7)

        // Protected Methods (2) 

        protected override void LoadContent()
        {
            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        // Public Methods (4) 

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        /// <summary>
        /// Virtual with an empty body, so derived players can add their own input handling.
        /// </summary>
        public virtual void HandleInput(InputState input)
        {
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public void SetUpAvatar()
        {
        }

        #endregion
    }
}
