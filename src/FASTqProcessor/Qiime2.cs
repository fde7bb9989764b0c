/*
 * Writes paired reads for a Qiime2 layout in two ways. SetBCData followed by the parameterless
 * WriteSequences sorts pairs from lstR1Seq and lstR2Seq into per-barcode gzip files under
 * OutPath\qiime2, without trimming. WriteSequences does not open those files itself, so SetBCData
 * must run first. The two overloads instead append single records to swForeward, swReverse and
 * swBarcode, which this class never opens or closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.IO.Compression;
using System.Data;

namespace FASTqProcessor
{
    public class Qiime2
    {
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

        public struct DebugInfo
        {
            public string Method;
            public string Section;
            public string LinNo;
        }

        /// <summary>
        /// A separate static lock from Qiime1's, shared by all Qiime2 instances; only the
        /// parameterless WriteSequences takes it.
        /// </summary>
        static ReaderWriterLock locker = new ReaderWriterLock();
        public DebugInfo debug;
        public Paths Q2paths;
        public List<Sequence> lstSeq;
        public List<Sequence> lstR1Seq;
        public List<Sequence> lstR2Seq;
        public List<Barcode> lstBarcode;
        public List<string> lstLinkerPrimers;
        public List<string> lstRevPrimers;
        public List<Sample> R1Idxs;
        public List<Sample> R2Idxs;
        MainForm mForm;
        public DataTable dtMetaData;
        public DataTable dtR1;
        public DataTable dtR2;
        /// <summary>
        /// Assigned from outside; the record-writing overloads use them directly, so they must be
        /// set before either overload is called.
        /// </summary>
        public StreamWriter swForeward;
        public StreamWriter swReverse;
        public StreamWriter swBarcode;
        public int progress;

        public Qiime2()
        {
            Q2paths = new Paths();
            lstBarcode = new List<Barcode>();
            R1Idxs = new List<Sample>();
            R2Idxs = new List<Sample>();
            lstSeq = new List<Sequence>();
            lstR1Seq = new List<Sequence>();
            lstR2Seq = new List<Sequence>();
            debug = new DebugInfo();
        }

        /// <summary>
        /// Opens a gzip writer pair for each barcode except the header row, whose sequence is the
        /// literal text "BarcodeSequence"; that row gets null file streams and writers.
        /// FileMode.Create makes a rerun replace earlier output.
        /// </summary>
        public void SetBCData()
        {
            // A null OutPath is treated as empty, so paths then begin at \qiime2\.
            Q2paths.OutPath = Q2paths.OutPath ?? "";
            string tmpPath = null;
            string tmpPath2 = null;

            foreach(Barcode tmpBC in lstBarcode)
            {
                if (tmpBC.BarcodeSequence != "BarcodeSequence")
                {
                    // For sample S1, OutR1File _R1 and Ext .fastq the name ends in
                    // \qiime2\S1_R1.fastq.gz; the qiime2 folder must exist, as File.Open does not
                    // create it.
                    tmpPath = Q2paths.OutPath +
                        @"\qiime2\" + tmpBC.SampleId +
                        Q2paths.OutR1File +
                        Q2paths.Ext +
                        ".gz";

                    tmpPath2 = Q2paths.OutPath +
                        @"\qiime2\" + tmpBC.SampleId +
                        Q2paths.OutR2File +
                        Q2paths.Ext +
                        ".gz";

                    tmpBC.R1OutFS = File.Open(tmpPath, FileMode.Create);
                    tmpBC.R2OutFS = File.Open(tmpPath2, FileMode.Create);
                    tmpBC.R1Comp = new GZipStream(tmpBC.R1OutFS, CompressionMode.Compress);
                    tmpBC.R2Comp = new GZipStream(tmpBC.R2OutFS, CompressionMode.Compress);
                    tmpBC.R1OutSW = new StreamWriter(tmpBC.R1Comp);
                    tmpBC.R2OutSW = new StreamWriter(tmpBC.R2Comp);
                    tmpBC.R1OutSW.NewLine = "\n";
                    tmpBC.R2OutSW.NewLine = "\n";
                }
                else
                {
                    tmpBC.R1OutFS = null;
                    tmpBC.R2OutFS = null;
                    tmpBC.R1OutSW = null;
                    tmpBC.R2OutSW = null;
                }

            }
            
        }

        /// <summary>
        /// Appends one four-line record to each of the forward, reverse and barcode writers only
        /// when both reads have sequence data. If either read is empty it writes nothing and
        /// returns false, so the three outputs stay in step.
        /// </summary>
        public bool WriteSequences(Sequence R1Seq, Sequence R2Seq, Sequence metaSeq)
        {
            bool success = false;
                if (R1Seq.SeqData.Length > 0 && R2Seq.SeqData.Length>0)
                {
                    swForeward.WriteLine(R1Seq.SeqHeader);
                    swForeward.WriteLine(R1Seq.SeqData);
                    swForeward.WriteLine(R1Seq.SeqComment);
                    swForeward.WriteLine(R1Seq.SeqQuality);

                    swReverse.WriteLine(R2Seq.SeqHeader);
                    swReverse.WriteLine(R2Seq.SeqData);
                    swReverse.WriteLine(R2Seq.SeqComment);
                    swReverse.WriteLine(R2Seq.SeqQuality);

                    swBarcode.WriteLine(metaSeq.SeqHeader);
                    swBarcode.WriteLine(metaSeq.SeqData);
                    swBarcode.WriteLine(metaSeq.SeqComment);
                    swBarcode.WriteLine(metaSeq.SeqQuality);
                    success = true;
                }

            return success;
        }

        /// <summary>
        /// Single-read form: the forward and barcode records are written together when R1 has data,
        /// leaving swReverse untouched; neither overload takes the lock.
        /// </summary>
        public bool WriteSequences(Sequence R1Seq, Sequence metaSeq)
        {
            bool success = false;
                if (R1Seq.SeqData.Length > 0)
                {
                    swForeward.WriteLine(R1Seq.SeqHeader);
                    swForeward.WriteLine(R1Seq.SeqData);
                    swForeward.WriteLine(R1Seq.SeqComment);
                    swForeward.WriteLine(R1Seq.SeqQuality);

                    swBarcode.WriteLine(metaSeq.SeqHeader);
                    swBarcode.WriteLine(metaSeq.SeqData);
                    swBarcode.WriteLine(metaSeq.SeqComment);
                    swBarcode.WriteLine(metaSeq.SeqQuality);
                    success = true;
                }
            return success;
        }

        /// <summary>
        /// Routes each pair to the writers of every barcode that either read starts with. Unlike
        /// Qiime1, reads are written whole, with no trimming and no index files. Returns true or
        /// throws.
        /// </summary>
        public bool WriteSequences()
        {
            bool success = false;
            string matchedRead = "";
            try
            {
                locker.AcquireWriterLock(Int32.MaxValue);
                for (int i = 0; i < lstR1Seq.Count; i++)
                {
                    // Each pair is tried against every barcode, and continue moves to the next
                    // barcode, so a pair matching several barcodes lands in each of their files.
                    foreach (Barcode bc in lstBarcode)
                    {
                        int seqOffSet = bc.BarcodeSequence.Length;

                        // A definition mismatch shows a blocking dialog once per barcode, and the
                        // pair is skipped for that barcode.
                        if (lstR1Seq[i].SeqDef != lstR2Seq[i].SeqDef)
                        {
                            MessageBox.Show("SeqDefs DO NOT match\n" +
                                lstR1Seq[i].SeqDef + "\n" +
                                lstR2Seq[i].SeqDef, "Mismatch Error");
                            continue;
                        }
                        if (lstR1Seq[i].SeqData.StartsWith(bc.BarcodeSequence))
                        {
                            matchedRead += "R1";
                        }
                        if (lstR2Seq[i].SeqData.StartsWith(bc.BarcodeSequence))
                        {
                            matchedRead += "R2";
                        }

                        // All three matching cases write the same untrimmed records; the case only
                        // decides whether the pair is written for this barcode. An empty barcode
                        // sequence matches every pair.
                        switch (matchedRead)
                        {
                            case "R1": //Matches Forward Barcode
                                bc.R1OutSW.WriteLine(lstR1Seq[i].SeqHeader);
                                bc.R1OutSW.WriteLine(lstR1Seq[i].SeqData);
                                bc.R1OutSW.WriteLine(lstR1Seq[i].SeqComment);
                                bc.R1OutSW.WriteLine(lstR1Seq[i].SeqQuality);

                                bc.R2OutSW.WriteLine(lstR2Seq[i].SeqHeader);
                                bc.R2OutSW.WriteLine(lstR2Seq[i].SeqData);
                                bc.R2OutSW.WriteLine(lstR2Seq[i].SeqComment);
                                bc.R2OutSW.WriteLine(lstR2Seq[i].SeqQuality);
                                matchedRead = "";
                                continue;
                            case "R2": //Matches Reverse Barcode
                                bc.R1OutSW.WriteLine(lstR1Seq[i].SeqHeader);
                                bc.R1OutSW.WriteLine(lstR1Seq[i].SeqData);
                                bc.R1OutSW.WriteLine(lstR1Seq[i].SeqComment);
                                bc.R1OutSW.WriteLine(lstR1Seq[i].SeqQuality);

                                bc.R2OutSW.WriteLine(lstR2Seq[i].SeqHeader);
                                bc.R2OutSW.WriteLine(lstR2Seq[i].SeqData);
                                bc.R2OutSW.WriteLine(lstR2Seq[i].SeqComment);
                                bc.R2OutSW.WriteLine(lstR2Seq[i].SeqQuality);
                                matchedRead = "";
                                continue;
                            case "R1R2": //Matches both Forward and Reverse Barcode
                                bc.R1OutSW.WriteLine(lstR1Seq[i].SeqHeader);
                                bc.R1OutSW.WriteLine(lstR1Seq[i].SeqData);
                                bc.R1OutSW.WriteLine(lstR1Seq[i].SeqComment);
                                bc.R1OutSW.WriteLine(lstR1Seq[i].SeqQuality);

                                bc.R2OutSW.WriteLine(lstR2Seq[i].SeqHeader);
                                bc.R2OutSW.WriteLine(lstR2Seq[i].SeqData);
                                bc.R2OutSW.WriteLine(lstR2Seq[i].SeqComment);
                                bc.R2OutSW.WriteLine(lstR2Seq[i].SeqQuality);
                                matchedRead = "";
                                continue;
                            // Neither read starts with the barcode, so nothing is written for it.
                            default:
                                matchedRead = "";
                                continue;
                        }
                    }
                }
                // The header row is skipped because SetBCData left its writers null. Each pair
                // closes writer, then gzip stream, then file, so the gzip trailer is written
                // before the file closes.
                foreach (Barcode bc in lstBarcode)
                {
                    if (bc.BarcodeSequence != "BarcodeSequence")
                    {
                        bc.R1OutSW.Close();
                        bc.R1Comp.Close();
                        bc.R1OutFS.Close();

                        bc.R2OutSW.Close();
                        bc.R2Comp.Close();
                        bc.R2OutFS.Close();
                    }
                }
                success = true;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                locker.ReleaseWriterLock();
            }
            return success;
        }
    }
}
