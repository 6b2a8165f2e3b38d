// Stands in for the console's AvatarAnimationPreset (GamerServices avatar system): the built-in
// avatar animations.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A built-in animation; the game picks them only by number (0, 10, 18, 19 and 25 to 30), so
    /// no preset is named here.
    /// </summary>
    public enum AvatarAnimationPreset
    {
    }
}
