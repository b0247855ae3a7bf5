/*
 * Wraps an HttpWebRequest's asynchronous begin calls with a thread-pool wait that aborts the
 * request if it has not completed in time. Each begin call stores its IAsyncResult and registers
 * the wait on its handle. wait blocks the caller until the operation completes.
 */
using System;
using System.Threading;
using System.Net;

namespace Common
{
    //Info passed to download functions to know that investigate in the same direction
    public class RequestInfo
    {
        public HttpWebRequest request;
        public int req_id;
        public byte[] requestBuffer;
        public IAsyncResult asyncResult;
        public WaitHandle waitHandle;
        int _timeout;
        public int timeout
        {
            get { return _timeout; }
            // A positive value is also copied to the request's own Timeout; zero or negative
            // values are only stored.
            set
            {
                _timeout = value;
                if (_timeout > 0 && request != null)
                    request.Timeout = _timeout;
            }
        }
        public Action<object> next_action = null;

        public RequestInfo(HttpWebRequest request, int req_id) : this(request, req_id, null) 
        {
        }

        public RequestInfo(HttpWebRequest request, int req_id, byte[] requestBuffer)
        {
            this.request = request;
            this.req_id = req_id;
            this.requestBuffer = requestBuffer;
        }

        public void BeginGetResponse(AsyncCallback callback, object state)
        {
            asyncResult = request.BeginGetResponse(callback, state);
            registerTimeoutWait(asyncResult);
        }

        public void BeginGetRequestStream(AsyncCallback callback, object state)
        {
            asyncResult = request.BeginGetRequestStream(callback, state);
            registerTimeoutWait(asyncResult);
        }

        public WaitHandle registerTimeoutWait(IAsyncResult asyncResult)
        {
            waitHandle = asyncResult.AsyncWaitHandle;
            // timeout is read at registration, so set it before either Begin call. A value of 0,
            // the default, waits for the request's own Timeout; -1 waits indefinitely.
            ThreadPool.RegisterWaitForSingleObject(waitHandle, new WaitOrTimerCallback(TimeoutCallback), this, timeout != 0 ? timeout : request.Timeout, true);
            return waitHandle;
        }

        /// <summary>
        /// Runs once, because the wait is registered for a single execution. A signaled completion
        /// does nothing; only an expired wait aborts the request.
        /// </summary>
        private void TimeoutCallback(object state, bool timedOut)
        {
            if (timedOut)
                request.Abort();
        }

        /// <summary>
        /// Needs a Begin call first, because that is what sets waitHandle.
        /// </summary>
        public void wait()
        {
            waitHandle.WaitOne();
        }
    }
}
