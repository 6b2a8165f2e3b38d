/*
 * Turns a network exception into the message text for a non-cancellable message box, and writes
 * the full exception to the trace output first. The checks run from the most specific case to the
 * most general, and the first match picks the resource string. Join errors not listed in the
 * switch fall through to the general network checks, and anything unmatched gets the unknown-error
 * text.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using System.Diagnostics;

namespace Avatar_Showdown
{
    #region NetworkErrorScreen
    /// <summary>
    /// Screen explains that something went wrong with a network session.
    /// </summary>
    internal class NetworkErrorScreen : MessageBoxScreen
    {
        #region Initialization


        /// <summary>
        /// Constructs a network error message screen using the text from
        /// the specified exception object.
        /// </summary>
        public NetworkErrorScreen(Exception exception) : base(GetErrorMessage(exception), false)
        {
        }


        /// <summary>
        /// Provides a customized error message for a variety
        /// of common exception types.
        /// </summary>
        static string GetErrorMessage(Exception exception)
        {
            Trace.WriteLine("Network operation threw " + exception);
            #region try mention of a trial mode
            // A privilege failure during trial mode gets the trial message, because buying the
            // game is what the player needs.
            if (exception is GamerPrivilegeException)
            {
                if (Guide.IsTrialMode)
                {
                    return Resources.ErrorTrialMode;
                }
                return Resources.ErrorGamerPrivilege;
            }
            #endregion
            #region join errors
            NetworkSessionJoinException netJoinException = exception as NetworkSessionJoinException;

            if (netJoinException != null)
            {
                switch (netJoinException.JoinError)
                {
                    case NetworkSessionJoinError.SessionFull:
                        return Resources.ErrorSessionFull;

                    case NetworkSessionJoinError.SessionNotFound:
                        return Resources.ErrorSessionNotFound;

                    case NetworkSessionJoinError.SessionNotJoinable:
                        return Resources.ErrorSessionNotJoinable;
                }
            }
            #endregion
            #region network errors
            // This is checked before the general NetworkException so that the more specific
            // message wins for an exception of both types.
            if (exception is NetworkNotAvailableException)
            {
                return Resources.ErrorNetworkNotAvailable;
            }

            if (exception is NetworkException)
            {
                return Resources.ErrorNetwork;
            }
            #endregion
            #region unknown errors
            return Resources.ErrorUnknown;
            #endregion
        }
        #endregion
    }
    #endregion
}
