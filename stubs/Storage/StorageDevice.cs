// Stands in for XNA 3.1's Microsoft.Xna.Framework.Storage (the console's storage devices).
// The game's files import the namespace and use nothing in it; this type only gives the
// namespace something to hold so the imports compile.

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// A storage device. Nothing in the game reads or writes one.
    /// </summary>
    public sealed class StorageDevice
    {
    }
}
