/*
 * A UserControl that fills itself with a WebBrowser2 and adds behaviour around it. It re-raises
 * the browser's ProgressChanged through its own event and suppresses script errors. It scrolls
 * every completed document to the top and marks window script errors as handled after each
 * download. The browser is exposed through the WebBrowser property, and the url constructor
 * navigates only after all handlers are wired.
 */
using System;
using System.Windows.Forms;
using Evritra.MelneVo.Common;


namespace Evritra.MelneVo.Common.Controls
{
    public partial class WebBrowserControl : UserControl
    {
        public WebBrowserControl()
        {
            InitializeComponent();

           webBrowser.ProgressChanged += (obj, e) =>
           {
                // The null check lets progress events arrive safely when nobody has subscribed.
                if (WebBrowser_ProgressChanged != null)   
               {
                   WebBrowser_ProgressChanged(obj, e);
               }
          };

           webBrowser.ScriptErrorsSuppressed = true;

            // WebBrowser returns the same webBrowser field, so these handlers attach to the inner
            // browser.
            WebBrowser.DownloadComplete += new EventHandler(WebBrowser_DownloadComplete);

            WebBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(WebBrowser_DocumentCompleted);
        }

        void WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {            
            WebBrowser2 web2 = sender as WebBrowser2;

            web2.Document.Window.ScrollTo(0, 0);
        }

        void WebBrowser_DownloadComplete(object sender, EventArgs e)
        {
            WebBrowser2 web2 = sender as WebBrowser2;

            if (web2.Document != null)
            {
                // Removing before adding keeps exactly one Window_Error handler even when
                // DownloadComplete fires several times for one document. Removing an absent
                // handler does nothing.
                web2.Document.Window.Error -= new HtmlElementErrorEventHandler(Window_Error);
                web2.Document.Window.Error += new HtmlElementErrorEventHandler(Window_Error);
            }
        }

        public event WebBrowserProgressChangedEventHandler WebBrowser_ProgressChanged;       

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="url"></param>
        public WebBrowserControl(string url) : this()
        {
            // Chaining to this() wires every handler before navigation starts. A malformed url
            // throws UriFormatException here.
            webBrowser.Url = new Uri(url);
        }

        /// <summary>
        /// WebBrowser Control
        /// </summary>
        public WebBrowser2 WebBrowser
        {
            get
            {
                return this.webBrowser;
            }
        }

        void Window_Error(object sender, HtmlElementErrorEventArgs e)
        {
            // Marking the error handled stops the browser from showing its own script error
            // dialog.
            e.Handled = true;
        }
    }
}
