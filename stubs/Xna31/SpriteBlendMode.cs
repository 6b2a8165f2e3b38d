// Stands in for XNA 3.1's Microsoft.Xna.Framework.Graphics.SpriteBlendMode, which MonoGame
// dropped in favour of BlendState.

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// How a sprite batch blends its sprites with the back buffer (the members the game uses).
    /// </summary>
    public enum SpriteBlendMode
    {
        /// <summary>
        /// No blending: sprites are written opaque, ignoring their alpha.
        /// </summary>
        None,
    }
}
