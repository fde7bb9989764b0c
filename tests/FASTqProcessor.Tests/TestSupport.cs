using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using FASTqProcessor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FASTqProcessor.Tests
{
    /// <summary>
    /// Reads and mapping files for the tests: two samples, a 19-base linker and a 20-base reverse
    /// primer, both with ambiguous bases.
    /// </summary>
    static class Data
    {
        public const string Linker = "GTGYCAGCMGCCGCGGTAA";
        public const string RevPrimer = "GGACTACNVGGGTWTCTAAT";
        public const string Header = "#SampleID\tBarcodeSequence\tLinkerPrimerSequence\tBarcodeName\tReversePrimer\tProjectName\tDescription";
        public static readonly string Mapping = Header + "\n" +
            "S-1\tACGTACGT\t" + Linker + "\tbc1\t" + RevPrimer + "\tProj\tD-1\n" +
            "S-2\tTGCATGCA\t" + Linker + "\tbc2\t" + RevPrimer + "\tProj\tD-2\n";
        // One concrete variant of each primer.
        public const string LinkerSeq = "GTGCCAGCAGCCGCGGTAA";
        public const string RevSeq = "GGACTACAAGGGTATCTAAT";

        /// <summary>
        /// 26 bases: a reverse primer this far into a read is found only on the seventh and last
        /// shifted retry, after the 20 first start positions were searched.
        /// </summary>
        public static readonly string Pad = Body(9).Substring(0, 26);

        public static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fqp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Body(int seed)
        {
            Random rnd = new Random(seed);
            return new string(Enumerable.Range(0, 60).Select(i => "ACGT"[rnd.Next(4)]).ToArray());
        }

        /// <summary>A quality line whose every position is told apart by its character.</summary>
        public static string Qual(int length)
        {
            return new string(Enumerable.Range(0, length).Select(i => (char)('#' + i % 60)).ToArray());
        }

        public static string Head(int n, int read)
        {
            return "@M00001:12:000000000-ABCDE:1:1101:" + n + ":1331 " + read + ":N:0:1";
        }

        public static string Record(string header, string seq)
        {
            return header + "\n" + seq + "\n+\n" + Qual(seq.Length) + "\n";
        }

        /// <summary>
        /// A first pair whose mates' headers differ, then pair 1 with sample S-1's barcode on R1,
        /// pair 2 sample S-2's on R2, pair 3 none. Each mate of a barcoded read has the reverse
        /// primer, pair 1's after Pad.
        /// </summary>
        public static string[] PairedReads()
        {
            string r1 = Record(Head(9, 1), Body(7)) +
                Record(Head(1, 1), "ACGTACGT" + LinkerSeq + Body(1)) +
                Record(Head(2, 1), RevSeq + Body(2)) +
                Record(Head(3, 1), Body(3));
            string r2 = Record(Head(8, 2), Body(8)) +
                Record(Head(1, 2), Pad + RevSeq + Body(4)) +
                Record(Head(2, 2), "TGCATGCA" + LinkerSeq + Body(5)) +
                Record(Head(3, 2), Body(6));
            return new[] { r1, r2 };
        }

        /// <summary>
        /// Reads of one file: S-1 and S-2 with the reverse primer's reverse complement at the 3'
        /// end, S-2's followed by Pad, and one read with no barcode and a plain name.
        /// </summary>
        public static string SingleReads()
        {
            string tail = RevAndComp.ReverseAndComplement(RevSeq);
            return Record(Head(1, 1), "ACGTACGT" + LinkerSeq + Body(1) + tail) +
                Record(Head(2, 1), "TGCATGCA" + LinkerSeq + Body(2) + tail + Pad) +
                Record("@read3", Body(3));
        }

        public static void WriteGz(string path, string text)
        {
            using (FileStream fs = File.Create(path))
            using (GZipStream gz = new GZipStream(fs, CompressionMode.Compress))
            {
                byte[] bytes = Encoding.ASCII.GetBytes(text);
                gz.Write(bytes, 0, bytes.Length);
            }
        }

        public static string[] ReadGz(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            using (GZipStream gz = new GZipStream(fs, CompressionMode.Decompress))
            using (StreamReader sr = new StreamReader(gz))
            {
                return sr.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        /// <summary>Reads a file that the program may still hold open for writing.</summary>
        public static string[] Lines(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader sr = new StreamReader(fs))
            {
                return sr.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }
    }

    /// <summary>
    /// Drives a MainForm as its handlers do, through its private members, and answers any modal
    /// window that opens meanwhile by closing it and keeping its text.
    /// </summary>
    class Driver : IDisposable
    {
        public readonly MainForm Form;
        public readonly List<string> Messages = new List<string>();
        /// <summary>Answers a modal window in place of the user; when null, it is closed.</summary>
        public Action<Form> OnModal;

        public Driver()
        {
            Form = new MainForm();
            Form.Show();
            Application.DoEvents();
        }

        public T Get<T>(string name)
        {
            FieldInfo fi = typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return (T)fi.GetValue(Form);
        }

        public string Text(string name)
        {
            return Get<Control>(name).Text;
        }

        public void Text(string name, string value)
        {
            Get<Control>(name).Text = value;
        }

        public void Check(string name, bool value)
        {
            Get<CheckBox>(name).Checked = value;
        }

        /// <summary>Calls a member while closing any modal window it opens.</summary>
        public object Call(string method, params object[] args)
        {
            object result = null;
            WithModalCloser(() => result = Invoke(method, args));
            return result;
        }

        object Invoke(string method, object[] args)
        {
            return typeof(MainForm).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == method && m.GetParameters().Length == args.Length)
                .Invoke(Form, args);
        }

        public void Click(string handler)
        {
            Call(handler, null, EventArgs.Empty);
        }

        /// <summary>Clicks a menu item, through the handler the designer joined to it.</summary>
        public void Menu(string item)
        {
            WithModalCloser(() => Get<ToolStripMenuItem>(item).PerformClick());
        }

        public static T Find<T>(Form f, string name) where T : Control
        {
            return (T)f.Controls.Find(name, true).Single();
        }

        /// <summary>Clicks a handler that starts a BackgroundWorker and waits for it to end.</summary>
        public void RunWorker(string handler, string worker)
        {
            WithModalCloser(() =>
            {
                Invoke(handler, new object[] { null, EventArgs.Empty });
                Wait(() => Get<BackgroundWorker>(worker) == null || !Get<BackgroundWorker>(worker).IsBusy);
            });
        }

        void WithModalCloser(Action action)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f != Form && f.Modal && f.Visible)
                    {
                        FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        Messages.Add(text != null ? (string)text.GetValue(f) : f.Text);
                        if (OnModal != null)
                        {
                            OnModal(f);
                        }
                        else
                        {
                            f.Close();
                        }
                    }
                }
            };
            timer.Start();
            try
            {
                action();
                for (int i = 0; i < 5; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        /// <summary>Answers a file or folder dialog as a user who picks path; closes any other window.</summary>
        public static Action<Form> Choose(string path)
        {
            return f =>
            {
                FieldInfo ownerField = f.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
                object owner = ownerField == null ? null : ownerField.GetValue(f);
                if (owner == null)
                {
                    f.Close();
                }
                else if (owner is FileDialog)
                {
                    Field<ComboBox>(owner, typeof(FileDialog), "fileNameComboBox").Text = path;
                    Field<Button>(owner, typeof(FileDialog), "openSaveButton").PerformClick();
                }
                else
                {
                    typeof(FolderBrowserDialog).GetField("selectedPath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, path);
                    Field<Button>(owner, typeof(FolderBrowserDialog), "okButton").PerformClick();
                }
            };
        }

        static T Field<T>(object o, Type type, string name)
        {
            return (T)type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        public static void Wait(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        public void Dispose()
        {
            Form.Dispose();
        }
    }
}
