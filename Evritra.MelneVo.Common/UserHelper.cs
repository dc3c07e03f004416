/*
 * Keeps the shared login state in User in step with login, logout and shutdown, and saves it to
 * the app settings. SetUserLoginStatus records the previous user and sets the mode according to
 * whether an id is given. LogOutUser clears the local state and then asks the server to end the
 * session through a static WebBrowser. CheckUserLogin blocks the caller with a prompt whenever the
 * mode is anything but Login.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Evritra.MelneVo.Common.CommonWindows;
using Evritra.MelneVo.Entity;
using Evritra.MelneVo.Entity.Enum;

namespace Evritra.MelneVo.Common
{
    public class UserHelper
    {
        /// <summary>
        /// WebBrowser needs a single-threaded apartment thread, so this type must first be used
        /// from the UI thread.
        /// </summary>
        private static WebBrowser webBrowser = new WebBrowser();

        /// <summary>
        /// 设置账户登录状态
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="token"></param>
        public static void SetUserLoginStatus(string userId,string token)
        {
            // LastUser changes only when the id differs, so logging the same user in twice keeps
            // the earlier previous user; a null or empty id still records the old id before the
            // mode becomes Logout.
            if (userId != User.CurrentUser.ID)
            {
                User.LastUser.ID = User.CurrentUser.ID;
            }
            User.CurrentUser.ID = userId;
            User.CurrentUser.Token = token;

            if (string.IsNullOrEmpty(userId))
            {
                User.LoginMode = LoginMode.Logout;
            }
            else
            {
                User.LoginMode = LoginMode.Login;
            }
        }

        /// <summary>
        /// 保存用户ID
        /// </summary>
        public static void SaveLastUserId()
        {
            ConfigAppSettingsHelper.SetValue("lastLoginUserId", User.CurrentUser.ID);
            // The mode is saved as its integer value, so renumbering LoginMode changes the meaning
            // of saved settings.
            ConfigAppSettingsHelper.SetValue("LoginMode", ((int)User.LoginMode).ToString());
        }

        /// <summary>
        /// 注销用户
        /// </summary>
        public static void LogOutUser()
        {
            // The URL is built before the token is cleared below because the request needs the
            // token; the log line masks it with asterisks.
            string requestUrl = string.Format(CommonValue.LogoutURL, User.CurrentUser.Token);
            //注销用户
            User.LoginMode = LoginMode.Logout;
            User.CurrentUser.ID = string.Empty;
            User.CurrentUser.Token = string.Empty;
            // The local state is already cleared, so a failed request still leaves the user logged
            // out here.
            try
            {
                webBrowser.Navigate(requestUrl);
                Logging.WriteLog("Request URL:" + string.Format(CommonValue.LogoutURL, "***"), "General", 2);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException("LogOutUser", e, "UI Policy");
            }
        }

        /// <summary>
        /// 注销用户（本地操作）
        /// </summary>
        public static void ShutDownUser()
        {
            // Only a user who is logged in or shut down becomes ShutDown; Logout stays Logout.
            if (User.LoginMode != LoginMode.Logout)
            {
                //注销用户
                User.LoginMode = LoginMode.ShutDown;
            }
        }

        /// <summary>
        /// 检查用户是否已登录，标准供各个需要登录后方可执行的业务调用
        /// </summary>
        /// <returns></returns>
        public static bool CheckUserLogin()
        {
            bool isLoggedIn = true;
            // Shows a modal prompt as a side effect, so this must be called on the UI thread.
            if (User.LoginMode != LoginMode.Login)
            {
                new PromptMessageWindow(LanguageHelper.RetrieveValue("System_LoginInfomation_NotifyNoLogin"), PromptMessageMode.Information).ShowDialog();
                isLoggedIn = false;
            }
            return isLoggedIn;
        }
    }
}
