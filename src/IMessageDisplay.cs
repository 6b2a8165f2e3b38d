using Microsoft.Xna.Framework;

namespace Avatar_Showdown.GamerServices
{
    /// <summary>
    /// The notice display, found through Game.Services: short messages drawn over every screen.
    /// </summary>
    interface IMessageDisplay : IDrawable, IUpdateable
    {
        void ShowMessage(string message, params object[] parameters);
    }
}
