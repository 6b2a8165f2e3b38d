// Stands in for the console's FriendGamer (GamerServices): one entry in a friends list.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A friend of a signed-in profile; none exist here, as there is no friends service.
    /// </summary>
    public class FriendGamer : Gamer
    {
    }
}
