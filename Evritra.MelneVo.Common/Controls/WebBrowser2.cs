/*
 * Extends the WinForms WebBrowser with navigation-error, download-begin and download-complete
 * events taken from the browser's COM event interface. When the base class builds its event sink,
 * CreateSink also connects a private helper to the ActiveX instance through a connection point.
 * The browser calls the helper, which forwards to this control's On methods, and those raise the
 * public events. DetachSink drops that connection before the base tears down its own sink.
 */
using System;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using AxHost = System.Windows.Forms.AxHost;
using System.Runtime.CompilerServices;



namespace Evritra.MelneVo.Common.Controls
{
    public class WebBrowser2 : System.Windows.Forms.WebBrowser
    {




        /// <summary>
        /// ComImport with InterfaceIsIDispatch makes this the dispatch interface the connection
        /// point is asked for. The browser invokes these methods by DispId, so each number must
        /// match the event the browser fires or the method is never called.
        /// </summary>
        [Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(true)]
    [ComImport]
        [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DWebBrowserEvents2
    {

            /// <summary>
            /// All values arrive as objects by reference, and the helper casts URL and frame to
            /// string and the status code to int.
            /// </summary>
            [DispId(271)]
            void NavigateError(
                [In, MarshalAs(UnmanagedType.IDispatch)] 
object pDisp, 
                [In] 
                ref object URL,
                [In] 
                ref object frame,
                [In] 
                ref object statusCode,
                [In, Out] 
                ref bool cancel);

            [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.InternalCall)]
            [DispId(106)]
void DownloadBegin();
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(104)]
            void DownloadComplete();
    }

        /// <summary>
        /// Holds the live connection, and null means none is attached. The helper field keeps the
        /// sink object referenced while it is connected.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        private WebBrowser2EventHelper helper;

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        protected override void CreateSink()
        {
            // MAKE SURE TO CALL THE BASE or the normal events won't fire
            base.CreateSink();
            // A new helper and a new connection are made each time the base creates its sink.
            helper = new WebBrowser2EventHelper(this);
            cookie = new AxHost.ConnectionPointCookie(this.ActiveXInstance, helper, typeof(DWebBrowserEvents2));
        }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        protected override void DetachSink()
        {
            // Skips the disconnect when no connection was made or it was already dropped, then
            // clears the field so a second detach does nothing.
            if (cookie != null)
            {
                cookie.Disconnect();
                cookie = null;
            }
            // MAKE SURE TO CALL THE BASE or the normal events won't fire
            base.DetachSink();
        }

        public event WebBrowserNavigateErrorEventHandler NavigateError;
        protected virtual void OnNavigateError(WebBrowserNavigateErrorEventArgs e)
        {
            if (NavigateError != null)
            {
                NavigateError(this, e);
            }
        }

        /// <summary>
        /// StandardOleMarshalObject makes COM marshal calls on this object to the thread that
        /// created it, instead of calling it directly from any thread.
        /// </summary>
        private class WebBrowser2EventHelper : StandardOleMarshalObject, DWebBrowserEvents2
        {
            private WebBrowser2 parent;

            public WebBrowser2EventHelper(WebBrowser2 parent)
            {
                this.parent = parent;
            }

            public void NavigateError(object pDisp, ref object url, ref object frame, ref object statusCode, ref bool cancel)
            {
                // The incoming cancel value seeds Cancel, so a handler that leaves it alone passes
                // the browser's own value back unchanged.
                WebBrowserNavigateErrorEventArgs e = new WebBrowserNavigateErrorEventArgs((string)url, (string)frame, (int)statusCode, cancel);
                parent.OnNavigateError(e);
                // A handler's Cancel goes back to the browser.
                cancel = e.Cancel;
            }
            /// <summary>
            /// download begin event
            /// </summary>
            public void DownloadBegin()
            {
                // Both download callbacks pass EventArgs.Empty, so no details come from the
                // browser.
                parent.OnDownloading(EventArgs.Empty);
            }

            /// <summary>
            /// download end event
            /// </summary>
            public void DownloadComplete()
            {
                parent.OnDownloadComplete(EventArgs.Empty);   
            }
        }

        /// <summary>
        /// All properties are settable, but only Cancel is read back after the handlers run.
        /// </summary>
        public class WebBrowserNavigateErrorEventArgs : EventArgs
        {
            private string urlValue;
            private string frameValue;
            private int statusCodeValue;
            private bool cancelValue;

            public WebBrowserNavigateErrorEventArgs(string url, string frame, int statusCode, bool cancel)
            {
                this.urlValue = url;
                this.frameValue = frame;
                this.statusCodeValue = statusCode;
                this.cancelValue = cancel;
            }

            public string Url
            {
                get
                {
                    return urlValue;
                }
                set
                {
                    urlValue = value;
                }
            }

            public string Frame
            {
                get
                {
                    return frameValue;
                }
                set
                {
                    frameValue = value;
                }
            }

            public int StatusCode
            {
                get
                {
                    return statusCodeValue;
                }
                set
                {
                    statusCodeValue = value;
                }
            }

            public bool Cancel
            {
                get
                {
                    return cancelValue;
                }
                set
                {
                    cancelValue = value;
                }
            }
        }

        public delegate void WebBrowserNavigateErrorEventHandler(object sender, WebBrowserNavigateErrorEventArgs e);


        public event EventHandler Downloading;        

        /// <summary>
        /// Unlike the other two raisers, this one is not virtual, so a subclass can only react
        /// through the Downloading event.
        /// </summary>
        protected void OnDownloading(EventArgs e)
        {
            if (Downloading != null)
            {
                Downloading(this, e);
            }
        }

        public event EventHandler DownloadComplete;

        protected virtual void OnDownloadComplete(EventArgs e)
        {
            if (DownloadComplete != null)
            {
                DownloadComplete(this, e);  
            }
        }
    }
}
