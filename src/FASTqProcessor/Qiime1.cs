/*
 * Splits paired reads by sample barcode and writes them out as gzip-compressed FASTQ. The caller
 * fills Q1paths, lstBarcode and the parallel lists lstR1Seq and lstR2Seq, then calls
 * WriteSequences. That method opens one R1/R2 writer pair per barcode through SetBCData and checks
 * each read pair against every barcode prefix. It trims the barcode from whichever read carries it
 * and records the barcode with its qualities in the R1Index and R2Index files. WriteGZFile
 * separately compresses one existing file into the same qiime1 folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.IO.Compression;
using System.Security.Permissions;

namespace FASTqProcessor
{
    public class Qiime1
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
        /// Static, so all Qiime1 instances share it and only one WriteSequences runs at a time
        /// across them; Qiime2 declares its own lock, so the two classes do not exclude each other.
        /// </summary>
        static ReaderWriterLock locker = new ReaderWriterLock();
        public DebugInfo debug;
        public Paths Q1paths;
        /// <summary>
        /// lstR1Seq and lstR2Seq are read by position: entry i of one is the mate of entry i of the
        /// other, and lstR2Seq needs at least as many entries as lstR1Seq or the indexing in
        /// WriteSequences throws.
        /// </summary>
        public List<Sequence> lstSeq;
        public List<Sequence> lstR1Seq;
        public List<Sequence> lstR2Seq;
        public List<Barcode> lstBarcode;
        public List<Sample> R1Idxs;
        public List<Sample> R2Idxs;
        MainForm mForm;

        public Qiime1()
        {
            Q1paths = new Paths();
            lstBarcode = new List<Barcode>();
            R1Idxs = new List<Sample>();
            R2Idxs = new List<Sample>();
            lstSeq = new List<Sequence>();
            lstR1Seq = new List<Sequence>();
            lstR2Seq = new List<Sequence>();
            debug = new DebugInfo();

        }

        /// <summary>
        /// Opens a gzip writer pair for every barcode, header row included. The files are created
        /// anew, so a rerun replaces the existing data rather than adding a gzip member after it.
        /// </summary>
        public void SetBCData()
        {
            string tmpPath = null;
            string tmpPath2 = null;

            foreach(Barcode tmpBC in lstBarcode)
            {
                // For sample S1, OutR1File _R1 and Ext .fastq the name ends in
                // \qiime1\S1_R1.fastq.gz; two barcodes with the same SampleId get the same path.
                tmpPath = Q1paths.OutPath +
                    @"\qiime1\" + tmpBC.SampleId +
                    Q1paths.OutR1File +
                    Q1paths.Ext +
                    ".gz";

                tmpPath2 = Q1paths.OutPath +
                    @"\qiime1\" + tmpBC.SampleId +
                    Q1paths.OutR2File +
                    Q1paths.Ext +
                    ".gz";

                // File.Open does not create folders, so OutPath\qiime1 must already exist. Barcode
                // is a class, since members of the foreach variable are assigned, so the streams
                // stay on the objects in lstBarcode for WriteSequences to write to and close.
                tmpBC.R1OutFS = File.Open(tmpPath, FileMode.Create);
                tmpBC.R2OutFS = File.Open(tmpPath2, FileMode.Create);
                tmpBC.R1Comp = new GZipStream(tmpBC.R1OutFS, CompressionMode.Compress);
                tmpBC.R2Comp = new GZipStream(tmpBC.R2OutFS, CompressionMode.Compress);
                tmpBC.R1OutSW = new StreamWriter(tmpBC.R1Comp);
                tmpBC.R2OutSW = new StreamWriter(tmpBC.R2Comp);
                // FASTQ lines end in a bare line feed rather than the Windows default of carriage
                // return plus line feed.
                tmpBC.R1OutSW.NewLine = "\n";
                tmpBC.R2OutSW.NewLine = "\n";
            }
            
        }

        /// <summary>
        /// Returns true once every file is written and closed; any failure propagates as an
        /// exception instead of a false result.
        /// </summary>
        public bool WriteSequences()
        {
            bool success = false;
            string matchedRead = "";
            // Taken before the try, so the finally releases only a lock that is held and an error
            // opening the files reaches the caller.
            locker.AcquireWriterLock(Int32.MaxValue);
            try
            {
                SetBCData();

                // Each matched pair adds one record to both files, whichever read matched: R1Index
                // always gets a read-1 header and R2Index a read-2 header.
                string tmpPath = Q1paths.OutPath + @"\qiime1\R1Index" + Q1paths.Ext + ".gz";
                string tmpPath2 = Q1paths.OutPath + @"\qiime1\R2Index" + Q1paths.Ext + ".gz";

                IdxFile R1IdxOut = new IdxFile();
                IdxFile R2IdxOut = new IdxFile();

                R1IdxOut.SetFS(tmpPath, true);
                R2IdxOut.SetFS(tmpPath2, true);

                R1IdxOut.sw.NewLine = "\n";
                R2IdxOut.sw.NewLine = "\n";

                for (int i = 0; i < lstR1Seq.Count; i++)
                {
                    string seqOut = null;
                    string qualOut = null;
                    string barcodeKey_R1 = null;
                    // Every barcode is tried for every pair, and the continue statements in the
                    // switch move to the next barcode, so a pair matching several barcodes is
                    // written once for each.
                    foreach (Barcode bc_R1 in lstBarcode)
                    {
                        int seqOffSet = bc_R1.BarcodeSequence.Length;

                        // The check sits inside the barcode loop, so a pair whose definitions
                        // differ shows this blocking dialog once per barcode and is never written.
                        if (lstR1Seq[i].SeqDef != lstR2Seq[i].SeqDef)
                        {
                            MessageBox.Show("SeqDefs DO NOT match\n" +
                                lstR1Seq[i].SeqDef + "\n" +
                                lstR2Seq[i].SeqDef, "Mismatch Error");
                            continue;
                        }
                        // matchedRead collects which reads begin with the barcode: "R1", "R2",
                        // "R1R2", or empty for neither. Every switch branch resets it, so it
                        // starts empty for the next barcode. An empty barcode sequence matches
                        // both reads and trims nothing.
                        if (lstR1Seq[i].SeqData.StartsWith(bc_R1.BarcodeSequence))
                        {
                            matchedRead += "R1";
                        }
                        if (lstR2Seq[i].SeqData.StartsWith(bc_R1.BarcodeSequence))
                        {
                            matchedRead += "R2";
                        }

                        switch (matchedRead)
                        {
                            case "R1": //Matches Forward Barcode
                                lstR1Seq[i].Barcode = bc_R1.BarcodeSequence;
                                lstR1Seq[i].SampleName = bc_R1.SampleId;
                                lstR2Seq[i].Barcode = bc_R1.BarcodeSequence;
                                lstR2Seq[i].SampleName = bc_R1.SampleId;

                                // Read and quality are cut by the same barcode length so they stay
                                // equal in length. With barcode ACGT and read ACGTTTGA the output
                                // read is TTGA; quality IIIIHHHH becomes HHHH, and its first four
                                // characters, IIII, become barcodeKey_R1.
                                seqOut = lstR1Seq[i].SeqData;
                                seqOut = seqOut.Substring(seqOffSet);

                                qualOut = lstR1Seq[i].SeqQuality;
                                qualOut = qualOut.Substring(seqOffSet);

                                barcodeKey_R1 = lstR1Seq[i].SeqQuality.Substring(0, seqOffSet);

                                bc_R1.R1OutSW.WriteLine(lstR1Seq[i].SeqHeader);
                                bc_R1.R1OutSW.WriteLine(seqOut);
                                bc_R1.R1OutSW.WriteLine(lstR1Seq[i].SeqComment);
                                bc_R1.R1OutSW.WriteLine(qualOut);

                                // The R2 mate carries no barcode and is written as it was read.
                                bc_R1.R2OutSW.WriteLine(lstR2Seq[i].SeqHeader);
                                bc_R1.R2OutSW.WriteLine(lstR2Seq[i].SeqData);
                                bc_R1.R2OutSW.WriteLine(lstR2Seq[i].SeqComment);
                                bc_R1.R2OutSW.WriteLine(lstR2Seq[i].SeqQuality);

                                // The index record is FASTQ-shaped: the read's header, the barcode
                                // as sequence, the comment line and the barcode's own qualities.
                                R1IdxOut.sw.WriteLine(lstR1Seq[i].SeqHeader);
                                R1IdxOut.sw.WriteLine(lstR1Seq[i].Barcode);
                                R1IdxOut.sw.WriteLine(lstR1Seq[i].SeqComment);
                                R1IdxOut.sw.WriteLine(barcodeKey_R1);

                                // Rebuilds a read-2 header from R1's parsed fields in the
                                // instrument:run:flowcell:lane:tile:x:y
                                // read:filtered:control:index layout, leaving PrMem out. Fields I,
                                // R, F, L, T, X, Y with N, 0 and S give "I:R:F:L:T:X:Y 2:N:0:S".
                                string idx = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6} {7}:{8}:{9}:{10}", 
                                    lstR1Seq[i].seqID.InstName, 
                                    lstR1Seq[i].seqID.RunID, 
                                    lstR1Seq[i].seqID.FlowCellID,
                                    lstR1Seq[i].seqID.FlowCellLane, 
                                    lstR1Seq[i].seqID.TileNumber, 
                                    lstR1Seq[i].seqID.XCoord, 
                                    lstR1Seq[i].seqID.YCoord, 
                                    "2", 
                                    lstR1Seq[i].seqID.Filtered, 
                                    lstR1Seq[i].seqID.CtrlBits, 
                                    lstR1Seq[i].seqID.IdxSeq);
                                R2IdxOut.sw.WriteLine(idx);
                                R2IdxOut.sw.WriteLine(lstR1Seq[i].Barcode);
                                R2IdxOut.sw.WriteLine(lstR1Seq[i].SeqComment);
                                R2IdxOut.sw.WriteLine(barcodeKey_R1);

                                matchedRead = "";
                                continue;
                            // Mirror of the R1 case: the trimmed read goes to the R2 sample file,
                            // R2Index gets R2's own header, and the R1Index header is rebuilt from
                            // R1's fields with read number 1.
                            case "R2": //Matches Reverse Barcode
                                lstR2Seq[i].Barcode = bc_R1.BarcodeSequence;
                                lstR2Seq[i].SampleName = bc_R1.SampleId;
                                lstR1Seq[i].Barcode = bc_R1.BarcodeSequence;
                                lstR1Seq[i].SampleName = bc_R1.SampleId;

                                seqOut = lstR2Seq[i].SeqData;
                                seqOut = seqOut.Substring(seqOffSet);

                                qualOut = lstR2Seq[i].SeqQuality;
                                qualOut = qualOut.Substring(seqOffSet);

                                // The R2 read matched here, so the trimmed sequence, quality and
                                // index key come from R2; the R1 mate is written as it was read.
                                barcodeKey_R1 = lstR2Seq[i].SeqQuality.Substring(0, seqOffSet);

                                bc_R1.R1OutSW.WriteLine(lstR1Seq[i].SeqHeader);
                                bc_R1.R1OutSW.WriteLine(lstR1Seq[i].SeqData);
                                bc_R1.R1OutSW.WriteLine(lstR1Seq[i].SeqComment);
                                bc_R1.R1OutSW.WriteLine(lstR1Seq[i].SeqQuality);

                                bc_R1.R2OutSW.WriteLine(lstR2Seq[i].SeqHeader);
                                bc_R1.R2OutSW.WriteLine(seqOut);
                                bc_R1.R2OutSW.WriteLine(lstR2Seq[i].SeqComment);
                                bc_R1.R2OutSW.WriteLine(qualOut);

                                R2IdxOut.sw.WriteLine(lstR2Seq[i].SeqHeader);
                                R2IdxOut.sw.WriteLine(lstR1Seq[i].Barcode);
                                R2IdxOut.sw.WriteLine(lstR1Seq[i].SeqComment);
                                R2IdxOut.sw.WriteLine(barcodeKey_R1);

                                string idx1 = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6} {7}:{8}:{9}:{10}",
                                    lstR1Seq[i].seqID.InstName,
                                    lstR1Seq[i].seqID.RunID,
                                    lstR1Seq[i].seqID.FlowCellID,
                                    lstR1Seq[i].seqID.FlowCellLane,
                                    lstR1Seq[i].seqID.TileNumber,
                                    lstR1Seq[i].seqID.XCoord,
                                    lstR1Seq[i].seqID.YCoord,
                                    "1",
                                    lstR1Seq[i].seqID.Filtered,
                                    lstR1Seq[i].seqID.CtrlBits,
                                    lstR1Seq[i].seqID.IdxSeq);

                                R1IdxOut.sw.WriteLine(idx1);
                                R1IdxOut.sw.WriteLine(lstR2Seq[i].Barcode);
                                R1IdxOut.sw.WriteLine(lstR2Seq[i].SeqComment);
                                R1IdxOut.sw.WriteLine(barcodeKey_R1);

                                matchedRead = "";
                                continue;
                            // Both reads begin with the barcode, so both are trimmed and each
                            // index file gets that read's own header and barcode qualities; no
                            // header is rebuilt here.
                            case "R1R2": //Matches both Forward and Reverse Barcode
                                lstR2Seq[i].Barcode = bc_R1.BarcodeSequence;
                                lstR2Seq[i].SampleName = bc_R1.SampleId;
                                lstR1Seq[i].Barcode = bc_R1.BarcodeSequence;
                                lstR1Seq[i].SampleName = bc_R1.SampleId;

                                seqOut = lstR1Seq[i].SeqData;
                                seqOut = seqOut.Substring(seqOffSet);

                                qualOut = lstR1Seq[i].SeqQuality;
                                qualOut = qualOut.Substring(seqOffSet);

                                barcodeKey_R1 = lstR1Seq[i].SeqQuality.Substring(0, seqOffSet);

                                // R1's trimmed read and barcode quality are written before the
                                // values are taken again from R2 for its own sample and index files.
                                bc_R1.R1OutSW.WriteLine(lstR1Seq[i].SeqHeader);
                                bc_R1.R1OutSW.WriteLine(seqOut);
                                bc_R1.R1OutSW.WriteLine(lstR1Seq[i].SeqComment);
                                bc_R1.R1OutSW.WriteLine(qualOut);

                                R1IdxOut.sw.WriteLine(lstR1Seq[i].SeqHeader);
                                R1IdxOut.sw.WriteLine(lstR1Seq[i].Barcode);
                                R1IdxOut.sw.WriteLine(lstR1Seq[i].SeqComment);
                                R1IdxOut.sw.WriteLine(barcodeKey_R1);

                                seqOut = lstR2Seq[i].SeqData;
                                seqOut = seqOut.Substring(seqOffSet);

                                qualOut = lstR2Seq[i].SeqQuality;
                                qualOut = qualOut.Substring(seqOffSet);

                                barcodeKey_R1 = lstR2Seq[i].SeqQuality.Substring(0, seqOffSet);

                                bc_R1.R2OutSW.WriteLine(lstR2Seq[i].SeqHeader);
                                bc_R1.R2OutSW.WriteLine(seqOut);
                                bc_R1.R2OutSW.WriteLine(lstR2Seq[i].SeqComment);
                                bc_R1.R2OutSW.WriteLine(qualOut);

                                R2IdxOut.sw.WriteLine(lstR2Seq[i].SeqHeader);
                                R2IdxOut.sw.WriteLine(lstR2Seq[i].Barcode);
                                R2IdxOut.sw.WriteLine(lstR2Seq[i].SeqComment);
                                R2IdxOut.sw.WriteLine(barcodeKey_R1);

                                matchedRead = "";
                                continue;
                            default:
                                matchedRead = "";
                                continue;
                        }
                    }
                }
                R1IdxOut.Dispose();
                R2IdxOut.Dispose();
                R1IdxOut = null;
                R2IdxOut = null;

                foreach (Barcode bc in lstBarcode)
                {
                    // Every barcode's streams are closed, the header row's too, since SetBCData
                    // opened them all. Writer, then gzip, then file: closing the GZipStream writes
                    // the gzip trailer, which must happen before the underlying file closes.
                    bc.R1OutSW.Close();
                    bc.R1Comp.Close();
                    bc.R1OutFS.Close();

                    bc.R2OutSW.Close();
                    bc.R2Comp.Close();
                    bc.R2OutFS.Close();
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

        /// <summary>
        /// Compresses the file at FilePath byte for byte into OutPath\qiime1\OutFile.gz, replacing
        /// any file already there, without taking the class lock. Returns true or throws; a missing
        /// input makes File.Open throw.
        /// </summary>
        public bool WriteGZFile(string FilePath, string OutFile)
        {
            bool success = false;
            
            try
            {
                FileStream gzIn = File.Open(FilePath, FileMode.Open);
                string outPath = Q1paths.OutPath + @"\qiime1\" + OutFile + ".gz";
                FileStream gzOut = File.Create(outPath);
                GZipStream compOut = new GZipStream(gzOut, CompressionMode.Compress);
                gzIn.CopyTo(compOut);
                // The gzip stream is disposed before its file so the compressed tail and gzip
                // trailer reach the file before it closes.
                compOut.Dispose();
                gzOut.Dispose();
                gzIn.Dispose();
                success = true;
            }
            catch (Exception)
            {
                throw;
            }

            return success;
        }
    }
}
