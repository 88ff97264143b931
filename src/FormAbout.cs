/*
 * Shows the about dialog, with the title label taken from the application's defined title and the
 * version label from the running assembly's version.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using IrPhotoServ.classes;

namespace IrPhotoServ
{
    /// <summary>
    /// バージョン情報画面
    /// </summary>
    public partial class FormAbout : Form
    {
        public FormAbout()
        {
            InitializeComponent();

            lblTitle.Text = Define.APP_TITLE;
            lblVersion.Text = "バージョン " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
