/*
 * Calls the program's classes directly: Qiime1's writer on read pairs built in memory,
 * Sequence.CheckDTForBarcode on a table of reads, DataUtility.ParseTabFileToDataTable on a small
 * tab file, and the form's CheckLinker after a mapping is loaded. Read builds each Sequence with a
 * quality string of the read's length. Expected qualities are therefore substrings of Data.Qual at
 * the same offsets as the trimmed sequence.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace FASTqProcessor.Tests
{
    /// <summary>Public calls that no window reaches, and the rules the jobs rest on.</summary>
    public class PublicCallTests
    {
        static Sequence Read(string header, string seq)
        {
            // The values set by MakeSeq are overwritten here with the given sequence, "+" and a
            // quality of matching length.
            Sequence s = Sequence.MakeSeq(header, "R");
            s.SeqData = seq;
            s.SeqComment = "+";
            s.SeqQuality = Data.Qual(seq.Length);
            return s;
        }

        [Fact]
        public void Qiime1_WritesGzipSampleAndIndexFiles()
        {
            string dir = Data.NewDir();
            Directory.CreateDirectory(Path.Combine(dir, "qiime1"));
            Qiime1 q = new Qiime1();
            // Output names join the sample ID, the read suffix, the extension and .gz; for example
            // S1 + "_R1" + ".fastq" gives qiime1/S1_R1.fastq.gz.
            q.Q1paths.OutPath = dir;
            q.Q1paths.OutR1File = "_R1";
            q.Q1paths.OutR2File = "_R2";
            q.Q1paths.Ext = ".fastq";
            q.lstBarcode.Add(new Barcode { SampleId = "S1", BarcodeSequence = "ACGTACGT" });
            q.lstBarcode.Add(new Barcode { SampleId = "S2", BarcodeSequence = "TGCATGCA" });
            // Pair 1 carries S1's barcode on R1, pair 2 S2's on R2, pair 3 S1's on both; pair 4 is
            // shorter than a barcode.
            q.lstR1Seq.Add(Read(Data.Head(1, 1), "ACGTACGT" + Data.Body(1)));
            q.lstR2Seq.Add(Read(Data.Head(1, 2), Data.Body(2)));
            q.lstR1Seq.Add(Read(Data.Head(2, 1), Data.Body(3)));
            q.lstR2Seq.Add(Read(Data.Head(2, 2), "TGCATGCA" + Data.Body(4)));
            q.lstR1Seq.Add(Read(Data.Head(3, 1), "ACGTACGT" + Data.Body(5)));
            q.lstR2Seq.Add(Read(Data.Head(3, 2), "ACGTACGT" + Data.Body(6)));
            q.lstR1Seq.Add(Read(Data.Head(4, 1), "ACG"));
            q.lstR2Seq.Add(Read(Data.Head(4, 2), "ACG"));

            string qiime1 = Path.Combine(dir, "qiime1");
            Assert.True(q.WriteSequences());
            // A second run replaces the first one's files.
            long size = new FileInfo(Path.Combine(qiime1, "S1_R1.fastq.gz")).Length;
            Assert.True(q.WriteSequences());
            // The size stays the same, so the second run overwrote the files instead of appending
            // to them.
            Assert.Equal(size, new FileInfo(Path.Combine(qiime1, "S1_R1.fastq.gz")).Length);

            string q68 = Data.Qual(68), q60 = Data.Qual(60);
            // The barcoded read loses its barcode; its mate is written as it was read.
            Assert.Equal(new[] { Data.Head(1, 1), Data.Body(1), "+", q68.Substring(8), Data.Head(3, 1), Data.Body(5), "+", q68.Substring(8) },
                Data.ReadGz(Path.Combine(qiime1, "S1_R1.fastq.gz")));
            // Pair 1's R2 keeps its full quality, while pair 3's R2 carried a barcode too and
            // loses 8 characters.
            Assert.Equal(new[] { Data.Head(1, 2), Data.Body(2), "+", q60, Data.Head(3, 2), Data.Body(6), "+", q68.Substring(8) },
                Data.ReadGz(Path.Combine(qiime1, "S1_R2.fastq.gz")));
            // Pair 2's barcode was only on R2, so its R1 goes to S2 unchanged.
            Assert.Equal(new[] { Data.Head(2, 1), Data.Body(3), "+", q60 }, Data.ReadGz(Path.Combine(qiime1, "S2_R1.fastq.gz")));
            Assert.Equal(new[] { Data.Head(2, 2), Data.Body(4), "+", q68.Substring(8) }, Data.ReadGz(Path.Combine(qiime1, "S2_R2.fastq.gz")));
            // Index records follow each file's own headers. Pair 2 appears in R1Index with its R1
            // header even though its barcode was on R2, and pair 4, shorter than a barcode,
            // appears nowhere.
            Assert.Equal(new[] { Data.Head(1, 1), "ACGTACGT", "+", q68.Substring(0, 8), Data.Head(2, 1), "TGCATGCA", "+", q68.Substring(0, 8),
                Data.Head(3, 1), "ACGTACGT", "+", q68.Substring(0, 8) }, Data.ReadGz(Path.Combine(qiime1, "R1Index.fastq.gz")));
            Assert.Equal(new[] { Data.Head(1, 2), "ACGTACGT", "+", q68.Substring(0, 8), Data.Head(2, 2), "TGCATGCA", "+", q68.Substring(0, 8),
                Data.Head(3, 2), "ACGTACGT", "+", q68.Substring(0, 8) }, Data.ReadGz(Path.Combine(qiime1, "R2Index.fastq.gz")));

            string plain = Path.Combine(dir, "plain.fastq");
            File.WriteAllText(plain, Data.Record(Data.Head(1, 1), Data.Body(1)));
            // WriteGZFile writes into the qiime1 folder under OutPath and adds .gz to the given
            // name.
            Assert.True(q.WriteGZFile(plain, "copy.fastq"));
            Assert.Equal(File.ReadAllLines(plain), Data.ReadGz(Path.Combine(qiime1, "copy.fastq.gz")));

            // Without the qiime1 folder, the error opening the files reaches the caller.
            q.Q1paths.OutPath = Data.NewDir();
            Assert.Throws<DirectoryNotFoundException>(() => q.WriteSequences());
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(true, false)]
        [InlineData(false, true)]
        [InlineData(false, false)]
        public void CheckDTForBarcode_KeepsTheBarcodedReads_TrimmedAsAsked(bool remBc, bool remLP)
        {
            DataTable reads = new DataTable();
            foreach (string c in new[] { "header", "seq", "comment", "qual", "seqdef" })
            {
                reads.Columns.Add(c, typeof(string));
            }
            // The last read is shorter than barcode and linker.
            string[] seqs = { "TGCATGCA" + Data.LinkerSeq + Data.Body(1), Data.Body(2), "ACGTACGT" + Data.LinkerSeq + Data.Body(3), "ACGTACGT" };
            for (int i = 0; i < 4; i++)
            {
                // seqdef tags each row with its index, so the result can be checked by it.
                reads.Rows.Add(Data.Head(i, 1), seqs[i], "+", Data.Qual(seqs[i].Length), "read" + i);
            }
            string map = Path.Combine(Data.NewDir(), "map.txt");
            File.WriteAllText(map, Data.Mapping);
            DataTable metadata = DataUtility.ParseTabFileToDataTable(map, "MetaData", new List<string>(), true);
            // The linker is expanded into its variants, the same kind of list the form builds.
            List<string> linkers = new Nucleic().BuildReplacementSequences(Data.Linker);

            DataTable found = Sequence.CheckDTForBarcode(reads, metadata, linkers, remBc, remLP);

            // Read 3 matches a barcode but is dropped; the result gains barcode and hasBarcode
            // columns.
            Assert.Equal(new[] { "read0", "read2" }, found.Rows.Cast<DataRow>().Select(r => r["seqdef"]));
            Assert.Equal(new[] { "TGCATGCA", "ACGTACGT" }, found.Rows.Cast<DataRow>().Select(r => r["barcode"]));
            Assert.All(found.Rows.Cast<DataRow>(), r => Assert.True((bool)r["hasBarcode"]));
            DataRow first = found.Rows[0];
            Assert.Equal((remBc ? "" : "TGCATGCA") + (remLP ? "" : Data.LinkerSeq) + Data.Body(1), first["seq"]);
            string q = Data.Qual(seqs[0].Length);
            // The quality loses the same 8-character barcode stretch and linker stretch as the
            // sequence, depending on the flags.
            Assert.Equal((remBc ? "" : q.Substring(0, 8)) + (remLP ? "" : q.Substring(8, Data.LinkerSeq.Length)) + q.Substring(27), first["qual"]);
        }

        [Fact]
        public void ParseTabFile_NamesColumnsFromTheTopRowOrTheList_AndSkipsBlankLines()
        {
            string file = Path.Combine(Data.NewDir(), "t.txt");
            // The CRLF line ends and a blank line check how lines are split and how blanks are
            // skipped.
            File.WriteAllText(file, "a\tb\r\n1\t2\r\n\r\n3\t4\r\n");
            DataTable top = DataUtility.ParseTabFileToDataTable(file, "t", null, true);
            Assert.Equal(new[] { "a", "b" }, top.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // With the top row used for names, the blank line is skipped, so row 1 is "3", "4".
            Assert.Equal(new object[] { "3", "4" }, top.Rows[1].ItemArray);
            // With false, names come from the list and the top row is kept as data, giving three
            // rows.
            DataTable named = DataUtility.ParseTabFileToDataTable(file, "t", new List<string> { "x", "y" }, false);
            Assert.Equal(new object[] { "a", "b" }, named.Rows[0].ItemArray);
            Assert.Equal("y", named.Columns[1].ColumnName);
            Assert.Equal(3, named.Rows.Count);
        }

        [Fact]
        public void CheckLinker_AcceptsALinkerWithinOneEdit()
        {
            using (Driver d = MultiplexLibraryTests.Load(MultiplexLibraryTests.PairedInput(Data.NewDir(), false)))
            {
                Assert.True((bool)d.Call("CheckLinker", Data.LinkerSeq));
                // One base lost, or one changed: one edit.
                Assert.True((bool)d.Call("CheckLinker", Data.LinkerSeq.Remove(5, 1)));
                Assert.True((bool)d.Call("CheckLinker", "A" + Data.LinkerSeq.Substring(1)));
                // A variant one base shorter with its leading bases replaced is expected to be
                // refused.
                Assert.False((bool)d.Call("CheckLinker", "AA" + Data.LinkerSeq.Substring(3)));
            }
        }
    }
}
