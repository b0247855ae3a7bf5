using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Common
{
	/// <summary>
	/// Each Begin call replaces asyncResult and waitHandle, so wait covers only the latest step.
	/// </summary>
	public class RequestInfo
	{
		public HttpWebRequest request;
		public int req_id;
		public byte[] requestBuffer;
		public IAsyncResult asyncResult;
		public WaitHandle waitHandle;
		private int _timeout;

		public int timeout 
		{ 
			get { return _timeout;}
			// Only a positive value is copied to request.Timeout, and only when a request exists;
			// zero or negative leaves the request's own timeout unchanged.
			set { 
				_timeout = value; 
				if (_timeout > 0 && request != null)
					request.Timeout = _timeout;
			}
		}
		public Action<object> next_action;
		public bool requestToken;

		public RequestInfo (HttpWebRequest request, int req_id)
			:this(request, req_id, null)
		{
		}

		public RequestInfo (HttpWebRequest request, int req_id, byte[] requestBuffer)
		{
			this.request = request;
			this.req_id = req_id;
			this.requestBuffer = requestBuffer;
		}

		/// <summary>
		/// Begins an asynchronous request for an Internet resource.
		/// </summary>
		/// <param name='callback'>
		/// A System.AsyncCallback delegate that references the method to invoke when the operation is complete.
		/// </param>
		/// <param name='state'>
		/// A user-defined object that contains information about the operation.
		/// This object is passed to the called delegate when the operation is complete.
		/// </param>
		public void BeginGetResponse (AsyncCallback callback, Object state)
		{
			asyncResult = request.BeginGetResponse(callback, state);
			registerTimeoutWait(asyncResult);
		}

		/// <summary>
		/// Gets the System.IO.Stream used to upload data for a request.
		/// </summary>
		/// <param name='callback'>
		/// A System.AsyncCallback delegate that references the method to invoke when the operation is complete.
		/// </param>
		/// <param name='state'>
		/// A user-defined object that contains information about the operation.
		/// This object is passed to the callback delegate when the operation is complete.
		/// </param>
		public void BeginGetRequestStream (AsyncCallback callback, Object state)
		{
			asyncResult = request.BeginGetRequestStream(callback, state);
			registerTimeoutWait(asyncResult);
		}

		public WaitHandle registerTimeoutWait(IAsyncResult asyncResult) {
			waitHandle = asyncResult.AsyncWaitHandle;
			// A timeout of 0, the default, waits for the request's own Timeout; -1 waits
			// indefinitely. executeOnlyOnce is true, so the abort check runs a single time.
			ThreadPool.RegisterWaitForSingleObject (waitHandle, new WaitOrTimerCallback (TimeoutCallback), this, timeout != 0 ? timeout : request.Timeout, true);
			return waitHandle;
		}

		void TimeoutCallback (Object state, bool timedOut)
		{
			if (timedOut) {
				request.Abort ();
			}
		}

		/// <summary>
		/// Blocks until the current step completes; throws if neither Begin method has run, since
		/// waitHandle is still null.
		/// </summary>
		public void wait ()
		{
			waitHandle.WaitOne();
		}
	}
}
