using System;
using System.Linq;

namespace Evritra.MelneVo.Entity.Enum
{
    //和谷歌下载状态保持一致，不要改变下面定义的任何值
    /// <summary>
    /// 下载状态值
    /// </summary>
    public enum DownloadState : byte
    {
        /// <summary>
        /// 需要准备
        /// </summary>
        NeedToPrepare = 0,
        /// <summary>
        /// 准备中
        /// </summary>
        Preparing = 1,
        /// <summary>
        /// 已经准备
        /// </summary>
        Prepared = 2,
        /// <summary>
        /// 等待重新连接，new
        /// </summary>
        WaitingForReconnect = 3,
        /// <summary>
        /// 下载中
        /// </summary>
        Downloading = 4,
        /// <summary>
        /// 下载暂停
        /// </summary>
        DownloadPaused = 5,
        /// <summary>
        /// 下载失败
        /// </summary>
        DownloadFailed = 6,
        /// <summary>
        /// 下载成功
        /// </summary>
        DownloadSucceed = 7,
        StorageOverflow = 8
    }

    /// <summary>
    /// 软件的操作状态值的枚举
    /// </summary>
    public enum SoftStatus
    {
        /// <summary>
        /// 未安装
        /// </summary>
        BaseStatus = 0,
        /// <summary>
        /// 已运行
        /// </summary>
        Runing = 1,
        /// <summary>
        /// 已停止
        /// </summary>
        Stopped,
        /// <summary>
        /// 正在删除
        /// </summary>
        Deleting,
        /// <summary>
        /// 正在下载
        /// </summary>
        Downloading,
        /// <summary>
        /// 暂停下载
        /// </summary>
        DownloadPaused,
        /// <summary>
        /// 下载失败
        /// </summary>
        DownloadFailed,
        /// <summary>
        /// 下载成功
        /// </summary>
        DownloadSucceed,
        /// <summary>
        /// 正在安装
        /// </summary>
        Installing,
        /// <summary>
        /// 安装失败
        /// </summary>
        InstallFailed,
        /// <summary>
        /// 安装成功
        /// </summary>
        InstallSucceed,
        /// <summary>
        /// 正在反安装
        /// </summary>
        UnInstalling,
        /// <summary>
        /// 反安装失败
        /// </summary>
        UnInstallFailed,
        /// <summary>
        /// 反安装成功
        /// </summary>
        UnInstallSucceed,
        /// <summary>
        /// 正在更新
        /// </summary>
        Updating,
        /// <summary>
        /// 更新失败
        /// </summary>
        UpdatedFailed,
        /// <summary>
        /// 更新成功
        /// </summary>
        UpdatedSucceed,
        InstallFinish,
        DownloadBegin,
        Downloadable,
        InstallCancel,
        DetectBegin
    }

    /// <summary>
    /// 分类类型
    /// </summary>
    public enum CategoryType
    {
        /// <summary>
        /// 第三方
        /// </summary>
        TheThird = 1,
        /// <summary>
        /// Widget
        /// </summary>
        Widget = 2,
        /// <summary>
        /// Evritra
        /// </summary>
        Evritra = 3
    }

    /// <summary>
    /// 指示菜单项的分类
    /// </summary>
    public enum MenuItemCategory
    {
        /// <summary>
        /// AppShop登陆后菜单
        /// </summary>
        AppShopLogon,
        /// <summary>
        /// AppShop没有登陆分类
        /// </summary>
        AppShopLogout,
        /// <summary>
        /// 内容支持
        /// </summary>
        Category,
        /// <summary>
        /// 排行榜
        /// </summary>
        Top,
        /// <summary>
        /// 我的软件
        /// </summary>
        MyApps,
        /// <summary>
        /// 软件更新
        /// </summary>
        Updates,
        /// <summary>
        /// Placed last and numbered 6, so inserting members above it would renumber it.
        /// </summary>
        NotifyIcon
    }

    /// <summary>
    /// 菜单项的类型
    /// </summary>
    public enum MenuItemType : byte
    {
        /// <summary>
        /// Backed by byte, so there is room for 256 values; members are numbered from 0 in the
        /// order written.
        /// </summary>
        Url, About, Setting, Login, LogOut, Embedded
    }

    /// <summary>
    /// 登陆模式
    /// </summary>
    public enum LoginMode
    {
        /// <summary>
        /// 登陆，包括账户数据同步
        /// </summary>
        Login = 1,

