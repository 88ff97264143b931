/*
 * Holds the application settings as one shared instance backed by the registry through the
 * inherited CRegistry helpers. Building the instance reads every value, and each missing or empty
 * one is given a default and written straight back, so after a first run the key holds a full set.
 * Most settings are kept as the exact strings stored in the registry, and typed properties
 * translate those strings to enums or form values on each get and set. Program takes the instance
 * at startup and calls WriteRegistry after the message loop, which rewrites only values that
 * differ from what the registry holds.
 */
using System;
using System.Windows.Forms;

namespace IrPhotoServ.classes
{
    class Config : CRegistry
    {
        /// <summary>
        /// Members take their numbers from Define, so an int cast gives the code the native monitor
        /// expects.
        /// </summary>
        public enum COMM_INTERFACE
        {
            IrDA = Define.INTERFACE_IRDA,
            Bluetooth = Define.INTERFACE_BLUETOOTH,
        };

        public enum COMM_PROFILE
        {
            FTP = Define.PROFILE_FTP,
            OPP = Define.PROFILE_OPP,
            BIP = Define.PROFILE_BIP,
        };

        private const string VALUE_NAME_JPEG_PATH   = "jpeg path";
        private const string VALUE_NAME_LOG_PATH    = "log path";
        private const string VALUE_NAME_SPLASH      = "splash";
        private const string VALUE_NAME_ERROR_LOG   = "log error";
        private const string VALUE_NAME_TRACE_LOG   = "log trace";
        private const string VALUE_NAME_DEBUG_LOG   = "log debug";
        private const string VALUE_NAME_DISP_METHOD = "disp method";
        private const string VALUE_NAME_INTERFACE   = "interface";
        private const string VALUE_NAME_PROFILE     = "profile";
        private const string VALUE_NAME_FORM_APPEARANCE = "appearance";
        private const string VALUE_NAME_TOOLBAR_LOOK = "toolbar";
        private const string VALUE_NAME_ICON_SIZE = "icon size";
        private const string VALUE_NAME_PASSWORD = "password";

        public string JpegPath { get { return _szJpegPath; } set { _szJpegPath = value; } }
        public string LogPath { get { return _szLogPath; } set { _szLogPath = value; } }
        public bool   IsErrorLog { get; set; }
        public bool   IsTraceLog { get; set; }
        public bool   IsDebugLog { get; set; }
        public bool   IsSplash { get { return _bSplash; } set { _bSplash = value; } }
        public string DispMethod { get { return _szDispMethod; } set { _szDispMethod = value; } }
        public string IrPassword { get; set; }

        /// <summary>
        /// Any stored text other than exactly "IrDA" reads as Bluetooth; for example "irda" in
        /// lower case reads as Bluetooth.
        /// </summary>
        public COMM_INTERFACE Interface
        {
            get { return _szInterface == "IrDA" ? COMM_INTERFACE.IrDA : COMM_INTERFACE.Bluetooth; }
            set { _szInterface = value == COMM_INTERFACE.IrDA ? "IrDA" : "Bluetooth"; }
        }

        /// <summary>
        /// "FTP" and "OPP" match exactly; any other text, including an unknown one, reads as BIP.
        /// </summary>
        public COMM_PROFILE Profile
        {
            get { return _szProfile == "FTP" ? COMM_PROFILE.FTP :
                (_szProfile == "OPP" ? COMM_PROFILE.OPP : COMM_PROFILE.BIP); }
            set { _szProfile = value == COMM_PROFILE.FTP ? "FTP" :
                (value == COMM_PROFILE.OPP ? "OPP" : "BIP"); }
        }

        public int FormTop { get; set; }
        public int FormLeft { get; set; }
        public int FormWidth { get; set; }
        public int FormHeight { get; set; }
        public int SplitDistance { get; set; }
        /// <summary>
        /// Five comma-separated integers in the order top, left, width, height, splitter distance.
        /// For example "10,20,850,550,280" sets FormTop 10 and SplitDistance 280, while "1,2,3" has
        /// three fields and falls back to 0,0,850,550,280. A field that is not a number makes
        /// int.Parse throw FormatException after the fields before it were assigned.
        /// </summary>
        public string FormAppearance 
        {
            get { return string.Format("{0},{1},{2},{3},{4}", FormTop, FormLeft, FormWidth, FormHeight, SplitDistance); }
            set
            {
                if (string.IsNullOrEmpty(value) == false)
                {
                    string[] buf = value.Split(',');
                    if (buf.Length == 5)
                    {
                        FormTop = int.Parse(buf[0]);
                        FormLeft = int.Parse(buf[1]);
                        FormWidth = int.Parse(buf[2]);
                        FormHeight = int.Parse(buf[3]);
                        SplitDistance = int.Parse(buf[4]);
                    }
                    else
                    {
                        // Clearing value sends a wrong field count into the default branch below.
                        value = null;
                    }
                }
                if (string.IsNullOrEmpty(value))
                {
                    FormTop = 0;
                    FormLeft = 0;
                    FormWidth = 850;
                    FormHeight = 550;
                    SplitDistance = 280;
                }
            }
        }

