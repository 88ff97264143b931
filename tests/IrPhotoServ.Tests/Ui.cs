/*
 * Supplies the shared fixture for the form tests: a HOME wiped once when Ui is first used,
 * per-test picture folders wired into the configuration, lookup of controls and toolbar items,
 * reflective calls into private handlers and WndProc, and scripted answers to modal dialogs.
 * Answer relies on a WinForms timer that also ticks inside a modal dialog's own message loop, so
 * steps reach dialogs that block the test thread. Run and WaitFor keep pumping events while they
 * wait, so the forms still respond to the external tools.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using IrPhotoServ.classes;
using Xunit;

namespace IrPhotoServ.Tests
{
    /// <summary>
    /// テストの足場: 使い捨ての HOME (test.runsettings)、写真フォルダ、モーダル画面への応答
    /// </summary>
    static class Ui
    {
        public static readonly string Home = Environment.GetEnvironmentVariable("HOME");
        /// <summary>
        /// Sample photos are copied from the data folder next to the test assembly.
        /// </summary>
        public static readonly string Data = Path.Combine(Path.GetDirectoryName(typeof(Ui).Assembly.Location), "data");

        /// <summary>
        /// It runs only once, so state one test writes under HOME persists into later tests unless
        /// they clear it, as LicenseTests does.
        /// </summary>
        static Ui()
        {
            // レジストリとライセンスファイルを読む前に、前回の HOME を消す
            if (Directory.Exists(Home))
            {
                Directory.Delete(Home, true);
            }
            Directory.CreateDirectory(Home);
        }

        /// <summary>新しい写真フォルダを作り、設定の写真フォルダにする</summary>
        public static string PictureFolder(params string[] photos)
        {
            // A random folder name on each call keeps the tests from seeing each other's photos.
            string dir = Path.Combine(Home, "pictures", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string photo in photos)
            {
                string dest = Path.Combine(dir, photo);
                // A path such as sub/x.jpg creates the subfolder, while the source is found by its
                // bare file name in the data folder.
                Directory.CreateDirectory(Path.GetDirectoryName(dest));
                File.Copy(Path.Combine(Data, Path.GetFileName(photo)), dest);
            }
            // The configuration is a singleton, so any form created after this call reads the new
            // folder.
            Config.GetInstance().JpegPath = dir;
            return dir;
        }

        public static FormDataLink ShowMainForm()
        {
            FormDataLink form = new FormDataLink();
            form.Show();
            // Queued startup messages are handled before the test inspects the form.
            Application.DoEvents();
            return form;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // All descendants are searched and the first match is taken; when nothing matches, the
            // index throws and the test fails.
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static ToolStripItem Tool(FormDataLink form, string name)
        {
            return Find<ToolStrip>(form, "formMenu").Items[name];
        }

        /// <summary>private なイベント・ハンドラやメソッドを、画面の操作と同じように呼ぶ</summary>
        public static object Call(object target, string method, params object[] args)
        {
            // Only non-public instance methods are found, and a name that matches none gives null,
            // so Invoke throws.
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        /// <summary>FormDataLink.WndProc にウィンドウ・メッセージを渡す</summary>
        public static void Send(FormDataLink form, int msg, long wParam, IntPtr lParam)
        {
            // wParam goes through IntPtr, so negative values keep their sign, as the mouse-enter
            // test needs.
            Call(form, "WndProc", Message.Create(form.Handle, msg, (IntPtr)wParam, lParam));
        }

        /// <summary>
        /// action が開くモーダル画面 (メッセージボックスや設定画面) に、steps を順に一つずつ当てる。
        /// step は画面を操作できたら true を返す。戻り値は応答したメッセージボックスと、
        /// 応答する step の無いまま閉じたメッセージボックスの本文。
        /// </summary>
        public static List<string> Answer(Action action, params Func<Form, bool>[] steps)
        {
            List<string> texts = new List<string>();
            int next = 0;
            // Once 15 seconds have passed, every modal form still appearing is closed rather than
            // answered, so the test can't hang.
            DateTime limit = DateTime.Now.AddSeconds(15);
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                // A WinForms timer ticks from whatever message loop is running, including the
                // nested loop of ShowDialog, so it can act while action is blocked.
                timer.Tick += (s, e) =>
                {
                    // OpenForms is copied first because closing a form changes
                    // Application.OpenForms during the loop.
                    foreach (Form form in new List<Form>(OpenForms()))
                    {
                        // Only the first visible modal form is handled on each tick, and then the
                        // tick returns.
                        if (!form.Modal || !form.Visible) continue;
                        // Forms without a msgbox_text field, such as the settings dialog, add no
                        // text.
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (next >= steps.Length || DateTime.Now > limit)
                        {
                            // 求めていない画面や応答できない画面で止まらないように閉じる（本文は返す）
                            if (text != null) texts.Add((string)text.GetValue(form));
                            form.Close();
                        }
                        else if (steps[next](form))
                        {
                            next++;
                            if (text != null) texts.Add((string)text.GetValue(form));
                        }
                        return;
                    }
                };
                timer.Start();
                action();
            }
            // Fails unless every step was used, which catches a dialog that never appeared.
            Assert.Equal(steps.Length, next);
            return texts;
        }

        /// <summary>他のプログラム (xclip、xdotool) を、届くイベントを処理しながら走らせ、その出力を返す</summary>
        public static string Run(string file, string args)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, args);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process process = Process.Start(info))
            {
                while (!process.WaitForExit(50)) Application.DoEvents();
                return process.StandardOutput.ReadToEnd();
            }
        }

        /// <summary>done が成り立つまで (最長 10 秒) イベントを処理する</summary>
        public static void WaitFor(Func<bool> done)
        {
            DateTime limit = DateTime.Now.AddSeconds(10);
            // Returns quietly on timeout, and callers assert the condition afterwards.
            while (!done() && DateTime.Now < limit)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>画面の中の、その文字のボタンを押す</summary>
        public static Func<Form, bool> Press(string text)
        {
            return form =>
            {
                Button button = FindButton(form, text);
                if (button == null) return false;
                // OnClick is called directly, so the button's click handling and its DialogResult
                // run without a real mouse event.
                typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty });
                return true;
            };
        }

        static Button FindButton(Control parent, string text)
        {
            foreach (Control control in parent.Controls)
            {
                // Depth-first search, matching only enabled buttons with exactly this text.
                if (control is Button && control.Text == text && control.Enabled) return (Button)control;
                Button inner = FindButton(control, text);
                if (inner != null) return inner;
            }
            return null;
        }

        static IEnumerable<Form> OpenForms()
        {
            // Copies Application.OpenForms out so callers get a plain typed sequence.
            foreach (Form form in Application.OpenForms) yield return form;
        }
    }
}
