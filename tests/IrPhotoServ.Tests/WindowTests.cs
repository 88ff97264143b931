/*
 * Checks the main window's life cycle around the tray icon: the splash hides the icon until it
 * closes, closing the window only hides it, tray Exit really ends the program, and an end-session
 * query lets Close go through. It also checks that bounds, the splitter position and the display
 * mode are written to the registry store on a real close and restored at the next start. Finally
 * it checks how the special top values and a malformed appearance string are read.
 */
using System;
using System.Windows.Forms;
using IrPhotoServ.classes;
using Xunit;

namespace IrPhotoServ.Tests
{
    [Collection("UI")]
    public class WindowTests
    {
        const int WM_QUERYENDSESSION = 0x0011;

        [Fact]
        public void SplashHidesTheTrayIconUntilItCloses()
        {
            Ui.PictureFolder();
            using (FormDataLink form = new FormDataLink())
            using (FormSplash splash = new FormSplash())
            {
                splash.MainForm = form;
                splash.Show();
                Assert.False(form.notifyIcon.Visible);

                DateTime shown = DateTime.Now;
                Ui.WaitFor(() => !splash.Visible);
                // The splash closes itself after two and a half to five seconds.
                Assert.InRange((DateTime.Now - shown).TotalSeconds, 2.5, 5);
                Assert.True(form.notifyIcon.Visible);
            }
        }

        [Fact]
        public void TrayOpenShowsWindowCloseHidesItAndExitEndsTheProgram()
        {
            Ui.PictureFolder();
            using (FormDataLink form = new FormDataLink())
            {
                bool closed = false;
                form.FormClosed += (s, e) => closed = true;
                ToolStripItemCollection tray = form.notifyIcon.ContextMenuStrip.Items;

                // Open in the tray menu shows the window, and Close then only hides it without
                // raising FormClosed.
                tray["ctxMenuItemOpen"].PerformClick();
                Assert.True(form.Visible);
                form.Close();
                Assert.False(form.Visible);
                Assert.False(closed);

                // Program.Main と同じく、メッセージ・ループを回して「終了」を待つ
                using (Timer exit = new Timer())
                using (Timer watchdog = new Timer())
                {
                    exit.Interval = 200;
                    // Exit is clicked from inside a running message loop, and the timer stops
                    // itself first so it fires only once.
                    exit.Tick += (s, e) => { exit.Stop(); tray["ctxMenuItemExit"].PerformClick(); };
                    watchdog.Interval = 10000;
                    // If Exit fails, the watchdog ends the loop after ten seconds, so the test
                    // fails on its assertions instead of hanging.
                    watchdog.Tick += (s, e) => Application.ExitThread();
                    exit.Start();
                    watchdog.Start();
                    // Returns once the message loop ends, after which the form must be closed and
                    // the icon hidden.
                    Application.Run();
                }
                Assert.True(closed);
                Assert.False(form.notifyIcon.Visible);
            }
        }

        [Fact]
        public void LogOffLetsTheWindowReallyClose()
        {
            Ui.PictureFolder();
            using (FormDataLink form = Ui.ShowMainForm())
            {
                bool closed = false;
                form.FormClosed += (s, e) => closed = true;
                // After the end-session query, the next Close really closes the form instead of
                // hiding it.
                Ui.Send(form, WM_QUERYENDSESSION, 0, IntPtr.Zero);
                form.Close();
                Assert.True(closed);
            }
        }

        /// <summary>
        /// Closes the form for real and then writes the configuration to the registry store, so the
        /// saved values can be read back.
        /// </summary>
        static Config CloseForReal(FormDataLink form)
        {
            Ui.Send(form, WM_QUERYENDSESSION, 0, IntPtr.Zero);
            form.Close();
            Config config = Config.GetInstance();
            config.WriteRegistry();
            return config;
        }

        [Fact]
        public void LayoutIsSavedOnExitAndRestoredAtTheNextStart()
        {
            Ui.PictureFolder();
            Config config = Config.GetInstance();
            // The appearance string holds top, left, width, height and splitter distance as one
            // comma-separated list.
            config.FormAppearance = "30,40,700,500,200";
            using (FormDataLink form = Ui.ShowMainForm())
            {
                Assert.Equal(200, Ui.Find<SplitContainer>(form, "splitContainer").SplitterDistance);
                form.SetBounds(50, 60, 760, 520);
                Ui.Find<SplitContainer>(form, "splitContainer").SplitterDistance = 222;
                ((ToolStripSplitButton)Ui.Tool(form, "toolItemDisp")).DropDownItems["menuItemStretch"].PerformClick();
                CloseForReal(form);
            }
            // SetBounds(50, 60, ...) means x 50 and y 60, and the top is stored first, which gives
            // 60,50,760,520,222.
            Assert.Equal("60,50,760,520,222", CRegistry.GetValue("appearance"));
            Assert.Equal("menuItemStretch", CRegistry.GetValue("disp method"));

            using (FormDataLink form = Ui.ShowMainForm())
            {
                Assert.Equal(new System.Drawing.Rectangle(50, 60, 760, 520), form.Bounds);
                Assert.Equal(222, Ui.Find<SplitContainer>(form, "splitContainer").SplitterDistance);
                Assert.Equal(PictureBoxSizeMode.StretchImage, Ui.Find<PictureBox>(form, "pictureJpeg").SizeMode);
            }
        }

        [Fact]
        public void MaximizedAndCentreMarksRestoreAndBadAppearanceFallsBack()
        {
            // 保存側 (最大化 -1、最小化 -2) はウィンドウ・マネージャーの無い Xvfb では状態が残らず試せない
            Ui.PictureFolder();
            Config config = Config.GetInstance();
            // A top of -1 restores the window maximized.
            config.FormTop = -1;
            using (FormDataLink form = new FormDataLink())
            {
                Assert.Equal(FormWindowState.Maximized, form.WindowState);
            }
            // A top of -2 starts the window centred on the screen.
            config.FormTop = -2;
            using (FormDataLink form = new FormDataLink())
            {
                Assert.Equal(FormStartPosition.CenterScreen, form.StartPosition);
            }

            // A string with too few fields falls back to the default 0,0,850,550,280.
            config.FormAppearance = "1,2,3";
            Assert.Equal("0,0,850,550,280", config.FormAppearance);
        }
    }
}
