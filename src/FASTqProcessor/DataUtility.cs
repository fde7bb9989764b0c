/*
 * Splits FASTQ reads by barcode and offers DataTable helpers for the same reads. GetQiimeData
 * reads four-line records. It looks for a barcode plus linker at the start of each read, or their
 * reverse complement at its end, trims the barcode and passes each hit to WriteSequence.
 * WriteSequence writes a read record and a matching barcode record under one shared lock. The
 * parsers load FASTQ or tab-delimited files into tables of strings, SetHasBarcode joins barcodes
 * onto a copy of the reads by seqdef, and the Remove methods cut fixed or per-row lengths from the
 * front of seq and qual in place.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;

namespace FASTqProcessor
{
    class DataUtility
    {
        /// <summary>
        /// Shared by every WriteSequence call, so one caller's eight output lines are written as a
        /// unit and never interleave with another caller's lines on the same writers.
        /// </summary>
        static ReaderWriterLock locker = new ReaderWriterLock();
        /// <summary>
        /// Percentage of seqCount handled so far by GetQiimeData. It is reset to 0 at the start of
        /// each call and updated after each record, and because it is static, overlapping calls
        /// share it.
        /// </summary>
        public static int progress = 0;
        /// <summary>
        /// Expects records of exactly four lines: header, bases, comment and quality. A quality
        /// line under 8 characters makes Substring throw. Returns the outcome of the last write, so
        /// the result is false when no read matched any barcode and linker.
        /// </summary>
        public static bool GetQiimeData(string FastqFile, List<Barcode> lstBarcodes, List<string> LinkerPrimers, StreamWriter swRead, StreamWriter swBC, int seqCount)
        {
            // Not reset for each record: once a write succeeds, this stays true until a later
            // write fails.
            bool seqWritten = false;
            FileStream fs = new FileStream(FastqFile, FileMode.Open);
            BufferedStream bs = new BufferedStream(fs);
            StreamReader sr = new StreamReader(bs);
            string SeqString = null;
            string comBC = null;
            int counter = 0;
            progress = 0;
            while (!sr.EndOfStream)
            {
                SeqString = sr.ReadLine();
                Sequence seq = Sequence.MakeSeq(SeqString, "R1");
                seq.SeqData = sr.ReadLine();
                seq.SeqComment = sr.ReadLine();
                seq.SeqQuality = sr.ReadLine();
                // Default barcode quality taken from the first 8 quality characters; a match below
                // replaces it with a slice the length of the matched barcode.
                seq.BCQuality = seq.SeqQuality.Substring(0, 8);
                // go thru list of barcode objects
                foreach (Barcode bc in lstBarcodes)
                {
                    // Both tests below depend on the linker, so a read is trimmed and written for
                    // the one linker it carries.
                    foreach(string linker in LinkerPrimers)
                    {
                        // For example, barcode ACGT and linker GG give ACGTGG, which must open the
                        // read for the forward test.
                        comBC = bc.BarcodeSequence + linker;
                        if (seq.SeqData.StartsWith(comBC))
                        {
                            // Only the barcode is cut, so the linker stays at the start of the
                            // written read. The read is changed in place, so later barcode and
                            // linker tests see the trimmed bases.
                            seq.SeqData = seq.SeqData.Substring(bc.BarcodeSequence.Length);
                            // Taken before the barcode is cut from the quality, so this holds the
                            // quality of the barcode itself.
                            seq.BCQuality = seq.SeqQuality.Substring(0, bc.BarcodeSequence.Length);
                            seq.SeqQuality = seq.SeqQuality.Substring(bc.BarcodeSequence.Length);
                            seq.Barcode = bc.BarcodeSequence;
                            // write out sequence 
                            seqWritten = WriteSequence(seq, swRead, swBC);
                        }
                        else if (seq.SeqData.EndsWith(RevAndComp.ReverseAndComplement(comBC)))
                        {
                            // A read ending in the reverse complement of barcode plus linker is
                            // flipped to the forward strand, so the barcode leads again and is cut
                            // from the front. For example, ACGTGG reverse-complemented is CCACGT.
                            seq.SeqData = RevAndComp.ReverseAndComplement(seq.SeqData).Substring(bc.BarcodeSequence.Length);
                            // Quality is only reversed, not complemented, to stay aligned base for
                            // base with the flipped sequence; the barcode's part is taken first.
                            seq.BCQuality = RevAndComp.ReverseString(seq.SeqQuality).Substring(0, bc.BarcodeSequence.Length);
                            seq.SeqQuality = RevAndComp.ReverseString(seq.SeqQuality).Substring(bc.BarcodeSequence.Length);
                            seq.Barcode = bc.BarcodeSequence;
                            // write out sequence 
                            seqWritten = WriteSequence(seq, swRead, swBC);
                        }
                    }
                }
                counter++;
                // Integer percent of seqCount: 50 records of 200 gives 25.
                progress = (int)(((float)counter * 100) / seqCount);
                // Stops when a barcoded record could not be written; a record with no barcode is
                // skipped and the next one read.
                if (seq.Barcode != null && !seqWritten)
                {
                    break;
                }
            }
            // Closing the reader also closes the buffered stream and file stream beneath it.
            sr.Close();
            return seqWritten;
        }

        // write sequences
        public static bool WriteSequence(Sequence Seq, StreamWriter swReads, StreamWriter swBC)
        {
            bool seqWritten = false;
            try
            {
                // Waits up to int.MaxValue milliseconds, about 24.8 days, to get the lock.
                locker.AcquireWriterLock(int.MaxValue);
                // Both records carry the same SeqDef and are written in the same order, so the nth
                // read record pairs with the nth barcode record.
                swReads.WriteLine(Seq.SeqDef);
                swReads.WriteLine(Seq.SeqData);
                swReads.WriteLine(Seq.SeqComment);
                swReads.WriteLine(Seq.SeqQuality);
                swBC.WriteLine(Seq.SeqDef);
                swBC.WriteLine(Seq.Barcode);
                swBC.WriteLine(Seq.SeqComment);
                swBC.WriteLine(Seq.BCQuality);
                seqWritten = true;
            }
            catch(Exception e)
            {
                // A failed write is shown in a message box and returns false, which ends
                // GetQiimeData's loop when the read had a barcode.
                MessageBox.Show(e.Message);
            }
            finally
            {
                locker.ReleaseWriterLock();
            }
            return seqWritten;
        }

        // write sequences to data table
        public static DataTable ParseFastQToDataTable(string fastqFile)
        {
            // Lines that do not start with @ are skipped until a header is found. Each header then
            // takes the next three lines as bases, comment and quality, so a quality line starting
            // with @ is never mistaken for a header.
            StreamReader sr = new StreamReader(fastqFile);
            DataTable fastq = new DataTable("fastq");
            fastq.Columns.Add("header", typeof(string));
            fastq.Columns.Add("seq", typeof(string));
            fastq.Columns.Add("comment", typeof(string));
            fastq.Columns.Add("qual", typeof(string));
            while(!sr.EndOfStream)
            {
                string line = sr.ReadLine();
                if(line.StartsWith("@"))
                {
                    DataRow dr = fastq.NewRow();
                    // Replace removes every @ in the header, not only the leading one.
                    line = line.Replace("@", "");
                    string seq = sr.ReadLine();
                    string comment = sr.ReadLine();
                    string qual = sr.ReadLine();
                    dr.ItemArray = new object[] { line, seq, comment, qual };
                    fastq.Rows.Add(dr);
                }
            }
            sr.Close();
            return fastq;
        }
        /// <summary>
        /// Parses exactly as the one-argument overload does; only the table name differs.
        /// </summary>
        public static DataTable ParseFastQToDataTable(string fastqFile, string tablename)
        {
            StreamReader sr = new StreamReader(fastqFile);
            DataTable fastq = new DataTable(tablename);
            fastq.Columns.Add("header", typeof(string));
            fastq.Columns.Add("seq", typeof(string));
            fastq.Columns.Add("comment", typeof(string));
            fastq.Columns.Add("qual", typeof(string));
            while(!sr.EndOfStream)
            {
                string line = sr.ReadLine();
                if(line.StartsWith("@"))
                {
                    DataRow dr = fastq.NewRow();
                    line = line.Replace("@", "");
                    string seq = sr.ReadLine();
                    string comment = sr.ReadLine();
                    string qual = sr.ReadLine();
                    dr.ItemArray = new object[] { line, seq, comment, qual };
                    fastq.Rows.Add(dr);
                }
            }
            sr.Close();
            return fastq;
        }

        /// <summary>
        /// Reads a tab-delimited file into a table of strings. With topRowAsFields the first line
        /// gives the column names; otherwise columns names them, or the table's defaults do.
        /// Blank lines are skipped.
        /// </summary>
        public static DataTable ParseTabFileToDataTable(string file, string tableName, List<string> columns, bool topRowAsFields)
        {
            DataTable dt = new DataTable(tableName);
            string[] lines = File.ReadAllLines(file);
            int first = 0;
            if (topRowAsFields && lines.Length > 0)
            {
                // The header row replaces any column list passed in.
                columns = new List<string>(lines[0].Split('\t'));
                first = 1;
            }
            if (columns != null)
            {
                foreach (string c in columns)
                {
                    // A repeated name, whether in columns or in the header row, makes Columns.Add
                    // throw.
                    dt.Columns.Add(c, typeof(string));
                }
            }
            for (int i = first; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length == 0)
                {
                    continue;
                }
                string[] fields = lines[i].Split('\t');
                // A row wider than the known columns adds columns with default names and the
                // default string type. For example, with two header fields, a three-field row adds
                // a third column that earlier rows leave null.
                while (dt.Columns.Count < fields.Length)
                {
                    dt.Columns.Add();
                }
                DataRow dr = dt.NewRow();
                for (int f = 0; f < fields.Length; f++)
                {
                    // Fields past the end of a short row stay DBNull.
                    dr[f] = fields[f];
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// Returns a copy of the reads with the columns hasBarcode and barcode added: true, with
        /// the barcode, for every read whose seqdef is in dtBcSeqs.
        /// </summary>
        public static DataTable SetHasBarcode(DataTable dtFastq, DataTable dtBcSeqs)
        {
            DataTable dt = dtFastq.Copy();
            // Each column is added only when missing, so the method can be run again on its own
            // output.
            if (!dt.Columns.Contains("hasBarcode"))
            {
                dt.Columns.Add("hasBarcode", typeof(bool));
            }
            if (!dt.Columns.Contains("barcode"))
            {
                dt.Columns.Add("barcode", typeof(string));
            }
            Dictionary<string, string> barcodes = new Dictionary<string, string>();
            foreach (DataRow r in dtBcSeqs.Rows)
            {
                // Assigning through the indexer lets a repeated seqdef keep its last barcode
                // instead of throwing.
                barcodes[r.Field<string>("seqdef")] = r.Field<string>("barcode");
            }
            foreach (DataRow r in dt.Rows)
            {
                string bc;
                bool found = barcodes.TryGetValue(r.Field<string>("seqdef"), out bc);
                r["hasBarcode"] = found;
                // Reads without a barcode get DBNull here, and RemoveLinkerPrimerOnly would then
                // get a null barcode for that row.
                r["barcode"] = found ? (object)bc : DBNull.Value;
            }
            return dt;
        }

        /// <summary>
        /// Cuts barcode and linker primer from the start of seq and qual.
        /// </summary>
        public static DataTable RemoveBarcodeAndLinkerPrimer(DataTable dt, int bcLen, int lpLen)
        {
            // For example, a 12-base barcode and a 19-base linker cut the first 31 characters of
            // seq and qual.
            return RemoveBarcodeOnly(dt, bcLen + lpLen);
        }

        /// <summary>
        /// Edits the rows of dt in place and returns the same table; a seq or qual shorter than
        /// bcLen makes Substring throw.
        /// </summary>
        public static DataTable RemoveBarcodeOnly(DataTable dt, int bcLen)
        {
            foreach (DataRow r in dt.Rows)
            {
                r["seq"] = r.Field<string>("seq").Substring(bcLen);
                r["qual"] = r.Field<string>("qual").Substring(bcLen);
            }
            return dt;
        }

        /// <summary>
        /// Cuts the linker primer that follows the row's barcode and keeps the barcode.
        /// </summary>
        public static DataTable RemoveLinkerPrimerOnly(DataTable dt, int lpLen)
        {
            foreach (DataRow r in dt.Rows)
            {
                // Each row's own barcode length sets the cut point, so rows may carry barcodes of
                // different lengths. For example, barcode ACGT, lpLen 3 and seq ACGTTTTGGA give
                // ACGT plus GGA, that is ACGTGGA.
                int bcLen = r.Field<string>("barcode").Length;
                string seq = r.Field<string>("seq");
                string qual = r.Field<string>("qual");
                r["seq"] = seq.Substring(0, bcLen) + seq.Substring(bcLen + lpLen);
                r["qual"] = qual.Substring(0, bcLen) + qual.Substring(bcLen + lpLen);
            }
            return dt;
        }
    }
}
