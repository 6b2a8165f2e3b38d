/*
 * A menu screen with an empty title and nothing of its own beyond the constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Avatar_Showdown
{
    class helpScreen : MenuScreen
    {
        public helpScreen()
            : base("")
        {

        }
    }
}