        public ToolStripItemDisplayStyle ToolbarLook
        {
            // Only the text "icon only" means image-only; the setter writes "icon+text" for every
            // other display style.
            get { return _szToolbarLook == "icon only" ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText; }
            set { _szToolbarLook = value == ToolStripItemDisplayStyle.Image ? "icon only" : "icon+text"; }
        }

        public ToolStripItemImageScaling ToolbarIconSize
        {
            // "large" means no scaling (ToolStripItemImageScaling.None); any other text means
            // SizeToFit, and the setter writes "small" for every value other than None.
            get { return _szIconSize == "large" ? ToolStripItemImageScaling.None : ToolStripItemImageScaling.SizeToFit; }
            set { _szIconSize = value == ToolStripItemImageScaling.None ? "large" : "small"; }
        }

        private static Config _instance;
        private static Object _syncRoot = new Object();

        /// <summary>
        /// Backing strings hold exactly the text that is written to the registry; WriteRegistry
        /// compares them with the stored values as text.
        /// </summary>
        private string _szJpegPath;
        private string _szLogPath;
        private bool   _bSplash;
        private string _szDispMethod;
        private string _szInterface;
        private string _szProfile;
        private string _szToolbarLook;
        private string _szIconSize;

        /// <summary>
        /// Private, so GetInstance is the only way in; building the instance also writes defaults
        /// to the registry.
        /// </summary>
        private Config()
        {
            ReadRegistry();
        }

        public static Config GetInstance()
        {
            if (_instance == null)
            {
                lock (_syncRoot)
                {
                    _instance = new Config();
                }
            }
            return _instance;
        }

        /// <summary>
        /// Reads each value and, when it is missing or empty, assigns a default and writes it at
        /// once. The enum-backed values are defaulted through their property setters, so the string
        /// then written is the same text the getter will read back.
        /// </summary>
        private void ReadRegistry()
        {
            _szJpegPath = GetValue(VALUE_NAME_JPEG_PATH);
            if (string.IsNullOrEmpty(_szJpegPath))
            {
                // The default folders sit under the user's documents directory.
                _szJpegPath = Utils.GetUserDocumentDirectory() + "\\IrPhotoServ\\JPEG";
                SetValue(VALUE_NAME_JPEG_PATH, _szJpegPath);
            }
            _szLogPath  = GetValue(VALUE_NAME_LOG_PATH);
            if (string.IsNullOrEmpty(_szLogPath))
            {
                _szLogPath = Utils.GetUserDocumentDirectory() + "\\IrPhotoServ\\LOG";
                SetValue(VALUE_NAME_LOG_PATH, _szLogPath);
            }

            string buf = GetValue(VALUE_NAME_SPLASH);
            if (string.IsNullOrEmpty(buf))
            {
                _bSplash = true;
                SetValue(VALUE_NAME_SPLASH, _bSplash.ToString());
            }
            else
            {
                // Convert.ToBoolean accepts "True" or "False" in any letter case; other text
                // throws FormatException, which leaves the constructor and so GetInstance.
                _bSplash = Convert.ToBoolean(buf);
            }

            buf = GetValue(VALUE_NAME_ERROR_LOG);
            if (string.IsNullOrEmpty(buf))
            {
                IsErrorLog = false;
                SetValue(VALUE_NAME_ERROR_LOG, IsErrorLog.ToString());
            }
            else
            {
                IsErrorLog = Convert.ToBoolean(buf);
            }

            buf = GetValue(VALUE_NAME_TRACE_LOG);
            if (string.IsNullOrEmpty(buf))
            {
                IsTraceLog = false;
                SetValue(VALUE_NAME_TRACE_LOG, IsTraceLog.ToString());
            }
            else
            {
                IsTraceLog = Convert.ToBoolean(buf);
            }

            buf = GetValue(VALUE_NAME_DEBUG_LOG);
            if (string.IsNullOrEmpty(buf))
            {
                IsDebugLog = false;
                SetValue(VALUE_NAME_DEBUG_LOG, IsDebugLog.ToString());
            }
            else
            {
                IsDebugLog = Convert.ToBoolean(buf);
            }

            _szDispMethod = GetValue(VALUE_NAME_DISP_METHOD);
            if (string.IsNullOrEmpty(_szDispMethod))
            {
                _szDispMethod = "menuItemAutoSize";
                SetValue(VALUE_NAME_DISP_METHOD, _szDispMethod);
            }

            _szInterface = GetValue(VALUE_NAME_INTERFACE);
            if (string.IsNullOrEmpty(_szInterface))
            {
                // The setter fills _szInterface with "IrDA", and that text is what SetValue
                // writes.
                Interface = COMM_INTERFACE.IrDA;
                SetValue(VALUE_NAME_INTERFACE, _szInterface);
            }

            IrPassword = GetValue(VALUE_NAME_PASSWORD);
            if (string.IsNullOrEmpty(IrPassword))
            {
                IrPassword = "1111";
                SetValue(VALUE_NAME_PASSWORD, IrPassword);
            }

            _szProfile = GetValue(VALUE_NAME_PROFILE);
            if (string.IsNullOrEmpty(_szProfile))
            {
                Profile = COMM_PROFILE.OPP;
                SetValue(VALUE_NAME_PROFILE, _szProfile);
            }

            _szToolbarLook = GetValue(VALUE_NAME_TOOLBAR_LOOK);
            if (string.IsNullOrEmpty(_szToolbarLook))
            {
                ToolbarLook = ToolStripItemDisplayStyle.Image;
                SetValue(VALUE_NAME_TOOLBAR_LOOK, _szToolbarLook);
            }

            _szIconSize = GetValue(VALUE_NAME_ICON_SIZE);
            if (string.IsNullOrEmpty(_szIconSize))
            {
                ToolbarIconSize = ToolStripItemImageScaling.None;
                SetValue(VALUE_NAME_ICON_SIZE, _szIconSize);
            }

            // The setter runs even for an empty value so that the defaults are filled in; the
            // default written back is then "0,0,850,550,280".
            buf = GetValue(VALUE_NAME_FORM_APPEARANCE);
            FormAppearance = buf;
            if (string.IsNullOrEmpty(buf))
            {
                SetValue(VALUE_NAME_FORM_APPEARANCE, FormAppearance);
            }
        }

