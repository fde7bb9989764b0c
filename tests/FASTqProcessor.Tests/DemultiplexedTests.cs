/*
 * Exercises the demultiplexed-sequences tab from end to end. Project builds a project folder
 * holding the mapping in text and spreadsheet form and two sample folders of gzipped paired reads.
 * Load then picks the project folder and the mapping through their browse buttons, and Execute
 * picks mothur or QIIME 2 output and runs the tab's background worker. Each test then checks the
 * form's fields and tables, or the files written under the project's mothur or qiime2 folder.
 * Input names use hyphens (S-1, D-1), and the tests expect dots in sample IDs, output file names
 * and metadata (S.1, D.1).
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FASTqProcessor.Tests
{
    /// <summary>The "Demultiplexed Seqs" tab: a project folder of per-sample folders.</summary>
    public class DemultiplexedTests
    {
        /// <summary>
        /// project/FASTQ_Generation/S-1_L001-ds.1 and S-2_L001-ds.2, each with _R1_ and _R2_
        /// .fastq.gz files: forward reads start with the linker, reverse reads (two bases in)
        /// with the reverse primer. Returns the project folder.
        /// </summary>
        static string Project()
        {
            string project = Data.NewDir();
            File.WriteAllText(Path.Combine(project, "map.txt"), Data.Mapping);
            // The relative source path resolves against the current directory, so mapping.xlsx has
            // to sit where the tests run.
            File.Copy("mapping.xlsx", Path.Combine(project, "map.xlsx"));
            for (int s = 1; s <= 2; s++)
            {
                string folder = Path.Combine(project, "FASTQ_Generation", "S-" + s + "_L001-ds." + s);
                Directory.CreateDirectory(folder);
                // The input carries "_S2" plus the sample number, for example
                // S-1_S21_L001_R1_001.fastq.gz, while the expected output name is
                // S.1_S1_L001_R1_001.fastq, so the sample number is not carried over from the
                // input name.
                Data.WriteGz(Path.Combine(folder, "S-" + s + "_S2" + s + "_L001_R1_001.fastq.gz"),
                    Data.Record(Data.Head(s, 1), Data.LinkerSeq + Data.Body(s)));
                Data.WriteGz(Path.Combine(folder, "S-" + s + "_S2" + s + "_L001_R2_001.fastq.gz"),
                    Data.Record(Data.Head(s, 2), "TT" + Data.RevSeq + Data.Body(10 + s)));
            }
            return project;
        }

        static Driver Load(string project, string mapping, Driver d = null)
        {
            d = d ?? new Driver();
            // Each browse click gets its own dialog answer; OnModal is cleared afterwards so no
            // later dialog is answered with a stale path.
            d.OnModal = Driver.Choose(project);
            d.Click("btnMulti_Input_ProfFolder_Click");
            d.OnModal = Driver.Choose(Path.Combine(project, mapping));
            d.Click("btnMulti_Input_Mapping_Click");
            d.OnModal = null;
            return d;
        }

        static string[] SampleList(Driver d)
        {
            ListBox list = d.Get<ListBox>("lstMulti_Input_SamFolders");
            // GetItemText returns the text the list shows for each item, which is what the
            // assertions compare.
            return list.Items.Cast<object>().Select(list.GetItemText).ToArray();
        }

        static void Execute(Driver d, bool mothur)
        {
            // The tests read output files right after Execute, so RunWorker has to return only
            // once bgwMulti has finished.
            d.Get<RadioButton>(mothur ? "radMulti_Output_Mothur" : "radMulti_Output_Qiime2").Checked = true;
            d.RunWorker("btnMulti_Execute_Click", "bgwMulti");
        }

        [Fact]
        public void ProjectFolderBrowse_SetsTheProjectAndOutputPaths()
        {
            string project = Project();
            using (Driver d = Load(project, "map.txt"))
            {
                // One folder pick fills the input field, the output path and the form's diProject.
                Assert.Equal(project, d.Text("txtMulti_Input_ProfFolder"));
                Assert.Equal(project, d.Text("txtMulti_Output_Path"));
                Assert.Equal(project, d.Form.diProject.FullName);
            }
        }

        [Fact]
        public void TxtMappingBrowse_ListsTheSampleFolders()
        {
            using (Driver d = Load(Project(), "map.txt"))
            {
                Assert.Equal(new[] { "S-1_L001-ds.1", "S-2_L001-ds.2" }, SampleList(d));
                // The mapping's S-1 and S-2 come back with a dot in dtMapping, while the folder
                // names keep their hyphens.
                Assert.Equal(new[] { "S.1", "S.2" }, d.Form.dtMapping.Rows.Cast<DataRow>().Select(r => r["#SampleID"]));
                // folderCount matches the two sample folders.
                Assert.Equal(2, d.Form.folderCount);
            }
        }

        [Fact]
        public void XlsxMappingBrowse_ReadsTheRegSheetThroughExcel_AndRunsAsTheTxtDoes()
        {
            string project = Project();
            using (Driver d = Load(project, "map.xlsx"))
            {
                Assert.Equal(new[] { "S-1_L001-ds.1", "S-2_L001-ds.2" }, SampleList(d));
                // The empty row is gone and the first row cleaned; CleanRange leaves the last
                // row and column as they are.
                Assert.Equal(new[] { "#SampleID", "BarcodeSequence", "LinkerPrimerSequence", "BarcodeName", "ReversePrimer", "ProjectName", "Description" },
                    d.Form.dtMapping.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                Assert.Equal(new object[] { "S1", "ACGTACGT", Data.Linker, "bc1", Data.RevPrimer, "Proj", "D.1" }, d.Form.dtMapping.Rows[0].ItemArray);
                Assert.Equal("S.2", d.Form.dtMapping.Rows[1]["#SampleID"]);
                // The run happens inside the using block, and its output is checked after the
                // driver is disposed.
                Execute(d, true);
            }
            Assert.Equal(Data.Body(1), File.ReadAllLines(Path.Combine(project, "mothur", "S.1_S1_L001_R1_001.fastq"))[1]);
        }

        [Fact]
        public void ExecuteMothur_UnpacksAndCutsThePrimersAsTheBoxesSay()
        {
            string project = Project();
            string other = Project();
            // A read shorter than the linker is written as it is.
            Data.WriteGz(Path.Combine(project, "FASTQ_Generation", "S-1_L001-ds.1", "S-1_S21_L001_R1_001.fastq.gz"),
                Data.Record(Data.Head(1, 1), Data.LinkerSeq + Data.Body(1)) + Data.Record(Data.Head(3, 1), "ACGT"));
            using (Driver d = Load(project, "map.txt"))
            {
                d.Check("chkMulti_Output_Rev", false);
                // A second run replaces the first one's files; a run on another project then
                // counts its own unpacked files.
                Execute(d, true);
                Execute(d, true);
                // Reloading into d checks that the third run counts only the other project's
                // unpacked files.
                Execute(Load(other, "map.txt", d), true);
            }
            Assert.Equal(Data.Body(2), File.ReadAllLines(Path.Combine(other, "mothur", "S.2_S1_L001_R1_001.fastq"))[1]);
            string mothur = Path.Combine(project, "mothur");
            // Unpacking leaves a plain .fastq beside the .gz in the sample folder.
            Assert.True(File.Exists(Path.Combine(project, "FASTQ_Generation", "S-1_L001-ds.1", "S-1_S21_L001_R1_001.fastq")));
            Assert.Equal(new[] { "S.1_S1_L001_R1_001.fastq", "S.1_S1_L001_R2_001.fastq", "S.2_S1_L001_R1_001.fastq", "S.2_S1_L001_R2_001.fastq" },
                Directory.GetFiles(mothur).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            // q is the quality string of the whole first read, and the cut record keeps only the
            // part after the linker.
            string q = Data.Qual(Data.LinkerSeq.Length + 60);
            // The short "ACGT" read keeps all four bases and its full quality.
            Assert.Equal(new[] { Data.Head(1, 1), Data.Body(1), "+", q.Substring(Data.LinkerSeq.Length), Data.Head(3, 1), "ACGT", "+", Data.Qual(4) },
                File.ReadAllLines(Path.Combine(mothur, "S.1_S1_L001_R1_001.fastq")));
            Assert.Equal("TT" + Data.RevSeq + Data.Body(12), File.ReadAllLines(Path.Combine(mothur, "S.2_S1_L001_R2_001.fastq"))[1]);
        }

        [Fact]
        public void ExecuteQiime2_WritesGzippedDemuxFilesAndTheMetadata()
        {
            string project = Project();
            using (Driver d = Load(project, "map.txt"))
            {
                Execute(d, false);
            }
            string qiime2 = Path.Combine(project, "qiime2");
            // QIIME 2 output stays gzipped and goes into a demux subfolder.
            Assert.Equal(new[] { "S.1_S1_L001_R1_001.fastq.gz", "S.1_S1_L001_R2_001.fastq.gz", "S.2_S1_L001_R1_001.fastq.gz", "S.2_S1_L001_R2_001.fastq.gz" },
                Directory.GetFiles(Path.Combine(qiime2, "demux")).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            // With the boxes left as loaded, R2 loses the two leading bases and the reverse
            // primer, leaving only Body(12).
            Assert.Equal(Data.Body(12), Data.ReadGz(Path.Combine(qiime2, "demux", "S.2_S1_L001_R2_001.fastq.gz"))[1]);
            // The expected metadata is the mapping with S- and D- turned into dots and blank lines
            // dropped.
            Assert.Equal(Data.Mapping.Replace("S-", "S.").Replace("D-", "D.").Split('\n').Where(l => l != ""),
                File.ReadAllLines(Path.Combine(qiime2, "sample-metadata.tsv")));
        }

        [Fact]
        public void ResetAndOutputBrowse()
        {
            string other = Data.NewDir();
            using (Driver d = Load(Project(), "map.txt"))
            {
                d.OnModal = Driver.Choose(other);
                d.Click("btnMulti_Output_Path_Click");
                Assert.Equal(other, d.Text("txtMulti_Output_Path"));
                d.Check("chkMulti_Output_Fwd", false);
                d.Click("btnMulti_Reset_Click");
                // Reset clears the mapping, project and output fields.
                Assert.Equal(new[] { "", "", "" }, new[] { "txtMulti_Input_Mapping", "txtMulti_Input_ProfFolder", "txtMulti_Output_Path" }.Select(d.Text));
                Assert.True(d.Get<CheckBox>("chkMulti_Output_Fwd").Checked);
            }
        }
    }
}
