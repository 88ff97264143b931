/*
 * A status strip that shows a receive progress bar with received and total byte counters, plus a
 * stretching label for photo details. Mode switches between showing the receive widgets and hiding
 * them; TotalSize and ProgressiveSize set the bar and the matching label together; Exif sets the
 * detail label; Clear empties the texts.
 */
using System.Windows.Forms;
using System.Drawing;

namespace IrPhotoServ.classes
{
    public class MyStatusStrip : StatusStrip
    {
        private System.ComponentModel.IContainer components;
        private ToolStripProgressBar     progressRecv;
        private ToolStripStatusLabel     statusLabelSi;
        private ToolStripStatusLabel     statusLabelSlash;
        private ToolStripStatusLabel     statusLabelProperty;
        private ToolStripStatusLabel     statusLabelBo;

        public enum ModeStatus
        {
            Receiving,
            Stationary
        }
        private ModeStatus _mode;

        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the child items; the placeholder "1234567890" gives the counters their starting
        /// width, and Spring lets the detail label take the width the other items leave.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.statusLabelProperty = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLabelSi = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLabelSlash = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLabelBo = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressRecv = new System.Windows.Forms.ToolStripProgressBar();
            this.progressRecv.AutoSize = false;
            this.progressRecv.Name = "recvProgress";
            this.progressRecv.Size = new System.Drawing.Size(300, 21);
            this.statusLabelProperty.Name = "statusLabelProperty";
            this.statusLabelProperty.Size = new System.Drawing.Size(219, 22);
            this.statusLabelProperty.Spring = true;
            this.statusLabelProperty.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusLabelSi.AutoSize = true;
            this.statusLabelSi.Name = "statusLabelSi";
            this.statusLabelSi.Size = new System.Drawing.Size(80, 22);
            this.statusLabelSi.Text = "1234567890";
            this.statusLabelSi.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.statusLabelSi.ToolTipText = "受信サイズ";
            this.statusLabelSlash.Name = "statusLabelSlash";
            this.statusLabelSlash.Size = new System.Drawing.Size(13, 22);
            this.statusLabelSlash.Text = "/";
            this.statusLabelBo.AutoSize = true;
            this.statusLabelBo.Name = "statusLabelBo";
            this.statusLabelBo.Size = new System.Drawing.Size(80, 22);
            this.statusLabelBo.Text = "1234567890";
            this.statusLabelBo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.statusLabelBo.ToolTipText = "合計サイズ";
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.progressRecv,
                this.statusLabelProperty,
                this.statusLabelSi,
                this.statusLabelSlash,
                this.statusLabelBo});
        }

        /// <summary>
        /// Receiving shows the bar and counters and blanks the detail text, so Exif must be set
        /// after Mode. Any other mode hides them and sets the bar width to 0, which leaves the
        /// strip to the detail label.
        /// </summary>
        public ModeStatus Mode
        {
            get { return _mode; }
            set
            {
                _mode = value;
                if(_mode == ModeStatus.Receiving)
                {
                    this.progressRecv.Visible = true;
                    this.statusLabelSi.Visible = true;
                    this.statusLabelSlash.Visible = true;
                    this.statusLabelBo.Visible = true;
                    this.statusLabelSlash.Text = "/";
                    this.statusLabelProperty.Text = string.Empty;
                    this.progressRecv.Width = 300;
                }
                else
                {
                    this.progressRecv.Visible = false;
                    this.statusLabelSi.Visible = false;
                    this.statusLabelSlash.Visible = false;
                    this.statusLabelBo.Visible = false;
                    this.progressRecv.Width = 0;
                }
            }
        }

        /// <summary>
        /// Set this before ProgressiveSize: ProgressBar throws ArgumentOutOfRangeException for a
        /// Value above Maximum. The label is formatted with group separators, for example 1234567
        /// shows as "1,234,567" under an English culture.
        /// </summary>
        public int TotalSize
        {
            get { return this.progressRecv.Maximum; }
            set { 
                this.statusLabelBo.Text = value.ToString("#,##0"); 
                this.progressRecv.Maximum = value; 
            }
        }

        /// <summary>
        /// Must stay between the bar's Minimum and the Maximum set through TotalSize, or the bar
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public int ProgressiveSize
        {
            get { return this.progressRecv.Value; }
            set { 
                this.statusLabelSi.Text = value.ToString("#,##0"); 
                this.progressRecv.Value = value; 
            }
        }

        public string Exif
        {
            get{ return this.statusLabelProperty.Text; }
            set { this.statusLabelProperty.Text = value; }
        }

        public MyStatusStrip()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hides only the bar and empties the texts; the counters and slash keep their visibility
        /// and Mode keeps its value.
        /// </summary>
        public void Clear()
        {
            this.progressRecv.Visible = false;
            this.statusLabelSlash.Text = string.Empty;
            this.statusLabelBo.Text = string.Empty;
            this.statusLabelSi.Text = string.Empty;
            this.statusLabelProperty.Text = string.Empty;
        }
    }
}