        /// <summary>
        ///关机或重启
        /// </summary>
        ShutDown = 0,

        /// <summary>
        /// 用户登出
        /// </summary>
        Logout = -1
    }

    /// <summary>
    /// 安装的结果
    /// </summary>
    public enum InstallResult
    {
        /// <summary>
        /// 安装成功
        /// </summary>
        Succeed,
        /// <summary>
        /// 安装失败
        /// </summary>
        Failed,
        /// <summary>
        /// 已经安装
        /// </summary>
        Installed,
        /// <summary>
        /// 无效的文件
        /// </summary>
        FileNotExist
    }

    /// <summary>
    /// 消息提示框的模式
    /// </summary>
    public enum PromptMessageMode
    {
        /// <summary>
        /// Numbered from 0 in the order written; reordering changes the value of every member after
        /// the change.
        /// </summary>
        Warning,
        Error,
        Notification,
        YesNO,
        YesNOCancel,
        YesCancel,
        Yes,
        SaveCancel,
        RestoreDefault,
        Preview,
        Overwrite,
        OK,
        Tips,
        Alert,
        Confirm,
        UnInstallCmpfile,
        VersionAlert,
        WarnYesNo,
        Information
    }
    /// <summary>
    /// 窗体状态
    /// </summary>
    public enum FormState
    {
        /// <summary>
        /// Default is 0, so an unset FormState field reads as Default.
        /// </summary>
        Default,
        AppShop,
        Category,
        Top,
        MyApp,
        Updates,
        Error,
        Search
    }
    /// <summary>
    /// 安装状态
    /// </summary>
    public enum InstallStatus
    {
        /// <summary>
        /// NotInstall is 0 and is what an unset field holds.
        /// </summary>
        NotInstall,
        Installing,
        InstallSucceed,
        Error,
    }
    /// <summary>
    /// 软件状态
    /// </summary>
    public enum SoftwareState
    {
        /// <summary>
        /// Its first member, DownloadedFailed, is 0, so an unset field reads as a failed download.
        /// </summary>
        DownloadedFailed,
        DownLoading,
        DownloadedSuccess,
        Installing,
        InstallFailed,
        InstallSuccess
    }

    /// <summary>
    /// Backed by long because the INET_E values from 0x800C0002 upward exceed int.MaxValue and
    /// would not fit an int enum.
    /// </summary>
    public enum ErrorCodes : long
    {
        /// <summary>
        /// Standard HTTP status numbers, so a response code can be cast straight to this enum.
        /// </summary>
        HTTP_STATUS_BAD_REQUEST = 400,         // the request could not be processed
        HTTP_STATUS_DENIED = 401,         // the requested resource requires user authentication
        HTTP_STATUS_PAYMENT_REQ = 402,         // not currently implemented in the HTTP protocol
        HTTP_STATUS_FORBIDDEN = 403,         // the server understood the request, but is refusing to fulfill it
        HTTP_STATUS_NOT_FOUND = 404,         // the server has not found anything matching the requested URI
        HTTP_STATUS_BAD_METHOD = 405,         // resource does not allow request method (GET, POST, etc.)
        HTTP_STATUS_NONE_ACCEPTABLE = 406,         // the resource is not available that matches the request headers
        HTTP_STATUS_PROXY_AUTH_REQ = 407,         // the client must first authenticate itself with the proxy
        HTTP_STATUS_REQUEST_TIMEOUT = 408,         // the server timed out waiting for the request
        HTTP_STATUS_CONFLICT = 409,         // the request could not be completed due to a conflict with the current state of the resource
        HTTP_STATUS_GONE = 410,         // the requested resource is no longer available at the server and no forwarding address is known
        HTTP_STATUS_LENGTH_REQUIRED = 411,         // the server refuses to accept the request without a defined Content- Length
        HTTP_STATUS_PRECOND_FAILED = 412,         // the precondition given in one or more of the request header fields evaluated to false when it was tested on the server
        HTTP_STATUS_REQUEST_TOO_LARGE = 413,         // the server is refusing to process a request because the request entity is larger than the server is willing or able to process
        HTTP_STATUS_URI_TOO_LONG = 414,         // the server is refusing to service the request because the request URI is longer than the server is willing to interpret
        HTTP_STATUS_UNSUPPORTED_MEDIA = 415,         // the server is refusing to service the request because the entity of the request is in a format not supported by the requested resource for the requested method
        /// <summary>
        /// 449 is not a standard HTTP status; it is kept with the others so it can be matched like
        /// them.
        /// </summary>
        HTTP_STATUS_RETRY_WITH = 449,         // the request should be retried after doing the appropriate action

