/*
 * Drives the settings dialog from the toolbar to check that choices are stored, shown again, and
 * applied: the infrared password, the picture folder checks, the toolbar look, and the restart of
 * the receiving monitor when the folder, interface or profile changes. Settings queues the
 * change-then-OK step ahead of any further answers, so boxes raised after OK are answered in order
 * and their texts are returned.
 */
using System;
using System.IO;
using System.Windows.Forms;
using IrPhotoServ.classes;
using IrPhotoServ.Properties;
using Xunit;

namespace IrPhotoServ.Tests
{
    [Collection("UI")]
    public class SettingsTests
    {
        /// <summary>ツールバーの「設定」を押し、開いた設定画面で change を行って OK を押す</summary>
        static System.Collections.Generic.List<string> Settings(FormDataLink form, Action<FormSettings> change, params Func<Form, bool>[] then)
        {
            // Slot 0 answers the settings dialog itself, and the remaining slots answer whatever
            // pressing OK causes, in the order given.
            Func<Form, bool>[] steps = new Func<Form, bool>[then.Length + 1];
            steps[0] = f =>
            {
                change((FormSettings)f);
                // If OK isn't found yet, the step returns false and is retried on the next tick,
                // which runs change again, so change must be repeatable.
                return Ui.Press("OK")(f);
            };
            then.CopyTo(steps, 1);
            return Ui.Answer(() => Ui.Tool(form, "toolItemSettings").PerformClick(), steps);
        }

        [Fact]
        public void PasswordConfirmedWithOkIsStoredAndShownAgain()
        {
            Ui.PictureFolder();
            using (FormDataLink form = Ui.ShowMainForm())
            {
                // A connected state is set so the settings button is usable, as ReceiveTests
                // checks it is after a session.
                form.SessionStatus = FormDataLink.SESSION_STATE.CONNECTED;
                Settings(form, dlg => Ui.Find<TextBox>(dlg, "txtIrPassword").Text = "4321");
                Assert.Equal("4321", CRegistry.GetValue("password"));

                string shown = null;
                // Reading the box when the dialog opens a second time shows that the stored
                // password is loaded back into it.
                Settings(form, dlg => shown = Ui.Find<TextBox>(dlg, "txtIrPassword").Text);
                Assert.Equal("4321", shown);
            }
        }

        [Fact]
        public void FolderMustBeGivenIsCreatedAndMustBeWritable()
        {
            // Folder_InputCheck is private, so it is called by reflection with the text box and
            // the label its messages use.
            using (FormSettings dlg = new FormSettings())
            {
                string missing = Path.Combine(Ui.Home, "new", "folder");
                dlg.txtPicture.Text = missing;
                // A missing folder counts as valid and is created, and it is left empty.
                Assert.True((bool)Ui.Call(dlg, "Folder_InputCheck", dlg.txtPicture, "マイピクチャフォルダ"));
                Assert.True(Directory.Exists(missing));
                Assert.Empty(Directory.GetFiles(missing));

                bool result = true;
                // A value of only whitespace counts as not entered.
                dlg.txtPicture.Text = "  ";
                var texts = Ui.Answer(() => result = (bool)Ui.Call(dlg, "Folder_InputCheck", dlg.txtPicture, "マイピクチャフォルダ"), Ui.Press("OK"));
                Assert.False(result);
                Assert.Equal("マイピクチャフォルダは必ず入力してください。", texts[0]);

                dlg.txtPicture.Text = "/proc";   // root でも書き込めないフォルダ
                texts = Ui.Answer(() => result = (bool)Ui.Call(dlg, "Folder_InputCheck", dlg.txtPicture, "マイピクチャフォルダ"), Ui.Press("OK"));
                Assert.False(result);
                Assert.Equal("マイピクチャフォルダには必ず書込可能なフォルダ名を入力してください。", texts[0]);
            }
        }

        [Fact]
        public void ToolbarLookAndIconSizeApplyAtOnce()
        {
            Ui.PictureFolder();
            // The test starts from image-only, unscaled icons so that the text-and-small choice
            // shows as a change on the open toolbar.
            Config.GetInstance().ToolbarLook = ToolStripItemDisplayStyle.Image;
            Config.GetInstance().ToolbarIconSize = ToolStripItemImageScaling.None;
            using (FormDataLink form = Ui.ShowMainForm())
            {
                form.SessionStatus = FormDataLink.SESSION_STATE.CONNECTED;
                Settings(form, dlg => { dlg.rdoIconText.Checked = true; dlg.rdoIconSmall.Checked = true; });

                Assert.Equal(ToolStripItemDisplayStyle.ImageAndText, Ui.Tool(form, "toolItemPrev").DisplayStyle);
                // The small icon choice maps to SizeToFit scaling.
                Assert.Equal(ToolStripItemImageScaling.SizeToFit, Ui.Tool(form, "toolItemPrev").ImageScaling);
                Assert.Equal(ToolStripItemDisplayStyle.ImageAndText, Config.GetInstance().ToolbarLook);
            }
        }

        [Fact]
        public void ChangedFolderInterfaceOrProfileRestartsTheMonitor()
        {
            // MONITOR_INBOX が無いので、再起動した監視は起動に失敗し、そのエラーが出る
            Environment.SetEnvironmentVariable("MONITOR_INBOX", null);
            Ui.PictureFolder();
            // IrDA is chosen so the first failed restart reports the infrared server's start
            // error.
            Config.GetInstance().Interface = Config.COMM_INTERFACE.IrDA;
            using (FormDataLink form = Ui.ShowMainForm())
            {
                form.SessionStatus = FormDataLink.SESSION_STATE.CONNECTED;
                // Toggling the trace log alone leaves the session connected.
                Settings(form, dlg => dlg.chkTraceLog.Checked = !dlg.chkTraceLog.Checked);
                Assert.Equal(FormDataLink.SESSION_STATE.CONNECTED, form.SessionStatus);

                string other = Path.Combine(Ui.Home, "pictures", "other");
                // A new picture folder restarts the monitor; the extra OK answers its start error
                // box, and the failed start leaves the form disconnected.
                var texts = Settings(form, dlg => dlg.txtPicture.Text = other, Ui.Press("OK"));
                Assert.Equal(new[] { Resources.IRSVR_START_ERROR }, texts);
                Assert.Equal(FormDataLink.SESSION_STATE.DISCONNECT, form.SessionStatus);

                // Connected is set again before each change so that the next failed restart can be
                // seen.
                form.SessionStatus = FormDataLink.SESSION_STATE.CONNECTED;
                // Switching to Bluetooth with FTP restarts the monitor and reports the Bluetooth
                // server's error.
                texts = Settings(form, dlg => { dlg.rdoBluetooth.Checked = true; dlg.rdoFTP.Checked = true; }, Ui.Press("OK"));
                Assert.Equal(new[] { Resources.BTSVR_START_ERROR }, texts);

                form.SessionStatus = FormDataLink.SESSION_STATE.CONNECTED;
                // Changing only the profile to BIP also restarts the monitor, and the new profile
                // is kept even though the restart failed.
                texts = Settings(form, dlg => dlg.rdoBIP.Checked = true, Ui.Press("OK"));
                Assert.Equal(new[] { Resources.BTSVR_START_ERROR }, texts);
                Assert.Equal(Config.COMM_PROFILE.BIP, Config.GetInstance().Profile);
            }
        }
    }
}
