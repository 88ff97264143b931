/*
 * Settings dialog that loads the shared Config object into the controls on Load and lets the user
 * edit folders, link type, profile, IR password, logging, splash and toolbar options. On OK it
 * validates both folders, copies every control back into the same Config object and persists it
 * with WriteRegistry. The caller sets m_bAtFirst before showing the dialog; while it is set,
 * Cancel is disabled and FormClosing refuses to close until OK succeeds. The interface radio
 * buttons switch which of two overlapping groups is visible: profile or IR password. Custom window
 * messages from elsewhere in the program lock and unlock OK while a transfer session runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace IrPhotoServ
{
    public partial class FormSettings : Form
    {
        /// <summary>
        /// When true, the dialog cannot be dismissed without saving: Load disables Cancel and
        /// FormClosing cancels every close attempt until btnOK_Click clears the flag after a
        /// successful save.
        /// </summary>
        public bool m_bAtFirst = false;

        private IContainer components;
        public FormSettings()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enter maps to btnOK through AcceptButton and Esc to btnCancel through CancelButton.
        /// btnCancel closes with DialogResult.Cancel by itself, while btnOK has no DialogResult and
        /// closes only through btnOK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageDir = new System.Windows.Forms.TabPage();
            this.btnLog = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.btnPicture = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPicture = new System.Windows.Forms.TextBox();
            this.tabPageComm = new System.Windows.Forms.TabPage();
            this.grpIrPassword = new System.Windows.Forms.GroupBox();
            this.txtIrPassword = new System.Windows.Forms.TextBox();
            this.grpProfile = new System.Windows.Forms.GroupBox();
            this.rdoBIP = new System.Windows.Forms.RadioButton();
            this.rdoOPP = new System.Windows.Forms.RadioButton();
            this.rdoFTP = new System.Windows.Forms.RadioButton();
            this.grpInterface = new System.Windows.Forms.GroupBox();
            this.rdoBluetooth = new System.Windows.Forms.RadioButton();
            this.rdoIrDA = new System.Windows.Forms.RadioButton();
            this.tabPageOthers = new System.Windows.Forms.TabPage();
            this.grpToolbar = new System.Windows.Forms.GroupBox();
            this.grpIconSize = new System.Windows.Forms.GroupBox();
            this.rdoIconSmall = new System.Windows.Forms.RadioButton();
            this.rdoIconLarge = new System.Windows.Forms.RadioButton();
            this.rdoIconText = new System.Windows.Forms.RadioButton();
            this.rdoIconOnly = new System.Windows.Forms.RadioButton();
            this.chkErrorLog = new System.Windows.Forms.CheckBox();
            this.chkTraceLog = new System.Windows.Forms.CheckBox();
            this.chkSplash = new System.Windows.Forms.CheckBox();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.tabControl1.SuspendLayout();
            this.tabPageDir.SuspendLayout();
            this.tabPageComm.SuspendLayout();
            this.grpIrPassword.SuspendLayout();
            this.grpProfile.SuspendLayout();
            this.grpInterface.SuspendLayout();
            this.tabPageOthers.SuspendLayout();
            this.grpToolbar.SuspendLayout();
            this.grpIconSize.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(260, 290);
            this.btnOK.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 38);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(370, 290);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 38);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageDir);
            this.tabControl1.Controls.Add(this.tabPageComm);
            this.tabControl1.Controls.Add(this.tabPageOthers);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(490, 282);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPageDir
            // 
            this.tabPageDir.Controls.Add(this.btnLog);
            this.tabPageDir.Controls.Add(this.label2);
            this.tabPageDir.Controls.Add(this.txtLog);
            this.tabPageDir.Controls.Add(this.btnPicture);
            this.tabPageDir.Controls.Add(this.label1);
            this.tabPageDir.Controls.Add(this.txtPicture);
            this.tabPageDir.Location = new System.Drawing.Point(4, 29);
            this.tabPageDir.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.tabPageDir.Name = "tabPageDir";
            this.tabPageDir.Padding = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.tabPageDir.Size = new System.Drawing.Size(482, 249);
            this.tabPageDir.TabIndex = 0;
            this.tabPageDir.Text = "フォルダー設定";
            this.tabPageDir.UseVisualStyleBackColor = true;
            // 
            // btnLog
            // 
            this.btnLog.Location = new System.Drawing.Point(414, 126);
            this.btnLog.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnLog.Name = "btnLog";
            this.btnLog.Size = new System.Drawing.Size(39, 38);
            this.btnLog.TabIndex = 4;
            this.btnLog.Text = "...";
            this.btnLog.UseVisualStyleBackColor = true;
            this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(19, 100);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(94, 21);
            this.label2.TabIndex = 7;
            this.label2.Text = "ログフォルダ";
            // 
            // txtLog
            // 
            this.txtLog.Location = new System.Drawing.Point(19, 131);
            this.txtLog.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtLog.Name = "txtLog";
            this.txtLog.Size = new System.Drawing.Size(374, 27);
            this.txtLog.TabIndex = 3;
            // 
            // btnPicture
            // 
            this.btnPicture.Location = new System.Drawing.Point(414, 55);
            this.btnPicture.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnPicture.Name = "btnPicture";
            this.btnPicture.Size = new System.Drawing.Size(39, 38);
            this.btnPicture.TabIndex = 2;
            this.btnPicture.Text = "...";
            this.btnPicture.UseVisualStyleBackColor = true;
            this.btnPicture.Click += new System.EventHandler(this.btnPicture_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(150, 21);
            this.label1.TabIndex = 4;
            this.label1.Text = "マイピクチャフォルダ";
            // 
            // txtPicture
            // 
            this.txtPicture.Location = new System.Drawing.Point(19, 58);
            this.txtPicture.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtPicture.Name = "txtPicture";
            this.txtPicture.Size = new System.Drawing.Size(374, 27);
            this.txtPicture.TabIndex = 1;
            // 
            // tabPageComm
            // 
            this.tabPageComm.Controls.Add(this.grpIrPassword);
            this.tabPageComm.Controls.Add(this.grpProfile);
            this.tabPageComm.Controls.Add(this.grpInterface);
            this.tabPageComm.Location = new System.Drawing.Point(4, 29);
            this.tabPageComm.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.tabPageComm.Name = "tabPageComm";
            this.tabPageComm.Size = new System.Drawing.Size(482, 249);
            this.tabPageComm.TabIndex = 2;
            this.tabPageComm.Text = "通信";
            this.tabPageComm.UseVisualStyleBackColor = true;
            // 
            // grpIrPassword
            // 
            this.grpIrPassword.Controls.Add(this.txtIrPassword);
            this.grpIrPassword.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.grpIrPassword.Location = new System.Drawing.Point(229, 140);
            this.grpIrPassword.Name = "grpIrPassword";
            this.grpIrPassword.Size = new System.Drawing.Size(208, 100);
            this.grpIrPassword.TabIndex = 2;
            this.grpIrPassword.TabStop = false;
            this.grpIrPassword.Text = "赤外線全件送信用認証パスワード";
            // 
            // txtIrPassword
            // 
            this.txtIrPassword.Font = new System.Drawing.Font("メイリオ", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtIrPassword.Location = new System.Drawing.Point(58, 47);
            this.txtIrPassword.MaxLength = 4;
            this.txtIrPassword.Name = "txtIrPassword";
            this.txtIrPassword.Size = new System.Drawing.Size(100, 27);
            this.txtIrPassword.TabIndex = 0;
            this.txtIrPassword.Text = "1111";
            // 
            // grpProfile
            // 
            this.grpProfile.Controls.Add(this.rdoBIP);
            this.grpProfile.Controls.Add(this.rdoOPP);
            this.grpProfile.Controls.Add(this.rdoFTP);
            this.grpProfile.Location = new System.Drawing.Point(248, 35);
            this.grpProfile.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.grpProfile.Name = "grpProfile";
            this.grpProfile.Padding = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.grpProfile.Size = new System.Drawing.Size(208, 177);
            this.grpProfile.TabIndex = 1;
            this.grpProfile.TabStop = false;
            this.grpProfile.Text = "プロファイル";
            // 
            // rdoBIP
            // 
            this.rdoBIP.AutoSize = true;
            this.rdoBIP.Location = new System.Drawing.Point(28, 121);
            this.rdoBIP.Name = "rdoBIP";
            this.rdoBIP.Size = new System.Drawing.Size(164, 25);
            this.rdoBIP.TabIndex = 2;
            this.rdoBIP.Text = "BIP (Basic Imaging)";
            this.rdoBIP.UseVisualStyleBackColor = true;
            // 
            // rdoOPP
            // 
            this.rdoOPP.AutoSize = true;
            this.rdoOPP.Location = new System.Drawing.Point(28, 81);
            this.rdoOPP.Name = "rdoOPP";
            this.rdoOPP.Size = new System.Drawing.Size(150, 25);
            this.rdoOPP.TabIndex = 1;
            this.rdoOPP.TabStop = true;
            this.rdoOPP.Text = "OPP (ObjectPush)";
            this.rdoOPP.UseVisualStyleBackColor = true;
            // 
            // rdoFTP
            // 
            this.rdoFTP.AutoSize = true;
            this.rdoFTP.Location = new System.Drawing.Point(28, 41);
            this.rdoFTP.Name = "rdoFTP";
            this.rdoFTP.Size = new System.Drawing.Size(150, 25);
            this.rdoFTP.TabIndex = 0;
            this.rdoFTP.TabStop = true;
            this.rdoFTP.Text = "FTP (FileTransfer)";
            this.rdoFTP.UseVisualStyleBackColor = true;
            // 
            // grpInterface
            // 
            this.grpInterface.Controls.Add(this.rdoBluetooth);
            this.grpInterface.Controls.Add(this.rdoIrDA);
            this.grpInterface.Location = new System.Drawing.Point(23, 35);
            this.grpInterface.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.grpInterface.Name = "grpInterface";
            this.grpInterface.Padding = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.grpInterface.Size = new System.Drawing.Size(200, 177);
            this.grpInterface.TabIndex = 0;
            this.grpInterface.TabStop = false;
            this.grpInterface.Text = "外部インターフェース";
            // 
            // rdoBluetooth
            // 
            this.rdoBluetooth.AutoSize = true;
            this.rdoBluetooth.Location = new System.Drawing.Point(38, 105);
            this.rdoBluetooth.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.rdoBluetooth.Name = "rdoBluetooth";
            this.rdoBluetooth.Size = new System.Drawing.Size(93, 25);
            this.rdoBluetooth.TabIndex = 1;
            this.rdoBluetooth.TabStop = true;
            this.rdoBluetooth.Text = "Bluetooth";
            this.rdoBluetooth.UseVisualStyleBackColor = true;
            this.rdoBluetooth.CheckedChanged += new System.EventHandler(this.Interface_CheckedChanged);
            // 
            // rdoIrDA
            // 
            this.rdoIrDA.AutoSize = true;
            this.rdoIrDA.Location = new System.Drawing.Point(38, 51);
            this.rdoIrDA.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.rdoIrDA.Name = "rdoIrDA";
            this.rdoIrDA.Size = new System.Drawing.Size(113, 25);
            this.rdoIrDA.TabIndex = 0;
            this.rdoIrDA.TabStop = true;
            this.rdoIrDA.Text = "赤外線(IrDA)";
            this.rdoIrDA.UseVisualStyleBackColor = true;
            this.rdoIrDA.CheckedChanged += new System.EventHandler(this.Interface_CheckedChanged);
            // 
            // tabPageOthers
            // 
            this.tabPageOthers.Controls.Add(this.grpToolbar);
            this.tabPageOthers.Controls.Add(this.chkErrorLog);
            this.tabPageOthers.Controls.Add(this.chkTraceLog);
            this.tabPageOthers.Controls.Add(this.chkSplash);
            this.tabPageOthers.Location = new System.Drawing.Point(4, 29);
            this.tabPageOthers.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.tabPageOthers.Name = "tabPageOthers";
            this.tabPageOthers.Padding = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.tabPageOthers.Size = new System.Drawing.Size(482, 249);
            this.tabPageOthers.TabIndex = 3;
            this.tabPageOthers.Text = "その他";
            this.tabPageOthers.UseVisualStyleBackColor = true;
            // 
            // grpToolbar
            // 
            this.grpToolbar.Controls.Add(this.grpIconSize);
            this.grpToolbar.Controls.Add(this.rdoIconText);
            this.grpToolbar.Controls.Add(this.rdoIconOnly);
            this.grpToolbar.Location = new System.Drawing.Point(27, 129);
            this.grpToolbar.Name = "grpToolbar";
            this.grpToolbar.Size = new System.Drawing.Size(429, 100);
            this.grpToolbar.TabIndex = 3;
            this.grpToolbar.TabStop = false;
            this.grpToolbar.Text = "ツールバー表示";
            // 
            // grpIconSize
            // 
            this.grpIconSize.Controls.Add(this.rdoIconSmall);
            this.grpIconSize.Controls.Add(this.rdoIconLarge);
            this.grpIconSize.Location = new System.Drawing.Point(219, 15);
            this.grpIconSize.Name = "grpIconSize";
            this.grpIconSize.Size = new System.Drawing.Size(189, 77);
            this.grpIconSize.TabIndex = 2;
            this.grpIconSize.TabStop = false;
            this.grpIconSize.Text = "アイコンサイズ";
            // 
            // rdoIconSmall
            // 
            this.rdoIconSmall.AutoSize = true;
            this.rdoIconSmall.Location = new System.Drawing.Point(30, 43);
            this.rdoIconSmall.Name = "rdoIconSmall";
            this.rdoIconSmall.Size = new System.Drawing.Size(70, 25);
            this.rdoIconSmall.TabIndex = 0;
            this.rdoIconSmall.Text = "小さめ";
            this.rdoIconSmall.UseVisualStyleBackColor = true;
            // 
            // rdoIconLarge
            // 
            this.rdoIconLarge.AutoSize = true;
            this.rdoIconLarge.Location = new System.Drawing.Point(30, 17);
            this.rdoIconLarge.Name = "rdoIconLarge";
            this.rdoIconLarge.Size = new System.Drawing.Size(70, 25);
            this.rdoIconLarge.TabIndex = 0;
            this.rdoIconLarge.Text = "大きめ";
            this.rdoIconLarge.UseVisualStyleBackColor = true;
            // 
            // rdoIconText
            // 
            this.rdoIconText.AutoSize = true;
            this.rdoIconText.Location = new System.Drawing.Point(42, 58);
            this.rdoIconText.Name = "rdoIconText";
            this.rdoIconText.Size = new System.Drawing.Size(154, 25);
            this.rdoIconText.TabIndex = 1;
            this.rdoIconText.TabStop = true;
            this.rdoIconText.Text = "アイコン＋テキスト";
            this.rdoIconText.UseVisualStyleBackColor = true;
            // 
            // rdoIconOnly
            // 
            this.rdoIconOnly.AutoSize = true;
            this.rdoIconOnly.Location = new System.Drawing.Point(42, 32);
            this.rdoIconOnly.Name = "rdoIconOnly";
            this.rdoIconOnly.Size = new System.Drawing.Size(112, 25);
            this.rdoIconOnly.TabIndex = 0;
            this.rdoIconOnly.TabStop = true;
            this.rdoIconOnly.Text = "アイコンのみ";
            this.rdoIconOnly.UseVisualStyleBackColor = true;
            // 
            // chkErrorLog
            // 
            this.chkErrorLog.AutoSize = true;
            this.chkErrorLog.Location = new System.Drawing.Point(27, 90);
            this.chkErrorLog.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.chkErrorLog.Name = "chkErrorLog";
            this.chkErrorLog.Size = new System.Drawing.Size(169, 25);
            this.chkErrorLog.TabIndex = 2;
            this.chkErrorLog.Text = "エラーログを出力する";
            this.chkErrorLog.UseVisualStyleBackColor = true;
            // 
            // chkTraceLog
            // 
            this.chkTraceLog.AutoSize = true;
            this.chkTraceLog.Location = new System.Drawing.Point(27, 58);
            this.chkTraceLog.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.chkTraceLog.Name = "chkTraceLog";
            this.chkTraceLog.Size = new System.Drawing.Size(183, 25);
            this.chkTraceLog.TabIndex = 1;
            this.chkTraceLog.Text = "トレースログを出力する";
            this.chkTraceLog.UseVisualStyleBackColor = true;
            // 
            // chkSplash
            // 
            this.chkSplash.AutoSize = true;
            this.chkSplash.Location = new System.Drawing.Point(27, 26);
            this.chkSplash.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.chkSplash.Name = "chkSplash";
            this.chkSplash.Size = new System.Drawing.Size(267, 25);
            this.chkSplash.TabIndex = 0;
            this.chkSplash.Text = "起動時、スプラッシュ画面を表示する";
            this.chkSplash.UseVisualStyleBackColor = true;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 335);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(490, 22);
            this.statusStrip.TabIndex = 3;
            this.statusStrip.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.AutoSize = false;
            this.statusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.statusLabel.Font = new System.Drawing.Font("メイリオ", 10F);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(475, 17);
            this.statusLabel.Spring = true;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FormSettings
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(490, 357);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Font = new System.Drawing.Font("メイリオ", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSettings";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "設定";
            this.Load += new System.EventHandler(this.FormSettings_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSettings_FormClosing);
            this.tabControl1.ResumeLayout(false);
            this.tabPageDir.ResumeLayout(false);
            this.tabPageDir.PerformLayout();
            this.tabPageComm.ResumeLayout(false);
            this.grpIrPassword.ResumeLayout(false);
            this.grpIrPassword.PerformLayout();
            this.grpProfile.ResumeLayout(false);
            this.grpProfile.PerformLayout();
            this.grpInterface.ResumeLayout(false);
            this.grpInterface.PerformLayout();
            this.tabPageOthers.ResumeLayout(false);
            this.tabPageOthers.PerformLayout();
            this.grpToolbar.ResumeLayout(false);
            this.grpToolbar.PerformLayout();
            this.grpIconSize.ResumeLayout(false);
            this.grpIconSize.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Fills every control from the Config singleton. Only IrDA, FTP, OPP, Image and None get
        /// their own branch, and any other value falls to the last option; for example, a profile
        /// that is neither FTP nor OPP shows as BIP.
        /// </summary>
        private void FormSettings_Load(object sender, EventArgs e)
        {
            IrPhotoServ.classes.Config cfg = IrPhotoServ.classes.Config.GetInstance();

            // Greying out Cancel matches FormSettings_FormClosing, which would refuse that close
            // anyway.
            if (m_bAtFirst)
            {
                this.btnCancel.Enabled = false;
            }

            this.txtPicture.Text = cfg.JpegPath;
            // Tag keeps the path as loaded, separate from the editable Text.
            this.txtPicture.Tag = cfg.JpegPath;

            this.txtLog.Text = cfg.LogPath;
            this.txtLog.Tag = cfg.LogPath;
            
            // Stacks the password group exactly on top of the profile group.
            // Interface_CheckedChanged shows only one of them at a time, so the two share one
            // spot.
            grpIrPassword.Top = grpProfile.Top;
            grpIrPassword.Left = grpProfile.Left;

            if (cfg.Interface == IrPhotoServ.classes.Config.COMM_INTERFACE.IrDA)
            {
                // No radio button starts checked, so setting Checked here raises
                // Interface_CheckedChanged, which sets the initial visibility of the two stacked
                // groups.
                this.rdoIrDA.Checked = true;
                grpInterface.Tag = rdoIrDA.Name;
            }
            else
            {
                this.rdoBluetooth.Checked = true;
                grpInterface.Tag = rdoBluetooth.Name;
            }

            if (cfg.Profile == IrPhotoServ.classes.Config.COMM_PROFILE.FTP)
            {
                this.rdoFTP.Checked = true;
                grpProfile.Tag = rdoFTP.Name;
            }
            else
                if (cfg.Profile == IrPhotoServ.classes.Config.COMM_PROFILE.OPP)
                {
                    this.rdoOPP.Checked = true;
                    grpProfile.Tag = rdoOPP.Name;
                }
                else
                {
                    this.rdoBIP.Checked = true;
                    grpProfile.Tag = rdoBIP.Name;
                }

            this.txtIrPassword.Text = cfg.IrPassword;

            this.chkSplash.Checked = cfg.IsSplash;
            this.chkSplash.Tag = cfg.IsSplash;

            this.chkTraceLog.Checked = cfg.IsTraceLog;
            this.chkTraceLog.Tag = cfg.IsTraceLog;

            this.chkErrorLog.Checked = cfg.IsErrorLog;
            this.chkErrorLog.Tag = cfg.IsErrorLog;

            if (cfg.ToolbarLook == ToolStripItemDisplayStyle.Image)
            {
                this.rdoIconOnly.Checked = true;
                grpToolbar.Tag = rdoIconOnly.Name;
            }
            else
            {
                this.rdoIconText.Checked = true;
                grpToolbar.Tag = rdoIconText.Name;
            }

            // Large icons map to no scaling, so images are drawn at their own size, and small
            // icons map to SizeToFit; btnOK_Click applies the reverse mapping.
            if (cfg.ToolbarIconSize == ToolStripItemImageScaling.None)
            {
                this.rdoIconLarge.Checked = true;
                grpIconSize.Tag = rdoIconLarge.Name;
            }
            else
            {
                this.rdoIconSmall.Checked = true;
                grpIconSize.Tag = rdoIconSmall.Name;
            }
        }

        /// <summary>
        /// Starts the folder browser at the current text and leaves the box unchanged if the user
        /// cancels. The dialog instance is shared with btnLog_Click, so SelectedPath and
        /// Description are reset on every call.
        /// </summary>
        private void btnPicture_Click(object sender, EventArgs e)
        {
            this.folderBrowserDialog.SelectedPath = this.txtPicture.Text;
            this.folderBrowserDialog.ShowNewFolderButton = true;
            this.folderBrowserDialog.Description = "JPEGファイルの出力先フォルダを選択または入力してください。";

            if (System.Windows.Forms.DialogResult.OK == this.folderBrowserDialog.ShowDialog())
            {
                this.txtPicture.Text = this.folderBrowserDialog.SelectedPath;
            }
        }

        private void btnLog_Click(object sender, EventArgs e)
        {
            this.folderBrowserDialog.SelectedPath = this.txtLog.Text;
            this.folderBrowserDialog.ShowNewFolderButton = true;
            this.folderBrowserDialog.Description = "ログファイルの出力先フォルダを選択または入力してください。";

            if (System.Windows.Forms.DialogResult.OK == this.folderBrowserDialog.ShowDialog())
            {
                this.txtLog.Text = this.folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Both folders are checked first; a failure shows a message and returns, leaving the
        /// dialog open and the configuration untouched. Only after both checks pass are all values
        /// copied into the Config singleton and written with WriteRegistry.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            IrPhotoServ.classes.Config cfg = IrPhotoServ.classes.Config.GetInstance();

            if ( ! (this.Folder_InputCheck( this.txtPicture , "マイピクチャフォルダ" )))
            {
                return ;
            }

            if (!(this.Folder_InputCheck(this.txtLog, "ログフォルダ")))
            {
                return;
            }

            // Paths are trimmed, matching the trimmed text that Folder_InputCheck validated.
            cfg.JpegPath = this.txtPicture.Text.Trim();
            cfg.LogPath = this.txtLog.Text.Trim();
            // Only the checked state is read; the IR password below is saved even when Bluetooth
            // is selected and its group is hidden.
            cfg.Interface = rdoIrDA.Checked ? classes.Config.COMM_INTERFACE.IrDA : classes.Config.COMM_INTERFACE.Bluetooth;

            // Uses the same order as Load, so FTP wins, then OPP, and BIP is the fallback.
            if (this.rdoFTP.Checked)
            {
                cfg.Profile = IrPhotoServ.classes.Config.COMM_PROFILE.FTP;
            }
            else
                if (this.rdoOPP.Checked)
                {
                    cfg.Profile = IrPhotoServ.classes.Config.COMM_PROFILE.OPP;
                }
                else
                {
                    cfg.Profile = IrPhotoServ.classes.Config.COMM_PROFILE.BIP;
                }

            // Not validated here; the designer limits this box to 4 characters.
            cfg.IrPassword = this.txtIrPassword.Text;
            cfg.IsSplash = this.chkSplash.Checked;
            cfg.IsTraceLog = this.chkTraceLog.Checked;
            cfg.IsErrorLog = this.chkErrorLog.Checked;

            cfg.ToolbarLook = this.rdoIconOnly.Checked ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
            cfg.ToolbarIconSize = this.rdoIconLarge.Checked ? ToolStripItemImageScaling.None : ToolStripItemImageScaling.SizeToFit;

            cfg.WriteRegistry();

            // Must be cleared before DialogResult is set (Mono raises FormClosing at once), or
            // FormSettings_FormClosing cancels the close on the first run.
            m_bAtFirst = false;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Returns true only if the trimmed path is non-empty, exists or can be created, and
        /// accepts a file write. On each failure it focuses the box and shows an error naming
        /// szMsg. For example, a blank box fails at once, while a missing folder is created before
        /// the write test and stays created even if the write then fails.
        /// </summary>
        private bool Folder_InputCheck(System.Windows.Forms.TextBox txt, string szMsg)
        {
            string szFolder;

            szFolder = txt.Text.Trim();

            if (string.IsNullOrEmpty(szFolder))
            {
                txt.Focus();
                System.Windows.Forms.MessageBox.Show(string.Format("{0}は必ず入力してください。", szMsg), "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            if (!System.IO.Directory.Exists(szFolder))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(szFolder);
                }
                catch (Exception ex)
                {
                    txt.Focus();
                    System.Windows.Forms.MessageBox.Show(string.Format("{0}:{1}", szMsg, ex.Message), "システムエラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }
            }

            // A probe file that proves the folder is writable; finally deletes it whether or not
            // the write succeeded.
            string tmpfile = szFolder + @"\0.tmp";

            try
            {
                using (StreamWriter sw = new StreamWriter(tmpfile))
                {
                    sw.Write("0");
                    sw.Close();
                }
            }
            catch
            {
                txt.Focus();
                System.Windows.Forms.MessageBox.Show(string.Format("{0}には必ず書込可能なフォルダ名を入力してください。", szMsg), "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                File.Delete(tmpfile);
            }

            return true;
        }

        /// <summary>
        /// Both interface radio buttons share this handler, which fires for the button being
        /// unchecked as well as the one being checked. Only the checked sender changes visibility:
        /// IrDA shows the password group and Bluetooth shows the profile group.
        /// </summary>
        private void Interface_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdo = sender as RadioButton;

            if (rdo.Name == rdoIrDA.Name && rdo.Checked)
            {
                grpProfile.Visible = false;
                grpIrPassword.Visible = true;

            }
            else
            {
                if (rdo.Name == rdoBluetooth.Name && rdo.Checked)
                {
                    grpIrPassword.Visible = false;
                    grpProfile.Visible = true;
                }
            }
        }
        /// <summary>
        /// Any exception raised while updating the controls is shown in a message box, and
        /// base.WndProc runs in finally so every message still gets default handling.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            try
            {
                switch (m.Msg)
                {
                    // Two custom window messages sent by other parts of the program: the session
                    // start locks OK while a transfer runs, the session end unlocks it and clears
                    // the notice.
                    case IrPhotoServ.classes.Define.WM_SESSION_START:
                        btnOK.Enabled = false;
                        statusLabel.ForeColor = Color.Red;
                        statusLabel.Text = "通信中は設定を変更できません！";
                        break;
                    case IrPhotoServ.classes.Define.WM_SESSION_END:
                        btnOK.Enabled = true;
                        statusLabel.Text = string.Empty;
                        statusLabel.ForeColor = Color.Black;
                        break;
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            finally
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Blocks every close while m_bAtFirst is set, including the title-bar button and Esc
        /// through CancelButton.
        /// </summary>
        private void FormSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_bAtFirst)
            {
                e.Cancel = true;
            }
        }

        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageDir;
        private System.Windows.Forms.Button btnPicture;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabPageComm;
        private System.Windows.Forms.TabPage tabPageOthers;
        private System.Windows.Forms.CheckBox chkSplash;
        private System.Windows.Forms.Button btnLog;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Many controls are public, so code outside this class can read or set them directly.
        /// </summary>
        public System.Windows.Forms.CheckBox chkTraceLog;
        public System.Windows.Forms.CheckBox chkErrorLog;
        public System.Windows.Forms.GroupBox grpToolbar;
        public System.Windows.Forms.RadioButton rdoIconText;
        public System.Windows.Forms.RadioButton rdoIconOnly;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        public System.Windows.Forms.GroupBox grpInterface;
        public System.Windows.Forms.RadioButton rdoBluetooth;
        public System.Windows.Forms.RadioButton rdoIrDA;
        public System.Windows.Forms.TextBox txtPicture;
        public System.Windows.Forms.TextBox txtLog;
        public System.Windows.Forms.GroupBox grpProfile;
        public System.Windows.Forms.RadioButton rdoFTP;
        public System.Windows.Forms.RadioButton rdoOPP;
        public System.Windows.Forms.RadioButton rdoBIP;
        private System.Windows.Forms.GroupBox grpIrPassword;
        private System.Windows.Forms.TextBox txtIrPassword;
        public System.Windows.Forms.RadioButton rdoIconSmall;
        public System.Windows.Forms.RadioButton rdoIconLarge;
        public System.Windows.Forms.GroupBox grpIconSize;
    }
}
