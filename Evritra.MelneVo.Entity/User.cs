/*
 * Defines plain data holders for a user identity and widget setup details, plus static slots for
 * the current user, the previous user, the login mode and the local language, which every caller
 * in the process reads and writes. CurrentUser and LastUser build an empty BaseUser when read
 * while unset, so a read never returns null.
 */
using System;
using Evritra.MelneVo.Entity.Enum;

namespace Evritra.MelneVo.Entity
{
    /// <summary>
    /// 基础的用户类
    /// </summary>
    public class BaseUser
    {
        /// <summary>
        /// 获取或设置用户名称
        /// </summary>
        private string id = String.Empty;
        public string ID
        {
            get { return id; }
            set { id = value; }
        }
        public string Token { get; set; }
    }

    /// <summary>
    /// Widget安装信息
    /// </summary>
    public class WidgetInfo
    {
        /// <summary>
        /// Widget名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 版本
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 安装exe的名称
        /// </summary>
        public string SetupExeName { get; set; }
    }

    /// <summary>
    /// 用户类
    /// </summary>
    public class User
    {
        /// <summary>
        /// 当前用户
        /// </summary>
        private static BaseUser user;
        public static BaseUser CurrentUser
        {
            get
            {
                // Assigning null through the setter does not leave null visible: the next read
                // replaces it with a new empty BaseUser.
                if (user == null)
                {
                    user = new BaseUser();
                }
                return user;
            }
            set { user = value; }
        }

        /// <summary>
        /// 上一个用户
        /// </summary>
        private static BaseUser lastUser;
        public static BaseUser LastUser
        {
            get
            {
                if (lastUser == null)
                {
                    lastUser = new BaseUser();
                }
                return lastUser;
            }
            set { lastUser = value; }
        }

        /// <summary>
        ///  登录操作类型
        /// </summary>
        private static LoginMode loginMode;
        /// <summary>
        /// Before any assignment this reads as ShutDown, because that member has the value 0, the
        /// default for the field.
        /// </summary>
        public static LoginMode LoginMode
        {
            get { return loginMode; }
            set { loginMode = value; }
        }
    }

    /// <summary>
    /// 本地语言相关类
    /// </summary>
    public class LocalCodeInfo
    {
        /// <summary>
        /// 当前语言
        /// </summary>
        public static string LocalLanguage
        {
            // Unlike the user slots, this has no default instance and stays null until assigned.
            get;
            set;
        }
    }
}
