/*
 * Drives the multiplex-library tab through its browse buttons, Run and Reset, on small inputs
 * built here. PairedInput writes an R1/R2 pair, plain or gzipped, next to map.txt, and SingleInput
 * writes one single-end file next to map.txt. Load picks the R1 file and then the map.txt in the
 * same folder, and Execute picks mothur or QIIME 2 output and runs bgWorker1. Expected records are
 * built from Data's headers, bodies and quality strings, with each quality string cut at the same
 * offsets as its sequence. MenuTests and PublicCallTests reuse PairedInput, Load and Execute.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FASTqProcessor.Tests
{
    /// <summary>The "Multiplex Library" tab: one pair of raw FASTQ files, or one single-end file.</summary>
    public class MultiplexLibraryTests
    {
        /// <summary>
        /// These are the barcodes of S-1 and S-2 in the mapping, as oligos.oligos lists them.
        /// </summary>
        const string BC1 = "ACGTACGT";
        const string BC2 = "TGCATGCA";
        // Barcode plus linker, and the reverse primer, as the reads carry them.
        static readonly int Front = BC1.Length + Data.LinkerSeq.Length;
        /// <summary>
        /// Rev is the count of characters cut where the reverse primer is removed.
        /// </summary>
        static readonly int Rev = Data.RevSeq.Length;

        /// <summary>Writes Lib_S1_L001_R1_001 and R2 (plain or gzip) and map.txt; returns R1's path.</summary>
        internal static string PairedInput(string dir, bool gz)
        {
            // Element 0 holds the R1 contents and element 1 the R2 contents.
            string[] reads = Data.PairedReads();
            string ext = gz ? ".fastq.gz" : ".fastq";
            for (int i = 0; i < 2; i++)
            {
                string path = Path.Combine(dir, "Lib_S1_L001_R" + (i + 1) + "_001" + ext);
                if (gz)
                {
                    Data.WriteGz(path, reads[i]);
                }
                else
                {
                    File.WriteAllText(path, reads[i]);
                }
            }
            File.WriteAllText(Path.Combine(dir, "map.txt"), Data.Mapping);
            return Path.Combine(dir, "Lib_S1_L001_R1_001" + ext);
        }

        /// <summary>
        /// The file name has no _R1_, so the R1 browse treats it as single-end.
        /// </summary>
        static string SingleInput(string dir)
        {
            File.WriteAllText(Path.Combine(dir, "map.txt"), Data.Mapping);
            string path = Path.Combine(dir, "Lib_single.fastq");
            File.WriteAllText(path, Data.SingleReads());
            return path;
        }

        /// <summary>Picks the R1 file and the mapping file through their browse buttons.</summary>
        internal static Driver Load(string r1File, Driver d = null)
        {
            d = d ?? new Driver();
            d.OnModal = Driver.Choose(r1File);
            d.Click("BtnR1PathClick");
            // The mapping has to be map.txt in the same folder as the R1 file.
            d.OnModal = Driver.Choose(Path.Combine(Path.GetDirectoryName(r1File), "map.txt"));
            d.Click("BtnBCFilePathClick");
            d.OnModal = null;
            return d;
        }

        internal static void Execute(Driver d, bool mothur)
        {
            d.Get<RadioButton>(mothur ? "radOutFmtM" : "radOutFmtQ2").Checked = true;
            d.RunWorker("BtnRunClick", "bgWorker1");
        }

        static string[] Rec(string header, string seq, string qual)
        {
            // The record is four lines, with "+" as its comment line.
            return new[] { header, seq, "+", qual };
        }

        static string Out(string mothur, int sample, int read)
        {
            // Output files use the hyphenated sample ID; for example Out(m, 2, 1) is
            // m/S-2_S1_L001_R1_001.fastq.
            return Path.Combine(mothur, "S-" + sample + "_S1_L001_R" + read + "_001.fastq");
        }

        [Fact]
        public void R1Browse_PairsByName_SingleOtherwise_AndRefusesANonFastqFile()
        {
            string dir = Data.NewDir();
            string r1 = PairedInput(dir, false);
            string single = SingleInput(dir);
            using (Driver d = new Driver())
            {
                // Picking the R2 file still puts the R1 file in txtR1Path and its mate in
                // txtR2Path.
                d.OnModal = Driver.Choose(r1.Replace("_R1_", "_R2_"));
                d.Click("BtnR1PathClick");
                Assert.Equal(Path.GetFullPath(r1), Path.GetFullPath(d.Text("txtR1Path")));
                Assert.Equal(Path.GetFullPath(r1.Replace("_R1_", "_R2_")), Path.GetFullPath(d.Text("txtR2Path")));
                // The output path defaults to the input file's folder.
                Assert.Equal(dir, d.Text("txtOutPath"));
                Assert.True(d.Get<bool>("pairedEnd"));

                d.OnModal = Driver.Choose(single);
                d.Click("BtnR1PathClick");
                Assert.False(d.Get<bool>("pairedEnd"));
                Assert.Equal(Path.GetFullPath(single), Path.GetFullPath(d.Text("txtR1Path")));

                // The name has the _R1_ pattern but there is no R2 beside it, so the file is
                // loaded as single-end.
                string alone = Path.Combine(dir, "Alone_S1_L001_R1_001.fastq");
                File.Copy(single, alone);
                d.OnModal = Driver.Choose(alone);
                d.Click("BtnR1PathClick");
                Assert.False(d.Get<bool>("pairedEnd"));
                Assert.Equal(Path.GetFullPath(alone), Path.GetFullPath(d.Text("txtR1Path")));

                d.OnModal = Driver.Choose(Path.Combine(dir, "map.txt"));
                d.Click("BtnR1PathClick");
                // Each of the four file dialogs adds an "Open", and the refusal of map.txt comes
                // last.
                Assert.Equal(new[] { "Open", "Open", "Open", "Open", "Please select a FASTQ sequence file" }, d.Messages);
            }
        }

        [Fact]
        public void OutputBrowse_SetsTheOutputPath()
        {
            string other = Data.NewDir();
            using (Driver d = Load(PairedInput(Data.NewDir(), false)))
            {
                d.OnModal = Driver.Choose(other);
                d.Click("BtnOutPathClick");
                Assert.Equal(other, d.Text("txtOutPath"));
                Execute(d, true);
                // Results.txt goes into a mothur folder under the chosen output path, not under
                // the input folder.
                Assert.True(File.Exists(Path.Combine(other, "mothur", "Results.txt")));
            }
        }

        [Fact]
        public void MappingBrowse_ReadsTheSamplesAndExpandsThePrimers()
        {
            using (Driver d = Load(PairedInput(Data.NewDir(), false)))
            {
                // Only the file dialogs' "Open" entries appear, so the mapping raised no warning.
                Assert.Empty(d.Messages.Where(m => m != "Open"));
                Assert.Equal(new[] { "S-1", "S-2" }, d.Form.dtMetadata.Rows.Cast<System.Data.DataRow>().Select(r => r["#SampleID"]));
                // strProjectName comes from the mapping's ProjectName column.
                Assert.Equal("Proj", d.Form.strProjectName);
                // Y and M in the linker give 2 x 2; N, V and W in the reverse primer 4 x 3 x 2.
                Assert.Equal(4, d.Get<System.Collections.Generic.List<string>>("LinkerPrimers").Count);
                // The expanded list includes the linker exactly as the reads carry it.
                Assert.Contains(Data.LinkerSeq, d.Get<System.Collections.Generic.List<string>>("LinkerPrimers"));
                Assert.Equal(24, d.Get<System.Collections.Generic.List<string>>("ReversePrimers").Count);
                // Read again, the mapping gives the same samples, not each one twice.
                d.Call("ReadBarcodeFile");
                // Reading again gives the same two samples, so sampleList is rebuilt rather than
                // added to.
                Assert.Equal(new[] { "S-1", "S-2" }, d.Form.barcodeID.sampleList.Select(s => s.SampleID));
            }
        }

        [Fact]
        public void MappingBrowse_WantsAnOutputPath_AndOffersToAskForAMissingReversePrimer()
        {
            string dir = Data.NewDir();
            string r1 = PairedInput(dir, false);
            using (Driver d = Load(r1))
            {
                // With the output path cleared, reading the mapping again stops with a message.
                d.Text("txtOutPath", "");
                d.Call("ReadBarcodeFile");
                Assert.Contains("Please enter an Output path", d.Messages);
            }
            // Removing the primer value and renaming the column leaves the mapping with no
            // ReversePrimer column.
            File.WriteAllText(Path.Combine(dir, "map.txt"), Data.Mapping.Replace(Data.RevPrimer, "").Replace("ReversePrimer", "Repeats"));
            using (Driver d = Load(r1))
            {
                // Answered "No": the reverse primer cannot be removed, and the run keeps it.
                Assert.Contains(d.Messages, m => m.StartsWith("The mapping file does not include the reverse primer."));
                // The removal box is disabled, so the run cannot cut the primer.
                Assert.False(d.Get<CheckBox>("chkMothurRevPrimer").Enabled);
                int shown = d.Messages.Count;
                Execute(d, true);
                // The run adds no messages.
                Assert.Equal(shown, d.Messages.Count);
            }
            // R2 of pair 1 keeps its leading Pad and the reverse primer in front of Body(4).
            Assert.Equal(Data.Pad + Data.RevSeq + Data.Body(4), Data.Lines(Out(Path.Combine(dir, "mothur"), 1, 2))[1]);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ExecuteMothurPairedEnd_WritesEachSamplesReadsIndexFilesAndCounts(bool gz)
        {
            string dir = Data.NewDir();
            string r1 = PairedInput(dir, gz);
            using (Driver d = Load(r1))
            {
                Execute(d, true);
                // A second run into the same folder, after Reset, replaces the first one's files.
                d.Click("btnReset_Click");
                Execute(Load(r1, d), true);
                Assert.Empty(d.Messages.Where(m => m != "Open"));
            }
            string mothur = Path.Combine(dir, "mothur");
            string q87 = Data.Qual(87), q80 = Data.Qual(80);
            // The barcoded read, less barcode and linker, goes to R1; its mate, less the reverse
            // primer, to R2. Pair 2 carries its barcode on R2, so its mates swap.
            Assert.Equal(Rec(Data.Head(1, 1), Data.Body(1), q87.Substring(Front)), Data.Lines(Out(mothur, 1, 1)));
            // Pair 1's R2 starts with Pad and then the reverse primer; both are cut, and so is the
            // matching stretch of quality.
            Assert.Equal(Rec(Data.Head(1, 2), Data.Body(4), Data.Qual(Data.Pad.Length + 80).Substring(Data.Pad.Length + Rev)), Data.Lines(Out(mothur, 1, 2)));
            Assert.Equal(Rec(Data.Head(2, 2), Data.Body(5), q87.Substring(Front)), Data.Lines(Out(mothur, 2, 1)));
            Assert.Equal(Rec(Data.Head(2, 1), Data.Body(2), q80.Substring(Rev)), Data.Lines(Out(mothur, 2, 2)));
            string idx = Path.Combine(mothur, "IndexFiles");
            // Each index record holds a pair's barcode and the first 8 quality characters. R1Index
            // takes the barcoded read of each pair, so pair 2's entry carries the R2 header
            // Head(2, 2).
            Assert.Equal(Rec(Data.Head(1, 1), BC1, q87.Substring(0, 8)).Concat(Rec(Data.Head(2, 2), BC2, q87.Substring(0, 8))),
                Data.Lines(Path.Combine(idx, "R1Index.fastq")));
            Assert.Equal(Rec(Data.Head(1, 2), BC1, q80.Substring(0, 8)).Concat(Rec(Data.Head(2, 1), BC2, q80.Substring(0, 8))),
                Data.Lines(Path.Combine(idx, "R2Index.fastq")));
            // There is one line per sample: BARCODE, the barcode, NONE and the sample ID.
            Assert.Equal(new[] { "BARCODE\tACGTACGT\tNONE\tS-1", "BARCODE\tTGCATGCA\tNONE\tS-2" }, Data.Lines(Path.Combine(idx, "oligos.oligos")));
            // Results.txt gets a block from each run.
            Assert.Equal(new[] { "Barcodes\tR1 Seqs\t\tR2 Seqs", "ACGTACGT\t1\t\t1", "TGCATGCA\t1\t\t1" }, Data.Lines(Path.Combine(mothur, "Results.txt")).Skip(3));
        }

        [Fact]
        public void ExecuteMothurPairedEnd_KeepsWhatTheRemovalBoxesLeaveUnchecked()
        {
            string dir = Data.NewDir();
            using (Driver d = Load(PairedInput(dir, false)))
            {
                d.Check("chkMothurBarcode", false);
                d.Check("chkMothurRevPrimer", false);
                Execute(d, true);
            }
            string mothur = Path.Combine(dir, "mothur");
            string q87 = Data.Qual(87);
            // With the barcode box unchecked, the barcode and its 8 quality characters stay, while
            // the linker after it is still cut.
            Assert.Equal(Rec(Data.Head(1, 1), BC1 + Data.Body(1), q87.Substring(0, 8) + q87.Substring(Front)), Data.Lines(Out(mothur, 1, 1)));
            // With the reverse box unchecked, R2 of pair 1 keeps its Pad and primer.
            Assert.Equal(Data.Pad + Data.RevSeq + Data.Body(4), Data.Lines(Out(mothur, 1, 2))[1]);
        }

        [Fact]
        public void ExecuteMothurSingleEnd_WritesTheProjectFileAndOligos()
        {
            string dir = Data.NewDir();
            using (Driver d = Load(SingleInput(dir)))
            {
                Execute(d, true);
                Assert.Empty(d.Messages.Where(m => m != "Open"));
            }
            string mothur = Path.Combine(dir, "mothur");
            // q covers barcode, linker, the 60-character body and the reverse primer, so
            // Substring(Front, 60) keeps only the body's quality: the front and the trailing
            // primer are both cut.
            string q = Data.Qual(Front + 60 + Rev);
            Assert.Equal(Rec(Data.Head(1, 1), Data.Body(1), q.Substring(Front, 60)).Concat(Rec(Data.Head(2, 1), Data.Body(2), q.Substring(Front, 60))),
                Data.Lines(Path.Combine(mothur, "Proj.fastq")));
            Assert.Equal(new[] { "BARCODE\tACGTACGT\tNONE\tS-1", "BARCODE\tTGCATGCA\tNONE\tS-2" }, Data.Lines(Path.Combine(mothur, "oligos.oligos")));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ExecuteQiime2PairedEnd_WritesForwardReverseAndBarcodeFiles(bool gz)
        {
            string dir = Data.NewDir();
            using (Driver d = Load(PairedInput(dir, gz)))
            {
                Execute(d, false);
                Assert.Empty(d.Messages.Where(m => m != "Open"));
            }
            string q2 = Path.Combine(dir, "qiime2");
            string seqs = Path.Combine(q2, "emp-paired-end-sequences");
            string q87 = Data.Qual(87), q80 = Data.Qual(80);
            // For this tab the metadata file is the mapping unchanged apart from dropped blank
            // lines; the hyphens stay.
            Assert.Equal(Data.Mapping.Split('\n').Where(l => l != ""), Data.Lines(Path.Combine(q2, "sample-metadata.tsv")));
            // forward.fastq.gz takes the barcoded read of each pair, so pair 2 contributes its R2
            // read (Head(2, 2)).
            Assert.Equal(Rec(Data.Head(1, 1), Data.Body(1), q87.Substring(Front)).Concat(Rec(Data.Head(2, 2), Data.Body(5), q87.Substring(Front))),
                Data.ReadGz(Path.Combine(seqs, "forward.fastq.gz")));
            Assert.Equal(Rec(Data.Head(1, 2), Data.Body(4), Data.Qual(Data.Pad.Length + 80).Substring(Data.Pad.Length + Rev)).Concat(Rec(Data.Head(2, 1), Data.Body(2), q80.Substring(Rev))),
                Data.ReadGz(Path.Combine(seqs, "reverse.fastq.gz")));
            // barcodes.fastq.gz keeps each barcode with the first 8 quality characters.
            Assert.Equal(Rec(Data.Head(1, 1), BC1, q87.Substring(0, 8)).Concat(Rec(Data.Head(2, 2), BC2, q87.Substring(0, 8))),
                Data.ReadGz(Path.Combine(seqs, "barcodes.fastq.gz")));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ExecuteQiime2SingleEnd_WritesSequencesAndBarcodes_TrimmedAsTheReversePrimerBoxSays(bool remRP)
        {
            string dir = Data.NewDir();
            using (Driver d = Load(SingleInput(dir)))
            {
                d.Check("chkMothurRevPrimer", remRP);
                Execute(d, false);
                Assert.Empty(d.Messages.Where(m => m != "Open"));
            }
            string seqs = Path.Combine(dir, "qiime2", "emp-single-end-sequences");
            string q = Data.Qual(Front + 60 + Rev + Data.Pad.Length);
            // When the primer is kept, the read ends in the reverse complement of the reverse
            // primer; read 2 also keeps Pad after it (tail2).
            string tail = remRP ? "" : RevAndComp.ReverseAndComplement(Data.RevSeq);
            string tail2 = remRP ? "" : tail + Data.Pad;
            // QIIME 2 single-end headers gain a "_fwd" suffix.
            Assert.Equal(Rec(Data.Head(1, 1) + "_fwd", Data.Body(1) + tail, q.Substring(Front, 60 + tail.Length))
                .Concat(Rec(Data.Head(2, 1) + "_fwd", Data.Body(2) + tail2, q.Substring(Front, 60 + tail2.Length))),
                Data.ReadGz(Path.Combine(seqs, "sequences.fastq.gz")));
            Assert.Equal(Rec(Data.Head(1, 1) + "_fwd", BC1, q.Substring(0, 8)).Concat(Rec(Data.Head(2, 1) + "_fwd", BC2, q.Substring(0, 8))),
                Data.ReadGz(Path.Combine(seqs, "barcodes.fastq.gz")));
        }

        [Fact]
        public void Execute_WithAnEmptyField_AsksForItAndGivesTheButtonBack()
        {
            string dir = Data.NewDir();
            using (Driver d = new Driver())
            {
                d.Click("BtnRunClick");
                // The check for an empty field shows its message and then re-enables the Run
                // button.
                Assert.Equal("Please select an R1 file.", d.Messages.Last());
                Assert.True(d.Get<Button>("btnRun").Enabled);
            }
            using (Driver d = Load(PairedInput(dir, false)))
            {
                // Clearing the mapping field alone triggers the mapping message, even though the
                // other fields are set.
                d.Text("txBCFile", "");
                d.Click("BtnRunClick");
                Assert.Equal("Please select a mapping file.", d.Messages.Last());
                d.Text("txBCFile", Path.Combine(dir, "map.txt"));
                d.Text("txtOutPath", "");
                d.Click("BtnRunClick");
                Assert.StartsWith("Please select an Output Path folder", d.Messages.Last());
                Assert.True(d.Get<Button>("btnRun").Enabled);
                // No mothur folder is created when a required field is empty.
                Assert.False(Directory.Exists(Path.Combine(dir, "mothur")));
            }
        }

        [Fact]
        public void Reset_ClearsTheTab()
        {
            using (Driver d = Load(PairedInput(Data.NewDir(), false)))
            {
                Execute(d, false);
                // The barcode box is unchecked after the run so the test can check that Reset sets
                // it back.
                d.Check("chkMothurBarcode", false);
                d.Click("btnReset_Click");
                Assert.Equal(new[] { "", "", "", "" }, new[] { "txtR1Path", "txtR2Path", "txtOutPath", "txBCFile" }.Select(d.Text));
                Assert.True(d.Get<Button>("btnRun").Enabled);
                // After Reset, btnRun is enabled and btnReset is disabled.
                Assert.False(d.Get<Button>("btnReset").Enabled);
                // The output format goes back to mothur after the QIIME 2 run.
                Assert.True(d.Get<RadioButton>("radOutFmtM").Checked);
                Assert.True(d.Get<CheckBox>("chkMothurBarcode").Checked);
            }
        }
    }
}
