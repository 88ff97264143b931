/*
 * Feeds the main form the custom window messages of a receiving session: begin, open with a total
 * size, progress, add image with a file name in unmanaged memory, and end with a result code. The
 * messages go straight to WndProc through Ui.Send, so no transport runs. The tests check the
 * session state, the settings button, the status bar sizes, the new tree and list entries, and the
 * notices shown when a session ends.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace IrPhotoServ.Tests
{
    [Collection("UI")]
    public class ReceiveTests
    {
        /// <summary>
        /// These are the message numbers the form's WndProc handles, and a session sends them in
        /// the order begin, open, progress, add image, end.
        /// </summary>
        const int WM_OPEN = 0x0401, WM_PROGRESS = 0x0402, WM_ADD_IMAGE = 0x0403, WM_END = 0x0404, WM_BEGIN = 0x0405;

        [Fact]
        public void ReceivedPhotoJoinsTreeAndThumbnailsWithSizesInStatusBar()
        {
            string dir = Ui.PictureFolder();
            using (FormDataLink form = new FormDataLink())
            {
                // Begin is sent from the connected state, and end must bring the form back to it.
                form.SessionStatus = FormDataLink.SESSION_STATE.CONNECTED;
                long size = new FileInfo(Path.Combine(Ui.Data, "photo1.jpg")).Length;

                Ui.Send(form, WM_BEGIN, 0, IntPtr.Zero);
                Assert.Equal(FormDataLink.SESSION_STATE.RECEIVING, form.SessionStatus);
                Assert.False(Ui.Tool(form, "toolItemSettings").Enabled);

                // Open carries the total file size in wParam and brings the window up.
                Ui.Send(form, WM_OPEN, size, IntPtr.Zero);
                Assert.True(form.Visible);
                Ui.Send(form, WM_PROGRESS, size / 2, IntPtr.Zero);
                // Sizes are shown with thousands separators, so 1234567 bytes appears as
                // 1,234,567.
                Assert.Equal((size / 2).ToString("#,##0"), form.statusBar.Items["statusLabelSi"].Text);

                // The file is placed in the picture folder before add image names it, because the
                // form is given only the bare name.
                File.Copy(Path.Combine(Ui.Data, "photo1.jpg"), Path.Combine(dir, "photo1.jpg"));
                Ui.Send(form, WM_PROGRESS, size, IntPtr.Zero);
                // The name travels as an ANSI string in lParam, and it is freed only after Send
                // returns, since the message is handled synchronously.
                IntPtr name = Marshal.StringToHGlobalAnsi("photo1.jpg");
                Ui.Send(form, WM_ADD_IMAGE, 0, name);
                Marshal.FreeHGlobal(name);

                Assert.Equal(size.ToString("#,##0"), form.statusBar.Items["statusLabelSi"].Text);
                Assert.Equal(size.ToString("#,##0"), form.statusBar.Items["statusLabelBo"].Text);
                TreeNode node = Ui.Find<TreeView>(form, "treeView").Nodes["rootNode"].Nodes["photo1.jpg"];
                // The Tag joins the folder and the name with a backslash, whatever the platform's
                // path separator is.
                Assert.Equal(dir + "\\photo1.jpg", node.Tag);
                Assert.NotNull(Ui.Find<ListView>(form, "listView").Items["photo1.jpg"]);

                Ui.Send(form, WM_END, 0, IntPtr.Zero);
                Assert.Equal(FormDataLink.SESSION_STATE.CONNECTED, form.SessionStatus);
                Assert.True(Ui.Tool(form, "toolItemSettings").Enabled);
            }
        }

        [Fact]
        public void SessionEndedByPhoneOrErrorTellsTheUser()
        {
            Ui.PictureFolder();
            using (FormDataLink form = new FormDataLink())
            {
                var texts = Ui.Answer(() =>
                {
                    Ui.Send(form, WM_BEGIN, 0, IntPtr.Zero);
                    // A wParam of 1 marks an end by the phone and -1 marks an error, and each
                    // raises its own box that is answered with OK.
                    Ui.Send(form, WM_END, 1, IntPtr.Zero);
                    Ui.Send(form, WM_BEGIN, 0, IntPtr.Zero);
                    Ui.Send(form, WM_END, -1, IntPtr.Zero);
                }, Ui.Press("OK"), Ui.Press("OK"));

                Assert.Equal(new[] { "携帯電話により通信が中断されました。", "携帯電話との通信中にエラーが発生しました。" }, texts);
                Assert.Equal(FormDataLink.SESSION_STATE.CONNECTED, form.SessionStatus);
            }
        }

        [Fact]
        public void MonosMouseEnterAfterASessionIsNoPhoto()
        {
            Ui.PictureFolder();
            using (FormDataLink form = new FormDataLink())
            {
                Ui.Send(form, WM_BEGIN, 0, IntPtr.Zero);
                Ui.Send(form, WM_END, 0, IntPtr.Zero);
                // The total is kept so the test can show that the stray messages leave it
                // untouched.
                string total = form.statusBar.Items["statusLabelBo"].Text;

                // Mono のマウス進入は 0x0401 で、前のメッセージの wParam (負にも正にもなる) を残して来る
                var texts = Ui.Answer(() =>
                {
                    // Both signs are sent, and neither may be taken as a file size: no box, no
                    // window and no change to the total.
                    Ui.Send(form, WM_OPEN, -229134768, IntPtr.Zero);
                    Ui.Send(form, WM_OPEN, 229134768, IntPtr.Zero);
                });

                Assert.Empty(texts);
                Assert.False(form.Visible);
                Assert.Equal(total, form.statusBar.Items["statusLabelBo"].Text);
            }
        }
    }
}
