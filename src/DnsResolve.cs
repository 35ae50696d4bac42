/*
 * Tests name resolution by asynchronously resolving one fixed host name and blocking the caller
 * until the callback reports back. IsDNSResolve resets the shared static flag, creates a fresh
 * unsignaled event, starts the lookup and waits. RespCallback sets the flag only when EndResolve
 * succeeds and signals the event in every case. The wait has no timeout, so the call returns only
 * after the lookup completes or fails.
 */
using System;
using System.Net;
using System.Threading;

namespace CyreZo
{
    public class DnsResolve
    {
        private static readonly DnsResolve instance;
        private static ManualResetEvent allDone;
        private static bool isResolved;

        public DnsResolve Instance
        {
            get
            {
                return instance;
            }
        }

        static DnsResolve()
        {
            instance = new DnsResolve();
            allDone = null;
            isResolved = false;
        }

        private DnsResolve()
        {
        }

        /// <summary>
        /// Checks whether a host name can be resolved
        /// </summary>
        public static bool IsDNSResolve()
        {
            isResolved = false;
            allDone = new ManualResetEvent(false);
            RequestState objState = new RequestState();
            IAsyncResult result = Dns.BeginResolve("www.intel.com", new AsyncCallback(RespCallback), objState);
            allDone.WaitOne();
            return isResolved;
        }

        private static void RespCallback(IAsyncResult ar)
        {
            try
            {
                RequestState objState = (RequestState)ar.AsyncState;
                objState.host = Dns.EndResolve(ar);
                isResolved = true;
            }
            catch (ArgumentNullException)
            {
                // Any exception from EndResolve, including a failed lookup, counts as unresolved.
                isResolved = false;
            }
            catch (Exception)
            {
                isResolved = false;
            }
            finally
            {
                // Signalled in finally so that IsDNSResolve's wait ends on success and failure
                // alike.
                allDone.Set();
            }
        }

        private class RequestState
        {
            public IPHostEntry host;

            public RequestState()
            {
                host = null;
            }
        }
    }
}