        /// <summary>
        /// Compares each field with the current registry value and writes only those that differ.
        /// For the flags a missing value reads as false, because Convert.ToBoolean(null) returns
        /// false, so a false flag is not rewritten.
        /// </summary>
        public void WriteRegistry()
        {
            if (_szJpegPath != GetValue(VALUE_NAME_JPEG_PATH))
            {
                SetValue(VALUE_NAME_JPEG_PATH, _szJpegPath);
            }

            if (_szLogPath != GetValue(VALUE_NAME_LOG_PATH))
            {
                SetValue(VALUE_NAME_LOG_PATH, _szLogPath);
            }

            string buf = GetValue(VALUE_NAME_SPLASH);
            if (_bSplash != Convert.ToBoolean(buf))
            {
                SetValue(VALUE_NAME_SPLASH, _bSplash.ToString());
            }
            
            buf = GetValue(VALUE_NAME_ERROR_LOG);
            if (IsErrorLog != Convert.ToBoolean(buf))
            {
                SetValue(VALUE_NAME_ERROR_LOG, IsErrorLog.ToString());
            }

            buf = GetValue(VALUE_NAME_TRACE_LOG);
            if (IsTraceLog != Convert.ToBoolean(buf))
            {
                SetValue(VALUE_NAME_TRACE_LOG, IsTraceLog.ToString());
            }

            buf = GetValue(VALUE_NAME_DEBUG_LOG);
            if (IsDebugLog != Convert.ToBoolean(buf))
            {
                SetValue(VALUE_NAME_DEBUG_LOG, IsDebugLog.ToString());
            }

            if (_szDispMethod != GetValue(VALUE_NAME_DISP_METHOD))
            {
                SetValue(VALUE_NAME_DISP_METHOD, _szDispMethod);
            }

            buf = GetValue(VALUE_NAME_INTERFACE);
            if (_szInterface != buf)
            {
                SetValue(VALUE_NAME_INTERFACE, _szInterface);
            }

            buf = GetValue(VALUE_NAME_PASSWORD);
            if (IrPassword != buf)
            {
                SetValue(VALUE_NAME_PASSWORD, IrPassword);
            }

            buf = GetValue(VALUE_NAME_PROFILE);
            if (_szProfile != buf)
            {
                SetValue(VALUE_NAME_PROFILE, _szProfile);
            }

            buf = GetValue(VALUE_NAME_TOOLBAR_LOOK);
            if (_szToolbarLook != buf)
            {
                SetValue(VALUE_NAME_TOOLBAR_LOOK, _szToolbarLook);
            }

            buf = GetValue(VALUE_NAME_ICON_SIZE);
            if (_szIconSize != buf)
            {
                SetValue(VALUE_NAME_ICON_SIZE, _szIconSize);
            }

            buf = GetValue(VALUE_NAME_FORM_APPEARANCE);
            // Compared as the formatted five-number string, so any change to position, size or
            // splitter distance causes a rewrite.
            if (buf != FormAppearance)
            {
                SetValue(VALUE_NAME_FORM_APPEARANCE, FormAppearance);
            }
        }
    }
}
