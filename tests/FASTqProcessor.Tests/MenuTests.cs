/*
 * Tests the main form's menu bar and its right-click menu. Editing the mapping and the About box
 * run in-process through a Driver. Help and Exit run in a child process instead: Child starts this
 * test assembly under mono with a menu item name, Main opens the form, right-clicks it, clicks
 * that item and prints each window still open, and Child returns that printed text. A shell script
 * given as MONO_HELP_VIEWER writes the path it receives to a log file, which the help test then
 * reads.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FASTqProcessor.Tests
{
    /// <summary>The menu bar and the right-click menu.</summary>
    public class MenuTests
    {
        /// <summary>
        /// The child is started with this folder as its working directory, so the relative assembly
        /// name passed to mono resolves.
        /// </summary>
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// In a child process, started like the program from its own folder: clicks a menu item
        /// (the right-click menu's items after a right click) and prints the windows left open.
        /// </summary>
        public static int Main(string[] args)
        {
            using (Driver d = new Driver())
            {
                d.Call("MainForm_MouseClick", d.Form, new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0));
                d.Menu(args[0]);
                Driver.Wait(() => true);
                foreach (Form f in Application.OpenForms)
                {
                    // For a HelpForm the line also carries the txtHelp text, so the parent can
                    // check what the help shows.
                    Console.WriteLine(f.Name + (f.Name == "HelpForm" ? ": " + Driver.Find<TextBox>(f, "txtHelp").Text : ""));
                }
            }
            return 0;
        }

        static string Child(string item, string viewerLog)
        {
            string viewer = Path.Combine(Data.NewDir(), "viewer.sh");
            File.WriteAllText(viewer, "#!/bin/sh\necho \"$PWD/$1\" > " + viewerLog + "\n");
            // Waiting for chmod makes sure the script can be executed before the child tries to
            // run it.
            Process.Start("chmod", "+x " + viewer).WaitForExit();
            ProcessStartInfo psi = new ProcessStartInfo("mono", "FASTqProcessor.Tests.exe " + item)
            {
                WorkingDirectory = Bin,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            psi.EnvironmentVariables["MONO_HELP_VIEWER"] = viewer;
            using (Process p = Process.Start(psi))
            {
                // Reading all of standard output before WaitForExit keeps the child from blocking
                // on a full output pipe.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void EditMappingFile_SavesTheEditToTheMappingFile_AndTheNextRunUsesIt()
        {
            string dir = Data.NewDir();
            using (Driver d = MultiplexLibraryTests.Load(MultiplexLibraryTests.PairedInput(dir, false)))
            {
                // The handler runs when the edit dialog opens: it checks the first sample and
                // changes its barcode, then saves.
                d.OnModal = f =>
                {
                    Assert.Equal("S-1", Driver.Find<DataGridView>(f, "dgvMetaData").Rows[0].Cells["#SampleID"].Value);
                    Driver.Find<DataGridView>(f, "dgvMetaData").Rows[0].Cells["BarcodeSequence"].Value = "GGGGCCCC";
                    Driver.Find<Button>(f, "btnSave").PerformClick();
                };
                d.Menu("editMappingFileToolStripMenuItem");
                // The saved file shows the new barcode in front of the linker on the S-1 line.
                Assert.Contains("S-1\tGGGGCCCC\t" + Data.Linker, File.ReadAllText(Path.Combine(dir, "map.txt")));
                Assert.Equal("GGGGCCCC", d.Form.dtMetadata.Rows[0]["BarcodeSequence"]);
                MultiplexLibraryTests.Execute(d, true);
            }
            // No read carries GGGGCCCC, so the edited sample counts 0 on both reads while TGCATGCA
            // still counts 1.
            Assert.Equal(new[] { "Barcodes\tR1 Seqs\t\tR2 Seqs", "GGGGCCCC\t0\t\t0", "TGCATGCA\t1\t\t1" }, Data.Lines(Path.Combine(dir, "mothur", "Results.txt")));
        }

        [Fact]
        public void Help_MenuShowsTheHelpText_AndRightClickHandsHelpHtmlToTheViewer()
        {
            // Passing /dev/null discards the viewer log, because only the printed windows matter
            // here.
            string shown = Child("helpToolStripMenuItem3", "/dev/null");
            Assert.Contains("HelpForm: FASTqProcessor Help", shown);
            Assert.Contains("Demultiplexed Seqs tab", shown);
            // The help window has no <h2>, so the check expects the help text without HTML tags.
            Assert.DoesNotContain("<h2>", shown);

            string log = Path.Combine(Data.NewDir(), "viewer.log");
            Child("helpToolStripMenuItem", log);
            string handed = File.ReadAllText(log).Trim();
            // The log holds the path handed to the viewer, and that path has to end in Help.html.
            Assert.EndsWith("Help.html", handed);
            Assert.Contains("FASTqProcessor Help", File.ReadAllText(handed));
        }

        [Theory]
        [InlineData("aboutToolStripMenuItem1")]
        [InlineData("aboutToolStripMenuItem")]
        public void About_ShowsNameVersionAndLogo(string item)
        {
            using (Driver d = new Driver())
            {
                d.Menu(item);
                // Single fails if no About window is open or if more than one is.
                Form about = Application.OpenForms.Cast<Form>().Single(f => f is About);
                Assert.Contains(MainForm.version, string.Join(" ", about.Controls.Cast<Control>().Select(c => c.Text)));
                Assert.Contains("FASTqProcessor", string.Join(" ", about.Controls.Cast<Control>().Select(c => c.Text)));
                Assert.NotNull(about.Controls.OfType<PictureBox>().Single().Image);
                // Closing the window keeps it from staying in Application.OpenForms for later
                // tests.
                about.Close();
            }
        }

        [Theory]
        [InlineData("exitToolStripMenuItem1")]
        [InlineData("exitToolStripMenuItem")]
        public void Exit_ClosesTheProgram(string item)
        {
            // After Exit no window is left, so the child prints nothing.
            Assert.Equal("", Child(item, "/dev/null").Trim());
        }
    }
}
