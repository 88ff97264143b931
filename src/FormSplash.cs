/*
 * Shows a topmost splash screen for three seconds. While it is up, the main form's tray icon is
 * hidden, and the icon is shown again when the timer closes the splash.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IrPhotoServ
{
    public partial class FormSplash : Form
    {
        public FormDataLink MainForm { get; set; }

        public FormSplash()
        {
            InitializeComponent();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            // MainForm must be set before the splash is shown, because both Load and Tick
            // dereference it.
            MainForm.notifyIcon.Visible = true;
            Close();
        }

        private void FormSplash_Load(object sender, EventArgs e)
        {
            MainForm.notifyIcon.Visible = false;

            // Labelコントロールを透明化
            lblLogo.BackColor = Color.Transparent;
            lblCopyright.BackColor = Color.Transparent;

            timer.Interval = 3000;
            timer.Start();
        }
    }
}
