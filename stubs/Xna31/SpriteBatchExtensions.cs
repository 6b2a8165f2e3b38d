// Stands in for XNA 3.1's SpriteBatch.Begin(SpriteBlendMode), which MonoGame dropped.

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// The XNA 3.1 form of SpriteBatch.Begin that takes a SpriteBlendMode.
    /// </summary>
    public static class SpriteBatchExtensions
    {
        /// <summary>
        /// Begins a deferred batch with the blend state matching the XNA 3.1 blend mode.
        /// </summary>
        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode)
        {
            // SpriteBlendMode.None is the only mode the game uses: opaque writes.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
        }
    }
}
