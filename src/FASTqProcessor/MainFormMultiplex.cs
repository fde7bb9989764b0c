/*
 * Processes FASTQ files that are already split per sample under a project folder. Choosing a
 * mapping file scans the FASTQ* folders for sample subfolders and their .gz files. Execute runs
 * Multiplex_Run on a background worker: it prepares the output folder, unzips missing .fastq files
 * in parallel, and rewrites every R1/R2 file with primers trimmed into the mothur or qiime2\demux
 * folder. Qiime2 output also gets sample-metadata.tsv and gzipped FASTQ files. Progress goes to
 * the shared status strip through Invoke.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace FASTqProcessor
{
    public partial class MainForm
    {
        public enum OutputType
        {
            Mothur,
            Qiime,
        }

        public enum InputType
        {
            paired_end,
            single_end
        }

        /// <summary>
        /// Set from the radio buttons at the start of each run. It decides which folders and
        /// writers are used.
        /// </summary>
        public OutputType outType;
        public InputType inType;
        /// <summary>
        /// One sample subfolder with the full paths of its .gz files.
        /// </summary>
        public struct GZFiles
        {
            public string projectName;
            public string samFolder;
            public List<string> gzFiles;
        };

        /// <summary>
        /// GetSamFolders fills it and UnzipGzFiles reads it.
        /// </summary>
        public List<GZFiles> lstGZFiles;

        #region Folder Variables
        /// <summary>
        /// Project root chosen on the multiplex tab. Input scanning and every output folder hang
        /// from it.
        /// </summary>
        public DirectoryInfo diProject;
        public DirectoryInfo diFastqGen;
        public List<DirectoryInfo> lstFastqDirs;

        /// <summary>
        /// Output folder for the current run. The single-library Qiime2 code uses the same field.
        /// </summary>
        public DirectoryInfo diOutput;
        public DirectoryInfo diOutType;
        public DirectoryInfo diIndex;
        public DirectoryInfo diQiime2;
        #endregion

        public BackgroundWorker bgwMulti;
        /// <summary>
        /// Mothur output files already started in this run. Later writes to the same name append to
        /// them.
        /// </summary>
        public HashSet<string> mothurFiles;

        public StreamWriter swMultiQiimeFwd;
        public StreamWriter swMultiQiimeRev;
        public StreamWriter swMultiQiimeBC;
        public StreamWriter swMultiQiimeTSV;

        //This event cleans the data.
        private void Multiplex_Run(object sender, EventArgs e)
        {
            // Runs on bgwMulti's thread. The order matters: output folders must exist before files
            // are written, and unzipping must finish before GetFileData lists the .fastq files.
            if (radMulti_Output_Mothur.Checked)
            {
                outType = OutputType.Mothur;
            }
            else
            {
                outType = OutputType.Qiime;
            }
            InitializeWriters();
            this.Invoke((MethodInvoker)delegate {
                tsLbl.Text = "Unzipping gz files";
                ts1PB.Value = 0;
                this.Refresh();
            });
            UnzipGzFiles();
            this.Invoke((MethodInvoker)delegate {
                tsLbl.Text = "Processing Fastq Data";
                ts1PB.Value = 0;
                this.Refresh();
            });
            GetFileData();
            if (outType == OutputType.Qiime)
            {
                WriteTSVFile();
                this.Invoke((MethodInvoker)delegate {
                    tsLbl.Text = "Zipping Qiime2 Files";
                    ts1PB.Value = 0;
                    this.Refresh();
                });
                ZipQiime2Files();
            }
        }

        /// <summary>
        /// Runs on the UI thread, so it sets the status directly.
        /// </summary>
        private void Multiplex_Complete(object sender, EventArgs e)
        {
            tsLbl.Text = "Complete";
            ts1PB.Value = 100;
        }

        #region Methods

        public int folderCount;

        private void CheckForReruns()
        {
        }

        /// <summary>
        /// CreateSubdirectory returns the folder whether or not it exists, so a rerun reuses it.
        /// Mothur runs also start a fresh set of file names.
        /// </summary>
        private void InitializeWriters()
        {
            if (outType == OutputType.Mothur)
            {
                diOutput = diProject.CreateSubdirectory("mothur");
                mothurFiles = new HashSet<string>();
            }
            else
            {
                diQiime2 = diProject.CreateSubdirectory("qiime2");
                diOutput = diQiime2.CreateSubdirectory("demux");
            }
        }

        private void CloseWriters() {
            if (outType == OutputType.Mothur)
            {
                return;
            }
            else
            {
                swMultiQiimeFwd.Close();
                swMultiQiimeRev.Close();
                swMultiQiimeBC.Close();
                swMultiQiimeTSV.Close();
            }

        }

        /// <summary>
        /// Every immediate subfolder of every FASTQ* folder becomes one GZFiles entry and one list
        /// box item, and the number of subfolders is returned. Example: a FASTQ folder with
        /// subfolders S1 and S2, each holding two .gz files, gives 2 entries of 2 files each.
        /// </summary>
        private int GetSamFolders()
        {
            GZFiles samGZFiles;
            samGZFiles = new GZFiles();
            int ctr = 0;
            List<MyListBoxItem> lstLBItems = new List<MyListBoxItem>();
            lstMulti_Input_SamFolders.DisplayMember = "Text";
            lstMulti_Input_SamFolders.ValueMember = "Value";
            samGZFiles.projectName = diProject.FullName;
            lstFastqDirs = diProject.GetDirectories("FASTQ*").ToList();

            foreach (DirectoryInfo di in lstFastqDirs)
            {
                DirectoryInfo[] diSubs = di.GetDirectories();
                foreach (DirectoryInfo sd in diSubs)
                {
                    ctr++;
                    // GZFiles is a struct, so each Add stores a copy. A new file list per folder
                    // keeps entries from sharing one list.
                    samGZFiles.samFolder = sd.FullName;
                    samGZFiles.gzFiles = new List<string>();
                    foreach (FileInfo fi in sd.GetFiles("*.gz"))
                    {
                        samGZFiles.gzFiles.Add(fi.FullName);
                    }
                    lstGZFiles.Add(samGZFiles);
                    lstLBItems.Add(new MyListBoxItem { Text = sd.Name, Value = sd.FullName });
                }
            }

            //supposed to sort list box in ascending order
            lstLBItems.Sort(delegate (MyListBoxItem x, MyListBoxItem y)
            {
                // Culture-aware comparison of the folder names.
                return (x.Text.CompareTo(y.Text));
            });

            // add the inserted items to the ListBox control
            foreach (MyListBoxItem mlbi in lstLBItems)
            {
                lstMulti_Input_SamFolders.Items.Add(mlbi);
            }

            return ctr;
        }

        public int totalZipFiles;
        public int zipCounter;
        public int maxParallel;

        /// <summary>
        /// Keeps two cores free: 8 cores give 6 workers, and 2 or fewer give 1.
        /// </summary>
        private void SetMaxParallel()
        {
            int cores = Environment.ProcessorCount;
            if (cores <= 2)
            {
                maxParallel = 1;
            }
            else
            {
                maxParallel = cores - 2;

            }
        }

        /// <summary>
        /// Queues only archives whose unzipped name (.gz removed) does not exist yet, so a rerun
        /// skips work already done. The two counters drive the progress bar.
        /// </summary>
        private void UnzipGzFiles()
        {
            List<string> finalZipFiles = new List<string>();
            foreach (GZFiles gz in lstGZFiles)
            {
                foreach (string fileName in gz.gzFiles)
                {
                    if (!File.Exists(fileName.Replace(".gz", "")))
                    {
                        finalZipFiles.Add(fileName);
                    }
                }
            }
            totalZipFiles = finalZipFiles.Count;
            zipCounter = 0;
            UnzipFastqFiles(finalZipFiles);
        }

        /// <summary>
        /// Unzips up to maxParallel files at once. Parallel.ForEach returns only after every file
        /// is done.
        /// </summary>
        private void UnzipFastqFiles(List<string> lstScripts)
        {
            var parRunOptions = new ParallelOptions()
            {
                MaxDegreeOfParallelism = maxParallel
            };
            var rangePartitioner = Partitioner.Create(lstScripts, EnumerablePartitionerOptions.None);

            Parallel.ForEach(rangePartitioner, parRunOptions, RunUnzip);

        }

        /// <summary>
        /// Progress is the share of queued files done: 3 of 12 gives 25. Invoke waits for the UI
        /// thread, so each worker blocks until the bar is updated.
        /// </summary>
        private void RunUnzip(string file)
        {
            GZip gz = new GZip();
            gz.strGzFile = file;
            gz.ReadCompressedFile();
            // Incremented from parallel threads, hence Interlocked.
            System.Threading.Interlocked.Increment(ref zipCounter);
            int pcent = (int)(((float)zipCounter / totalZipFiles) * 100);
            this.Invoke((MethodInvoker)delegate {
                ts1PB.Value = pcent;
                this.Refresh();
            });
        }

        public DataTable dtMapping;

        /// <summary>
        /// Reads each *_R?_*.fastq file in every sample subfolder into a table, except names
        /// starting with "merge". Each is written out under a name built from the first name part,
        /// "_S1_" and everything after the second part. Example: "Abc-1_S7_L001_R1_001.fastq"
        /// becomes "Abc-1_S1_L001_R1_001.fastq", then "Abc.1_S1_L001_R1_001.fastq" once dashes
        /// become dots. The bar restarts for each FASTQ* folder.
        /// </summary>
        private void GetFileData()
        {
            string mhrfilename;
            string[] fileParts;
            foreach (DirectoryInfo di in lstFastqDirs)
            {
                DirectoryInfo[] diSubs = di.GetDirectories();
                int total = diSubs.Length;
                int count = 0;
                int pcent = 0;
                foreach (DirectoryInfo d in diSubs)
                {
                    foreach (FileInfo fi in d.GetFiles("*_R?_*.fastq"))
                    {
                        if (!fi.Name.StartsWith("merge"))
                        {
                            var dtTemp = DataUtility.ParseFastQToDataTable(fi.FullName);
                            fileParts = fi.Name.Split('_');
                            mhrfilename = string.Format("{0}_S1_{1}", fileParts[0],
                                string.Join("_", fileParts, 2, fileParts.Length - 2));
                            if (outType == OutputType.Mothur)
                            {
                                WriteMothurData(dtTemp, mhrfilename);
                            }
                            else
                            {
                                WriteQiimeData(dtTemp, mhrfilename);
                            }
                            dtTemp.Dispose();
                        }
                    }
                    pcent = (int)(((float)++count/total) * 100);
                    this.Invoke((MethodInvoker)delegate {
                        ts1PB.Value = pcent;
                        this.Refresh();
                    });
                }
            }
        }

        /// <summary>
        /// Sorts by sampleid and then header, and keeps only distinct rows of the five columns, so
        /// exact duplicate records are dropped.
        /// </summary>
        private DataTable SortMultiplexData(DataTable dt)
        {
            DataView dv = new DataView(dt);
            dv.Sort = "sampleid, header";
            return dv.ToTable(true, "header", "seq", "comment", "qual", "sampleid");
        }

        /// <summary>
        /// Writes each record, cutting up to and including the matched primer when that direction's
        /// box is checked. Example: a forward match at offset 3 with a 19-base linker drops the
        /// first 22 bases and 22 quality characters. Reads with no primer match are written
        /// unchanged.
        /// </summary>
        private void WriteMothurData(DataTable dt, string fileName)
        {
            string line1;
            string line2;
            string line3;
            string line4;
            int lp_length = LinkerPrimers[0].Length;
            int rp_length = ReversePrimers[0].Length;
            Tuple<string, int> direction;
            // Created anew by the first file of this run that goes to it and appended to by the
            // rest, so running again into the same folder does not duplicate reads.
            string outSeqFileName = Path.Combine(diOutput.FullName, fileName.Replace("-", "."));
            StreamWriter swOut = new StreamWriter(outSeqFileName, !mothurFiles.Add(outSeqFileName));
            swOut.NewLine = "\n";
            foreach (DataRow r in dt.Rows)
            {
                line1 = "@" + r.Field<string>("header");
                line2 = r.Field<string>("seq");
                line3 = r.Field<string>("comment");
                line4 = r.Field<string>("qual");
                direction = GetReadDirection(line2);
                //direction.Item1 is the direction
                //direction.Item2 is the start position of the linker or primer (when bases were removed)
                if (direction.Item1 == "fwd")
                {
                    if (chkMulti_Output_Fwd.Checked)
                    {
                        // Sequence and quality are cut by the same amount, so they stay the same
                        // length.
                        line2 = line2.Substring(direction.Item2 + lp_length);
                        line4 = line4.Substring(direction.Item2 + lp_length);
                    }
                }
                else if (direction.Item1 == "rev")
                {
                    if (chkMulti_Output_Rev.Checked)
                    {
                        line2 = line2.Substring(direction.Item2 + rp_length);
                        line4 = line4.Substring(direction.Item2 + rp_length);
                    }
                }
                swOut.WriteLine(line1);
                swOut.WriteLine(line2);
                swOut.WriteLine(line3);
                swOut.WriteLine(line4);
            }
            swOut.Close();
        }

        /// <summary>
        /// Same trimming as WriteMothurData, but it always appends, so a file left in demux by an
        /// earlier run gets the records added again. Returns the path of the file written.
        /// </summary>
        private string WriteQiimeData(DataTable dt, string fileName)
        {
            string line1;
            string line2;
            string line3;
            string line4;
            int lp_length = LinkerPrimers[0].Length;
            int rp_length = ReversePrimers[0].Length;
            string samFolder = diOutput.FullName;
            string outSeqFileName = Path.Combine(samFolder, fileName.Replace("-", "."));
            Tuple<string, int> direction;
            StreamWriter swOut = new StreamWriter(outSeqFileName, true);
            swOut.NewLine = "\n";
            foreach (DataRow r in dt.Rows)
            {
                line1 = "@" + r.Field<string>("header");
                line2 = r.Field<string>("seq");
                line3 = r.Field<string>("comment");
                line4 = r.Field<string>("qual");
                direction = GetReadDirection(line2);
                //direction.Item1 is the direction
                //direction.Item2 is the start position of the linker or primer (when bases were removed)
                if (direction.Item1 == "fwd")
                {
                    if (chkMulti_Output_Fwd.Checked)
                    {
                        line2 = line2.Substring(direction.Item2 + lp_length);
                        line4 = line4.Substring(direction.Item2 + lp_length);
                    }
                }
                else if (direction.Item1 == "rev")
                {
                    if (chkMulti_Output_Rev.Checked)
                    {
                        line2 = line2.Substring(direction.Item2 + rp_length);
                        line4 = line4.Substring(direction.Item2 + rp_length);
                    }
                }
                swOut.WriteLine(line1);
                swOut.WriteLine(line2);
                swOut.WriteLine(line3);
                swOut.WriteLine(line4);
            }
            swOut.Close();
            return outSeqFileName;
        }

        /// <summary>
        /// Tries offsets 0 to 9 in turn. At each offset it tests every linker variant: a window
        /// with at most two differences means forward. After a variant fails, every reverse primer
        /// is tested at that offset, and a later variant matching there turns a reverse hit into
        /// forward. The first offset with any hit wins. With no hit, the result is (null, 0) and
        /// callers leave the read untrimmed. A linker at base 2 gives ("fwd", 2).
        /// </summary>
        private Tuple<string, int> GetReadDirection(string seq)
        {
            string direction = null;
            int found = 0;
            string revSeq;
            for (int i = 0; i < 10; i++)
            {
                foreach (string lp in LinkerPrimers)
                {
                    // A read shorter than offset plus linker length is not tested, as for the
                    // reverse primers below.
                    if (seq.Length - i >= lp.Length && ArrayDifference.ArrayDiffCount(lp, seq.Substring(i, lp.Length)) <= 2)
                    {
                        direction = "fwd";
                        found = i;
                        break;
                    }
                    foreach (string rp in ReversePrimers)
                    {
                        if (seq.Length - i >= rp.Length)
                        {
                            revSeq = seq.Substring(i, rp.Length);
                            if (ArrayDifference.ArrayDiffCount(rp, revSeq) <= 2)
                            {
                                direction = "rev";
                                found = i;
                                break;
                            }
                        }
                    }
                }
                if (!String.IsNullOrEmpty(direction))
                {
                    break;
                }
            }
            return Tuple.Create(direction, found);
        }

        /// <summary>
        /// Writes one line per mapping row, for example "BARCODE\tNONE\tS1", to
        /// IndexFiles\oligos.oligos under diOutput, replacing any existing file.
        /// </summary>
        private void WriteOligosFile()
        {
            var diIndex = diOutput.CreateSubdirectory("IndexFiles");
            StreamWriter oligoSW = new StreamWriter(Path.Combine(diIndex.FullName, "oligos.oligos"));
            oligoSW.NewLine = "\n";
            string dataLine;
            foreach (DataRow r in dtMapping.Rows)
            {
                dataLine = "BARCODE\tNONE\t" + r.Field<string>("#SampleID");
                oligoSW.WriteLine(dataLine);
            }
            oligoSW.Close();
        }

        /// <summary>
        /// The header line is the column names joined by tabs, and each row's values follow in
        /// column order. It replaces any earlier sample-metadata.tsv in the qiime2 folder.
        /// </summary>
        private void WriteTSVFile() //For Qiime2
        {
            var swOut = new StreamWriter(Path.Combine(diQiime2.FullName, "sample-metadata.tsv"));
            swOut.NewLine = "\n";
            string tmpHeader = null;
            foreach (DataColumn dc in dtMapping.Columns)
            {
                tmpHeader = tmpHeader + dc.ColumnName + "\t";
            }
            swOut.WriteLine(tmpHeader.TrimEnd('\t'));
            foreach (DataRow r in dtMapping.Rows)
            {
                tmpHeader = string.Join("\t",r.ItemArray);
                swOut.WriteLine(tmpHeader);
            }
            swOut.Close();
        }

        /// <summary>
        /// Gzips every .fastq in qiime2\demux and deletes each original. Progress is files done
        /// over total: 5 of 20 gives 25.
        /// </summary>
        private void ZipQiime2Files()
        {
            int cntr = 0; //counter
            var diQiimeRoot = diQiime2.GetDirectories("demux")[0];
            List<FileInfo> outFiles = diQiimeRoot.GetFiles("*.fastq").ToList();
            int total = outFiles.Count;
            int pcent = 0;
            foreach (FileInfo fi in outFiles)
            {
                ZipQiime2(fi.FullName);
                pcent = (int)(((float)++cntr / total) * 100);
                this.Invoke((MethodInvoker)delegate {
                    ts1PB.Value = pcent;
                    this.Refresh();
                });
            }
        }
#endregion

    }
}
