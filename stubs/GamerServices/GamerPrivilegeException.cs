// Stands in for the console's GamerPrivilegeException (GamerServices): raised when a profile may
// not do what was asked, such as play online.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A profile lacks the privilege for an operation.
    /// </summary>
    public class GamerPrivilegeException : Exception
    {
    }
}
