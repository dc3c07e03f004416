/*
 * Copies the cookies held in the WinInet cookie store for a URI into a new CookieContainer. It
 * returns null when the call fails or finds no cookie text.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Net;


namespace Evritra.MelneVo.Common
{
    public class GetCookieHelper
    {

        [DllImport("wininet.dll", SetLastError = true)]
        public extern static bool InternetGetCookie(string url, string cookieName, StringBuilder cookieData, ref int size);


        public static CookieContainer GetUriCookieContainer(Uri uri)
        {
            CookieContainer cookies = null;
            // Determine the size of the cookie
            int datasize = 256;
            StringBuilder cookieData = new StringBuilder(datasize);
            // If the 256-character buffer is too small, the call fails and writes the needed size
            // into datasize, which the second attempt then uses.
            if (!InternetGetCookie(uri.ToString(), null, cookieData, ref datasize))
            {
                if (datasize < 0)
                    return null;
                // Allocate stringbuilder large enough to hold the cookie
                cookieData = new StringBuilder(datasize);
                if (!InternetGetCookie(uri.ToString(), null, cookieData, ref datasize))
                    return null;
            }
            if (cookieData.Length > 0)
            {
                cookies = new CookieContainer();
                // WinInet separates cookies with semicolons while SetCookies splits on commas, so
                // "a=1; b=2" becomes "a=1, b=2".
                cookies.SetCookies(uri, cookieData.ToString().Replace(';', ','));
            }
            return cookies;
        }
    }
}
