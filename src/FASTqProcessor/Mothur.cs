using System.Collections.Generic;
using System.Data;
using System.IO;

namespace FASTqProcessor
{
    /// <summary>
    /// Writes reads in the layout the Mothur pipeline reads: per-sample R1 and R2 files with their
    /// index records for paired end, one project file for single end, and the oligos file.
    /// </summary>
    public class Mothur
    {
        public List<string> lstLinkerPrimers;
        public List<string> lstRevPrimers;
        public Paths Mpaths;
        public List<Barcode> lstBarcode;
        public int LinkerPrimerLength;

        /// <summary>
        /// The barcoded read loses barcode and linker primer as remBC and remLP say; its mate loses
        /// the reverse primer when remRP is set. The read goes to sampleWriter and its index record
        /// (header, barcode, comment, barcode quality) to the index writer that read names.
        /// </summary>
        public void WriteSequences(Sequence seq, string read, bool barcoded, StreamWriter sampleWriter,
            StreamWriter r1Index, StreamWriter r2Index, bool remBC, bool remLP, bool remRP)
        {
            if (barcoded)
            {
                var cleaned = Removal.RemoveBCLinkerPrimer(seq, remBC, remLP);
                seq.SeqData = cleaned.Item1;
                seq.SeqQuality = cleaned.Item2;
            }
            else if (remRP)
            {
                seq = Removal.RemoveReversePrimer(seq, lstRevPrimers, false);
            }
            WriteRecord(sampleWriter, seq.SeqHeader, seq.SeqData, seq.SeqComment, seq.SeqQuality);
            StreamWriter index = (read == "R1") ? r1Index : r2Index;
            WriteRecord(index, seq.SeqHeader, seq.Barcode, seq.SeqComment, seq.BCQuality);
        }

        /// <summary>
        /// Trims barcode and linker primer as remBC and remLP say, and the reverse primer from the
        /// 3' end when remRP is set, then writes the read to the project file.
        /// </summary>
        public void WriteSingleEndSequences(Sequence seq, StreamWriter output, bool remBC, bool remLP, bool remRP)
        {
            var cleaned = Removal.RemoveBCLinkerPrimer(seq, remBC, remLP);
            var trimmed = Removal.RemoveReversePrimer(cleaned.Item1, cleaned.Item2, lstRevPrimers, true, remRP);
            WriteRecord(output, seq.SeqHeader, trimmed.Item1, seq.SeqComment, trimmed.Item2);
        }

        /// <summary>
        /// One BARCODE line per sample, as the paired-end run writes them.
        /// </summary>
        public static void MakeOligosFile(string path, DataTable metadata)
        {
            using (StreamWriter sw = new StreamWriter(path))
            {
                sw.NewLine = "\n";
                foreach (DataRow r in metadata.Rows)
                {
                    sw.WriteLine("BARCODE\t" + r.Field<string>("BarcodeSequence") + "\tNONE\t" + r.Field<string>("#SampleID"));
                }
            }
        }

        private static void WriteRecord(StreamWriter sw, string header, string data, string comment, string quality)
        {
            sw.WriteLine(header);
            sw.WriteLine(data);
            sw.WriteLine(comment);
            sw.WriteLine(quality);
        }
    }
}
