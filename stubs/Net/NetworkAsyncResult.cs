// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// The IAsyncResult of NetworkSession's Begin methods. Nothing here waits on a network, so the
    /// operation runs at once inside Begin; its result, or the exception it threw, is handed out
    /// by the matching End method.
    /// </summary>
    internal class NetworkAsyncResult : IAsyncResult
    {
        #region Fields

        private object result;
        private Exception exception;
        private ManualResetEvent waitHandle = new ManualResetEvent(true);

        #endregion

        #region Constructors

        /// <summary>
        /// Runs the operation, then calls the callback, as a finished operation does.
        /// </summary>
        internal NetworkAsyncResult(Func<object> operation, AsyncCallback callback, object asyncState)
        {
            AsyncState = asyncState;
            try
            {
                result = operation();
            }
            catch (Exception e)
            {
                // Kept for End, which is where a caller of the async form expects to see it.
                exception = e;
            }
            if (callback != null)
                callback(this);
        }

        #endregion

        #region Properties

        public object AsyncState { get; private set; }

        public WaitHandle AsyncWaitHandle
        {
            get { return waitHandle; }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The operation's result; throws what the operation threw.
        /// </summary>
        internal object End()
        {
            if (exception != null)
                throw exception;
            return result;
        }

        #endregion
    }
}
