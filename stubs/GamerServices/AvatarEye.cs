// Stands in for the console's AvatarEye (GamerServices avatar system): the eye shapes
// an avatar's face can show.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// An avatar's eye. Eyes take the values 0 to 13; the game casts numbers and names only Angry.
    /// </summary>
    public enum AvatarEye
    {
        /// <summary>
        /// Numbered as the game's own angry face (Avatar.SetExpression) uses it.
        /// </summary>
        Angry = 2,
    }
}
