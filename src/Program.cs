/*
 * Starts the desktop application: it loads and checks the license, shows the settings dialog on a
 * first run, confirms the native monitor library loaded, takes a machine-wide single-instance
 * mutex and stops the Windows irmon service, then asks the native monitor to start on the
 * configured interface and profile. The main form is created early because its window handle is
 * given to the native code, but this method never shows it. Application.Run is called without a
 * form, so the message loop lasts until Application.Exit or ExitThread is called; only then is the
 * monitor cleaned up and the configuration written back. The finally block disposes the form and
 * closes the mutex on every way out of Main, early returns included.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using System.ServiceProcess;
using IrPhotoServ.classes;
using IrPhotoServ.Properties;

namespace IrPhotoServ
{
    static class Program
    {
        /// <summary>
        /// Created before the settings dialog and before StartupMonitor; reading its Handle at
        /// StartupMonitor forces its window to be created.
        /// </summary>
        private static FormDataLink m_mainForm;
        /// <summary>
        /// Held for the whole run so a second process fails its WaitOne; the "Global\" prefix puts
        /// the name in the machine-wide kernel namespace, not the per-session one.
        /// </summary>
        private static Mutex m_mutex;

        /// <summary>
        /// P/Invoke entry points into Monitor.dll, bound on first call; the code below treats a
        /// StartupMonitor result of 0 as success and any other value as failure.
        /// </summary>
        [DllImport("Monitor.dll")]
        public static extern int StartupMonitor(IntPtr hWnd, int nService, int nProfile);
        [DllImport("Monitor.dll")]
        public static extern int CleanupMonitor();
        [DllImport("Monitor.dll")]
        public static extern void OutputTraceLog(string szPlace, int nNum, string szMessage);
        [DllImport("Monitor.dll")]
        public static extern void OutputDebugLog(string szPlace, int nNum, string szMessage);
        [DllImport("Monitor.dll")]
        public static extern void OutputErrorLog(string szPlace, int nNum, string szMessage);
        /// <summary>
        /// A value above zero is treated below as a failed library load, and startup stops before
        /// the mutex is taken.
        /// </summary>
        [DllImport("Monitor.dll")]
        public static extern Int16 GetGlobalDllError();
        [DllImport("Monitor.dll")]
        public static extern void SetTraceLogEnable(int nVal);
        [DllImport("Monitor.dll")]
        public static extern void SetErrorLogEnable(int nVal);

        [STAThread]
        static void Main()
        {
            int nRet = 0;

            try
            {
                License license = License.GetInstance();
                // The result is kept so that NOT_EXIST can later trigger the first-run settings
                // dialog; the file is read straight afterwards whether it was just created or
                // already there.
                License.LicenseFileExist retLicense = license.CreateLicenseFile();
                license.ReadLicenseFile();
                // Strictly earlier than today counts as expired, so the program still runs on the
                // deadline day itself.
                if (license.DeadLine < DateTime.Today)
                {
                    MessageBox.Show("試用期限を超過しました。",
                        "赤外線フォトレシーバー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                m_mainForm = new FormDataLink();

                // First run only: the dialog must end with OK, otherwise Main returns and the
                // finally block disposes the already created form.
                if (retLicense == License.LicenseFileExist.NOT_EXIST)
                {
                    using (FormSettings dlg = new FormSettings())
                    {
                        dlg.m_bAtFirst = true;
                        dlg.TopMost = true;
                        dlg.ShowInTaskbar = true;
                        dlg.StartPosition = FormStartPosition.CenterScreen;
                        DialogResult result = dlg.ShowDialog();
                        if (result != DialogResult.OK)
                        {
                            // dialog canceled, exit the program.
                            return;
                        }
                    }
                }
                // The first call builds the shared instance, which reads every value from the
                // registry and writes defaults for missing ones.
                Config conf = Config.GetInstance();

                Int16 sts = GetGlobalDllError();
                if (sts > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("DLLの呼び出しに失敗しました。\n");
                    sb.Append("IrPhotoServ.exeと同じフォルダにMonitor.dllが\n");
                    sb.Append("あることを確認し　再度、起動してください。\n\n");
                    MessageBox.Show(sb.ToString(), Define.APP_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // check double startup
                m_mutex = new Mutex(false, @"Global\irphoto.mutex");
                // A zero timeout tests the mutex without blocking; false means another process
                // owns it, so this one logs and exits.
                if (m_mutex.WaitOne(0, false) == false)
                {
                    OutputTraceLog("Main", 1, "多重起動エラー");
                    return;
                }

                // stop IrMon service
                if (!IrMonitorService_Stop())
                {
                    OutputTraceLog("Main", 2, "irmon停止に失敗");
                    return;
                }

                // Turns the configuration enums into the integer codes StartupMonitor takes; any
                // profile other than FTP or OPP maps to BIP.
                int nInterface = conf.Interface == Config.COMM_INTERFACE.IrDA ? Define.INTERFACE_IRDA : Define.INTERFACE_BLUETOOTH;
                int nProfile = conf.Profile == Config.COMM_PROFILE.FTP ? Define.PROFILE_FTP :
                    (conf.Profile == Config.COMM_PROFILE.OPP ? Define.PROFILE_OPP : Define.PROFILE_BIP);
                nRet = StartupMonitor(m_mainForm.Handle, nInterface, nProfile);
                // A start failure is not fatal: the session is marked disconnected, a message
                // names the failed interface, and the program still enters the message loop.
                if (nRet == 0)
                {
                    m_mainForm.SessionStatus = FormDataLink.SESSION_STATE.CONNECTED;
                }
                else
                {
                    m_mainForm.SessionStatus = FormDataLink.SESSION_STATE.DISCONNECT;
                    if (conf.Interface == Config.COMM_INTERFACE.Bluetooth)
                    {
                        MessageBox.Show(Resources.BTSVR_START_ERROR, Define.APP_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show(Resources.IRSVR_START_ERROR, Define.APP_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                if (conf.IsSplash == true)
                {
                    // The splash is handed the main form; this method shows only the splash.
                    FormSplash frm = new FormSplash();
                    frm.MainForm = m_mainForm;
                    frm.Show();
                }

                // No form is passed, so closing a window does not end the loop; it returns only
                // when Application.Exit or ExitThread is called.
                Application.Run();

                // Runs only when the loop returns normally; an exception skips both the cleanup
                // and the registry write.
                CleanupMonitor();

                conf.WriteRegistry();
            }
            catch (NoLicenseException e)
            {
                MessageBox.Show(e.Message, "赤外線フォトレシーバー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception e)
            {
                // Anything other than a license error goes to the native error log, and Main then
                // ends through the finally block.
                OutputErrorLog("Main()", 4, e.ToString());
            }
            finally
            {
                // The finally block also runs on each early return above, so the form and mutex
                // are released on every path.
                if (m_mainForm != null)
                {
                    m_mainForm.Dispose();
                    m_mainForm = null;
                }

                if (m_mutex != null)
                {
                    m_mutex.Close();
                    m_mutex = null;
                }
            }
        }

        /// <summary>
        /// Returns true when irmon is absent, is not running or has been stopped, and false only
        /// when an exception comes after a stop was begun; WaitForStatus has no timeout, so it
        /// blocks until the service reports Stopped.
        /// </summary>
        static bool IrMonitorService_Stop()
        {
            string serviceName = "irmon";
            bool bStopping = false;
            try
            {
                using (ServiceController service = new ServiceController(serviceName))
                {
                    if (service.Status == ServiceControllerStatus.Running)
                    {
                        // Set before Stop so the catch can tell a missing service (thrown while
                        // reading Status, counted as success) from a failed stop (counted as
                        // failure).
                        bStopping = true;
                        service.Stop();
                        service.Refresh();
                        service.WaitForStatus(ServiceControllerStatus.Stopped);
                    }
                }
            }
            catch (Exception e) when (e is InvalidOperationException || e is NotImplementedException)
            {
                // InvalidOperationException is what ServiceController raises when the service does
                // not exist on the machine; Mono, with no service manager, raises
                // NotImplementedException, which counts the same. Stop raises
                // InvalidOperationException too when it fails (e.g. no rights): that is a failure.
                OutputDebugLog("Program.cs", 212, e.Message);
                if (bStopping) return false;
            }
            return true;
        }
    }
}
