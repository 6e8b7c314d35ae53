// Stand-in helper (no XNA counterpart): the already completed IAsyncResult of a Guide dialog.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    internal sealed class GuideAsyncResult : IAsyncResult
    {
        private GuideAsyncResult(object result, object state)
        {
            Result = result;
            AsyncState = state;
        }

        internal object Result { get; private set; }

        public object AsyncState { get; private set; }

        public WaitHandle AsyncWaitHandle
        {
            get { return new ManualResetEvent(true); }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }

        /// <summary>Makes the completed result and calls the callback with it at once.</summary>
        internal static IAsyncResult Complete(object result, AsyncCallback callback, object state)
        {
            GuideAsyncResult asyncResult = new GuideAsyncResult(result, state);
            if (callback != null)
                callback(asyncResult);
            return asyncResult;
        }
    }
}
