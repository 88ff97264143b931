/*
 * Runs the main window of a photo receiver that lists JPEG files from the configured picture
 * folder and reacts to window messages from a receiving monitor. menuItemRefresh_Click rescans the
 * folder, and WM_ADD_IMAGE adds single files as they arrive. Both paths go through
 * treeView_AddNode and listView_AddThumbNail, so the tree under rootNode, the thumbnail list and
 * imageListThumb stay keyed by the bare file name. Selecting a child node swaps the list for
 * pictureJpeg via Picture_SetImage. Closing only hides the window to the tray unless m_bImmediate
 * was set first, and bounds, splitter and display mode are written to Config only in FormClosed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using IrPhotoServ.classes;
using IrPhotoServ.Properties;

namespace IrPhotoServ
{
	//自分自身の宣言
	public class FormDataLink : Form
	{
		#region enum定義

		/// <summary>
		/// Session state shared between the settings handler and WndProc: DISCONNECT means no
		/// monitor is running, CONNECTED means it started, and RECEIVING lasts from WM_BEGIN until
		/// WM_END.
		/// </summary>
		public enum SESSION_STATE
		{
			//IrDAサービスステータス
			CONNECTED,		//接続
			DISCONNECT,		//切断
			RECEIVING		//受信中
		}

		#endregion

		/// <summary>
		/// Defaults to CONNECTED, the enum's first member, until a handler sets it.
		/// </summary>
		public FormDataLink.SESSION_STATE SessionStatus;

		#region メッセージ定義

		/// <summary>
		/// Standard Windows session-end messages; only WM_QUERYENDSESSION changes behaviour, by
		/// forcing a real close.
		/// </summary>
		private const int WM_QUERYENDSESSION = 0x0011;	//セッション終了の問い合わせ
		private const int WM_ENDSESSION = 0x0016;		//セッション終了

		/// <summary>
		/// Private codes just above WM_USER (0x0400) that the receiving monitor sends to this
		/// window's handle; WndProc handles each one.
		/// </summary>
		private const int WM_OPEN = 0x0401;			//写真ファイルの受信準備
		private const int WM_PROGRESS = 0x0402;		//現在の受信数の通知
		private const int WM_ADD_IMAGE = 0x0403;	//ファイルの受信完了
		private const int WM_END = 0x0404;			//通信処理の完了
		private const int WM_BEGIN = 0x0405;		//通信処理の開始

		#endregion

		#region DLLインポート

		/// <summary>
		/// Used to forward WM_BEGIN and WM_END synchronously to the open settings dialog.
		/// </summary>
		[DllImport("USER32.dll", EntryPoint = "SendMessage")]
		private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);

		#endregion

		#region メンバー変数

		/// <summary>
		/// When false, FormClosing cancels the close and only hides the window. menuItemExit_Click
		/// and WM_QUERYENDSESSION set it to true so the form really closes.
		/// </summary>
		private bool m_bImmediate;	//終了時の挙動
		/// <summary>
		/// Non-null only while the settings dialog is shown, which lets WndProc forward session
		/// messages to it.
		/// </summary>
		private FormSettings m_frmSettings;	//設定画面

		#endregion

		#region コントロール

		private IContainer components;
		private Panel panel1;
		private SplitContainer splitContainer;
		private TreeView treeView;
		private ImageList imgListTreeIcon;
		private ContextMenuStrip ctxMenuTray;
		private ToolStripMenuItem ctxMenuItemOpen;
		private ToolStripMenuItem ctxMenuItemExit;
		private Timer timer;
		private PictureBox pictureJpeg;
		private ToolStripMenuItem menuItemStretch;
		private ToolStripMenuItem menuItemAutoSize;
		private ToolStripMenuItem menuItemZoom;
		private ContextMenuStrip ctxMenuTree;
		private ToolStripMenuItem ctxTreeItemDel;
		private ToolStripMenuItem ctxTreeItemClip;
		private ToolStripSeparator toolStripSeparator1;
		private ListView listView;
		private ImageList imageListThumb;
		private ToolStripContainer toolStripContainer1;
		private ToolStrip formMenu;
		private ToolStripSeparator toolSeparator1;
		private ToolStripSplitButton toolItemDisp;
		private ToolStripButton toolItemAbout;
		private ToolStripButton toolItemSettings;
		private ToolStripButton toolItemClose;
		private ToolStripButton toolItemClip;
		private ToolStripButton toolItemReflesh;
		private ToolStripButton toolItemDel;
		private Panel panelPicture;
		private ContextMenuStrip ctxMenuList;
		private ToolStripMenuItem ctxListItemDel;
		private ToolStripMenuItem ctxListItemClip;
		private ToolStripButton toolItemPrev;
		private ToolStripButton toolItemNext;
		private ToolStripSeparator toolSeparator2;
		private ToolStripButton toolItemExplorer;
		public NotifyIcon notifyIcon;
		private ImageList iconList;
		public MyStatusStrip statusBar;

		#endregion

		#region 初期設定

		public FormDataLink()
		{
			InitializeComponent();

			//Mono の PictureBox はダブルバッファのとき、等倍の画像が全体を覆うと何も描かない（原寸で空になる）
			typeof(Control).GetProperty("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pictureJpeg, false, null);

			Config config = Config.GetInstance();

			// FormTop doubles as a mode flag written by FormDataLink_FormClosed: -1 maximizes, -2
			// centers, and any other value applies the saved Top, Left, Width and Height.
			if (config.FormTop == -1)
			{
				WindowState = FormWindowState.Maximized;
			}
			else if (config.FormTop == -2)
			{
				StartPosition = FormStartPosition.CenterScreen;
			}
			else
			{
				StartPosition = FormStartPosition.Manual;
				Top = config.FormTop;
				Left = config.FormLeft;
				Width = config.FormWidth;
				Height = config.FormHeight;
			}
		}

		/// <summary>
		/// Runs once the controls exist, so splitter position, toolbar look and display mode are
		/// restored here rather than in the constructor.
		/// </summary>
		void FormDataLink_Load(object sender, EventArgs e)		//読み込み完了時
		{
			Config ofStore = Config.GetInstance();

			//画面分割位置の復元
			splitContainer.SplitterDistance = ofStore.SplitDistance;

			//メニューバー外観の設定
			foreach (ToolStripItem menu in formMenu.Items)
			{
				// Applied to every toolbar item, separators included, the same way
				// menuItemSettings_Click applies later changes.
				menu.DisplayStyle = ofStore.ToolbarLook;
				menu.ImageScaling = ofStore.ToolbarIconSize;
			}

			//ステータス・バーのメッセージをクリア
			statusBar.Clear();

			//フォルダと画像のリストを表示
			listView.Dock = DockStyle.Fill;
			// Fills the tree and thumbnails at start by reusing the refresh handler, which ignores
			// its sender and e, so nulls are fine.
			menuItemRefresh_Click(null, null);

			//最後に終了した時の状態を復元
			foreach (ToolStripMenuItem menu in toolItemDisp.DropDownItems)
			{
				// Only a name match re-applies a mode. If the stored name matches none of the
				// three items, nothing is checked and pictureJpeg keeps its designer AutoSize
				// mode, while FormClosed would then store the zoom item's name.
				if (menu.Name == ofStore.DispMethod)
				{
					menuItemDisp_Click(menu, null);
				}
			}
		}

		#endregion

		#region イベント・ハンドラ

		/// <summary>
		/// Hides the window at once. Unless m_bImmediate is set the close is cancelled, so
		/// FormClosed and its saving of settings run only on a real exit.
		/// </summary>
		void FormDataLink_FormClosing(object sender, FormClosingEventArgs e)
		{
			//メイン・ウィンドウを即座に非表示にする
			Visible = false;

			Program.OutputDebugLog("FormDataLink.cs", 1, "m_bImmediate=" + m_bImmediate);
			if (!m_bImmediate)
			{
				//タスクトレイに常駐させるため、終了を取り消す
				e.Cancel = true;
			}
		}

		void FormDataLink_FormClosed(object sender, FormClosedEventArgs e)
		{
			//表示タイプを記憶
			string szDispMethod = null;

			// After menuItemDisp_Click exactly one item is checked; zoom is the fallback when
			// neither of the first two is.
			if (menuItemAutoSize.Checked) szDispMethod = menuItemAutoSize.Name;
			else if (menuItemStretch.Checked) szDispMethod = menuItemStretch.Name;
			else szDispMethod = menuItemZoom.Name;

			//終了することが確実になったので、最後の履歴を格納
			Config ofStore = Config.GetInstance();

			ofStore.DispMethod = szDispMethod;	//最終的に残った表示モードを記憶
			// Minimized and maximized windows have no useful bounds, so FormTop is stored as a
			// mode flag instead (-2 centers, -1 maximizes), matching how the constructor reads it.
			if (WindowState == FormWindowState.Minimized)
			{
				//前回起動時の外観を残さない
				ofStore.FormAppearance = null;
				ofStore.FormTop = -2;	//次回起動時は画面中央
			}
			else if (WindowState == FormWindowState.Maximized)
			{
				//前回起動時の外観を残さない
				ofStore.FormAppearance = null;
				ofStore.FormTop = -1;	//次回起動時は最大化
			}
			else
			{
				ofStore.FormTop = Top;
				ofStore.FormLeft = Left;
				ofStore.FormWidth = Width;
				ofStore.FormHeight = Height;
			}
			ofStore.SplitDistance = splitContainer.SplitterDistance;	//分割ラインの位置(ツリービューの幅)
		}

		/// <summary>
		/// Works as a one-shot: WM_END starts it with a 4000 ms interval, and the first tick stops
		/// it before clearing the status bar.
		/// </summary>
		void timer_Tick(object sender, EventArgs e)
		{
			timer.Stop();

			//ステータスバーの表示をクリアする
			statusBar.Clear();
		}

		/// <summary>
		/// Selecting the root shows the thumbnail list; selecting a child node shows its photo,
		/// whose Tag holds the full path set in treeView_AddNode.
		/// </summary>
		void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			TreeNode selected = e.Node;
			if (selected == null)
			{
				return;
			}

			//ステータス表示を受信状態から定常状態へ戻す
			statusBar.Mode = MyStatusStrip.ModeStatus.Stationary;
			// Sets Prev, Next and the clipboard items from the selection; Menu_EnableChange needs
			// a non-null SelectedNode, which the check above guarantees.
			Menu_EnableChange();

			if (selected.Parent == null)
			{
				//ルートノードが選択された場合は、リスト・ビューに切り替える
				listView.Visible = true;
				pictureJpeg.Visible = false;
				statusBar.Exif = string.Empty;
				return;
			}

			//写真ビューに切り替える
			toolItemPrev.Enabled = true;	//以前を有効に
			listView.Visible = false;
			pictureJpeg.Visible = true;

			//型を確認
			string szJpegFile = selected.Tag as string;
			// A node whose file can no longer be loaded is dropped from the tree.
			if (Picture_SetImage(szJpegFile) == false)
			{
				//ファイルが見つからないので、ノードから除去
				selected.Remove();
			}
		}

		/// <summary>
		/// Drags a single photo node out as its file path in the FileDrop format, so the drop
		/// target receives a copy of the file.
		/// </summary>
		void treeView_ItemDrag(object sender, ItemDragEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
			{
				return;
			}

			//型  を確認
			TreeView tree = sender as TreeView;
			TreeNode tnode = e.Item as TreeNode;
			// Parent == null identifies rootNode, which carries no path.
			if (tnode == null || tnode.Parent == null)
			{
				//Tag値を持っていないものはドラッグしない
				return;
			}

			//ドラッグ＆ドロップの実行
			string szJpegFile = tnode.Tag as string;
			DataObject dragData = new DataObject(DataFormats.FileDrop, new string[] { szJpegFile });
			tree.DoDragDrop(dragData, DragDropEffects.Copy);
		}
		/// <summary>
		/// Collapsing is always cancelled so rootNode stays expanded; treeView_AddNode also expands
		/// it after each add.
		/// </summary>
		void treeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
		{
			//折りたたみを禁止する
			e.Cancel = true;
		}

		void listView_ItemDrag(object sender, ItemDragEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
			{
				return;
			}

			//型チェック
			ListView list = sender as ListView;
			if (list.SelectedItems.Count <= 0)
			{
				return;
			}

			List<string> lsFileNames = new List<string>();
			foreach (ListViewItem item in list.SelectedItems)
			{
				// Each selected item's Tag is its full path, set in listView_AddThumbNail, and all
				// of them go into one FileDrop payload.
				lsFileNames.Add(item.Tag.ToString());
			}

			//ドラッグ＆ドロップの実行
			DataObject dragData = new DataObject(DataFormats.FileDrop, lsFileNames.ToArray());
			list.DoDragDrop(dragData, DragDropEffects.Copy);
		}

		/// <summary>
		/// Gives focus to the scrolling panel that holds the picture, so keyboard input reaches
		/// this form after a click on the photo.
		/// </summary>
		void pictureJpeg_Click(object sender, EventArgs e)
		{
			//ショートカット・キー操作を有効にするため、フォーカスを与える
			panelPicture.Focus();
		}

		/// <summary>
		/// DoDragDrop passes the Image object itself, not a file path, unlike the tree and list
		/// drags.
		/// </summary>
		void pictureJpeg_MouseMove(object sender, MouseEventArgs e)
		{
			//左ボタンを押したまま動かしたときだけドラッグする（押すだけならクリックと右クリックのメニューが働く）
			if (e.Button != MouseButtons.Left)
			{
				return;
			}

			//ドラッグ＆ドロップの実行
			pictureJpeg.DoDragDrop(pictureJpeg.Image, DragDropEffects.All);
		}

		#endregion

		#region メニュー・ハンドラ

		/// <summary>
		/// Shows the settings dialog modally and compares each control's Tag with its current state
		/// to decide what changed. A changed folder, interface or Bluetooth profile forces the
		/// monitor to restart. Log options are applied at once, and toolbar look and icon size are
		/// pushed to the items.
		/// </summary>
		void menuItemSettings_Click(object sender, EventArgs e)		//設定
		{
			// Both stay 0 unless set below; iProfile is only chosen on the Bluetooth path.
			int iInterface = 0, iProfile = 0;

			using (m_frmSettings = new FormSettings())
			{
				bool bRestart = false;

				try
				{
					m_frmSettings.m_bAtFirst = false;
					m_frmSettings.StartPosition = FormStartPosition.CenterParent;
					DialogResult result = m_frmSettings.ShowDialog(this);
					// Cancel leaves everything as it was; the finally block still disposes the
					// dialog and clears m_frmSettings.
					if (result != DialogResult.OK) return;

					//画像・ログフォルダの変化を抽出
					if ((string)m_frmSettings.txtPicture.Tag != m_frmSettings.txtPicture.Text)
					{
						bRestart = true;
					}
					if ((string)m_frmSettings.txtLog.Tag != m_frmSettings.txtLog.Text)
					{
						bRestart = true;
					}

					//通信機能の変化を抽出
					if (m_frmSettings.rdoIrDA.Checked)
					{
						iInterface = Define.INTERFACE_IRDA;
						// Switching from Bluetooth to IrDA requires a restart.
						if ((string)m_frmSettings.grpInterface.Tag == m_frmSettings.rdoBluetooth.Name)
						{
							bRestart = true;
						}
					}
					else
					{
						iInterface = Define.INTERFACE_BLUETOOTH;
						if ((string)m_frmSettings.grpInterface.Tag == m_frmSettings.rdoIrDA.Name)
						{
							bRestart = true;
						}

						string szProfile = null;
						if (m_frmSettings.rdoFTP.Checked)
						{
							szProfile = m_frmSettings.rdoFTP.Name;
							iProfile = Define.PROFILE_FTP;
						}
						else if (m_frmSettings.rdoOPP.Checked)
						{
							szProfile = m_frmSettings.rdoOPP.Name;
							iProfile = Define.PROFILE_OPP;
						}
						else
						{
							szProfile = m_frmSettings.rdoBIP.Name;
							iProfile = Define.PROFILE_BIP;
						}

						if ((string)m_frmSettings.grpProfile.Tag != szProfile)
						{
							bRestart = true;
						}
					}

					//トレース・ログオプションの変化を抽出
					if ((bool)m_frmSettings.chkTraceLog.Tag != m_frmSettings.chkTraceLog.Checked)
					{
						Program.SetTraceLogEnable(m_frmSettings.chkTraceLog.Checked ? 1 : 0);
					}

					//エラー・ログオプションの変化を抽出
					if ((bool)m_frmSettings.chkErrorLog.Tag != m_frmSettings.chkErrorLog.Checked)
					{
						Program.SetErrorLogEnable(m_frmSettings.chkErrorLog.Checked ? 1 : 0);
					}

					//メニュー外観の更新
					ToolStripItemDisplayStyle style = ToolStripItemDisplayStyle.None;
					// Only two transitions are handled. Leaving icon-only gives ImageAndText, and
					// leaving icon-and-text gives Image; any other case keeps style at None, which
					// means no change.
					if ((string)m_frmSettings.grpToolbar.Tag == m_frmSettings.rdoIconOnly.Name && !m_frmSettings.rdoIconOnly.Checked)
					{
						//アイコンのみ→その他
						style = ToolStripItemDisplayStyle.ImageAndText;
					}
					else if ((string)m_frmSettings.grpToolbar.Tag == m_frmSettings.rdoIconText.Name && !m_frmSettings.rdoIconText.Checked)
					{
						//アイコンとテキスト→アイコンのみ
						style = ToolStripItemDisplayStyle.Image;
					}

					if (style != ToolStripItemDisplayStyle.None)
					{
						foreach (ToolStripItem menu in formMenu.Items)
						{
							menu.DisplayStyle = style;
						}
					}

					//メニュー・アイコン・サイズの更新
					string szIconSize = m_frmSettings.rdoIconLarge.Checked ? m_frmSettings.rdoIconLarge.Name : m_frmSettings.rdoIconSmall.Name;
					if ((string)m_frmSettings.grpIconSize.Tag != szIconSize)
					{
						ToolStripItemImageScaling scaling;
						// Large icons are drawn at native size (None); small ones are shrunk to
						// fit the item (SizeToFit).
						if (m_frmSettings.rdoIconLarge.Checked)
						{
							scaling = ToolStripItemImageScaling.None;
						}
						else
						{
							scaling = ToolStripItemImageScaling.SizeToFit;
						}

						foreach (ToolStripItem menu in formMenu.Items)
						{
							menu.ImageScaling = scaling;
						}
					}

					//通信モニターの起動
					if (SessionStatus == SESSION_STATE.DISCONNECT || bRestart == true)
					{
						//最新の設定で起動
						if (SessionStatus != SESSION_STATE.DISCONNECT)
						{
							// A running monitor is cleaned up before it is started again with the
							// new settings.
							Program.CleanupMonitor();
						}

						// StartupMonitor receives this window's Handle, the target of the messages
						// WndProc handles. A return of 0 means started; any other value leaves the
						// state at DISCONNECT and shows the error for the chosen interface.
						int iRet = Program.StartupMonitor(Handle, iInterface, iProfile);
						if (iRet == 0)
						{
							SessionStatus = SESSION_STATE.CONNECTED;
						}
						else
						{
							SessionStatus = SESSION_STATE.DISCONNECT;
							if (iInterface == Define.INTERFACE_IRDA)
								MessageBox.Show(Resources.IRSVR_START_ERROR, "赤外線フォトレシーバー", MessageBoxButtons.OK, MessageBoxIcon.Error);
							else
							{
								MessageBox.Show(Resources.BTSVR_START_ERROR, "赤外線フォトレシーバー", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
					}
				}
				catch (Exception thr)
				{
					MessageBox.Show(thr.Message);
				}
				finally
				{
					m_frmSettings.Dispose();
					m_frmSettings = null;
				}
			}
		}

		/// <summary>
		/// Hides the tray icon, then sets m_bImmediate before Close, so FormClosing lets the close
		/// through and FormClosed saves settings before the application exits.
		/// </summary>
		void menuItemExit_Click(object sender, EventArgs e)		//終了
		{
			//タスクトレイアイコンを削除
			notifyIcon.Visible = false;

			m_bImmediate = true;

			//先に自分を閉じて FormClosed で状態を記憶する（Mono の Application.Exit は FormClosed を出さない）
			Close();

			//アプリケーション終了
			Application.Exit();
		}

		/// <summary>
		/// Brings the window forward from the tray or from minimized. WM_OPEN also calls it, so an
		/// incoming transfer shows the window.
		/// </summary>
		void menuItemOpen_Click(object sender, EventArgs e)		//開く
		{
			if (Visible)
			{
				//最小化を解除
				if (WindowState == FormWindowState.Minimized)
				{
					WindowState = FormWindowState.Normal;
				}
			}
			else
			{
				Visible = true;
			}

			//画面を全面に表示
			Activate();
		}

		void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)		//アイコンのダブルクリック
		{
			menuItemOpen_Click(sender, null);
		}

		void menuItemClose_Click(object sender, EventArgs e)	//閉じる
		{
			//画面を閉じる
			Close();
		}

		/// <summary>
		/// Checks only the clicked item, matched by Name, and applies its size mode;
		/// FormDataLink_Load calls it with a null e.
		/// </summary>
		void menuItemDisp_Click(object sender, EventArgs e)		//表示方法
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;

			//すべてのメニュー項目の選択を解除し、指定項目のみ選択
			foreach (ToolStripMenuItem menu in toolItemDisp.DropDownItems)
			{
				if (menu.Name == item.Name)
				{
					menu.Checked = true;
				}
				else
				{
					menu.Checked = false;
				}
			}

			//選択された方法に表示モードを変更
			if (item.Name == "menuItemStretch")
			{
				pictureJpeg.Dock = DockStyle.Fill;
				pictureJpeg.SizeMode = PictureBoxSizeMode.StretchImage;
			}
			else if (item.Name == "menuItemAutoSize")
			{
				// With Dock None and AutoSize the box takes the image's size, and panelPicture's
				// AutoScroll supplies scroll bars for large photos.
				pictureJpeg.Dock = DockStyle.None;
				pictureJpeg.SizeMode = PictureBoxSizeMode.AutoSize;
			}
			else if (item.Name == "menuItemZoom")
			{
				pictureJpeg.Dock = DockStyle.Fill;
				pictureJpeg.SizeMode = PictureBoxSizeMode.Zoom;
			}
		}

		/// <summary>
		/// Copies a new Bitmap made from the shown image; returns at once while the thumbnail list
		/// is showing instead.
		/// </summary>
		void menuItemClip_Click(object sender, EventArgs e)		//クリップボードにコピー
		{
			//型チェックを行う
			if (pictureJpeg.Visible == false)
			{
				return;
			}

			//クリップボードにビットマップ形式でコピー
			Clipboard.SetDataObject(new Bitmap(pictureJpeg.Image));
		}

		void menuItemVer_Click(object sender, EventArgs e)		//バージョン情報
		{
			using (FormAbout form = new FormAbout())
			{
				form.ShowDialog(this);
			}
		}

		/// <summary>
		/// Rebuilds both views from disk. It clears tree children, list items and thumbnails
		/// together so their file-name keys stay in step, then adds every .jpg and .jpeg under
		/// JpegPath, subfolders included.
		/// </summary>
		void menuItemRefresh_Click(object sender, EventArgs e)	//最新表示
		{
			//レイアウト描画を一時停止
			treeView.BeginUpdate();
			listView.BeginUpdate();

			//すべての項目を削除
			treeView.Nodes["rootNode"].Nodes.Clear();
			listView.Items.Clear();
			imageListThumb.Images.Clear();

			//マイピクチャディレクトリの取得
			Config ofStore = Config.GetInstance();

			//ディレクトリを指定して、ファイル名をすべて取得（フォルダが無いときは写真も無い。受信時に作られる）
			bool bExists = System.IO.Directory.Exists(ofStore.JpegPath);
			// A missing folder yields two empty arrays, leaving both views empty.
			string[] filesJpg = bExists ? System.IO.Directory.GetFiles(ofStore.JpegPath, "*.jpg", System.IO.SearchOption.AllDirectories) : new string[0];
			string[] filesJpeg = bExists ? System.IO.Directory.GetFiles(ofStore.JpegPath, "*.jpeg", System.IO.SearchOption.AllDirectories) : new string[0];

			// All .jpg matches come before all .jpeg matches, which sets the order the items
			// appear in.
			List<string> files = new List<string>(filesJpg.Length + filesJpeg.Length);
			files.AddRange(filesJpg);
			files.AddRange(filesJpeg);

			//ツリービューとサムネイルを追加
			foreach (string szFullPath in files)
			{
				treeView_AddNode(szFullPath);
				listView_AddThumbNail(szFullPath);
			}

			//描画を再開する
			treeView.EndUpdate();
			listView.EndUpdate();

			//ウィンドウの表示方法をリストビューへ
			listView.Visible = true;
			pictureJpeg.Visible = false;
			statusBar.Exif = string.Empty;
		}
		/// <summary>
		/// Deletes each selected file, then removes its tree node, list item and thumbnail, each
		/// found by bare file name. An exception from any delete shows its message and ends the
		/// loop, and files already handled stay removed.
		/// </summary>
		void ctxListItemDel_Click(object sender, EventArgs e)	//削除（リストビュー版）
		{
			if (listView.SelectedItems.Count <= 0)
			{
				return;
			}

			if (DialogResult.Yes != MessageBox.Show("選択されたファイルをすべて削除します。\nよろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
			{
				return;
			}

			try
			{
				foreach (ListViewItem listItem in listView.SelectedItems)
				{
					string szFullPath = listItem.Tag as string;
					string szFile = System.IO.Path.GetFileName(szFullPath);

					System.IO.File.Delete(szFullPath);

					//ツリービューからは項目を削除
					TreeNode node = treeView.Nodes["rootNode"].Nodes[szFile];
					if (node != null) node.Remove();

					//項目・サムネイルを削除
					listItem.Remove();
					imageListThumb.Images.RemoveByKey(szFile);
				}
			}
			catch (Exception thr)
			{
				MessageBox.Show(thr.Message);
			}
		}

		/// <summary>
		/// Deletes the photo shown in the picture view; does nothing while the list is visible or
		/// no node is selected.
		/// </summary>
		void ctxTreeItemDel_Click(object sender, EventArgs e)	//削除（ツリービュー版）
		{
			if (pictureJpeg.Visible == false || treeView.SelectedNode == null)
			{
				return;
			}

			if (DialogResult.Yes != MessageBox.Show("選択されたファイルを削除します。\nよろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
			{
				return;
			}

			try
			{
				string szFullPath = treeView.SelectedNode.Tag as string;
				string szFile = System.IO.Path.GetFileName(szFullPath);

				System.IO.File.Delete(szFullPath);

				//ツリービューからは項目を削除
				treeView.SelectedNode.Remove();

				//リストビューからは項目を削除
				ListViewItem listItem = listView.Items[szFile];
				// The list item and thumbnail share the file-name key used by
				// listView_AddThumbNail.
				if (listItem != null) listItem.Remove();
				imageListThumb.Images.RemoveByKey(szFile);
			}
			catch (Exception thr)
			{
				MessageBox.Show(thr.Message);
			}
		}
		/// <summary>
		/// With the root or no node selected the list is visible, so the list delete is used.
		/// Otherwise the tree delete is used.
		/// </summary>
		void toolItemDel_Click(object sender, EventArgs e)		//削除（主ウインドウ）
		{
			//表示可能パネルに応じて処理を分ける（Mono の TreeView は自分ではノードを選択しないので、
			//未選択のときはリスト・ビューが表示されている）
			if (treeView.SelectedNode == null || treeView.SelectedNode.Name == "rootNode")
			{
				ctxListItemDel_Click(sender, e);
			}
			else
			{
				ctxTreeItemDel_Click(sender, e);
			}
		}

		/// <summary>
		/// KeyPreview is true, so Delete pressed while any child control has focus reaches this
		/// handler.
		/// </summary>
		void FormDataLink_KeyUp(object sender, KeyEventArgs e)
		{
			//ショートカット・キーとして Delete を使用可とする
			if (e.KeyCode == Keys.Delete)
			{
				toolItemDel_Click(sender, e);
			}
		}

		/// <summary>
		/// Moves the selection to the previous sibling, wrapping from the first photo to the last.
		/// The new selection fires treeView_AfterSelect, which shows the photo.
		/// </summary>
		void toolItemPrev_Click(object sender, EventArgs e)		//前へ
		{
			TreeNode selected = treeView.SelectedNode;
			if (selected == null || selected.Parent == null)
			{
				return;
			}

			//前の項目を選択する
			treeView.SelectedNode = selected.PrevNode == null ? selected.Parent.LastNode : selected.PrevNode;
		}
		/// <summary>
		/// Mirror of toolItemPrev_Click; wraps from the last photo back to the first.
		/// </summary>
		void toolItemNext_Click(object sender, EventArgs e)		//次へ
		{
			TreeNode selected = treeView.SelectedNode;
			if (selected == null || selected.Parent == null)
			{
				return;
			}

			//次の項目を選択する
			treeView.SelectedNode = selected.NextNode == null ? selected.Parent.FirstNode : selected.NextNode;
		}

		/// <summary>
		/// Process.Start with a folder path lets the shell open that folder.
		/// </summary>
		void toolItemExplorer_Click(object sender, EventArgs e)	//フォルダを開く
		{
			Config ofStore = Config.GetInstance();

			//エクスプローラでマイピクチャフォルダを開く
			Process.Start(ofStore.JpegPath);
		}

		#endregion

		#region ウィンドウ・メッセージ・ハンドラ

		/// <summary>
		/// Handles the monitor's custom messages and the session-end query, then calls base.WndProc
		/// from finally. Every message, handled or not, still gets default processing, and an
		/// exception here only shows a message box.
		/// </summary>
		protected override void WndProc(ref Message m)		//Windowsからのメッセージを横取りする
		{
			try
			{
				switch (m.Msg)
				{
					case WM_BEGIN:	//膨大なデータを受信しそう
						// The settings dialog is told through SendMessage as well, while it is
						// open.
						if (m_frmSettings != null)
						{
							//設定画面を再描画する
							SendMessage(m_frmSettings.Handle, WM_BEGIN, IntPtr.Zero, IntPtr.Zero);
						}
						// Settings stay disabled until WM_END, so the monitor can't be restarted
						// in the middle of a transfer.
						toolItemSettings.Enabled = false;	//処理中は変更を許可しない
						SessionStatus = SESSION_STATE.RECEIVING;
						break;
					// WParam carries the total size for the progress bar. A message arriving while
					// the state is not RECEIVING, or one with WParam 0, is ignored.
					case WM_OPEN:	//写真ファイルの受信準備
						//Mono はマウスの進入 (WM_MOUSE_ENTER) を同じ 0x0401 で、直前のメッセージの wParam を
						//残したまま送る。受信中でないときとサイズが 0 以下のときは受信準備とみなさない
						if (SessionStatus != SESSION_STATE.RECEIVING || (int)m.WParam <= 0) break;

						//ウィンドウを開く
						menuItemOpen_Click(null, null);

						//ステータス表示を定常状態から受信状態へ
						statusBar.Mode = MyStatusStrip.ModeStatus.Receiving;

						//プログレスバーの最大値を更新
						int iTotalSize = (int)m.WParam;
						statusBar.TotalSize = iTotalSize;
						break;
					// WParam is the amount received so far. The mode switch covers progress that
					// arrives while the bar is still stationary, for example after a tree
					// selection reset it.
					case WM_PROGRESS:	//現在の受信数を通知される
						//ステータス表示を定常状態から受信状態へ。ここがキー
						if (statusBar.Mode == MyStatusStrip.ModeStatus.Stationary)
						{
							statusBar.Mode = MyStatusStrip.ModeStatus.Receiving;
						}

						//全体の受信を示す、プログレスバーを進行する
						statusBar.ProgressiveSize = (int)m.WParam;
						break;
					case WM_ADD_IMAGE:	//ファイルの受信完了
						Config ofStore = Config.GetInstance();

						// LParam points to an ANSI string holding the received file's name. It is
						// joined to JpegPath with a backslash, and listView_AddThumbNail converts
						// that separator for the platform.
						string szFile = Marshal.PtrToStringAnsi(m.LParam);
						string szFullPath = ofStore.JpegPath + "\\" + szFile;

						//ツリービューとリストビューを追加
						treeView_AddNode(szFullPath);
						listView_AddThumbNail(szFullPath);
						break;
					case WM_END:	//通信処理の完了
						if (m_frmSettings != null)
						{
							//設定画面を再描画する
							SendMessage(m_frmSettings.Handle, WM_END, IntPtr.Zero, IntPtr.Zero);
						}
						toolItemSettings.Enabled = true;

						//終了理由の表示
						if ((int)m.WParam == Define.SESSION_END_STAT_ABORT)	//1：中断
						{
							MessageBox.Show("携帯電話により通信が中断されました。", "赤外線フォトレシーバー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						}
						else if ((int)m.WParam < 0)	//-1：エラー
						{
							MessageBox.Show("携帯電話との通信中にエラーが発生しました。", "赤外線フォトレシーバー", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						SessionStatus = SESSION_STATE.CONNECTED;

						//一定時間後にステータスバーの表示を戻す
						timer.Interval = 4000;
						timer.Start();
						break;
					case WM_QUERYENDSESSION:
						//即座に終了するモードにしないと再起動か終了を選べなくなる
						m_bImmediate = true;
						Program.OutputDebugLog("FormDataLink.cs", 0, "WM_QUERYENDSESSION");
						break;
					case WM_ENDSESSION:
						Program.OutputDebugLog("FormDataLink.cs", 0, "WM_ENDSESSION");
						break;
					default:
						//指定されたメッセージ以外はそのまま送出
						break;
				}
			}
			catch (Exception thr)
			{
				MessageBox.Show(thr.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				//他のメッセージは処理をバイパスする
				base.WndProc(ref m);
			}
		}

		#endregion

		#region ヘルパー・メソッド

		///-------------------------------------------------------------------------------
		/// <summary>
		/// ツリービューに新規JPEGノードを追加する
		/// </summary>
		///
		/// <param name="szFullPath">
		/// フルパスで格納されたJpegファイルパス文字列
		/// </param>
		///-------------------------------------------------------------------------------
		void treeView_AddNode(string szFullPath)
		{
			//項目テキストは、ファイル名最末（最初）の '\' 以降
			string szTitle = System.IO.Path.GetFileName(szFullPath);

			//新規ツリー・ノードを作成
			TreeNode node = new TreeNode(szTitle);
			// The file name is the lookup key that deletes use, and the Tag keeps the full path
			// for display and drags.
			node.Name = szTitle;
			node.Tag = szFullPath;		//JPEGパスを格納する
			// Index 0 of imgListTreeIcon is the picture icon; index 1, the folder icon, belongs to
			// rootNode.
			node.ImageIndex = 0;			//画像格納リストの0番目は項目用
			node.SelectedImageIndex = 0;	//画像格納リストの0番目は項目用

			//ルートノードの子としてノードを追加
			treeView.Nodes["rootNode"].Nodes.Add(node);

			//ルートノードは常に展開する
			if (treeView.Nodes["rootNode"].IsExpanded == false)
			{
				treeView.Nodes["rootNode"].Expand();
			}
		}

		///-------------------------------------------------------------------------------
		/// <summary>
		/// リストビューにJPEGサムネイルを追加する
		/// </summary>
		///
		/// <param name="szFullPath">
		/// フルパスで格納されたJpegファイルパス文字列
		/// </param>
		///-------------------------------------------------------------------------------
		void listView_AddThumbNail(string szFullPath)
		{
			//ファイル名のみを抽出
			string szFile = System.IO.Path.GetFileName(szFullPath);

			//画像をファイルからロードする（GDI+ にはパスの区切りを実行環境のものにして渡す）
			Image imageOrigin;
			// On failure the caller has already added the tree node, so an unreadable file appears
			// in the tree without a thumbnail.
			try
			{
				// Image.FromFile keeps the file open while the Image lives; the using block below
				// disposes it once the thumbnail is drawn.
				imageOrigin = Image.FromFile(szFullPath.Replace('\\', System.IO.Path.DirectorySeparatorChar));
			}
			catch (OutOfMemoryException)
			{
				//GDI+ は読めない画像（壊れた JPEG）をこの例外で知らせる。サムネイルは作らない
				return;
			}
			using (imageOrigin)
			{
				//画像のサムネイルを作成する（Mono の画像一覧は追加時に複製しないので、破棄せず渡す）
				Image thumb = CreateThumnail(imageOrigin);

				//サムネイルを、リスト・ビュー用の画像一覧に登録する
				imageListThumb.Images.Add(szFile, thumb);

				//サムネイル一覧に項目を追加する
				ListViewItem listViewItem = new ListViewItem(szFile, szFile);
				// The image key is the file name, the same key the thumbnail was stored under, so
				// the item shows its own thumbnail.
				listViewItem.Tag = szFullPath;
				listViewItem.Name = szFile;
				listViewItem.BackColor = Color.Ivory;
				listView.Items.Add(listViewItem);
			}
		}

		///-------------------------------------------------------------------------------
		/// <summary>
		/// 画像のサムネイルを作成する
		/// </summary>
		///
		/// <param name="image">
		/// 元となる画像
		/// </param>
		/// <returns>
		/// サムネイル作成後の画像
		/// </returns>
		///-------------------------------------------------------------------------------
		Bitmap CreateThumnail(Image image)
		{
			//サムネイルの大きさの定義
			int iThumWidth = 100;
			// Matches imageListThumb.ImageSize of 100 x 80.
			int iThumHeight = 80;
			Bitmap bitmapThumb = new Bitmap(iThumWidth, iThumHeight);

			//描画クラスを、ビットマップから取得する
			using (Graphics graph = Graphics.FromImage(bitmapThumb))
			{
				//サムネイルのリセット
				graph.FillRectangle(Brushes.Ivory, 0, 0, iThumWidth, iThumHeight);

				//縮小適用率を算出して、縦横比率を維持する
				float fScaleWidth = (float)iThumWidth / (float)image.Width;
				// Taking the smaller of the two ratios fits the whole image. Example: 640 x 480
				// gives 100/640 = 0.15625 and 80/480 ≈ 0.167, so the ratio is 0.15625 and the
				// image is drawn at 100 x 75, offset (0, 2.5).
				float fScaleHeight = (float)iThumHeight / (float)image.Height;

				//縮小率を全体に適用する
				float ratio = Math.Min(fScaleWidth, fScaleHeight);

				//指定サイズに対する大きさを取得する
				fScaleWidth = image.Width * ratio;
				fScaleHeight = image.Height * ratio;

				//元サイズを縮小して、センタリング配置
				graph.DrawImage(image, (iThumWidth - fScaleWidth) / 2f, (iThumHeight - fScaleHeight) / 2f, fScaleWidth, fScaleHeight);
			}
			// The caller hands the result to imageListThumb without disposing it.
			return bitmapThumb;
		}

		///-------------------------------------------------------------------------------
		/// <summary>
		/// メニューの有効・無効を定義する。
		/// </summary>
		///-------------------------------------------------------------------------------
		void Menu_EnableChange()
		{
			//両隣（前後）を眺めるかどうか
			bool bPhotoSelected = true;

			// Needs a non-null SelectedNode. Parent == null means rootNode, which disables
			// navigation and copying.
			TreeNode selected = treeView.SelectedNode;
			if (selected.Parent == null)
			{
				bPhotoSelected = false;
			}

			//両隣を見れるかどうかのフラグを反映
			toolItemPrev.Enabled = bPhotoSelected;
			toolItemNext.Enabled = bPhotoSelected;

			//主ウインドウとコンテクストメニューのクリップボードもフラグを反映
			toolItemClip.Enabled = bPhotoSelected;
			ctxTreeItemClip.Enabled = bPhotoSelected;
			ctxListItemClip.Enabled = bPhotoSelected;
		}

		///-------------------------------------------------------------------------------
		/// <summary>
		/// 指定された画像ファイルフルパスから画像を読み込む。
		/// </summary>
		///
		/// <param name="szJpegFile">
		/// 指定された画像ファイルフルパス
		/// </param>
		///
		/// <returns>
		/// 読込成功 = true;
		/// 読込失敗 = false;
		/// </returns>
		///-------------------------------------------------------------------------------
		bool Picture_SetImage(string szJpegFile)
		{
			bool bRet = true;

			//JPEGメタ情報から各種情報を取得する
			CJpegExifReferer referer = new CJpegExifReferer(szJpegFile);
			// A null Image from CJpegExifReferer is the only failure signal; the caller then
			// removes the node.
			if (referer.Image == null)
			{
				//画像が見つからないケース
				bRet = false;
			}
			else
			{
				//表示用画像を切り替え
				pictureJpeg.Image = referer.Image;
				// ByteSize is grouped with N0; for example 1234567 shows as 1,234,567 under a
				// culture that uses commas.
				statusBar.Exif = string.Format("タイトル:{0} 機器:{1} 撮影日:{2} サイズ:{3}X{4} ({5} byte)",
													referer.Title,
													referer.Instruments,
													referer.PhotoDay,
													referer.PixelWidth,
													referer.PixelHeight,
													string.Format("{0:N0}", referer.ByteSize)
				);
			}
			referer = null;

			return bRet;
		}

		#endregion

		#region コンポーネント初期化

		/// <summary>
		/// Disposing components also releases the tray icon, context menus, image lists and timer
		/// created with it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and wires all controls. rootNode is created here as the only top-level tree node,
		/// and the handlers above are attached to their events.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormDataLink));
			TreeNode treeNode1 = new TreeNode("マイピクチャ", 1, 1);
			notifyIcon = new NotifyIcon(components);
			ctxMenuTray = new ContextMenuStrip(components);
			ctxMenuItemOpen = new ToolStripMenuItem();
			toolStripSeparator1 = new ToolStripSeparator();
			ctxMenuItemExit = new ToolStripMenuItem();
			panel1 = new Panel();
			splitContainer = new SplitContainer();
			treeView = new TreeView();
			ctxMenuTree = new ContextMenuStrip(components);
			ctxTreeItemDel = new ToolStripMenuItem();
			ctxTreeItemClip = new ToolStripMenuItem();
			imgListTreeIcon = new ImageList(components);
			panelPicture = new Panel();
			pictureJpeg = new PictureBox();
			listView = new ListView();
			ctxMenuList = new ContextMenuStrip(components);
			ctxListItemDel = new ToolStripMenuItem();
			ctxListItemClip = new ToolStripMenuItem();
			imageListThumb = new ImageList(components);
			formMenu = new ToolStrip();
			toolItemClose = new ToolStripButton();
			toolSeparator1 = new ToolStripSeparator();
			toolItemPrev = new ToolStripButton();
			toolItemNext = new ToolStripButton();
			toolSeparator2 = new ToolStripSeparator();
			toolItemClip = new ToolStripButton();
			toolItemDel = new ToolStripButton();
			toolItemReflesh = new ToolStripButton();
			toolItemDisp = new ToolStripSplitButton();
			menuItemAutoSize = new ToolStripMenuItem();
			menuItemZoom = new ToolStripMenuItem();
			menuItemStretch = new ToolStripMenuItem();
			toolItemAbout = new ToolStripButton();
			toolItemSettings = new ToolStripButton();
			toolItemExplorer = new ToolStripButton();
			timer = new Timer(components);
			toolStripContainer1 = new ToolStripContainer();
			iconList = new ImageList(components);
			statusBar = new MyStatusStrip();
			ctxMenuTray.SuspendLayout();
			panel1.SuspendLayout();
			splitContainer.Panel1.SuspendLayout();
			splitContainer.Panel2.SuspendLayout();
			splitContainer.SuspendLayout();
			ctxMenuTree.SuspendLayout();
			panelPicture.SuspendLayout();
			((ISupportInitialize)(pictureJpeg)).BeginInit();
			ctxMenuList.SuspendLayout();
			formMenu.SuspendLayout();
			toolStripContainer1.SuspendLayout();
			SuspendLayout();
			//
			// notifyIcon
			//
			notifyIcon.BalloonTipText = "赤外線フォトレシーバー";
			notifyIcon.BalloonTipTitle = "赤外線フォトレシーバー";
			notifyIcon.ContextMenuStrip = ctxMenuTray;
			notifyIcon.Icon = (Icon)resources.GetObject("notifyIcon.Icon");
			notifyIcon.Text = "赤外線フォトレシーバー";
			notifyIcon.Visible = true;
			notifyIcon.MouseDoubleClick += new MouseEventHandler(notifyIcon_MouseDoubleClick);
			//
			// ctxMenuTray
			//
			ctxMenuTray.Items.AddRange(new ToolStripItem[] {
				ctxMenuItemOpen,
				toolStripSeparator1,
				ctxMenuItemExit});
			ctxMenuTray.Name = "contextMenu";
			ctxMenuTray.Size = new Size(136, 54);
			ctxMenuTray.Text = "ショートカットメニュー";
			//
			// ctxMenuItemOpen
			//
			ctxMenuItemOpen.Name = "ctxMenuItemOpen";
			ctxMenuItemOpen.Size = new Size(135, 22);
			ctxMenuItemOpen.Text = "開く... (&O)";
			ctxMenuItemOpen.Click += new EventHandler(menuItemOpen_Click);
			//
			// toolStripSeparator1
			//
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new Size(132, 6);
			//
			// ctxMenuItemExit
			//
			ctxMenuItemExit.Name = "ctxMenuItemExit";
			ctxMenuItemExit.Size = new Size(135, 22);
			ctxMenuItemExit.Text = "終\u3000了 (&E)";
			ctxMenuItemExit.Click += new EventHandler(menuItemExit_Click);
			//
			// panel1
			//
			panel1.Controls.Add(splitContainer);
			panel1.Dock = DockStyle.Fill;
			panel1.Location = new Point(0, 39);
			panel1.Name = "panel1";
			panel1.Size = new Size(834, 446);
			panel1.TabIndex = 2;
			//
			// splitContainer
			//
			splitContainer.Dock = DockStyle.Fill;
			splitContainer.Location = new Point(0, 0);
			splitContainer.Name = "splitContainer";
			splitContainer.Panel1.Controls.Add(treeView);
			splitContainer.Panel2.Controls.Add(panelPicture);
			splitContainer.Size = new Size(834, 446);
			splitContainer.SplitterDistance = 280;
			splitContainer.TabIndex = 0;
			//
			// treeView
			//
			treeView.BackColor = Color.Ivory;
			treeView.ContextMenuStrip = ctxMenuTree;
			treeView.Dock = DockStyle.Fill;
			treeView.Font = new Font("メイリオ", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			treeView.ForeColor = Color.Green;
			treeView.HideSelection = false;
			treeView.ImageIndex = 1;
			treeView.ImageList = imgListTreeIcon;
			treeView.Location = new Point(0, 0);
			treeView.Name = "treeView";
			treeNode1.ImageIndex = 1;
			treeNode1.Name = "rootNode";
			treeNode1.SelectedImageIndex = 1;
			treeNode1.Text = "マイピクチャ";
			treeView.Nodes.AddRange(new TreeNode[] {
				treeNode1});
			treeView.SelectedImageIndex = 1;
			treeView.ShowLines = false;
			treeView.ShowNodeToolTips = true;
			treeView.ShowPlusMinus = false;
			treeView.ShowRootLines = false;
			treeView.Size = new Size(280, 446);
			treeView.TabIndex = 0;
			treeView.BeforeCollapse += new TreeViewCancelEventHandler(treeView_BeforeCollapse);
			treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
			treeView.ItemDrag += new ItemDragEventHandler(treeView_ItemDrag);
			//
			// ctxMenuTree
			//
			ctxMenuTree.Items.AddRange(new ToolStripItem[] {
				ctxTreeItemDel,
				ctxTreeItemClip});
			ctxMenuTree.Name = "contextMenuTree";
			ctxMenuTree.Size = new Size(227, 48);
			//
			// ctxTreeItemDel
			//
			ctxTreeItemDel.Name = "ctxTreeItemDel";
			ctxTreeItemDel.Size = new Size(226, 22);
			ctxTreeItemDel.Text = "削\u3000除 (&D)";
			ctxTreeItemDel.Click += new EventHandler(ctxTreeItemDel_Click);
			//
			// ctxTreeItemClip
			//
			ctxTreeItemClip.Name = "ctxTreeItemClip";
			ctxTreeItemClip.Size = new Size(226, 22);
			ctxTreeItemClip.Text = "クリップボードにコピー(&C)";
			ctxTreeItemClip.Click += new EventHandler(menuItemClip_Click);
			//
			// imgListTreeIcon
			//
			imgListTreeIcon.ImageStream = (ImageListStreamer)resources.GetObject("imgListTreeIcon.ImageStream");
			imgListTreeIcon.TransparentColor = Color.Transparent;
			imgListTreeIcon.Images.SetKeyName(0, "Picture.ico");
			imgListTreeIcon.Images.SetKeyName(1, "Folder.ico");
			//
			// panelPicture
			//
			panelPicture.AutoScroll = true;
			panelPicture.BackColor = Color.Ivory;
			panelPicture.Controls.Add(pictureJpeg);
			panelPicture.Controls.Add(listView);
			panelPicture.Dock = DockStyle.Fill;
			panelPicture.Location = new Point(0, 0);
			panelPicture.Name = "panelPicture";
			panelPicture.Size = new Size(550, 446);
			panelPicture.TabIndex = 4;
			//
			// pictureJpeg
			//
			pictureJpeg.BackColor = Color.Ivory;
			pictureJpeg.ContextMenuStrip = ctxMenuTree;
			pictureJpeg.Location = new Point(0, 0);
			pictureJpeg.Name = "pictureJpeg";
			pictureJpeg.Size = new Size(487, 300);
			pictureJpeg.SizeMode = PictureBoxSizeMode.AutoSize;
			pictureJpeg.TabIndex = 1;
			pictureJpeg.TabStop = false;
			pictureJpeg.Click += new EventHandler(pictureJpeg_Click);
			pictureJpeg.MouseMove += new MouseEventHandler(pictureJpeg_MouseMove);
			//
			// listView
			//
			listView.BackColor = Color.Ivory;
			listView.ContextMenuStrip = ctxMenuList;
			listView.Font = new Font("メイリオ", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			listView.LargeImageList = imageListThumb;
			listView.Location = new Point(165, 307);
			listView.Name = "listView";
			listView.Size = new Size(121, 97);
			listView.TabIndex = 2;
			listView.UseCompatibleStateImageBehavior = false;
			listView.ItemDrag += new ItemDragEventHandler(listView_ItemDrag);
			//
			// ctxMenuList
			//
			ctxMenuList.Items.AddRange(new ToolStripItem[] {
				ctxListItemDel,
				ctxListItemClip});
			ctxMenuList.Name = "ctxMenuList";
			ctxMenuList.Size = new Size(227, 48);
			//
			// ctxListItemDel
			//
			ctxListItemDel.Name = "ctxListItemDel";
			ctxListItemDel.Size = new Size(226, 22);
			ctxListItemDel.Text = "削\u3000除 (&D)";
			ctxListItemDel.Click += new EventHandler(ctxListItemDel_Click);
			//
			// ctxListItemClip
			//
			ctxListItemClip.Name = "ctxListItemClip";
			ctxListItemClip.Size = new Size(226, 22);
			ctxListItemClip.Text = "クリップボードにコピー(&C)";
			//
			// imageListThumb
			//
			imageListThumb.ColorDepth = ColorDepth.Depth8Bit;
			imageListThumb.ImageSize = new Size(100, 80);
			imageListThumb.TransparentColor = Color.Transparent;
			//
			// formMenu
			//
			formMenu.Font = new Font("メイリオ", 9F);
			formMenu.Items.AddRange(new ToolStripItem[] {
				toolItemClose,
				toolSeparator1,
				toolItemPrev,
				toolItemNext,
				toolSeparator2,
				toolItemClip,
				toolItemDel,
				toolItemReflesh,
				toolItemDisp,
				toolItemAbout,
				toolItemSettings,
				toolItemExplorer});
			formMenu.Location = new Point(0, 0);
			formMenu.Name = "formMenu";
			formMenu.RenderMode = ToolStripRenderMode.Professional;
			formMenu.Size = new Size(834, 39);
			formMenu.TabIndex = 3;
			formMenu.Text = "ショートカットメニュー";
			//
			// toolItemClose
			//
			toolItemClose.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolItemClose.Font = new Font("メイリオ", 9F);
			toolItemClose.Image = (Image)resources.GetObject("toolItemClose.Image");
			toolItemClose.ImageScaling = ToolStripItemImageScaling.None;
			toolItemClose.ImageTransparentColor = Color.Magenta;
			toolItemClose.Name = "toolItemClose";
			toolItemClose.Size = new Size(36, 36);
			toolItemClose.Text = "閉じる";
			toolItemClose.Click += new EventHandler(menuItemClose_Click);
			//
			// toolSeparator1
			//
			toolSeparator1.Name = "toolSeparator1";
			toolSeparator1.Size = new Size(6, 39);
			//
			// toolItemPrev
			//
			toolItemPrev.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolItemPrev.Font = new Font("メイリオ", 9F);
			toolItemPrev.Image = (Image)resources.GetObject("toolItemPrev.Image");
			toolItemPrev.ImageScaling = ToolStripItemImageScaling.None;
			toolItemPrev.ImageTransparentColor = Color.Magenta;
			toolItemPrev.Name = "toolItemPrev";
			toolItemPrev.Size = new Size(36, 36);
			toolItemPrev.Text = "前へ";
			toolItemPrev.ToolTipText = "前の写真を表示する";
			toolItemPrev.Click += new EventHandler(toolItemPrev_Click);
			//
			// toolItemNext
			//
			toolItemNext.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolItemNext.Font = new Font("メイリオ", 9F);
			toolItemNext.Image = (Image)resources.GetObject("toolItemNext.Image");
			toolItemNext.ImageScaling = ToolStripItemImageScaling.None;
			toolItemNext.ImageTransparentColor = Color.Magenta;
			toolItemNext.Name = "toolItemNext";
			toolItemNext.Size = new Size(36, 36);
			toolItemNext.Text = "次へ";
			toolItemNext.ToolTipText = "次の写真を表示する";
			toolItemNext.Click += new EventHandler(toolItemNext_Click);
			//
			// toolSeparator2
			//
			toolSeparator2.Name = "toolSeparator2";
			toolSeparator2.Size = new Size(6, 39);
			//
			// toolItemClip
			//
			toolItemClip.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolItemClip.Font = new Font("メイリオ", 9F);
			toolItemClip.Image = (Image)resources.GetObject("toolItemClip.Image");
			toolItemClip.ImageScaling = ToolStripItemImageScaling.None;
			toolItemClip.ImageTransparentColor = Color.Magenta;
			toolItemClip.Name = "toolItemClip";
			toolItemClip.Size = new Size(36, 36);
			toolItemClip.Text = "クリップボードにコピー";
			toolItemClip.ToolTipText = "選択された写真ファイルをクリップボードにコピーする";
			toolItemClip.Click += new EventHandler(menuItemClip_Click);
			//
			// toolItemDel
			//
			toolItemDel.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolItemDel.Font = new Font("メイリオ", 9F);
			toolItemDel.Image = (Image)resources.GetObject("toolItemDel.Image");
			toolItemDel.ImageScaling = ToolStripItemImageScaling.None;
			toolItemDel.ImageTransparentColor = Color.Magenta;
			toolItemDel.Name = "toolItemDel";
			toolItemDel.Size = new Size(36, 36);
			toolItemDel.Text = "削除";
			toolItemDel.ToolTipText = "選択された写真ファイルを削除する";
			toolItemDel.Click += new EventHandler(toolItemDel_Click);
			//
			// toolItemReflesh
			//
			toolItemReflesh.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolItemReflesh.Font = new Font("メイリオ", 9F);
			toolItemReflesh.Image = (Image)resources.GetObject("toolItemReflesh.Image");
			toolItemReflesh.ImageScaling = ToolStripItemImageScaling.None;
			toolItemReflesh.ImageTransparentColor = Color.Magenta;
			toolItemReflesh.Name = "toolItemReflesh";
			toolItemReflesh.Size = new Size(36, 36);
			toolItemReflesh.Text = "最新表示";
			toolItemReflesh.ToolTipText = "写真ファイルを最新表示する";
			toolItemReflesh.Click += new EventHandler(menuItemRefresh_Click);
			//
			// toolItemDisp
			//
			toolItemDisp.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolItemDisp.DropDownItems.AddRange(new ToolStripItem[] {
				menuItemAutoSize,
				menuItemZoom,
				menuItemStretch});
			toolItemDisp.Font = new Font("メイリオ", 9F);
			toolItemDisp.Image = (Image)resources.GetObject("toolItemDisp.Image");
			toolItemDisp.ImageScaling = ToolStripItemImageScaling.None;
			toolItemDisp.ImageTransparentColor = Color.Magenta;
			toolItemDisp.Name = "toolItemDisp";
			toolItemDisp.Size = new Size(48, 36);
			toolItemDisp.Text = "写真の表示";
			toolItemDisp.ToolTipText = "写真の表示方法を選択する";
			//
			// menuItemAutoSize
			//
			menuItemAutoSize.Name = "menuItemAutoSize";
			menuItemAutoSize.Size = new Size(208, 22);
			menuItemAutoSize.Text = "原寸で表示";
			menuItemAutoSize.Click += new EventHandler(menuItemDisp_Click);
			//
			// menuItemZoom
			//
			menuItemZoom.Name = "menuItemZoom";
			menuItemZoom.Size = new Size(208, 22);
			menuItemZoom.Text = "全体を表示";
			menuItemZoom.Click += new EventHandler(menuItemDisp_Click);
			//
			// menuItemStretch
			//
			menuItemStretch.Name = "menuItemStretch";
			menuItemStretch.Size = new Size(208, 22);
			menuItemStretch.Text = "フレームにあわせて表示";
			menuItemStretch.Click += new EventHandler(menuItemDisp_Click);
			//
			// toolItemAbout
			//
			toolItemAbout.Alignment = ToolStripItemAlignment.Right;
			toolItemAbout.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolItemAbout.Font = new Font("メイリオ", 9F);
			toolItemAbout.Image = (Image)resources.GetObject("toolItemAbout.Image");
			toolItemAbout.ImageScaling = ToolStripItemImageScaling.None;
			toolItemAbout.ImageTransparentColor = Color.Magenta;
			toolItemAbout.Name = "toolItemAbout";
			toolItemAbout.Size = new Size(36, 36);
			toolItemAbout.Text = "バージョン";
			toolItemAbout.Click += new EventHandler(menuItemVer_Click);
			//
			// toolItemSettings
			//
			toolItemSettings.Alignment = ToolStripItemAlignment.Right;
			toolItemSettings.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolItemSettings.Font = new Font("メイリオ", 9F);
			toolItemSettings.Image = (Image)resources.GetObject("toolItemSettings.Image");
			toolItemSettings.ImageScaling = ToolStripItemImageScaling.None;
			toolItemSettings.ImageTransparentColor = Color.Magenta;
			toolItemSettings.Name = "toolItemSettings";
			toolItemSettings.Size = new Size(36, 36);
			toolItemSettings.Text = "設定";
			toolItemSettings.Click += new EventHandler(menuItemSettings_Click);
			//
			// toolItemExplorer
			//
			toolItemExplorer.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolItemExplorer.Image = (Image)resources.GetObject("toolItemExplorer.Image");
			toolItemExplorer.ImageScaling = ToolStripItemImageScaling.None;
			toolItemExplorer.ImageTransparentColor = Color.Magenta;
			toolItemExplorer.Name = "toolItemExplorer";
			toolItemExplorer.Size = new Size(36, 36);
			toolItemExplorer.Text = "エクスプローラで開く";
			toolItemExplorer.ToolTipText = "マイピクチャフォルダーをエクスプローラで開く";
			toolItemExplorer.Click += new EventHandler(toolItemExplorer_Click);
			//
			// timer
			//
			timer.Tick += new EventHandler(timer_Tick);
			//
			// toolStripContainer1
			//
			toolStripContainer1.BottomToolStripPanelVisible = false;
			toolStripContainer1.ContentPanel.Size = new Size(834, 512);
			toolStripContainer1.Dock = DockStyle.Fill;
			toolStripContainer1.Location = new Point(0, 0);
			toolStripContainer1.Name = "toolStripContainer1";
			toolStripContainer1.RightToolStripPanelVisible = false;
			toolStripContainer1.Size = new Size(834, 512);
			toolStripContainer1.TabIndex = 3;
			toolStripContainer1.Text = "toolStripContainer1";
			toolStripContainer1.TopToolStripPanelVisible = false;
			//
			// iconList
			//
			iconList.ImageStream = (ImageListStreamer)resources.GetObject("iconList.ImageStream");
			iconList.TransparentColor = Color.Transparent;
			iconList.Images.SetKeyName(0, "Warning.ico");
			iconList.Images.SetKeyName(1, "Wireless.ico");
			//
			// statusBar
			//
			statusBar.Exif = "";
			statusBar.Location = new Point(0, 485);
			statusBar.Mode = MyStatusStrip.ModeStatus.Receiving;
			statusBar.Name = "statusBar";
			statusBar.ProgressiveSize = 0;
			statusBar.Size = new Size(834, 27);
			statusBar.TabIndex = 1;
			statusBar.Text = "statusStrip";
			statusBar.TotalSize = 100;
			//
			// FormDataLink
			//
			AutoScaleMode = AutoScaleMode.None;
			ClientSize = new Size(834, 512);
			Controls.Add(panel1);
			Controls.Add(statusBar);
			Controls.Add(formMenu);
			Controls.Add(toolStripContainer1);
			Icon = (Icon)resources.GetObject("$this.Icon");
			KeyPreview = true;
			Name = "FormDataLink";
			SizeGripStyle = SizeGripStyle.Show;
			StartPosition = FormStartPosition.Manual;
			Text = "赤外線フォトレシーバー";
			Load += new EventHandler(FormDataLink_Load);
			FormClosed += new FormClosedEventHandler(FormDataLink_FormClosed);
			KeyUp += new KeyEventHandler(FormDataLink_KeyUp);
			FormClosing += new FormClosingEventHandler(FormDataLink_FormClosing);
			ctxMenuTray.ResumeLayout(false);
			panel1.ResumeLayout(false);
			splitContainer.Panel1.ResumeLayout(false);
			splitContainer.Panel2.ResumeLayout(false);
			splitContainer.ResumeLayout(false);
			ctxMenuTree.ResumeLayout(false);
			panelPicture.ResumeLayout(false);
			panelPicture.PerformLayout();
			((ISupportInitialize)(pictureJpeg)).EndInit();
			ctxMenuList.ResumeLayout(false);
			formMenu.ResumeLayout(false);
			formMenu.PerformLayout();
			toolStripContainer1.ResumeLayout(false);
			toolStripContainer1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
