/*
 * Loads Help.html from the program folder and shows it as plain text in a read-only box, or shows
 * a message when the file is absent.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace FASTqProcessor
{
    public partial class HelpForm : Form
    {
        public HelpForm()
        {
            InitializeComponent();
        }

        private void HelpForm_Load(object sender, EventArgs e)
        {
            string helpFile = Path.Combine(Application.StartupPath, "Help.html");
            if (!File.Exists(helpFile))
            {
                txtHelp.Text = "Help file cannot be found.";
                return;
            }
            // Removes the head section first so its title and style text are not shown. Singleline
            // lets the pattern span lines.
            string text = Regex.Replace(File.ReadAllText(helpFile), "<head>.*</head>", "", RegexOptions.Singleline);
            text = Regex.Replace(text, "<[^>]*>", "");
            text = WebUtility.HtmlDecode(text).Replace("\r", "").Trim();
            txtHelp.Lines = text.Split('\n');
        }
    }
}
