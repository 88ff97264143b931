/*
 * Drives the main form against throwaway picture folders to check browsing: photo nodes in the
 * tree, thumbnails in the list, the selected photo with its EXIF line, wrap-around previous and
 * next, display modes, deletion behind a confirm box, and mouse and clipboard behaviour. Each test
 * first builds a folder with Ui.PictureFolder, which also points the configuration at it, and only
 * then opens the form, so the form loads that folder. Modal boxes are answered through Ui.Answer,
 * and real pointer and clipboard traffic goes through xdotool and xclip on the X display.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IrPhotoServ.classes;
using Xunit;

namespace IrPhotoServ.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, which matters because they share
    /// one HOME, one configuration singleton and one message loop.
    /// </summary>
    [Collection("UI")]
    public class BrowseTests
    {
        /// <summary>
        /// Photo nodes are children of the node keyed "rootNode", and photos in subfolders sit
        /// there flat beside the top-level ones, as sub/photo2.jpeg shows.
        /// </summary>
        static TreeNodeCollection Photos(FormDataLink form)
        {
            return Ui.Find<TreeView>(form, "treeView").Nodes["rootNode"].Nodes;
        }

        /// <summary>
        /// The names are sorted so that the assertions don't depend on the order in which the form
        /// adds nodes.
        /// </summary>
        static string[] Names(FormDataLink form)
        {
            return Photos(form).Cast<TreeNode>().Select(n => n.Text).OrderBy(n => n).ToArray();
        }

        /// <summary>
        /// Passing null selects the root node itself rather than clearing the selection, and the
        /// tests use this as the state with no photo shown.
        /// </summary>
        static void Select(FormDataLink form, string name)
        {
            TreeView tree = Ui.Find<TreeView>(form, "treeView");
            // Nodes are looked up by key, so the name given must be the file name the form used as
            // the node key.
            tree.SelectedNode = name == null ? tree.Nodes["rootNode"] : tree.Nodes["rootNode"].Nodes[name];
        }

        [Fact]
        public void JpgAndJpegInSubfoldersBecomeNodesAndThumbnailsAndRefreshRebuilds()
        {
            // One photo sits at the top and one in a subfolder, to show that both extensions and
            // nested folders are picked up.
            string dir = Ui.PictureFolder("photo1.jpg", "sub/photo2.jpeg");
            // The text file must be ignored, while a .jpg that isn't really a JPEG still gets a
            // tree node, which gives three nodes but only two list items.
            File.WriteAllText(Path.Combine(dir, "note.txt"), "not a photo");
            File.WriteAllText(Path.Combine(dir, "broken.jpg"), "not a jpeg");
            using (FormDataLink form = Ui.ShowMainForm())
            {
                // 読めない JPEG はサムネイルにならず (ノードは選ぶと外れる)、残りの写真は並ぶ
                Assert.Equal(new[] { "broken.jpg", "photo1.jpg", "photo2.jpeg" }, Names(form));
                Assert.Equal(2, Ui.Find<ListView>(form, "listView").Items.Count);

                // Changing the folder behind the form's back shows that refresh rescans it: photo3
                // appears, and photo1 leaves both the tree and the list.
                File.Copy(Path.Combine(Ui.Data, "photo1.jpg"), Path.Combine(dir, "sub", "photo3.jpg"));
                File.Delete(Path.Combine(dir, "photo1.jpg"));
                Ui.Tool(form, "toolItemReflesh").PerformClick();

                Assert.Equal(new[] { "broken.jpg", "photo2.jpeg", "photo3.jpg" }, Names(form));
                Assert.Equal(new[] { "photo2.jpeg", "photo3.jpg" },
                    Ui.Find<ListView>(form, "listView").Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(n => n).ToArray());

                // 写真フォルダが無いときは、写真の無い一覧になる
                Directory.Delete(dir, true);
                Ui.Tool(form, "toolItemReflesh").PerformClick();
                Assert.Empty(Names(form));
                Assert.Empty(Ui.Find<ListView>(form, "listView").Items);
            }
        }

        [Fact]
        public void SelectedPhotoShowsWithExifLineAndMissingFileIsDropped()
        {
            string dir = Ui.PictureFolder("photo1.jpg", "photo2.jpeg");
            using (FormDataLink form = Ui.ShowMainForm())
            {
                // Setting SelectedNode raises the tree's selection handling the same way a click
                // would.
                Select(form, "photo1.jpg");
                PictureBox picture = Ui.Find<PictureBox>(form, "pictureJpeg");
                Assert.True(picture.Visible);
                Assert.Equal(new Size(80, 60), picture.Image.Size);
                // The expected line joins the sample file's title, maker and model with a slash,
                // the shooting date, the pixel size and a byte count.
                Assert.Equal("タイトル:Sea 機器:ExampleMaker/P-01 撮影日:2010/05/01 サイズ:80X60 (648 byte)", form.statusBar.Exif);

                // Selecting the root hides the picture and blanks the EXIF line.
                Select(form, null);
                Assert.False(picture.Visible);
                Assert.Equal("", form.statusBar.Exif);

                // The node stays after its file is deleted, and only selecting it makes the form
                // notice the missing file and drop the node.
                File.Delete(Path.Combine(dir, "photo2.jpeg"));
                Select(form, "photo2.jpeg");
                Assert.Equal(new[] { "photo1.jpg" }, Names(form));
            }
        }

        [Fact]
        public void BrokenFileGivesZerosAndEmptyStrings()
        {
            // Called with no photos, the helper just supplies an empty throwaway folder to hold
            // the broken file.
            string broken = Path.Combine(Ui.PictureFolder(), "broken.jpg");
            File.WriteAllText(broken, "not a jpeg");
            // Reading a file that isn't a JPEG gives defaults instead of an exception: no image,
            // zero sizes, and empty title and date.
            CJpegExifReferer referer = new CJpegExifReferer(broken);
            Assert.Null(referer.Image);
            Assert.Equal(0, referer.ByteSize);
            // The sum and the concatenation check both members with a single assertion.
            Assert.Equal(0, referer.PixelWidth + referer.PixelHeight);
            Assert.Equal("", referer.Title + referer.PhotoDay);
            // Instruments comes back as the bare separator, so a caller testing it for emptiness
            // can't compare it with an empty string.
            Assert.Equal("/", referer.Instruments);
        }

        [Fact]
        public void PrevAndNextWrapAtBothEnds()
        {
            Ui.PictureFolder("photo1.jpg", "photo2.jpeg");
            using (FormDataLink form = Ui.ShowMainForm())
            {
                TreeView tree = Ui.Find<TreeView>(form, "treeView");
                // With two photos, indexes 0 and 1 are both ends, so Prev from the first must wrap
                // to the last and Next from the last must wrap back to the first.
                TreeNode first = Photos(form)[0], last = Photos(form)[1];
                tree.SelectedNode = first;
                Ui.Tool(form, "toolItemPrev").PerformClick();
                Assert.Same(last, tree.SelectedNode);
                Ui.Tool(form, "toolItemNext").PerformClick();
                Assert.Same(first, tree.SelectedNode);
                // A second Next, from the first photo, shows that stepping forward without
                // wrapping also works.
                Ui.Tool(form, "toolItemNext").PerformClick();
                Assert.Same(last, tree.SelectedNode);
            }
        }

        [Fact]
        public void DisplayModesSetThePictureSizeMode()
        {
            Ui.PictureFolder("photo1.jpg");
            using (FormDataLink form = Ui.ShowMainForm())
            {
                ToolStripSplitButton disp = (ToolStripSplitButton)Ui.Tool(form, "toolItemDisp");
                PictureBox picture = Ui.Find<PictureBox>(form, "pictureJpeg");
                // Each menu item pairs a size mode with a dock: zoom and stretch fill the panel,
                // while autosize undocks the picture so it keeps its own size.
                foreach (var mode in new[] { Tuple.Create("menuItemZoom", PictureBoxSizeMode.Zoom, DockStyle.Fill),
                                             Tuple.Create("menuItemStretch", PictureBoxSizeMode.StretchImage, DockStyle.Fill),
                                             Tuple.Create("menuItemAutoSize", PictureBoxSizeMode.AutoSize, DockStyle.None) })
                {
                    disp.DropDownItems[mode.Item1].PerformClick();
                    Assert.Equal(mode.Item2, picture.SizeMode);
                    Assert.Equal(mode.Item3, picture.Dock);
                    // Exactly one item is checked, the one just clicked, so the menu behaves as a
                    // radio group; the cast assumes every drop-down item is a menu item.
                    Assert.Equal(new[] { mode.Item1 }, disp.DropDownItems.Cast<ToolStripMenuItem>().Where(i => i.Checked).Select(i => i.Name));
                }
            }
        }

        [Fact]
        public void DeleteFromListAfterYesOnlyAndFromTree()
        {
            // The subfolder copy is renamed so it doesn't clash with the top-level photo1.jpg,
            // because the lookups here go by file name.
            string dir = Ui.PictureFolder("photo1.jpg", "photo2.jpeg", "sub/photo1.jpg");
            File.Move(Path.Combine(dir, "sub", "photo1.jpg"), Path.Combine(dir, "sub", "photo3.jpg"));
            using (FormDataLink form = Ui.ShowMainForm())
            {
                ListView list = Ui.Find<ListView>(form, "listView");
                Ui.Tool(form, "toolItemReflesh").PerformClick();
                // With the root node selected, delete acts on the thumbnails selected in the list.
                Select(form, null);
                list.Items["photo1.jpg"].Selected = true;
                list.Items["photo2.jpeg"].Selected = true;

                // Answering No must leave everything in place: all three nodes and the files on
                // disk.
                Ui.Answer(() => Ui.Tool(form, "toolItemDel").PerformClick(), Ui.Press("No"));
                Assert.Equal(3, Photos(form).Count);
                Assert.True(File.Exists(Path.Combine(dir, "photo1.jpg")));

                // After Yes, both selected files leave the disk, the tree and the list, and only
                // the subfolder photo remains.
                Ui.Answer(() => Ui.Tool(form, "toolItemDel").PerformClick(), Ui.Press("Yes"));
                Assert.Equal(new[] { "photo3.jpg" }, Names(form));
                Assert.Single(list.Items);
                Assert.False(File.Exists(Path.Combine(dir, "photo1.jpg")) || File.Exists(Path.Combine(dir, "photo2.jpeg")));

                // With a photo node selected, delete removes that photo, here the one in the
                // subfolder.
                Select(form, "photo3.jpg");
                Ui.Answer(() => Ui.Tool(form, "toolItemDel").PerformClick(), Ui.Press("Yes"));
                Assert.Empty(Names(form));
                Assert.Empty(list.Items);
                Assert.False(File.Exists(Path.Combine(dir, "sub", "photo3.jpg")));
            }
        }

        [Fact]
        public void DeleteWithNoNodeSelectedDeletesTheSelectedThumbnail()
        {
            string dir = Ui.PictureFolder("photo1.jpg", "photo2.jpeg");
            using (FormDataLink form = Ui.ShowMainForm())
            {
                // Mono の TreeView は自分ではノードを選択しない
                Assert.Null(Ui.Find<TreeView>(form, "treeView").SelectedNode);
                // With no node selected at all, not even the root, the list selection still
                // decides what gets deleted.
                Ui.Find<ListView>(form, "listView").Items["photo1.jpg"].Selected = true;

                var texts = Ui.Answer(() => Ui.Tool(form, "toolItemDel").PerformClick(), Ui.Press("Yes"));
                // The box uses the wording for all selected files even when only one thumbnail is
                // selected.
                Assert.Equal(new[] { "選択されたファイルをすべて削除します。\nよろしいですか？" }, texts);
                Assert.Equal(new[] { "photo2.jpeg" }, Names(form));
                Assert.False(File.Exists(Path.Combine(dir, "photo1.jpg")));
            }
        }

        [Fact]
        public void ClickOnThePictureFocusesItAndRightClickOpensItsMenu()
        {
            Ui.PictureFolder("photo1.jpg");
            using (FormDataLink form = Ui.ShowMainForm())
            {
                Select(form, "photo1.jpg");
                PictureBox picture = Ui.Find<PictureBox>(form, "pictureJpeg");
                // Screen coordinates are needed because xdotool moves the real pointer on the X
                // display.
                Point point = picture.PointToScreen(new Point(10, 10));

                Panel panel = Ui.Find<Panel>(form, "panelPicture");
                // A left click on the picture puts the focus on the surrounding panel, not on the
                // picture box.
                Ui.Run("xdotool", string.Format("mousemove {0} {1} click 1", point.X, point.Y));
                Ui.WaitFor(() => panel.Focused);
                Assert.True(panel.Focused);

                // The right click happens where the pointer already is, still over the picture,
                // and must pop up the picture's own context menu.
                Ui.Run("xdotool", "click 3");
                Ui.WaitFor(() => picture.ContextMenuStrip.Visible);
                Assert.True(picture.ContextMenuStrip.Visible);
                // The menu is closed so that it doesn't stay open into the next test.
                picture.ContextMenuStrip.Close();
            }
        }

        [Fact]
        public void ShownPhotoIsCopiedToTheClipboard()
        {
            Ui.PictureFolder("photo1.jpg");
            using (FormDataLink form = Ui.ShowMainForm())
            {
                Select(form, "photo1.jpg");
                Ui.Tool(form, "toolItemClip").PerformClick();
                // Pending messages are processed so the copy has been handled before xclip asks
                // for the clipboard targets.
                Application.DoEvents();

                // Mono は自分のクリップボードの画像を読み戻せないので、他のアプリ (xclip) から見る
                Assert.Contains("PIXMAP", Ui.Run("xclip", "-selection clipboard -t TARGETS -o"));
            }
        }
    }
}