        HTTP_STATUS_SERVER_ERROR = 500,         // an error internal to the server prevented fulfilling the request
        HTTP_STATUS_NOT_SUPPORTED = 501,         // server does not support the functionality required to fulfill the request
        HTTP_STATUS_BAD_GATEWAY = 502,         // the server, while acting as a gateway or proxy, received an invalid response from the upstream server it accessed in attempting to fulfill the request
        HTTP_STATUS_SERVICE_UNAVAIL = 503,         // the service is temporarily overloaded
        HTTP_STATUS_GATEWAY_TIMEOUT = 504,         // the request was timed out waiting for a gateway
        HTTP_STATUS_VERSION_NOT_SUP = 505,         // the server does not support the HTTP protocol version used for the request

        /// <summary>
        /// These are HRESULT-style codes with the high bit set; stored here as positive long
        /// values, so comparing them with a negative int HRESULT needs a cast through uint first.
        /// </summary>
        INET_E_INVALID_URL = 0x800C0002,         // the URL could not be parsed
        INET_E_NO_SESSION = 0x800C0003,         // no Internet session was established
        INET_E_CANNOT_CONNECT = 0x800C0004,         // the attempt to connect to the Internet has failed
        INET_E_RESOURCE_NOT_FOUND = 0x800C0005,         // the server or proxy was not found
        INET_E_OBJECT_NOT_FOUND = 0x800C0006,         // the object was not found
        INET_E_DATA_NOT_AVAILABLE = 0x800C0007,         // no data is available
        INET_E_DOWNLOAD_FAILURE = 0x800C0008,         // the download has failed
        INET_E_AUTHENTICATION_REQUIRED = 0x800C0009,         // authentication is required
        INET_E_NO_VALID_MEDIA = 0x800C000A,         // the object is not in one of the acceptable MIME types
        INET_E_CONNECTION_TIMEOUT = 0x800C000B,         // the server could not respond to the request
        INET_E_INVALID_REQUEST = 0x800C000C,         // the request for the object was not valid
        INET_E_UNKNOWN_PROTOCOL = 0x800C000D,         // the protocol is not known and no pluggable protocols have been entered that match
        INET_E_SECURITY_PROBLEM = 0x800C000E,         // the requested operation would violate the security policy
        INET_E_CANNOT_LOAD_DATA = 0x800C000F,         // the object could not be loaded from the cache
        INET_E_CANNOT_INSTANTIATE_OBJECT = 0x800C0010,         // an instance of the object could not be created
        INET_E_REDIRECT_FAILED = 0x800C0014,         // the redirect could not be completed
        INET_E_REDIRECT_TO_DIR = 0x800C0015,         // the redirect was directed to a directory
        INET_E_CANNOT_LOCK_REQUEST = 0x800C0016,         // the request was used with another call
        INET_E_USE_EXTEND_BINDING = 0x800C0017,         // extended binding was specified
        INET_E_TERMINATED_BIND = 0x800C0018,         // the bind operation has been terminated
        INET_E_INVALID_CERTIFICATE = 0x800C0019,         // invalid certificate

        /// <summary>
        /// These three step by 0x100 rather than by one, so they are not part of the run above.
        /// </summary>
        INET_E_CODE_DOWNLOAD_DECLINED = 0x800C0100,         // the download of remote code was declined and no local code was present
        INET_E_RESULT_DISPATCHED = 0x800C0200,         // the result has already been dispatched on another thread
        INET_E_CANNOT_REPLACE_SFP_FILE = 0x800C0300,         // this file cannot be replaced by one from the web

        //The Hash values of the file were invalid
        INET_E_CODE_INSTALL_BLOCKED_BY_HASH_POLICY = 0x800C0500,

        //Download was canceled
        INET_E_CODE_INSTALL_SUPPRESSED = 0x800C0400
    }

    /// <summary>
    /// ShowWindow 的 SW_* 值
    /// </summary>
    public enum WindowShowStyle : uint
    {
        Hide = 0,
        ShowNormal = 1,
        ShowMinimized = 2,
        ShowMaximized = 3,
        ShowNormalNoActivate = 4,
        Show = 5,
        Minimize = 6,
        ShowMinNoActivate = 7,
        ShowNoActivate = 8,
        Restore = 9,
        ShowDefault = 10,
        ForceMinimized = 11
    }
}
