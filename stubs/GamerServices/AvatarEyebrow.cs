// Stands in for the console's AvatarEyebrow (GamerServices avatar system): the eyebrow shapes
// an avatar's face can show.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// An avatar's eyebrow. Eyebrows take the values 0 to 4; the game casts numbers and names only Angry.
    /// </summary>
    public enum AvatarEyebrow
    {
        /// <summary>
        /// Numbered as the game's own angry face (Avatar.SetExpression) uses it.
        /// </summary>
        Angry = 2,
    }
}
