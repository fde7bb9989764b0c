/*
 * Turns raw FASTQ reads into per-sample output for Mothur or Qiime2, using a mapping file of
 * sample barcodes and primers. The user picks an R1 file (ExtractPath looks for its R2 partner by
 * name), a mapping file (ReadBarcodeFile fills dtMetadata, barcodeID and the primer variant lists)
 * and an output folder. BtnRunClick then picks the mode, CheckTextBoxes checks the boxes,
 * CreateOuputFolders opens folders and writers, and bgWorker1 does the work off the UI thread.
 * Mothur runs write per-sample files and Results.txt; Qiime2 runs write forward, reverse and
 * barcode FASTQ files and gzip them. Excel helpers read .xlsx mapping files for the multiplex tab.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Excel=Microsoft.Office.Interop.Excel;

namespace FASTqProcessor
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// The constructor appends this to the window title, after the 32 or 64 bit marker.
        /// </summary>
        public const string version = "V20.03.02";
        /// <summary>
        /// A pair of integer character codes. SetConversions fills conversions with these pairs.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Converter
        {
            public int UTFCode;
            public int ENCode;
        }
        public List<Converter> conversions = new List<Converter>();
        /// <summary>
        /// Letters that stand for more than one base in primer notation: the IUPAC ambiguity codes
        /// plus I.
        /// </summary>
        public char[] ambigs = { 'R', 'Y', 'K', 'M', 'S', 'W', 'B', 'D', 'H', 'V', 'N', 'I' };
        /// <summary>
        /// Win32 call that returns the id of the process that owns a window. GetExcelPID uses it to
        /// find the process behind an Excel application, so that process can be killed later.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int GetWindowThreadProcessId(int hWnd, out int lpdwProcessId);

        /// <summary>
        /// Record of the current method, section and a hand-set step marker. Code updates it as it
        /// runs, and error boxes show it so a failure says roughly where it happened.
        /// </summary>
        public struct DebugInfo
        {
            public string Method;
            public string Section;
            public string LinNo;
        };

        /// <summary>
        /// One FASTQ record held as its four text lines: header (seqID), bases (rawSeq), separator
        /// line (line3) and quality string (qualVals). The Qiime2 loops reuse one instance for
        /// every read.
        /// </summary>
        public struct Sample
        {
            public SeqID rawSeqID;
            public string seqID;
            public string rawSeq;
            public string line3;
            public string qualVals;
            public Barcode bc;
        }

        public struct SeqID
        {
            public string InstName;
            public string RunID;
            public string FlowCellID;
            public string FlowCellLane;
            public string TileNumber;
            public string XCoord;
            public string YCoord;
            public string PrMem;
            public string Filtered;
            public string CtrlBits;
            public string IdxSeq;
        }

        /// <summary>
        /// One record shared by the UI thread and the background worker. Whichever wrote it last
        /// decides what an error box reports.
        /// </summary>
        public DebugInfo debug;
        /// <summary>
        /// Source folder, input and output file names and the extension for the Mothur path.
        /// ExtractPath and the output-folder buttons fill it, and reset replaces it.
        /// </summary>
        private Paths paths;
        /// <summary>
        /// CreateOuputFolders builds this for Qiime2 runs and passes it to qiime2.Q2paths.
        /// </summary>
        private Paths q2Paths;
        private List<Sequence> lstSeq;
        private List<Sequence> lstR1Seq;
        private List<Sequence> lstR2Seq;
        /// <summary>
        /// One Barcode per mapping row, each with its open per-sample output writers. SetBCData
        /// fills it, and bgWorker1_RunWorkerCompleted closes those writers.
        /// </summary>
        private List<Barcode> lstBarcode;
        /// <summary>
        /// Every concrete spelling of the forward (linker) primer, built from mapping row 0.
        /// Element 0 gives the primer length in several places, so all variants must share one
        /// length.
        /// </summary>
        private List<string> LinkerPrimers;
        /// <summary>
        /// The concrete spellings of the reverse primer. It stays empty when the mapping has no
        /// reverse primer.
        /// </summary>
        private List<string> ReversePrimers;
        /// <summary>
        /// Number of R1 records: the line count divided by four. It bounds the loops in the Mothur
        /// readers.
        /// </summary>
        public int lngR1Length;
        public int lngR2Length;
        public long lngR1Pos;
        /// <summary>
        /// Records handled so far by the paired Mothur reader. Error boxes also show it.
        /// </summary>
        public long lngR2Pos;
        public int counter;
        /// <summary>
        /// One entry per barcode: the barcode sequence, the R1 read count and the R2 read count.
        /// WriteResults gathers them.
        /// </summary>
        public List<Tuple<string, long, long>> resultFiles;
        public List<Sample> indexes;
        public List<Sample> R1Idxs;
        public List<Sample> R2Idxs;
        /// <summary>
        /// Gates progress updates from bgWorker1. It starts false, so ReportProgress changes
        /// nothing until it is set.
        /// </summary>
        public bool blShowPB;
        public Mothur mothur;
        public Qiime1 qiime1;
        public Qiime2 qiime2;
        /// <summary>
        /// BtnRunClick sets one of these two true and the other false. DoWork and
        /// RunWorkerCompleted both branch on them.
        /// </summary>
        public bool runMothur;
        public bool runQiime;
        /// <summary>
        /// True when ExtractPath found both an R1 and an R2 file. It picks the paired or single
        /// branch for folders, readers and writers. Reset sets it back to true.
        /// </summary>
        public bool pairedEnd;
        public bool hasReversePrimer;
        /// <summary>
        /// Index file writers that CreateOuputFolders opens for paired Mothur runs. ReadBarcodeFile
        /// closes them before it loads a mapping again.
        /// </summary>
        public IdxFile R1Idx;
        public IdxFile R2Idx;
        /// <summary>
        /// Elapsed run time as H:MM:SS. For example, 1 h 5 min 7 s becomes "1:05:07". It is shown
        /// when the worker completes.
        /// </summary>
        public string strElTime;
        public string strProjectName;
        /// <summary>
        /// The mapping rows. Columns such as #SampleID, BarcodeSequence, LinkerPrimerSequence,
        /// ReversePrimer and ProjectName are read by name. Row 0 supplies the primers and the
        /// project name for the whole run.
        /// </summary>
        public DataTable dtMetadata;
        private StreamWriter swQiimeRead;
        private StreamWriter swQiimeBC;
        private StreamWriter swQiimeNonBC;
        /// <summary>
        /// Holds the sample barcodes, primer lists and difference limit that the paired Qiime2 path
        /// uses to find a read's barcode.
        /// </summary>
        public BarcodeIdentifier barcodeID;

        /// <summary>
        /// Process ids of the Excel instances started to read an .xlsx mapping file, so they can be
        /// killed afterwards. btnMulti_Input_Mapping_Click creates the list before any Excel call.
        /// </summary>
        List<int> xlPIDs;

        // constructor
        public MainForm()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            // Adds the process bitness and the version to the title the designer set.
            if (Environment.Is64BitProcess)
            {
                Text = string.Format("{0} 64 Bit {1}", Text, version);
            }
            else
            {
                Text = string.Format("{0} 32 Bit {1}", Text, version);
            }

            // Same starting state that btnReset_Click restores later.
            paths = new Paths();
            lstBarcode = new List<Barcode>();
            R1Idxs = new List<Sample>();
            R2Idxs = new List<Sample>();
            lstSeq = new List<Sequence>();
            debug = new DebugInfo();
            mothur = new Mothur();
            qiime1 = new Qiime1();
            qiime2 = new Qiime2();
            barcodeID = new BarcodeIdentifier();
        }
        private static ReaderWriterLock locker = new ReaderWriterLock();
        private void statusStrip1_MouseEnter(object sender, EventArgs e)
        {
        }

        private void statusStrip1_MouseLeave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sets the first progress bar to CurPos as a whole percent of len. It must run on the UI
        /// thread, which is why worker code calls it inside Invoke. If the value falls outside the
        /// bar's 0 to 100 range, the setter throws and the catch shows a message box.
        /// </summary>
        public void SetPB1(long CurPos, long len)
        {
            debug.Method = "SetPB1(CurPos, len)";
            try
            {
                debug.Section = "Get value";
                debug.LinNo = "6";
                // Truncating percentage: 250 of 1000 gives 25.0 and then 25. A len of zero makes
                // the quotient infinite or NaN.
                double dVal = ((double)CurPos / len) * 100;
                int iVal = (int)dVal;
                debug.LinNo = "9";
                ts1PB.Value = iVal;
                // Repaints at once, because the UI thread may be busy and would not repaint the
                // strip until later.
                ts1PB.ProgressBar.Refresh();
                statusStrip1.Refresh();
            }
            catch (Exception h)
            {
                MessageBox.Show(h.Message, "Progressbar 1 error");
            }
        }

        /// <summary>
        /// Overload that takes a ready percentage. Values outside the bar's range throw and end up
        /// in the message box.
        /// </summary>
        public void SetPB1(int pcent)
        {
            debug.Method = "SetPB1(CurPos, len)";
            try
            {
                ts1PB.Value = pcent;
                ts1PB.ProgressBar.Refresh();
                statusStrip1.Refresh();
            }
            catch (Exception h)
            {
                MessageBox.Show(h.Message, "Progressbar 1 error");
            }
        }

        /// <summary>
        /// A right click on the form background opens the context menu at the pointer; any other
        /// button hides it. The tab control also has this menu attached.
        /// </summary>
        private void MainForm_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                contextMenuStrip1.Show(Cursor.Position);
            }
            else
            {
                contextMenuStrip1.Hide();
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Each click opens another non-modal About window.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            About A = new About();
            A.Show();
        }

        private void helpToolStripMenuItem1_Click(object sender, EventArgs e)
        {
        }

        private void exitToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Opens the in-app HelpForm. The context menu's Help item goes through ShowHelp and
        /// Help.html instead.
        /// </summary>
        private void helpToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            HelpForm hf = new HelpForm();
            hf.Show();
        }

        private void aboutToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            About A = new About();
            A.Show();
        }

        /// <summary>
        /// Looks for Help.html in the application's startup folder and shows it. If the file is
        /// missing, an error box appears instead.
        /// </summary>
        private void ShowHelp()
        {
            string strPath = Application.StartupPath;
            string strHelpFile = strPath + "\\Help.html";
            FileInfo fiHelp = new FileInfo(strHelpFile);
            if (fiHelp.Exists)
            {
                Help.ShowHelp(this, "Help.html");
            }
            else
            {
                MessageBox.Show("Help file cannot be found.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Shows or hides the R1 label and the first progress bar together. labelText replaces the
        /// label text.
        /// </summary>
        public void InitProgressBars(bool enabled, string labelText)
        {
            tsLbl1Progress.Visible = enabled;
            tsLbl1Progress.Text = labelText;
            tsLbl1Progress.Visible = enabled;
            ts1PB.Enabled = enabled;
            ts1PB.Visible = enabled;
        }

        /// <summary>
        /// Sets the status label and repaints at once. Only the UI thread may call it, so worker
        /// code wraps it in Invoke.
        /// </summary>
        public void UpdateStatus(string lblText)
        {
            tsLbl.Text = lblText;
            statusStrip1.Refresh();
        }

        private void ts1PB_MouseHover(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The filter offers .fastq and .gz files. ExtractPath then checks the name and works out
        /// both read files. The mapping browse button is enabled even when the dialog was
        /// cancelled.
        /// </summary>
        private void BtnR1PathClick(object sender, EventArgs e)
        {
            openFileDialog1.Filter = "FASTq files (*.fastq)|*.fastq|GZip files (*.gz)|*.gz";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                ExtractPath(openFileDialog1.FileName);
            }
            btnBCFilePath.Enabled = true;
        }

        /// <summary>
        /// Puts every removal check box back on before reading, because ReadBarcodeFile may turn
        /// off the reverse primer box when the mapping has no reverse primer. The dialog result is
        /// not checked, so whatever FileName holds afterwards gets read.
        /// </summary>
        private void BtnBCFilePathClick(object sender, EventArgs e)
        {
            ResetCheckBoxes();
            openFileDialog1.Filter = "txt files (*.txt)|*.txt";
            openFileDialog1.ShowDialog();
            txBCFile.Text = openFileDialog1.FileName;
            ReadBarcodeFile();
        }

        /// <summary>
        /// Opens the folder dialog at the current text. Whatever the dialog returns goes into
        /// paths.OutPath and the box.
        /// </summary>
        private void BtnOutPathClick(object sender, EventArgs e)
        {
            folderBrowserDialog1.SelectedPath = txtOutPath.Text;
            folderBrowserDialog1.ShowDialog();
            paths.OutPath = folderBrowserDialog1.SelectedPath;
            txtOutPath.Text = paths.OutPath;
            btnBCFilePath.Enabled = true;
        }

        private void radOutFmtM_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void radOutFmtQ2_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disables Execute so one click cannot start two runs. The primer lists from
        /// ReadBarcodeFile go to the chosen writer; Qiime2 also gets the metadata table.
        /// CheckTextBoxes turns Execute back on if a required box is empty; otherwise it starts
        /// bgWorker1.
        /// </summary>
        private void BtnRunClick(object sender, EventArgs e)
        {
            btnRun.Enabled = false;
            tsLbl.Text = "Getting sequences";
            statusStrip1.Refresh();
            // Both processing paths report whole percents from 0 to 100.
            ts1PB.Minimum = 0;
            ts1PB.Maximum = 100;
            if (radOutFmtM.Checked)
            {
                mothur.lstLinkerPrimers = LinkerPrimers;
                mothur.lstRevPrimers = ReversePrimers;
                runMothur = true;
                runQiime = false;
            }
            else if (radOutFmtQ2.Checked)
            {
                qiime2.lstLinkerPrimers = LinkerPrimers;
                qiime2.lstRevPrimers = ReversePrimers;
                qiime2.dtMetaData = dtMetadata;
                runQiime = true;
                runMothur = false;
            }
            // Enabled now so the user can clear the form after the run. Reset turns Execute back
            // on.
            btnReset.Enabled = true;

            this.CheckTextBoxes();

        }


        /// <summary>
        /// Conversions
        /// </summary>
        public void SetConversions()
        {
            // Each call appends the whole table again, and RangeRemoveEmpty calls it on every use.
            conversions.Add(new Converter { UTFCode = 913, ENCode = 65 }); //913 Α = A 65
            conversions.Add(new Converter { UTFCode = 914, ENCode = 66 }); //914 Β = B 66
            conversions.Add(new Converter { UTFCode = 917, ENCode = 69 }); //917 E = E 69
            conversions.Add(new Converter { UTFCode = 918, ENCode = 90 }); //918 Ζ = Z 90
            conversions.Add(new Converter { UTFCode = 919, ENCode = 72 }); //919 Η = H 72
            conversions.Add(new Converter { UTFCode = 921, ENCode = 73 }); //921 Ι = I 73
            conversions.Add(new Converter { UTFCode = 922, ENCode = 75 }); //922 Κ = K 75
            conversions.Add(new Converter { UTFCode = 924, ENCode = 77 }); //924 M = M 77
            conversions.Add(new Converter { UTFCode = 925, ENCode = 78 }); //925 Ν = N 78
            conversions.Add(new Converter { UTFCode = 927, ENCode = 79 }); //927 Ο = O 79
            conversions.Add(new Converter { UTFCode = 929, ENCode = 81 }); //929 Ρ = Q 81
            conversions.Add(new Converter { UTFCode = 932, ENCode = 84 }); //932 Τ = T 84
            conversions.Add(new Converter { UTFCode = 933, ENCode = 85 }); //933 Υ = U 85
            conversions.Add(new Converter { UTFCode = 935, ENCode = 88 }); //935 Χ = X 88
            conversions.Add(new Converter { UTFCode = 945, ENCode = 97 }); //945 α = a 97
            conversions.Add(new Converter { UTFCode = 949, ENCode = 101 }); //949 ε = e 101
            conversions.Add(new Converter { UTFCode = 954, ENCode = 107 }); //954 κ = k 107
            conversions.Add(new Converter { UTFCode = 959, ENCode = 111 }); //959 ο = o 111
            conversions.Add(new Converter { UTFCode = 961, ENCode = 112 }); //961 ρ = p 112
            conversions.Add(new Converter { UTFCode = 964, ENCode = 116 }); //964 τ = t 116
            conversions.Add(new Converter { UTFCode = 965, ENCode = 118 }); //965 υ = v 118
            conversions.Add(new Converter { UTFCode = 967, ENCode = 120 }); //967 χ = x 120
        }

        /// <summary>
        /// Opens the workbook read-only in a new Excel instance and records its process id so the
        /// caller can kill it later. Neither the workbook nor the application is closed here. Only
        /// sheets whose name contains "reg" are used; if several match, the last one wins, and if
        /// none match, null is returned.
        /// </summary>
        private Excel.Range GetRangeFromExcelFile(string ExcelFile)
        {
            Excel.Application xlApp = new Excel.Application();
            Excel.Workbook xlWorkbook = xlApp.Workbooks.Open(ExcelFile, 0, true, 5, "", "", true,
                Excel.XlPlatform.xlWindows, "\t", false, false, 0, true, 1, 0);
            // xlPIDs must already exist; btnMulti_Input_Mapping_Click creates it.
            xlPIDs.Add(GetExcelPID(xlApp));
            Excel.Range xlRange = null;
            foreach (Excel.Worksheet sheet in xlWorkbook.Worksheets)
            {
                if (sheet.Name.Contains("reg"))
                {
                    xlRange = sheet.UsedRange;
                    // CleanRange removes rows whose first cell is empty and strips the cell text.
                    // RangeRemoveEmpty then repeats the row removal on the cleaned range.
                    xlRange = CleanRange(xlRange);
                    xlRange = RangeRemoveEmpty(xlRange);
                }
            }
            return xlRange;
        }

        /// <summary>
        /// With TopRowAsFields set, column names come from row 1, read rightwards up to the first
        /// empty cell, and data starts at row 2. Reading stops at the first row whose first cell is
        /// empty. Every cell is stored as text, and cells beyond the header width are ignored.
        /// Example: headers in A1:C1, data in rows 2 to 4 and A5 empty give 3 columns and 3 rows.
        /// </summary>
        private DataTable ExcelRangeToDataTable(Excel.Range range, bool TopRowAsFields)
        {
            DataTable dt = new DataTable();
            int colIdx = 1;
            int rowIdx = 1;
            if (TopRowAsFields)
            {
                while (range.Cells[rowIdx, colIdx].Value2 != null)
                {
                    dt.Columns.Add(range.Cells[rowIdx, colIdx].Value2);
                    colIdx++;
                }
                rowIdx = 2;
                colIdx = 1;
            }
            while (range.Cells[rowIdx, 1].Value2 != null)
            {
                DataRow row = dt.NewRow();
                for (colIdx = 1; colIdx <= dt.Columns.Count; colIdx++)
                {
                    // Convert.ToString turns an empty (null) cell into an empty string.
                    row[colIdx - 1] = Convert.ToString(range.Cells[rowIdx, colIdx].Value2);
                }
                rowIdx++;
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// The first pass deletes worksheet rows whose first cell is empty. The second pass trims
        /// spaces from each cell and keeps only letters, digits, '.' and '#'.
        /// </summary>
        private Excel.Range CleanRange(Excel.Range range)
        {
            int rowCount = range.Rows.Count;
            for (int rowIdx = 1; rowIdx < rowCount; rowIdx++)
            {
                Excel.Range firstCell = range.Cells[rowIdx, 1];
                if (firstCell.Value2 == null)
                {
                    // Deleting the whole worksheet row moves the rows below it up by one. That is
                    // why the index and the count both step back, so the row that moved up is
                    // checked too.
                    range[rowIdx, range.Columns.Count].EntireRow.Delete(null);
                    rowIdx--;
                    rowCount--;
                }
            }
            for (int rowIdx = 1; rowIdx < range.Rows.Count; rowIdx++)
            {
                for (int colIdx = 1; colIdx < range.Columns.Count; colIdx++)
                {
                    object cellValue = range.Cells[rowIdx, colIdx].Value2;
                    string trimmedStart = cellValue.ToString().TrimStart(' ');
                    string trimmed = trimmedStart.TrimEnd(' ');
                    // Example: " Sample-01 " is trimmed to "Sample-01" and then filtered to
                    // "Sample01".
                    char[] kept = trimmed.Where(c => char.IsLetterOrDigit(c) || c == '.' || c == '#').ToArray();
                    range.Cells[rowIdx, colIdx] = new string(kept);
                }
            }
            return range;
        }

        /// <summary>
        /// Same removal of rows with an empty first cell as the first pass of CleanRange. It also
        /// appends the conversion table, which this method itself does not read.
        /// </summary>
        public Excel.Range RangeRemoveEmpty(Excel.Range range)
        {
            SetConversions();
            int rowCount = range.Rows.Count;
            for (int rowIdx = 1; rowIdx < rowCount; rowIdx++)
            {
                Excel.Range firstCell = range.Cells[rowIdx, 1];
                if (firstCell.Value2 == null)
                {
                    range[rowIdx, range.Columns.Count].EntireRow.Delete(null);
                    rowIdx--;
                    rowCount--;
                }
            }
            return range;
        }

        /// <summary>
        /// Same reading rules as ExcelRangeToDataTable, but over the sheet's used range, and the
        /// table takes the given name.
        /// </summary>
        private DataTable ExcelSheetToDataTable(Excel.Worksheet sheet, bool TopRowAsFields, string tablename)
        {
            DataTable dt = new DataTable();
            dt.TableName = tablename;
            Excel.Range range = sheet.UsedRange;
            int colIdx = 1;
            int rowIdx = 1;
            if (TopRowAsFields)
            {
                while (range.Cells[rowIdx, colIdx].Value2 != null)
                {
                    dt.Columns.Add(range.Cells[rowIdx, colIdx].Value2);
                    colIdx++;
                }
                rowIdx = 2;
                colIdx = 1;
            }
            while (range.Cells[rowIdx, 1].Value2 != null)
            {
                DataRow row = dt.NewRow();
                for (colIdx = 1; colIdx <= dt.Columns.Count; colIdx++)
                {
                    row[colIdx - 1] = Convert.ToString(range.Cells[rowIdx, colIdx].Value2);
                }
                rowIdx++;
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// Hwnd is the Excel main window handle. The Win32 call writes the id of the owning process
        /// into pid and returns a thread id, which is discarded.
        /// </summary>
        private int GetExcelPID(Excel.Application xlApp)
        {
            int pid;
            GetWindowThreadProcessId(xlApp.Hwnd, out pid);
            return pid;
        }

        /// <summary>
        /// Releases the COM reference until its count reaches zero, then removes the pid from
        /// xlPIDs. Any failure is swallowed, and the garbage collector runs either way so the
        /// released wrappers can be collected.
        /// </summary>
        private void CloseExcelApp(Excel.Application xlApp)
        {
            int pid = 0;
            try
            {
                pid = GetExcelPID(xlApp);
                while (Marshal.ReleaseComObject(xlApp) > 0)
                {
                }
                xlPIDs.Remove(pid);
            }
            catch
            {
            }
            GC.Collect();
        }

        /// <summary>
        /// Kills the process with this id. A process that has already exited or cannot be killed is
        /// ignored.
        /// </summary>
        private void KillProcessByID(int id)
        {
            try
            {
                Process proc = Process.GetProcessById(id);
                proc.Kill();
            }
            catch
            {
            }
        }

        /// <summary>
        /// When the button reads "Cancel", it only asks bgWorker1 to cancel. Otherwise it rebuilds
        /// all run state, clears the input boxes and returns the format choice and removal boxes to
        /// their designer defaults.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            if (btnReset.Text == "Cancel")
            {
                bgWorker1.CancelAsync();
            }
            else
            {
                // New Paths, lists and writer objects drop every reference to the previous run's
                // data.
                paths = new Paths();
                lstBarcode = new List<Barcode>();
                R1Idxs = new List<Sample>();
                R2Idxs = new List<Sample>();
                lstSeq = new List<Sequence>();
                lstR1Seq = new List<Sequence>();
                lstR2Seq = new List<Sequence>();
                mothur = new Mothur();
                qiime1 = new Qiime1();
                qiime2 = new Qiime2();
                debug = new DebugInfo();
                txtR1Path.Text = "";
                txtR2Path.Text = "";
                txtOutPath.Text = "";
                txBCFile.Text = "";
                btnRun.Enabled = true;
                btnReset.Enabled = false;
                radOutFmtM.Checked = true;
                chkMothurBarcode.Checked = true;
                chkMothurBarcode.Enabled = true;
                chkMothurLinkerPrimer.Checked = true;
                chkMothurLinkerPrimer.Enabled = true;
                chkMothurRevPrimer.Checked = true;
                chkMothurRevPrimer.Enabled = true;
                // Taken as paired until ExtractPath decides otherwise.
                pairedEnd = true;
                txtFileType.Visible = false;
            }
        }

        /// <summary>
        /// Runs on a pool thread, so the methods it calls reach the UI only through Invoke. Mothur
        /// runs time themselves inside SpawnThreads. Qiime2 runs are timed here, around
        /// ProcessData, which uses the paths CreateOuputFolders stored in qiime2.Q2paths.
        /// </summary>
        private void bgWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            if (runMothur)
            {
                SpawnThreads();
            }
            else if (runQiime)
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                ProcessData(qiime2.Q2paths);
                sw.Stop();
                // Hours are not padded and days are not counted. For example, 0 h 3 min 9 s gives
                // "0:03:09".
                strElTime = sw.Elapsed.Hours.ToString() + ":" +
                    sw.Elapsed.Minutes.ToString().PadLeft(2, '0') + ":" +
                    sw.Elapsed.Seconds.ToString().PadLeft(2, '0');
            }
        }

        /// <summary>
        /// Runs on the UI thread, and only when blShowPB is set.
        /// </summary>
        private void bgWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (blShowPB)
            {
                SetProgressBar(ts1PB, e.ProgressPercentage);
            }
        }

        /// <summary>
        /// Applies only values from 1 to 100; 0 and anything higher are dropped, so this method
        /// never empties a bar. Called from another thread, it calls itself again on the UI thread
        /// through Invoke.
        /// </summary>
        public void SetProgressBar(ToolStripProgressBar pb, int value)
        {
            if (value > 0 && value <= 100)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new SetPBDelegateAll(SetProgressBar), new object[] { pb, value });
                }
                else
                {
                    pb.Value = value;
                }
            }
        }
        /// <summary>
        /// Signature used to send SetProgressBar through Invoke.
        /// </summary>
        private delegate void SetPBDelegateAll(ToolStripProgressBar pb, int value);

        /// <summary>
        /// Runs on the UI thread after DoWork returns. For paired Mothur runs it first closes every
        /// per-sample writer and stream, so their buffered records reach disk before WriteResults
        /// counts the lines in those files.
        /// </summary>
        private void bgWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (runMothur)
            {
                if (!bgWorker1.IsBusy)
                {
                    if (pairedEnd)
                    {
                        foreach (Barcode bc in lstBarcode)
                        {
                            // Writer before stream, so buffered text is flushed into the stream
                            // before the stream closes.
                            bc.R1OutSW.Close();
                            bc.R1OutFS.Close();
                            bc.R2OutSW.Close();
                            bc.R2OutFS.Close();
                        }
                        WriteResults();
                    }
                    // This handler is already on the UI thread, so Invoke runs the delegate
                    // directly.
                    this.Invoke(new MethodInvoker(delegate {
                        UpdateStatus("Complete in " + strElTime);
                    }));

                }
            }
            else if (runQiime)
            {
                this.Invoke(new MethodInvoker(delegate {
                    UpdateStatus("Complete in " + strElTime);
                }));
            }
        }

        /// <summary>
        /// Opens the editor modally with the current table and file name, then takes back its
        /// table. If a mapping file is set, ReadBarcodeFile reads it from disk again. For a .txt
        /// file with an output path set, that reload replaces the table the editor returned.
        /// </summary>
        private void editMappingFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EditMeta editor = new EditMeta();
            editor.dtMetaData = dtMetadata;
            editor.MappingFileName = txBCFile.Text;
            editor.ShowDialog();
            dtMetadata = editor.dtMetaData;
            ResetCheckBoxes();
            if (!string.IsNullOrEmpty(txBCFile.Text))
            {
                ReadBarcodeFile();
            }
        }

        /// <summary>
        /// Sets diProject, the root the multiplex code scans for FASTQ* folders and writes its
        /// output folders under. The output box defaults to the same folder.
        /// </summary>
        private void btnMulti_Input_ProfFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                diProject = new DirectoryInfo(fbd.SelectedPath);
                txtMulti_Input_ProfFolder.Text = diProject.FullName;
                txtMulti_Output_Path.Text = txtMulti_Input_ProfFolder.Text;
            }
        }

        /// <summary>
        /// Text files go through the tab parser and .xlsx files through Excel; every Excel process
        /// started for the read is killed afterwards. Primer variants come from row 0, and the
        /// sample folders under diProject are then scanned into lstGZFiles and the list box. The
        /// project folder must be chosen first.
        /// </summary>
        private void btnMulti_Input_Mapping_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Text File (*.txt)|*.txt|Excel File (*xlsx)|*.xlsx";
            // Created fresh for each pick, so only the Excel instances from this read get killed.
            xlPIDs = new List<int>();
            if (!string.IsNullOrEmpty(txtMulti_Input_ProfFolder.Text))
            {
                ofd.InitialDirectory = txtMulti_Input_ProfFolder.Text;
            }
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                string mappingFile = ofd.FileName;
                txtMulti_Input_Mapping.Text = mappingFile;
                // The extension test is case sensitive. Any other extension returns and leaves
                // dtMapping as it was.
                if (mappingFile.EndsWith(".txt"))
                {
                    dtMapping = DataUtility.ParseTabFileToDataTable(mappingFile, "mapping", null, true);
                }
                else if (mappingFile.EndsWith(".xlsx"))
                {
                    dtMapping = ExcelRangeToDataTable(GetRangeFromExcelFile(mappingFile), true);
                    foreach (int pid in xlPIDs)
                    {
                        KillProcessByID(pid);
                    }
                }
                else
                {
                    return;
                }
                foreach (DataRow r in dtMapping.Rows)
                {
                    // Dashes become dots, so "S-01" becomes "S.01". The output names in
                    // GetFileData get the same replacement.
                    r["#SampleID"] = r["#SampleID"].ToString().Replace("-", ".");
                    r["Description"] = r["Description"].ToString().Replace("-", ".");
                }
                Nucleic nt = new Nucleic();
                // Expands ambiguous primer letters into concrete sequences. Only row 0 is read, so
                // all samples must share one primer pair.
                LinkerPrimers = nt.BuildReplacementSequences(dtMapping.Rows[0].Field<string>("LinkerPrimerSequence"));
                ReversePrimers = nt.BuildReplacementSequences(dtMapping.Rows[0].Field<string>("ReversePrimer"));
                lstGZFiles = new List<GZFiles>();
                // lstGZFiles starts empty here, but the list box is added to without being cleared
                // first.
                folderCount = GetSamFolders();
            }
        }

        /// <summary>
        /// Only a confirmed choice changes the box and paths.OutPath.
        /// </summary>
        private void btnMulti_Output_Path_Click(object sender, EventArgs e)
        {
            folderBrowserDialog1.SelectedPath = txtMulti_Output_Path.Text;
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                paths.OutPath = folderBrowserDialog1.SelectedPath;
                txtMulti_Output_Path.Text = paths.OutPath;
                btnBCFilePath.Enabled = true;
            }
        }

        /// <summary>
        /// Fixes maxParallel from the core count, then builds a new worker for this click, with the
        /// run and completion handlers, and starts it.
        /// </summary>
        private void btnMulti_Execute_Click(object sender, EventArgs e)
        {
            SetMaxParallel();
            bgwMulti = new BackgroundWorker();
            bgwMulti.DoWork += new DoWorkEventHandler(Multiplex_Run);
            bgwMulti.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Multiplex_Complete);
            bgwMulti.RunWorkerAsync();
        }

        /// <summary>
        /// Clears only the three boxes and resets the primer check boxes. diProject, dtMapping,
        /// lstGZFiles and the sample list box keep their contents.
        /// </summary>
        private void btnMulti_Reset_Click(object sender, EventArgs e)
        {
            txtMulti_Input_Mapping.Text = "";
            txtMulti_Input_ProfFolder.Text = "";
            txtMulti_Output_Path.Text = "";
            chkMulti_Output_Fwd.Checked = true;
            chkMulti_Output_Rev.Checked = true;
        }

        /// <summary>
        /// Splits the chosen file into folder and name, decides paired or single end, works out
        /// per-sample name suffixes, fills the path boxes and gives paths to mothur. Any exception
        /// shows the method, section and step marker it reached.
        /// </summary>
        private void ExtractPath(string filePath)
        {
            debug.Method = "ExtractPath";
            try
            {
                debug.Section = "Extracting Info";
                debug.LinNo = "6";
                int iFirstUnderscore = 0;
                FileInfo fiTest = new FileInfo(filePath);
                paths.SrcPath = fiTest.DirectoryName;
 
                    // Accepts names ending in .fastq or .fastq.gz; the test is case sensitive. A
                    // .gz file that does not end in .fastq.gz is refused, even though the dialog
                    // offers *.gz.
                    if (filePath.EndsWith(".fastq") || filePath.EndsWith(".fastq.gz"))
                    {
                    // The partner file is looked for only by swapping "_R1_" for "_R2_" in the
                    // same folder. Without it the file is single end.
                    if (filePath.Contains("_R1_") && File.Exists(paths.SrcPath + "\\" + fiTest.Name.Replace("_R1_", "_R2_")))
                    {
                        pairedEnd = true;
                        // The name keeps a leading backslash, so SrcPath + R1File makes a full
                        // path.
                        paths.R1File = "\\" + fiTest.Name;
                        paths.R2File = paths.R1File.Replace("_R1_", "_R2_");
                    }
                    else if (filePath.Contains("_R2_") && File.Exists(paths.SrcPath + "\\" + fiTest.Name.Replace("_R2_", "_R1_")))
                    {
                        pairedEnd = true;
                        paths.R2File = "\\" + fiTest.Name;
                        paths.R1File = paths.R2File.Replace("_R2_", "_R1_");
                    }
                    else
                    {
                        pairedEnd = false;
                        paths.R1File = "\\" + fiTest.Name;
                    }
                }
                    else
                    {
                        MessageBox.Show("Please select a FASTQ sequence file", "File Error");
                        return;
                    }
                    if (pairedEnd)
                    {
                        iFirstUnderscore = paths.R1File.IndexOf('_');
                        // Strips the leading path separator and everything up to the first
                        // underscore, then drops ".fastq" (and ".gz").
                        // For "\Lib_S1_L001_R1_001.fastq" the start is 4 and the result is
                        // "_S1_L001_R1_001".
                        paths.OutR1File = paths.R1File.Substring(iFirstUnderscore, paths.R1File.Replace(".gz", "").Length - (6 + iFirstUnderscore));
                        debug.LinNo = "18";
                        // Uses the underscore position found in the R1 name, so this only lines up
                        // when both names share the same prefix.
                        paths.OutR2File = paths.R2File.Substring(iFirstUnderscore, paths.R2File.Replace(".gz", "").Length - (6 + iFirstUnderscore));
                        debug.LinNo = "19";
                        txtR1Path.Text = paths.SrcPath + paths.R1File;
                        txtR2Path.Text = paths.SrcPath + paths.R2File;
                        txtFileType.Text = "Paired End data was detected.  Forward and reverse fastq files will be produced.";
                    }
                    else
                    {
                        // Single end runs get empty suffixes.
                        paths.OutR1File = "";
                        paths.OutR2File = "";
                        txtR1Path.Text = paths.SrcPath + paths.R1File;
                        txtFileType.Text = "Single End data was detected.  A single fastq file will be produced";
                    }
                    // The information panel appears only after a file was recognised.
                    txtFileType.Visible = true;
                    chkMothurBarcode.Checked = true;
                    chkMothurBarcode.Enabled = true;
                    chkMothurLinkerPrimer.Checked = true;
                    chkMothurLinkerPrimer.Enabled = true;
                    chkMothurRevPrimer.Checked = true;
                    chkMothurRevPrimer.Enabled = true;
                    // Output defaults to the input folder. The browse button enabled below lets
                    // the user change it.
                    txtOutPath.Text = paths.SrcPath;
                    paths.OutPath = txtOutPath.Text;
                    paths.Ext = ".fastq";
                    // Comes after every paths assignment above, so mothur receives the filled-in
                    // values.
                    mothur.Mpaths = paths;
                    debug.Section = "ProgressBar values";
                    debug.LinNo = "27";
                    Cursor.Current = Cursors.WaitCursor;
                    btnOutPath.Enabled = true;
                    this.Refresh();
                    tsLbl.Text = "Ready";
                    Cursor.Current = Cursors.Arrow;
            }
            catch (Exception h)
            {
                MessageBox.Show(debug.Method + "\n" + debug.Section + "\n" + debug.LinNo + "\n" + h.Message, "ExtractPath Error");
            }
        }

        /// <summary>
        /// Checks the R1, mapping and output boxes in that order. It stops at the first empty one
        /// with a message and turns Execute back on. R2 is not required, so single end input
        /// passes. Only when all three are filled does it create folders and writers on the UI
        /// thread and then start bgWorker1.
        /// </summary>
        private void CheckTextBoxes()
        {
            if (txtR1Path.Text == "")
            {
                MessageBox.Show("Please select an R1 file.", "Empty TextBox");
                btnRun.Enabled = true;
                return;
            }
            if (txBCFile.Text == "")
            {
                MessageBox.Show("Please select a mapping file.", "Empty TextBox");
                btnRun.Enabled = true;
                return;
            }
            if (txtOutPath.Text == "")
            {
                MessageBox.Show("Please select an Output Path folder\nfor the processed files.", "Empty TextBox");
                btnRun.Enabled = true;
                return;
            }
            CreateOuputFolders();
            bgWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// Loads a tab-separated .txt mapping and prepares everything that depends on it. That
        /// means the identifier's samples (forward barcode and optional reverse barcode), the
        /// linker and reverse primer variants and the project name. Writers from an earlier run are
        /// closed first. An empty output path stops with a message before the file is read; other
        /// extensions are skipped after the lists are cleared. Any exception shows in a message
        /// box.
        /// </summary>
        private void ReadBarcodeFile()
        {
            try
            {
                Nucleic nt = new Nucleic();
                FileInfo fi = new FileInfo(txBCFile.Text);
                string inputExt = fi.Extension;
                string linkerPrimer = null;
                string reversePrimer = null;
                // New lists on every call, so the Count == 0 tests below always pass.
                LinkerPrimers = new List<string>();  //used in Mothur
                ReversePrimers = new List<string>();
                lstBarcode.Clear();
                // Closes index writers from a previous run before the new mapping replaces the
                // state they belong to.
                if (R1Idx != null)
                {
                    R1Idx.sw.Close();
                }
                if (R2Idx != null)
                {
                    R2Idx.sw.Close();
                }
                if (txtOutPath.Text == "")
                {
                    MessageBox.Show("Please enter an Output path", "Missing Information");
                    return;
                }
                else if (inputExt == ".txt")
                {
                    bool revBarcodeExists = false;
                    dtMetadata = DataUtility.ParseTabFileToDataTable(txBCFile.Text, "MetaData", new List<string>(), true);
                    // Renames a Repeats column to ReversePrimer before any row is read by that
                    // name.
                    dtMetadata = CheckMetaFields(dtMetadata);
                    foreach (DataColumn dc in dtMetadata.Columns)
                    {
                        if (dc.ColumnName == "ReverseBarcodeSequence")
                        {
                            revBarcodeExists = true;
                        }
                    }
                    // Sets the identifier's primer difference limit to 2.
                    barcodeID.primerDiffThreshold = 2;
                    // Cleared first, so loading a mapping again does not add every sample a second
                    // time.
                    barcodeID.sampleList.Clear();
                    foreach (DataRow r in dtMetadata.Rows)
                    {
                        if (revBarcodeExists)
                        {
                            barcodeID.sampleList.Add(new BarcodeIdentifier.Sample
                            {
                                SampleID = r.Field<string>("#SampleID"),
                                fwdBarcode = r.Field<string>("BarcodeSequence"),
                                revBarcode = r.Field<string>("ReverseBarcodeSequence")
                            });
                        }
                        else
                        {
                            barcodeID.sampleList.Add(new BarcodeIdentifier.Sample
                            {
                                SampleID = r.Field<string>("#SampleID"),
                                fwdBarcode = r.Field<string>("BarcodeSequence"),
                                revBarcode = ""
                            });
                        }
                    }

                    // Taken from row 0 only. An empty table throws here and ends up in the catch.
                    linkerPrimer = dtMetadata.Rows[0].Field<string>("LinkerPrimerSequence");
                    reversePrimer = dtMetadata.Rows[0].Field<string>("ReversePrimer");
                    strProjectName = dtMetadata.Rows[0].Field<string>("ProjectName");
                    if (LinkerPrimers.Count == 0)
                    {
                        LinkerPrimers = nt.BuildReplacementSequences(linkerPrimer); //used for Mothur
                        barcodeID.linkerPrimerList = LinkerPrimers;
                    }
                    // With no reverse primer, the user can send a request by mail. On No, the
                    // reverse primer option is turned off; on Yes, it stays on and ReversePrimers
                    // stays empty.
                    if (string.IsNullOrEmpty(reversePrimer))
                    {
                        string strMsg = "The mapping file does not include the reverse primer.\n";
                        strMsg += "Would you like to send a request for the reverse primer for this project to PribeVio?";
                        if (MessageBox.Show(strMsg, "Mapping Data", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                        {
                            string strMessage = string.Format("Please send the reverse primer for the project below:{0}Project: {1}{0}LInkerPrimer: {2}{0}Barcode: {3}",
                                "\v",
                                strProjectName,
                                linkerPrimer,
                                dtMetadata.Rows[0].Field<string>("BarcodeSequence"));
                            Process email = new Process();
                            // Starting a mailto target opens the default mail client with the
                            // subject and body filled in.
                            email.StartInfo.FileName = "mailto:info@sequencing-lab.example?subject=Needed Reverse Primer&body=" + strMessage;
                            email.Start();

                        }
                        else
                        {
                            chkMothurRevPrimer.Enabled = false;
                            chkMothurRevPrimer.Checked = false;
                        }
                    }
                    else if (ReversePrimers.Count == 0)
                    {
                        ReversePrimers = nt.BuildReplacementSequences(dtMetadata.Rows[0].Field<string>("ReversePrimer")); //used for Mothur
                        barcodeID.reversePrimerList = ReversePrimers;
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Barcode Data Read Error");
            }
        }

        /// <summary>
        /// For Mothur it makes sure the mothur folder exists. Paired runs also get IndexFiles, open
        /// R1 and R2 index writers, open per-sample files through SetBCData and record the linker
        /// length. For Qiime2 it makes the qiime2 folder, copies the mapping file there as
        /// sample-metadata.tsv, creates the paired or single output folder and fills q2Paths.
        /// </summary>
        public void CreateOuputFolders()
        {
            if (radOutFmtM.Checked)
            {
                DirectoryInfo root = new DirectoryInfo(paths.OutPath);
                DirectoryInfo[] outdirs = root.GetDirectories();
                if (!outdirs.Contains(new DirectoryInfo(paths.OutPath + "\\mothur")))
                {
                    Directory.CreateDirectory(paths.OutPath + "\\mothur");
                }
                if (pairedEnd)
                {
                    if (!Directory.Exists(paths.OutPath + "\\mothur\\IndexFiles"))
                    {
                        Directory.CreateDirectory(paths.OutPath + "\\mothur\\IndexFiles");
                    }
                    string M1idxFile = string.Format("{0}\\mothur\\IndexFiles\\R1Index{1}",
                        paths.OutPath, paths.Ext);
                    string M2idxFile = string.Format("{0}\\mothur\\IndexFiles\\R2Index{1}",
                        paths.OutPath, paths.Ext);

                    R1Idx = new IdxFile();
                    R2Idx = new IdxFile();
                    R1Idx.SetFS(M1idxFile);
                    R2Idx.SetFS(M2idxFile);
                    // Unix line ends (LF), as in every writer this form opens.
                    R1Idx.sw.NewLine = "\n";
                    R2Idx.sw.NewLine = "\n";

                    SetBCData();
                    mothur.lstBarcode = lstBarcode;
                    // LinkerPrimers must already be set by ReadBarcodeFile. Its first variant
                    // gives the primer length.
                    mothur.LinkerPrimerLength = LinkerPrimers[0].Length;
                }
            }
            else
            {
                DirectoryInfo project = new DirectoryInfo(paths.OutPath);
                string qiimePath;
                DirectoryInfo q2Folder = null;

                q2Paths = new Paths();

                qiimePath = Path.Combine(project.FullName, "qiime2");
                
                if (Directory.Exists(qiimePath))
                {
                    q2Folder = new DirectoryInfo(qiimePath);
                }
                else
                {
                    q2Folder = Directory.CreateDirectory(qiimePath);
                }

                string q2metafile = q2Folder.FullName + "\\sample-metadata.tsv";
                FileInfo tmpMeta = new FileInfo(q2metafile);
                // Deleted first because File.Copy without the overwrite flag throws when the
                // target already exists.
                if (tmpMeta.Exists)
                {
                    tmpMeta.Delete();
                    File.Copy(txBCFile.Text, q2metafile);
                }
                else
                {
                    File.Copy(txBCFile.Text, q2metafile);
                }
                if (pairedEnd)
                {

                        // CreateDirectory returns the folder even when it already exists.
                        // ProcessData later puts barcodes.fastq into diOutput.
                        diOutput = Directory.CreateDirectory(qiimePath + "\\emp-paired-end-sequences");
                        q2Paths.R1File = txtR1Path.Text;
                        q2Paths.R2File = txtR2Path.Text;
                        q2Paths.OutR1File = diOutput.FullName + "\\forward.fastq";
                        q2Paths.OutR2File = diOutput.FullName + "\\reverse.fastq";
                }
                else
                {
                        diOutput = Directory.CreateDirectory(qiimePath + "\\emp-single-end-sequences");
                        q2Paths.R1File = txtR1Path.Text;
                        q2Paths.OutR1File = diOutput.FullName + "\\sequences.fastq";
                }
                q2Paths.OutPath = q2Folder.FullName;
                qiime2.Q2paths = q2Paths;
            }
        }

        /// <summary>
        /// Builds the path one folder at a time from the drive part, then creates the paired or
        /// single output folder below it and sets the q2Paths output files. q2Paths must exist
        /// first. Example: "C:\a\b" creates C:\a and then C:\a\b.
        /// </summary>
        private void CreateOutputDir(string path)
        {
            string[] dirnames = path.Split('\\');
            string dirpath = dirnames[0];
            for (int i = 1; i < dirnames.Length; i++)
            {
                dirpath = dirpath + "\\" + dirnames[i];
                if (!Directory.Exists(dirpath))
                {
                    Directory.CreateDirectory(dirpath);
                }
            }
            if (pairedEnd)
            {
                diOutput = Directory.CreateDirectory(dirpath + "\\emp-paired-end-sequences");
                q2Paths.OutR1File = diOutput.FullName + "\\forward.fastq";
                q2Paths.OutR2File = diOutput.FullName + "\\reverse.fastq";
            }
            else
            {
                diOutput = Directory.CreateDirectory(dirpath + "\\emp-single-end-sequences");
                q2Paths.OutR1File = diOutput.FullName + "\\sequences.fastq";
            }
        }

        /// <summary>
        /// Renames a Repeats column to ReversePrimer in place and returns the same table. A table
        /// without that column passes through unchanged.
        /// </summary>
        private DataTable CheckMetaFields(DataTable dt)
        {
            foreach(DataColumn r in dt.Columns)
            {
                if (r.ColumnName == "Repeats" )
                {
                    r.ColumnName = "ReversePrimer";
                }
            }

            return dt;
        }

        /// <summary>
        /// Makes all three removal boxes visible, enabled and checked.
        /// </summary>
        private void ResetCheckBoxes()
        {
            chkMothurBarcode.Visible = true;
            chkMothurBarcode.Enabled = true;
            chkMothurBarcode.Checked = true;
            chkMothurLinkerPrimer.Visible = true;
            chkMothurLinkerPrimer.Enabled = true;
            chkMothurLinkerPrimer.Checked = true;
            chkMothurRevPrimer.Visible = true;
            chkMothurRevPrimer.Enabled = true;
            chkMothurRevPrimer.Checked = true;
        }

        /// <summary>
        /// Paired Mothur reader. It unzips .gz inputs when needed, counts the R1 records, then
        /// reads R1 and R2 four lines at a time in step. When either read carries a barcode, both
        /// reads get that sample and go to its R1 and R2 files and the index files, with the
        /// barcode-carrying read written as R1. Reads with no barcode are skipped. It returns true
        /// only if the loop finishes without an exception.
        /// </summary>
        private bool ReadDataFiles()
        {
            bool goodRun = false;
            debug.Method = "ReadDataFiles";

            // Lengths from the first barcode entry apply to every read, so all samples must share
            // these lengths.
            int barcodeLength = lstBarcode[0].BarcodeSequence.Length;
            int primerlength = lstBarcode[0].LinkerPrimerSequence.Length;

            int pcent = 0;
            int pcLast = 0;
            try
            {
                string newfile = null;
                lngR2Pos = 0;
                debug.Section = "Open filesStream";
                debug.LinNo = "7";
                if (paths.R1File.EndsWith(".gz"))
                {
                    GZip gz = new GZip();
                    // Runs on the worker thread, so label changes go through Invoke.
                    this.Invoke(new MethodInvoker(delegate
                    {
                        tsLbl.Text = "Unzipping R1 file";
                        this.Refresh();
                    }));
                    gz.strGzFile = paths.SrcPath + paths.R1File;
                    newfile = gz.ReadCompressedFile();
                    this.Invoke(new MethodInvoker(delegate
                    {
                        txtR1Path.Text = newfile;
                    }));
                    
                }
                if (paths.R2File.EndsWith(".gz"))
                {
                    GZip gz2 = new GZip();
                    this.Invoke(new MethodInvoker(delegate
                    {
                        tsLbl.Text = "Unzipping R2 file";
                        this.Refresh();
                    }));
                    gz2.strGzFile = paths.SrcPath + paths.R2File;
                    newfile = gz2.ReadCompressedFile();
                    this.Invoke(new MethodInvoker(delegate
                    {
                        txtR2Path.Text = newfile;
                    }));
                    
                }


                this.Invoke(new MethodInvoker(delegate
                {
                    tsLbl.Text = "Getting Sequence Count";
                    this.Refresh();
                    // This file scan runs on the UI thread, because it sits inside Invoke. There
                    // are four lines per record, so 400,000 lines give 100,000 reads.
                    lngR1Length = File.ReadLines(txtR1Path.Text.Replace(".gz", "")).Count() / 4;
                    debug.LinNo = "31";
                }));

                // Opens the file name with .gz removed, which is where the unzipped data is read
                // from.
                FileStream fR1 = File.Open(paths.SrcPath + "\\" + paths.R1File.Replace(".gz", ""), FileMode.Open);
                FileStream fR2 = File.Open(paths.SrcPath + "\\" + paths.R2File.Replace(".gz", ""), FileMode.Open);
                BufferedStream bsR1 = new BufferedStream(fR1, 4096);
                BufferedStream bsR2 = new BufferedStream(fR2, 4096);
                StreamReader srR1 = new StreamReader(bsR1);
                StreamReader srR2 = new StreamReader(bsR2);

                debug.Section = "Run through lines";
                debug.LinNo = "27";

                this.Invoke(new MethodInvoker(delegate
                {
                    tsLbl.Text = "Writing Files";
                    SetPB1(0);
                }));

                for (int count = 0; count < lngR1Length; count++)
                {
                    // One record from each file per pass, so mates must appear in the same order
                    // in both files.
                    string line1 = srR1.ReadLine();
                    string line1R2 = srR2.ReadLine();
                    Sequence seqR1 = Sequence.MakeSeq(line1, "R1");
                    Sequence seqR2 = Sequence.MakeSeq(line1R2, "R2");
                    // CheckForBarcode gets the sequence line and sets hasBarcode and BC. The next
                    // two lines are the separator and the quality.
                    seqR1 = Sequence.CheckForBarcode(seqR1, srR1.ReadLine(), lstBarcode, LinkerPrimers);
                    seqR1.SeqComment = srR1.ReadLine();
                    seqR1.SeqQuality = srR1.ReadLine();
                    seqR2 = Sequence.CheckForBarcode(seqR2, srR2.ReadLine(), lstBarcode, LinkerPrimers);
                    seqR2.SeqComment = srR2.ReadLine();
                    seqR2.SeqQuality = srR2.ReadLine();
                    // The quality characters that cover the barcode, one per base.
                    seqR1.BCQuality = seqR1.SeqQuality.Substring(0, barcodeLength);
                    seqR2.BCQuality = seqR2.SeqQuality.Substring(0, barcodeLength);

                    string Seq1Lnk = seqR1.SeqData.Substring(barcodeLength, primerlength);
                    string Seq2Lnk = seqR2.SeqData.Substring(barcodeLength, primerlength);
                    // The header text before the first space.
                    seqR1.SeqDef = seqR1.SeqHeader.Split(' ')[0];
                    seqR2.SeqDef = seqR2.SeqHeader.Split(' ')[0];
                    debug.Section = "Run through barcodes";
                    debug.LinNo = "43";
                    // When both reads carry a barcode, R1's barcode is used.
                    if (seqR1.hasBarcode || seqR2.hasBarcode)
                    {
                        if (seqR1.hasBarcode)
                        {
                            debug.Section = "Read 1 has BC";
                            debug.LinNo = "47";
                            seqR1.Barcode = seqR1.BC.BarcodeSequence;
                            seqR1.SampleName = seqR1.BC.SampleId;
                            seqR2.Barcode = seqR1.BC.BarcodeSequence;
                            seqR2.SampleName = seqR1.BC.SampleId;
                            debug.Section = "Write Read 1";
                            debug.LinNo = "59";
                            mothur.WriteSequences(seqR1, "R1", true, seqR1.BC.R1OutSW,
                                R1Idx.sw, R2Idx.sw, chkMothurBarcode.Checked, chkMothurLinkerPrimer.Checked, chkMothurRevPrimer.Checked);
                            debug.Section = "Write Read 2";
                            debug.LinNo = "65";
                            mothur.WriteSequences(seqR2, "R2", false, seqR1.BC.R2OutSW,
                                R1Idx.sw, R2Idx.sw, chkMothurBarcode.Checked, chkMothurLinkerPrimer.Checked, chkMothurRevPrimer.Checked);
                        }
                        else if (seqR2.hasBarcode)
                        {
                            debug.Section = "Read 2 has BC";
                            debug.LinNo = "75";
                            seqR1.Barcode = seqR2.BC.BarcodeSequence;
                            seqR1.SampleName = seqR2.BC.SampleId;
                            seqR2.Barcode = seqR2.BC.BarcodeSequence;
                            seqR2.SampleName = seqR2.BC.SampleId;
                            debug.Section = "Write Read 1";
                            debug.LinNo = "84";
                            // Swapped: the read carrying the barcode is written as R1 and its mate
                            // as R2.
                            mothur.WriteSequences(seqR2, "R1", true, seqR2.BC.R1OutSW,
                                R1Idx.sw, R2Idx.sw, chkMothurBarcode.Checked, chkMothurLinkerPrimer.Checked, chkMothurRevPrimer.Checked);
                            debug.Section = "Write Read 2";
                            debug.LinNo = "90";
                            mothur.WriteSequences(seqR1, "R2", false, seqR2.BC.R2OutSW,
                                R1Idx.sw, R2Idx.sw, chkMothurBarcode.Checked, chkMothurLinkerPrimer.Checked, chkMothurRevPrimer.Checked);
                        }
                    }
                    lngR2Pos++;
                    // Percent done: for example, 2,500 of 10,000 reads gives 25. The bar is
                    // updated only when the whole percent rises, so Invoke runs at most about a
                    // hundred times.
                    pcent = (int)(((float)lngR2Pos / lngR1Length) * 100);
                    if (pcent > pcLast)
                    {
                        this.Invoke(new MethodInvoker(delegate {
                            SetPB1(pcent);
                        }));
                        debug.LinNo = "46";
                        pcLast = pcent;
                    }
                }
                goodRun = true;
                srR1.Close();
                srR2.Close();
                bsR1.Close();
                bsR2.Close();
                fR1.Close();
                fR2.Close();
            }
            catch (Exception h)
            {
                MessageBox.Show(debug.Method + "\n" + debug.Section + ":" + lngR2Pos.ToString() + "\n" + debug.LinNo + "\n" + h.Message, "ReadDataFiles Error");
            }
            return goodRun;
        }

        /// <summary>
        /// Single end Mothur reader. Barcode and primer lengths come from mapping row 0, and each
        /// read is matched against dtMetadata instead of lstBarcode. Every read with a barcode is
        /// written to one file named after the project in the mothur folder. It returns true only
        /// if all reads were processed.
        /// </summary>
        bool ReadSingleEndDataFiles()
        {
            bool goodRun = false;
            debug.Method = "ReadDataFiles";

            int barcodeLength = dtMetadata.Rows[0].Field<string>("BarcodeSequence").Length;
            int primerlength = dtMetadata.Rows[0].Field<string>("LinkerPrimerSequence").Length;

            int pcent = 0;
            int pcLast = 0;
            this.Invoke(new MethodInvoker(delegate
            {
                tsLbl.Text = "Getting Sequence Count";
                this.Refresh();
                // Counts records on the UI thread through Invoke, using the text box path with .gz
                // removed.
                lngR1Length = File.ReadLines(txtR1Path.Text.Replace(".gz", "")).Count() / 4;
                debug.LinNo = "31";
                tsLbl.Text = "Writing files";
            }));
            try
            {
                string filepath = paths.SrcPath + "\\" + paths.R1File;
                string outputFilename = paths.OutPath + "\\mothur\\" + dtMetadata.Rows[0].Field<string>("ProjectName") + ".fastq";
                lngR2Pos = 0;
                debug.Section = "Open filesStream";
                debug.LinNo = "7";
                if (paths.R1File.EndsWith(".gz"))
                {
                    GZip gz = new GZip();
                    gz.strGzFile = Path.Combine(paths.SrcPath, paths.R1File);
                    // From here on the reader uses the path that ReadCompressedFile returns.
                    filepath = gz.ReadCompressedFile();
                }
                FileStream fR1 = File.Open(filepath, FileMode.Open);
                BufferedStream bsR1 = new BufferedStream(fR1, 4096);
                StreamReader srR1 = new StreamReader(bsR1);
                // Same name as outputFilename. A new StreamWriter replaces any existing file.
                StreamWriter swOutput = new StreamWriter(paths.OutPath + "\\mothur\\" + dtMetadata.Rows[0].Field<string>("ProjectName") + ".fastq");
                swOutput.NewLine = "\n";
                debug.Section = "Run through lines";
                debug.LinNo = "27";
                for (int count = 0; count < lngR1Length; count++)
                {
                    string line1 = srR1.ReadLine();
                    Sequence seqR1 = Sequence.MakeSeq(line1, "R1");
                    seqR1 = Sequence.CheckForBarcode(seqR1, srR1.ReadLine(), dtMetadata, LinkerPrimers);
                    seqR1.SeqComment = srR1.ReadLine();
                    seqR1.SeqQuality = srR1.ReadLine();
                    debug.Section = "Run through barcodes";
                    debug.LinNo = "43";
                    if (seqR1.hasBarcode)
                    {
                        // The linker starts right after the barcode. A 12-base barcode and a
                        // 19-base primer give bases 12 to 30.
                        seqR1.LinkerPrimer = seqR1.SeqData.Substring(barcodeLength, primerlength);
                        debug.Section = "Read 1 has BC";
                        debug.LinNo = "47";
                        seqR1.Barcode = seqR1.BC.BarcodeSequence;
                        seqR1.SampleName = seqR1.BC.SampleId;
                        debug.Section = "Write Read 1";
                        debug.LinNo = "59";
                        mothur.WriteSingleEndSequences(seqR1, swOutput, chkMothurBarcode.Checked, chkMothurLinkerPrimer.Checked, chkMothurRevPrimer.Checked);
                    }
                    // Percent from the zero-based index of the current record.
                    pcent = (int)(((float)count / lngR1Length) * 100);
                    if (pcent > pcLast)
                    {
                        this.Invoke(new MethodInvoker(delegate
                        {
                            SetPB1(pcent);
                        }));
                        debug.LinNo = "46 Pos: " + count.ToString();
                        pcLast = pcent;
                    }
                }
                goodRun = true;
                srR1.Close();
                bsR1.Close();
                fR1.Close();
                swOutput.Close();
            }
            catch (Exception h)
            {
                MessageBox.Show(debug.Method + "\n" + debug.Section + ":" + lngR2Pos.ToString() + "\n" + debug.LinNo + "\n" + h.Message, "ReadDataFiles Error");
            }
            return goodRun;
        }

        /// <summary>
        /// Creates one Barcode per mapping row and opens its R1 and R2 output files in the mothur
        /// folder. Then it writes oligos.oligos with one BARCODE line per sample. The writers stay
        /// open for ReadDataFiles and are closed when the worker completes. Rows whose barcode text
        /// is "BarcodeSequence" still get files, but they are left out of the oligos file and out
        /// of WriteResults.
        /// </summary>
        public void SetBCData()
        {
            try
            {
                string R1BCFile = null;
                string R2BCFile = null;
                Barcode bc;
                foreach (DataRow r in dtMetadata.Rows)
                {
                    bc = new Barcode();
                    bc.SampleId = r.Field<string>("#SampleID");
                    bc.BarcodeSequence = r.Field<string>("BarcodeSequence");
                    bc.LinkerPrimerSequence = r.Field<string>("LinkerPrimerSequence");
                    bc.BarcodeName = r.Field<string>("BarcodeName");
                    bc.ReversePrimer = r.Field<string>("ReversePrimer");
                    bc.ProjectName = r.Field<string>("ProjectName");
                    bc.Description = r.Field<string>("Description");
                    // Output file names are the sample ID plus the R1 or R2 suffix from
                    // ExtractPath. Files are created anew, so running again into the same folder
                    // replaces earlier output.
                    R1BCFile = paths.OutPath + "\\mothur\\" + bc.SampleId + paths.OutR1File + paths.Ext;
                    R2BCFile = paths.OutPath + "\\mothur\\" + bc.SampleId + paths.OutR2File + paths.Ext;
                    bc.R1OutFS = File.Open(R1BCFile, FileMode.Create);
                    bc.R2OutFS = File.Open(R2BCFile, FileMode.Create);
                    bc.R1OutSW = new StreamWriter(bc.R1OutFS);
                    bc.R2OutSW = new StreamWriter(bc.R2OutFS);
                    bc.R1OutSW.NewLine = "\n";
                    bc.R2OutSW.NewLine = "\n";
                    lstBarcode.Add(bc);
                }
                string bcidata;
                string idxFile = paths.OutPath + "\\mothur\\IndexFiles\\oligos.oligos";
                // oligos.oligos is also created anew, so repeated runs leave no duplicate
                // BARCODE lines in it.
                FileStream fBC = File.Open(idxFile, FileMode.Create);
                StreamWriter swBCID = new StreamWriter(fBC);
                swBCID.NewLine = "\n";
                foreach (Barcode bc1 in lstBarcode)
                {
                    if (bc1.BarcodeSequence != "BarcodeSequence")
                    {
                        // Example: barcode ACGTACGT for sample S1 gives
                        // "BARCODE\tACGTACGT\tNONE\tS1".
                        bcidata = "BARCODE\t" + bc1.BarcodeSequence + "\tNONE\t" + bc1.SampleId;
                        swBCID.WriteLine(bcidata);
                    }
                }
                swBCID.Close();
                fBC.Close();
            }
            catch (Exception h)
            {
                MessageBox.Show("SetBCData\n" + h.Message, "Error");
            }
        }

        /// <summary>
        /// Start Threads
        /// </summary>
        private void SpawnThreads()
        {
            // Starts no threads of its own; it runs on the worker thread that called it. Paired
            // runs go to ReadDataFiles. Single end runs first write an oligos file from the
            // mapping, then call ReadSingleEndDataFiles, and always count as run. Elapsed time is
            // recorded only for a run that counts as done.
            try
            {
                bool hasRun = false;
                Stopwatch sw = new Stopwatch();
                strElTime = "";
                sw.Start();
                this.Invoke(new MethodInvoker(delegate {
                    UpdateStatus("Writing Files");
                }));
                Cursor.Current = Cursors.WaitCursor;
                if (pairedEnd)
                {
                    hasRun = ReadDataFiles();
                }
                else
                {
                    // Single end runs put oligos.oligos straight in the mothur folder; paired runs
                    // put it under IndexFiles.
                    Mothur.MakeOligosFile(paths.OutPath + "\\mothur\\oligos.oligos", dtMetadata);
                    ReadSingleEndDataFiles();
                    hasRun = true;
                }

                if (hasRun)
                {
                    Cursor.Current = Cursors.Arrow;
                    sw.Stop();
                    strElTime = sw.Elapsed.Hours.ToString() + ":" +
                        sw.Elapsed.Minutes.ToString().PadLeft(2, '0') + ":" +
                        sw.Elapsed.Seconds.ToString().PadLeft(2, '0');
                    this.Invoke(new MethodInvoker(delegate {
                    UpdateStatus("Writing Results");
                    }));
                }
            }
            catch (Exception h)
            {
                MessageBox.Show(debug.Method + "\n" + debug.Section + "\n" + debug.LinNo + "\n" + h.Message, "SpawnThreads Error");
            }
        }
       

        /// <summary>
        /// Write File
        /// </summary>
        private void WriteResults()
        {
            // Counts the reads in each sample's R1 and R2 output (lines divided by four) and
            // appends a table of barcode, R1 count and R2 count to mothur\Results.txt. It must run
            // after the per-sample writers are closed, or buffered records would be missing from
            // the counts. The file is opened for appending, so each run adds another header and
            // table.
            try
            {

                resultFiles = new List<Tuple<string, long, long>>();
                string bcR1file = "";
                string bcR2file = "";
                string outFile = "";
                // Called from RunWorkerCompleted on the UI thread, so controls are set directly.
                tsLbl.Text = "Writing Results";
                statusStrip1.Refresh();
                foreach (Barcode b in lstBarcode)
                {
                    if (b.BarcodeSequence != "BarcodeSequence")
                    {
                        bcR1file = paths.OutPath + "\\mothur\\" + b.SampleId + paths.OutR1File + paths.Ext;
                        bcR2file = paths.OutPath + "\\mothur\\" + b.SampleId + paths.OutR2File + paths.Ext;
                        // A file of 4,000 lines counts as 1,000 reads.
                        var tmpData = new Tuple<string, long, long>(b.BarcodeSequence,
                            File.ReadLines(bcR1file).Count() / 4, File.ReadLines(bcR2file).Count() / 4);
                        resultFiles.Add(tmpData);
                    }
                }

                outFile = paths.OutPath + "\\mothur\\Results.txt";
                using (FileStream fsResults = File.Open(outFile, FileMode.Append))
                {
                    using (StreamWriter swResults = new StreamWriter(fsResults))
                    {
                        swResults.NewLine = "\n";
                        swResults.WriteLine("Barcodes\tR1 Seqs\t\tR2 Seqs");
                        foreach (Tuple<string, long, long> f in resultFiles)
                        {
                            swResults.WriteLine(f.Item1 + "\t" + f.Item2 + "\t\t" + f.Item3);
                        }
                    }
                    tsLbl.Text = "";
                    statusStrip1.Refresh();
                }
            }
            catch (Exception h)
            {
                MessageBox.Show("Error writing the results.txt file.\n" + h.Message, "Error");
            }

        }

        private void txBCFile_TextChanged(object sender, EventArgs e)
        {
        }

        private void showProgressBarsToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// For each position that is not A, C, G or T, builds four copies of the whole primer with
        /// just that position replaced by each base; other ambiguous positions stay as they are.
        /// "ACNT" gives ACAT, ACCT, ACGT and ACTT. Two ambiguous letters give eight strings, each
        /// still holding one ambiguous letter. A primer with none gives an empty list, and
        /// lowercase letters count as ambiguous.
        /// </summary>
        public List<string> GetLinkerPrimers(string LinkerPrimer)
        {
            char[] bases = { 'A', 'C', 'G', 'T' };
            char[] newbases = LinkerPrimer.ToCharArray();
            List<string> ReturnSequences = new List<string>();
            List<Tuple<string, int>> BadBases = new List<Tuple<string, int>>();
            for (int i = 0; i < LinkerPrimer.Length; i++)
            {
                if (!bases.Contains(newbases[i]))
                {
                    var pos = new Tuple<string, int>(newbases[i].ToString(), i);
                    BadBases.Add(pos);
                }
            }
            string tmpstring;
            foreach (Tuple<string, int> badpos in BadBases)
            {
                tmpstring = LinkerPrimer.Substring(0, badpos.Item2) + "A" + LinkerPrimer.Substring(badpos.Item2 + 1);
                ReturnSequences.Add(tmpstring);
                tmpstring = LinkerPrimer.Substring(0, badpos.Item2) + "C" + LinkerPrimer.Substring(badpos.Item2 + 1);
                ReturnSequences.Add(tmpstring);
                tmpstring = LinkerPrimer.Substring(0, badpos.Item2) + "G" + LinkerPrimer.Substring(badpos.Item2 + 1);
                ReturnSequences.Add(tmpstring);
                tmpstring = LinkerPrimer.Substring(0, badpos.Item2) + "T" + LinkerPrimer.Substring(badpos.Item2 + 1);
                ReturnSequences.Add(tmpstring);
            }
            return ReturnSequences;
        }

        /// <summary>
        /// The same four-way substitution for one given position, badpos.Item2. badpos.Item1 is not
        /// read.
        /// </summary>
        public List<string> ReplaceBadNucleotide(string LinkerPrimer, Tuple<string, int> badpos)
        {
            string newstring = null;
            List<string> ReturnSequences = new List<string>();
            newstring = LinkerPrimer.Substring(0, badpos.Item2) + "A" + LinkerPrimer.Substring(badpos.Item2 + 1);
            ReturnSequences.Add(newstring);
            newstring = LinkerPrimer.Substring(0, badpos.Item2) + "C" + LinkerPrimer.Substring(badpos.Item2 + 1);
            ReturnSequences.Add(newstring);
            newstring = LinkerPrimer.Substring(0, badpos.Item2) + "G" + LinkerPrimer.Substring(badpos.Item2 + 1);
            ReturnSequences.Add(newstring);
            newstring = LinkerPrimer.Substring(0, badpos.Item2) + "T" + LinkerPrimer.Substring(badpos.Item2 + 1);
            ReturnSequences.Add(newstring);
            return ReturnSequences;
        }

        /// <summary>
        /// Returns the first .txt in srcPath whose name contains ".xlsx-1.txt" or "-mapping.txt".
        /// Failing that, it looks for fasta-qual-mapping-files folders directly below or one level
        /// further down and searches them the same way. For the deeper folders, a later one's
        /// result, even an empty one, replaces an earlier one. Nothing found gives an empty string,
        /// which also ends the while loop after one pass.
        /// </summary>
        private string GetMappingFile(string srcPath)
        {
            string mappingfile = null;
            DirectoryInfo root = new DirectoryInfo(srcPath);
            bool found = false;
            while (!found && mappingfile == null)
            {
                foreach (FileInfo fi in root.GetFiles("*.txt"))
                {
                    if (fi.Name.Contains(".xlsx-1.txt") || fi.Name.Contains("-mapping.txt"))
                    {
                        mappingfile = fi.FullName;
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    DirectoryInfo[] dirs = root.GetDirectories();
                    foreach (DirectoryInfo dir in dirs)
                    {
                        if (dir.Name == "fasta-qual-mapping-files")
                        {
                            mappingfile = GetMappingFile(dir.FullName);
                            break;
                        }
                        else if (CheckForSubfolder(dir, "fasta-qual-mapping-files"))
                        {
                            mappingfile = GetMappingFile(GetSpecificSubFolder(dir, "fasta-qual-mapping-files").FullName);
                        }
                    }
                    // Set to an empty string when the subfolder search found nothing, so the while
                    // loop ends.
                    mappingfile = mappingfile ?? "";
                }
            }
            return mappingfile;
        }

        /// <summary>
        /// Returns the immediate subfolder with exactly this name (case-sensitive comparison), or
        /// null.
        /// </summary>
        private DirectoryInfo GetSpecificSubFolder(DirectoryInfo dir, string desiredFolderName)
        {
            DirectoryInfo specificSubFolder = null;
            foreach (DirectoryInfo curSub in dir.GetDirectories())
            {
                if (curSub.Name == desiredFolderName)
                {
                    specificSubFolder = curSub;
                }
            }
            return specificSubFolder;
        }

        /// <summary>
        /// True when an immediate subfolder has exactly this name (case-sensitive comparison).
        /// </summary>
        private bool CheckForSubfolder(DirectoryInfo dir, string subfolderName)
        {
            bool subfolderFound = false;
            foreach (DirectoryInfo curSub in dir.GetDirectories())
            {
                if (curSub.Name == subfolderName)
                {
                    subfolderFound = true;
                }
            }
            return subfolderFound;
        }

        /// <summary>
        /// Checks whether a sequence is within one edit of a linker primer
        /// </summary>
        private bool CheckLinker(string seq)
        {
            // Takes the smallest Levenshtein distance to any linker variant, starting from 5. A
            // distance of 1 passes, 2 fails, and an empty LinkerPrimers list gives false.
            bool found = false;
            int ld = 0;
            int smallestld = 5;
            foreach (string s in LinkerPrimers)
            {
                ld = LevenshteinDistance.Compute(seq, s);
                smallestld = (ld < smallestld ? ld : smallestld);
            }
            if (smallestld < 2)
            {
                found = true;
            }
            return found;
        }

        /// <summary>
        /// Processes raw fastq data for Qiime2
        /// </summary>
        public void ProcessData(Paths q2paths)
        {
            // Counts the R1 records, opens the forward writer (and the reverse writer for paired
            // data) plus barcodes.fastq in diOutput, then hands off to the paired or single
            // processor, which closes and gzips them. CreateOuputFolders must already have set
            // diOutput and the paths.
            this.Invoke(new MethodInvoker(delegate
            {
                UpdateStatus("Getting Sequences");
            }));
            // Reads the whole file once just to count it. For a .gz path this counts compressed
            // lines; the paired processor counts again after unzipping.
            long SeqCount = File.ReadLines(txtR1Path.Text).Count() / 4;
            Nucleic nuc = new Nucleic();
            this.Invoke(new MethodInvoker(delegate {
                UpdateStatus("Writing Files");
            }));
            if (pairedEnd)
            {
                // The writers are stored on qiime2 so its WriteSequences can use them.
                qiime2.swForeward = new StreamWriter(q2paths.OutR1File);
                qiime2.swForeward.NewLine = "\n";
                qiime2.swReverse = new StreamWriter(q2paths.OutR2File);
                qiime2.swReverse.NewLine = "\n";
                qiime2.swBarcode = new StreamWriter(diOutput.FullName + "\\barcodes.fastq");
                qiime2.swBarcode.NewLine = "\n";
                ProcessQiime2PairedEnd(q2paths, nuc, LinkerPrimers, ReversePrimers , SeqCount);
            }
            else
            {
                qiime2.swForeward = new StreamWriter(q2paths.OutR1File);
                qiime2.swForeward.NewLine = "\n";
                qiime2.swBarcode = new StreamWriter(diOutput.FullName + "\\barcodes.fastq");
                qiime2.swBarcode.NewLine = "\n";
                ProcessQiime2SingleEnd(q2paths, nuc, LinkerPrimers, ReversePrimers, SeqCount);
            }

            this.Invoke(new MethodInvoker(delegate {
                UpdateStatus("Complete");
            }));
        }

        /// <summary>
        /// ProcessQiime2PairedEnd
        /// Handles either forward or reverse linker primer on forward and reverse reads
        /// </summary>
        /// <param name="q2paths"></param>
        /// <param name="nuc"></param>
        /// <param name="lpList"></param>
        /// <param name="rpList"></param>
        /// <param name="SeqCount"></param>
        public void ProcessQiime2PairedEnd(Paths q2paths, Nucleic nuc, List<string> lpList, List<string> rpList, long SeqCount)
        {
            // Unzips inputs when needed, then reads R1 and R2 in step. For each pair with matching
            // headers, the barcode is looked for in R1 first and then in R2, and the read carrying
            // it becomes the forward read. The forward read loses barcode and linker as the check
            // boxes say, and the mate loses the reverse primer. A barcode read goes to
            // barcodes.fastq, and pairs without a barcode are dropped. Finally all three outputs
            // are gzipped.
            int iR1 = 0;
            int lpLength = lpList[0].Length;
            int pcent;
            int pcLast = 0;
            if (txtR1Path.Text.EndsWith(".gz"))
            {
                this.Invoke(new MethodInvoker(delegate
                {
                    tsLbl.Text = "Unzipping R1 file";
                    this.Refresh();
                }));
                GZip gz = new GZip();
                gz.strGzFile = txtR1Path.Text;
                string newfile = gz.ReadCompressedFile();
                this.Invoke(new MethodInvoker(delegate
                {
                    txtR1Path.Text = newfile;
                }));
                // Counts again after unzipping, because the count passed in came from the
                // compressed file.
                SeqCount = File.ReadLines(txtR1Path.Text).Count() / 4;
            }
            if (txtR2Path.Text.EndsWith(".gz"))
            {
                this.Invoke(new MethodInvoker(delegate
                {
                    tsLbl.Text = "Unzipping R2 file";
                    this.Refresh();
                }));
                GZip gz = new GZip();
                gz.strGzFile = txtR2Path.Text;
                string newfile = gz.ReadCompressedFile();
                this.Invoke(new MethodInvoker(delegate
                {
                    txtR2Path.Text = newfile;
                }));
            }
            this.Invoke(new MethodInvoker(delegate {
                tsLbl.Text = "Writing data...";
            }));
            FileStream fsR1 = new FileStream(txtR1Path.Text, FileMode.Open);
            FileStream fsR2 = new FileStream(txtR2Path.Text, FileMode.Open);

            BufferedStream bsR1 = new BufferedStream(fsR1);
            BufferedStream bsR2 = new BufferedStream(fsR2);

            StreamReader srR1 = new StreamReader(bsR1);
            StreamReader srR2 = new StreamReader(bsR2);

            Sequence seqR1 = new Sequence();
            Sequence seqR2 = new Sequence();
            Sequence seqBC = new Sequence();

            string seqR1data = null;
            string seqR2data = null;
            string qualR1data = null;
            string qualR2data = null;
            Sample samR1 = new Sample();
            Sample samR2 = new Sample();

            // Stops at the end of R1. Both files must hold the same records in the same order.
            while (!srR1.EndOfStream)
            {
                samR1.seqID =  srR1.ReadLine();
                samR2.seqID = srR2.ReadLine();
                string r1SeqDef = samR1.seqID.Split(' ')[0];
                samR1.rawSeq = srR1.ReadLine();
                samR2.rawSeq = srR2.ReadLine();
                seqR1data = samR1.rawSeq;
                seqR2data = samR2.rawSeq;
                samR1.line3 = srR1.ReadLine();
                samR2.line3 = srR2.ReadLine();
                samR1.qualVals = srR1.ReadLine();
                samR2.qualVals = srR2.ReadLine();
                qualR1data = samR1.qualVals;
                qualR2data = samR2.qualVals;
                // Mates are matched by the header text before the first space. Any pair that
                // differs is skipped; its four lines are read above, so later records stay in step.
                if (r1SeqDef == samR2.seqID.Split(' ')[0])
                {
                    // The result is kept on barcodeID.returnData and read by the code below.
                    barcodeID.returnData = barcodeID.TestSequenceForBarcode(seqR1data);
                    if (barcodeID.returnData.hasBarcode)
                    {
                        seqR1.SeqHeader = samR1.seqID;
                        seqR1.SeqData = seqR1data;
                        seqR1.SeqComment = samR1.line3;
                        seqR1.SeqQuality = qualR1data;
                        seqR1.Barcode = barcodeID.returnData.fwdBarcode;
                        // The first linker variant is recorded as the read's primer.
                        seqR1.LinkerPrimer = barcodeID.linkerPrimerList[0];
                        seqR2.SeqHeader = samR2.seqID;
                        seqR2.SeqData = samR2.rawSeq;
                        seqR2.SeqComment = samR2.line3;
                        seqR2.SeqQuality = samR2.qualVals;
                        //Remove barcode and linker primer from forward read
                        var cleaned = Removal.RemoveBCLinkerPrimer(seqR1, chkMothurBarcode.Checked, chkMothurLinkerPrimer.Checked);
                        seqR1.SeqData = cleaned.Item1;
                        seqR1.SeqQuality = cleaned.Item2;
                        //Remove reverse linker primer from reverse read
                        if (chkMothurRevPrimer.Checked)
                        {
                            seqR2 = Removal.RemoveReversePrimer(seqR2, rpList, false);
                            // When RemoveReversePrimer leaves SeqData null, the untrimmed read and
                            // quality are written instead.
                            if (seqR2.SeqData == null)
                            {
                                seqR2.SeqData = samR2.rawSeq;
                                seqR2.SeqQuality = samR2.qualVals;
                            }
                        }
                        else
                        {
                            seqR2.SeqData = samR2.rawSeq;
                            seqR2.SeqQuality = samR2.qualVals;
                        }
                        seqR2.SeqComment = samR2.line3;
                        //Set up barcode sequence
                        seqBC.SeqHeader = samR1.seqID;
                        seqBC.SeqData = barcodeID.returnData.fwdBarcode;
                        seqBC.SeqComment = samR1.line3;
                        // The barcode's quality is the first barcode-length characters of that
                        // read's quality: 8 characters for an 8-base barcode.
                        seqBC.SeqQuality = samR1.qualVals.Substring(0, seqBC.SeqData.Length);
                        qiime2.WriteSequences(seqR1, seqR2, seqBC);
                    }
                    else
                    {
                        //Barcode is in reverse seq file
                        barcodeID.returnData = barcodeID.TestSequenceForBarcode(seqR2data);
                        int bcLength = barcodeID.returnData.fwdBarcode.Length;
                        if (barcodeID.returnData.hasBarcode)
                        {
                            //forward seq is now reverse
                            seqR1.SeqHeader = samR2.seqID;
                            seqR1.SeqData = seqR2data;
                            seqR1.SeqComment = samR2.line3;
                            seqR1.SeqQuality = qualR2data;
                            seqR1.Barcode = barcodeID.returnData.fwdBarcode;
                            seqR1.LinkerPrimer = barcodeID.linkerPrimerList[0];
                            seqR2.SeqHeader = samR1.seqID;
                            seqR2.SeqData = samR1.rawSeq;
                            seqR2.SeqComment = samR1.line3;
                            seqR2.SeqQuality = samR1.qualVals;
                            //Remove barcode and linker primer from forward read
                            //The first paramenter is the data to clean
                            //The second determines if the barcode should be removed
                            //The last determinesif the linker primer should be removed
                            var cleaned = Removal.RemoveBCLinkerPrimer(seqR1, chkMothurBarcode.Checked, chkMothurLinkerPrimer.Checked);
                            seqR1.SeqData = cleaned.Item1;
                            seqR1.SeqQuality = cleaned.Item2;
                            //Remove reverse linker primer from reverse read
                            if (chkMothurRevPrimer.Checked)
                            {
                                seqR2 = Removal.RemoveReversePrimer(seqR2, rpList, false);
                                if (seqR2.SeqData == null)
                                {
                                    seqR2.SeqData = samR1.rawSeq;
                                    seqR2.SeqQuality = samR1.qualVals;
                                }
                            }
                            else
                            {
                                seqR2.SeqData = samR1.rawSeq;
                                seqR2.SeqQuality = samR1.qualVals;
                            }
                            seqR2.SeqComment = samR1.line3;
                            seqBC.SeqHeader = samR2.seqID;
                            seqBC.SeqData = barcodeID.returnData.fwdBarcode;
                            seqBC.SeqComment = samR2.line3;
                            seqBC.SeqQuality = samR2.qualVals.Substring(0, seqBC.SeqData.Length);
                            qiime2.WriteSequences(seqR1, seqR2, seqBC);
                        }
                    }
                }
                iR1++;
                // For example, 500 of 2,000 records gives 25. The bar moves only when the whole
                // percent rises.
                pcent = (int)(((float)iR1 / SeqCount) * 100);
                if (pcent > pcLast)
                {
                    this.Invoke(new MethodInvoker(delegate {
                        // Passes the raw counts; SetPB1 works out the percent itself.
                        SetPB1(iR1,SeqCount);
                    }));
                    debug.LinNo = "46";
                    pcLast = pcent;
                }
            }
            // Closed before zipping so all buffered text is in the files.
            qiime2.swForeward.Close();
            qiime2.swReverse.Close();
            qiime2.swBarcode.Close();
            srR1.Close();
            srR2.Close();
            bsR1.Close();
            bsR2.Close();
            fsR1.Close();
            fsR2.Close();
            this.Invoke(new MethodInvoker(delegate
            {
                UpdateStatus("Zipping Files");
                // Zipping progress moves in thirds: 0, 33, 67 and 100.
                SetPB1(0);
            }));
            ZipQiime2(q2paths.OutR1File);
            this.Invoke(new MethodInvoker(delegate
            {
                SetPB1(33);
            }));
            ZipQiime2(q2paths.OutR2File);
            this.Invoke(new MethodInvoker(delegate
            {
                SetPB1(67);
            }));
            ZipQiime2(diOutput.FullName + "\\barcodes.fastq");
            this.Invoke(new MethodInvoker(delegate
            {
                SetPB1(100);
            }));
        }

        /// <summary>
        /// Tries the mapping rows in order for each record. If the read starts with the row's
        /// barcode followed by a linker variant, it is used as it stands and the header gets _fwd.
        /// Otherwise its reverse complement is tested the same way, with the quality reversed, and
        /// the header gets _rev. A match is cleaned, trimmed of the reverse primer and written with
        /// its barcode read. Input is not unzipped here.
        /// </summary>
        public void ProcessQiime2SingleEnd(Paths q2paths, Nucleic nuc, List<string> lpList, List<string> rpList, long SeqCount)
        {
            string bcSeq = null;
            int iR1 = 0;
            int pcent;
            int pcLast = 0;

            FileStream fsR1 = new FileStream(txtR1Path.Text, FileMode.Open);
            BufferedStream bsR1 = new BufferedStream(fsR1);
            StreamReader srR1 = new StreamReader(bsR1);

            Sequence seqR1 = new Sequence();
            Sequence seqBC = new Sequence();
            Sample samR1 = new Sample();
            while (!srR1.EndOfStream)
            {
                bool foundit = false;
                samR1.seqID = srR1.ReadLine();
                samR1.rawSeq = srR1.ReadLine();
                samR1.line3 = srR1.ReadLine();
                samR1.qualVals = srR1.ReadLine();
                foreach (DataRow r in qiime2.dtMetaData.Rows)
                {
                    bcSeq = r.Field<string>("BarcodeSequence");
                    // A forward barcode match skips the reverse complement test for this row, even
                    // when no linker follows the barcode.
                    if (samR1.rawSeq.StartsWith(bcSeq))
                    {
                        foreach (string lps in lpList)
                        {
                            // The linker must start right after the barcode: with an 8-base
                            // barcode, it is tested from index 8.
                            if (samR1.rawSeq.Substring(bcSeq.Length).StartsWith(lps))
                            {
                                seqR1.SeqHeader = samR1.seqID + "_fwd"; 
                                seqR1.SeqData = samR1.rawSeq;
                                seqR1.SeqComment = samR1.line3;
                                seqR1.SeqQuality = samR1.qualVals;
                                seqR1.Barcode = bcSeq;
                                seqR1.LinkerPrimer = lps;

                                seqBC.SeqHeader = samR1.seqID + "_fwd";
                                seqBC.SeqData = r.Field<string>("BarcodeSequence");
                                seqBC.SeqComment = samR1.line3;
                                seqBC.SeqQuality = samR1.qualVals.Substring(0, seqBC.SeqData.Length);

                                var cleaned =
                                    Removal.RemoveBCLinkerPrimer(seqR1, chkMothurBarcode.Checked, chkMothurLinkerPrimer.Checked);
                                seqR1.SeqData = cleaned.Item1;
                                seqR1.SeqQuality = cleaned.Item2;

                                // Reverse primer trimming runs on the already cleaned read. The
                                // check box is passed in as a flag instead of skipping the call.
                                var trimmed =
                                    Removal.RemoveReversePrimer(seqR1.SeqData, seqR1.SeqQuality, ReversePrimers, true, chkMothurRevPrimer.Checked);
                                seqR1.SeqData = trimmed.Item1;
                                seqR1.SeqQuality = trimmed.Item2;

                                // WriteSequences returns a flag, and only true ends the search for
                                // this read.
                                foundit = qiime2.WriteSequences(seqR1, seqBC);
                                if (foundit)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        string revseq = RevAndComp.ReverseAndComplement(samR1.rawSeq);
                        // Only reversed, since quality characters have no complement.
                        string revqual = RevAndComp.ReverseString(samR1.qualVals);
                        if (revseq.StartsWith(bcSeq))
                        {
                            foreach (string lps in lpList)
                            {
                                if (revseq.Substring(bcSeq.Length).StartsWith(lps))
                                {
                                    seqR1.SeqHeader = samR1.seqID + "_rev";
                                    seqR1.SeqData = revseq;
                                    seqR1.SeqComment = samR1.line3;
                                    seqR1.SeqQuality = revqual;
                                    seqR1.Barcode = bcSeq;
                                    seqR1.LinkerPrimer = lps;

                                    seqBC.SeqHeader = samR1.seqID + "_rev";
                                    seqBC.SeqData = r.Field<string>("BarcodeSequence");
                                    seqBC.SeqComment = samR1.line3;
                                    seqBC.SeqQuality = revqual.Substring(0, seqBC.SeqData.Length);

                                    var cleaned =
                                        Removal.RemoveBCLinkerPrimer(seqR1, chkMothurBarcode.Checked, chkMothurLinkerPrimer.Checked);
                                    seqR1.SeqData = cleaned.Item1;
                                    seqR1.SeqQuality = cleaned.Item2;

                                    var trimmed =
                                        Removal.RemoveReversePrimer(seqR1.SeqData, seqR1.SeqQuality, ReversePrimers, true, chkMothurRevPrimer.Checked);
                                    seqR1.SeqData = trimmed.Item1;
                                    seqR1.SeqQuality = trimmed.Item2;

                                    foundit = qiime2.WriteSequences(seqR1, seqBC);
                                    if (foundit)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Reaching the last row ends the row loop just as a written match does.
                    if (foundit || (r == qiime2.dtMetaData.Rows[qiime2.dtMetaData.Rows.Count - 1]))
                    {
                        break;
                    }
                }
                iR1++;
                pcent = (int)(((float)iR1 / SeqCount) * 100);
                if (pcent > pcLast)
                {
                    this.Invoke(new MethodInvoker(delegate {
                        SetPB1(pcent);
                    }));
                    debug.LinNo = "46";
                    pcLast = pcent;
                }
            }
            srR1.Close();
            bsR1.Close();
            fsR1.Close();
            qiime2.swForeward.Close();
            // The reverse writer is opened only for paired data.
            if (pairedEnd)
            {
                qiime2.swReverse.Close();
            }
            qiime2.swBarcode.Close();
            this.Invoke(new MethodInvoker(delegate {
                UpdateStatus("Zipping Files");
            }));
            ZipQiime2(q2paths.OutR1File);
            if (pairedEnd)
            {
                ZipQiime2(q2paths.OutR2File);
            }
            ZipQiime2(diOutput.FullName + "\\barcodes.fastq");
        }

        /// <summary>
        /// Writes fileIn.gz, replacing any existing archive, then deletes the uncompressed file.
        /// The gzip stream is closed before the file streams, so its last block and trailer reach
        /// the archive first.
        /// </summary>
        public void ZipQiime2(string fileIn)
        {
            FileStream fsZipFile = new FileStream(fileIn + ".gz", FileMode.Create);
            FileStream fsInFile = new FileStream(fileIn, FileMode.Open);
            GZipStream zwFile = new GZipStream(fsZipFile, CompressionMode.Compress);
            fsInFile.CopyTo(zwFile);
            zwFile.Close();
            fsInFile.Close();
            fsZipFile.Close();
            File.Delete(fileIn);
        }
    }
}
