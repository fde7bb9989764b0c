/*
 * Shows the about dialog, with its version label filled from MainForm.version.
 */
using System;
using System.Windows.Forms;

namespace FASTqProcessor
{
    public partial class About : Form
    {
        public About()
        {
            InitializeComponent();
            lblVersion.Text = "Version " + MainForm.version;
        }
    }
}
