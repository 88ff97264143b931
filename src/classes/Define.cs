/*
 * Shared constants: private window-message numbers built on WM_USER plus two standard session-end
 * messages, the application title, and the integer codes for interface, profile and session-end
 * status that the Config enums and StartupMonitor use.
 */
namespace IrPhotoServ.classes
{
    class Define
    {
        /// <summary>
        /// Private messages start at WM_USER (0x400), so the ones below are 0x401 to 0x405.
        /// </summary>
        public const int    WM_USER = 0x400;
        public const int    WM_TOTAL_BYTES = WM_USER + 1;   // 合計バイト
        public const int    WM_RECV_BYTES = WM_USER + 2;    // 受信バイト数
        public const int    WM_RECV_FILENAME = WM_USER + 3; // 受信ファイル名
        public const int    WM_SESSION_END = WM_USER + 4;
        public const int    WM_SESSION_START = WM_USER + 5;
        /// <summary>
        /// Standard Windows messages sent when the user logs off or the system shuts down.
        /// </summary>
        public const int    WM_QUERYENDSESSION = 0x0011;
        public const int    WM_ENDSESSION = 0x0016;

        public const string APP_TITLE = "赤外線フォトレシーバー";

        /// <summary>
        /// Interface and profile codes are both numbered from 0, so only the parameter they are
        /// passed in tells them apart.
        /// </summary>
        public const int INTERFACE_IRDA         = 0;
        public const int INTERFACE_BLUETOOTH    = 1;
        public const int PROFILE_FTP            = 0;
        public const int PROFILE_OPP            = 1;
        public const int PROFILE_BIP            = 2;
        public const int SESSION_END_STAT_NORMAL = 0;
        public const int SESSION_END_STAT_ABORT = 1;
    }
}
