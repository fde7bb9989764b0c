/*
 * Parses FASTQ read headers into identifier fields and finds reads that begin with a known barcode
 * directly followed by a linker primer. MakeSeq splits a header into a SeqID and a short SeqDef
 * key. The CheckForBarcode overloads test one read against a barcode list or metadata rows, and
 * also try A, C, G and T in place of a leading N. CheckDTForBarcode works on whole tables with
 * exact prefix matching: GetDtSeqsWithBarcode collects the seqdef of each matching read,
 * GetDtSequencesWithBarcodes uses those keys to select read rows, and the result goes to a
 * DataUtility removal method chosen by remBc and remLP.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace FASTqProcessor
{
    public class Sequence
    {
        /// <summary>
        /// Identifier parts of one read header; MakeSeq fills only the fields that fit the header's
        /// piece count, and the rest stay null.
        /// </summary>
        public struct SeqID
        {
            public String InstName;
            public String RunID;
            public String FlowCellID;
            public String FlowCellLane;
            public String TileNumber;
            public String XCoord;
            public String YCoord;
            public String PrMem;
            public String Filtered;
            public String CtrlBits;
            public String IdxSeq;
        }
        private SeqID _seqID;
        public SeqID seqID
        {
            get { return _seqID; }
            set { _seqID = value; }
        }
        private String _Read;
        public String Read
        {
            get { return _Read; }
            set { _Read = value; }
        }
        private String _SeqDef;
        public String SeqDef
        {
            get { return _SeqDef; }
            set { _SeqDef = value; }
        }
        private string _SeqHeader;
        public string SeqHeader
        {
            get { return _SeqHeader; }
            set { _SeqHeader = value; }
        }
        private String _SeqData;
        public String SeqData
        {
            get { return _SeqData; }
            set { _SeqData = value; }
        }
        private String _SeqComment;
        public String SeqComment
        {
            get { return _SeqComment; }
            set { _SeqComment = value; }
        }
        private String _SeqQuality;
        public String SeqQuality
        {
            get { return _SeqQuality; }
            set { _SeqQuality = value; }
        }
        private String _Barcode;
        public String Barcode
        {
            get { return _Barcode; }
            set { _Barcode = value; }
        }
        private String _BCQuality;
        public String BCQuality
        {
            get { return _BCQuality; }
            set { _BCQuality = value; }
        }
        private string _LinkerPrimer;
        public string LinkerPrimer
        {
            get { return _LinkerPrimer; }
            set { _LinkerPrimer = value; }
        }
        private string _SampleName;
        public string SampleName
        {
            get { return _SampleName; }
            set { _SampleName = value; }
        }

        /// <summary>
        /// False on a new Sequence; the CheckForBarcode overloads only ever set it to true, and
        /// only when a barcode and a primer both match.
        /// </summary>
        private bool _hasBarcode;
        public bool hasBarcode
        {
            get { return _hasBarcode; }
            set { _hasBarcode = value; }
        }
        private Barcode _BC;
        public Barcode BC
        {
            get { return _BC; }
            set { _BC = value; }
        }

        public Sequence()
        {

        }

        /// <summary>
        /// The number of pieces picks the layout: 1, 3 or 11. Any other count leaves SeqDef null
        /// and every SeqID field null, but SeqHeader and Read are still set.
        /// </summary>
        public static Sequence MakeSeq(String line, String Read)
        {
            String Header = "";
            String SeqDef = null;
            Sequence newSeq = new Sequence();
            Sequence.SeqID newSeqID = new SeqID();
            // Turning colons into spaces lets one Split handle both separators:
            // 'M1:5:FC1:1:1101:1500:2000 1:N:0:ACGT' gives 11 pieces.
            Header = line.Replace(':', ' ');
            // Adjacent separators give empty pieces that still count, so 'a::b' yields 3 pieces
            // and is read as the three-field layout with an empty XCoord.
            String[] tmp = Header.Split(new char[] { ' ' });

            if (tmp.Length == 1)
            {
                // A line with no '/' leaves FlowCellID null.
                tmp = line.Split(new char[] { '/' });
                newSeqID = new SeqID();
                // 'ABC/1' gives InstName 'ABC' and FlowCellID '1'; text after a second '/' is
                // ignored.
                newSeqID.InstName = tmp[0];
                newSeqID.FlowCellID = tmp.ElementAtOrDefault(1);

                SeqDef = line;
            }
            else if (tmp.Length == 3) //casava 1.2 read with minimal seq def
            {

                newSeqID = new SeqID();
                newSeqID.InstName = tmp[0];
                newSeqID.XCoord = tmp[1];
                newSeqID.YCoord = tmp[2];

                SeqDef = String.Format("{0}:{1}:{2}", tmp[0], tmp[1], tmp[2]);
            }
            else if (tmp.Length == 11) //casava 1.8 read with full seq def
            {
                newSeqID = new SeqID();
                newSeqID.InstName = tmp[0];
                newSeqID.RunID = tmp[1];
                newSeqID.FlowCellID = tmp[2];
                newSeqID.FlowCellLane = tmp[3];
                newSeqID.TileNumber = tmp[4];
                newSeqID.XCoord = tmp[5];
                newSeqID.YCoord = tmp[6];
                newSeqID.PrMem = tmp[7];
                newSeqID.Filtered = tmp[8];
                newSeqID.CtrlBits = tmp[9];
                newSeqID.IdxSeq = tmp[10];

                // Only the first seven pieces form SeqDef, so the example above gives
                // 'M1:5:FC1:1:1101:1500:2000'. Headers that differ only in the PrMem, Filtered,
                // CtrlBits or IdxSeq pieces share one SeqDef.
                SeqDef = String.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}", tmp[0], tmp[1], tmp[2], tmp[3], tmp[4], tmp[5], tmp[6]);
            }

            newSeq.SeqDef = SeqDef;
            newSeq.seqID = newSeqID;
            newSeq.SeqHeader = line;
            newSeq.Read = Read;
            return newSeq;
        }
        /// <summary>
        /// Barcodes are tried in list order, and for each barcode that begins the read, primers are
        /// tried in list order against the bases right after it. The first primer hit records the
        /// barcode and primer on seq. The same seq object is returned, with SeqData set to the
        /// untrimmed read whether or not anything matched.
        /// </summary>
        public static Sequence CheckForBarcode(Sequence seq, String seqData, List<Barcode> BClist, List<String> LPList)
        {
            String bcSeq = seqData;
            string seqPlusBC = null;
            char[] bases;

            foreach (Barcode bc in BClist)
            {
                //if the sequence has an N at the start, try to replace it with each of the bases and check if it has a barcode
                if (bcSeq.StartsWith("N"))
                {
                    // Only the first base is substituted. With barcode 'ACGT' and primer
                    // 'GTGCCAGC', read 'NCGTGTGCCAGC' matches once A is tried.
                    bases = new char[] { 'A', 'C', 'G', 'T' };
                    foreach (char b in bases)
                    {
                        seqPlusBC = b + bcSeq.Substring(1);
                        if (seqPlusBC.StartsWith(bc.BarcodeSequence))
                        {
                            // StartsWith has already shown the read is at least as long as the
                            // barcode, so this Substring stays in range.
                            seqPlusBC = seqPlusBC.Substring(bc.BarcodeSequence.Length);
                            foreach (String lp in LPList)
                            {
                                if (seqPlusBC.StartsWith(lp))
                                {
                                    seq.hasBarcode = true;
                                    seq.BC = bc;
                                    seq.LinkerPrimer = lp;
                                    break;
                                }
                            }
                            if (seq.hasBarcode) break; //if this base allowed the sequence to be read, break
                        }
                    }
                }
                else if (bcSeq.StartsWith(bc.BarcodeSequence))//check if fastq sequence has one of the barcodes in BClist
                {
                    seqPlusBC = bcSeq.Substring(bc.BarcodeSequence.Length);
                    foreach (String lp in LPList)
                    {
                        if (seqPlusBC.StartsWith(lp))
                        {
                            seq.hasBarcode = true;
                            seq.BC = bc;
                            seq.LinkerPrimer = lp;
                            break;
                        }
                    }
                    if (seq.hasBarcode) break;
                }
            }
            seq.SeqData = seqData;
            return seq;
        }
        /// <summary>
        /// Matching works as in the list overload, but the candidate barcodes come from metadata
        /// rows in table order.
        /// </summary>
        public static Sequence CheckForBarcode(Sequence seq, String seqData, DataTable dtMetadata, List<String> LPList)
        {
            String bcSeq = seqData;
            string seqPlusBC = null;

            foreach (DataRow dr in dtMetadata.Rows)
            {
                // A fresh Barcode is built for each row, so a matched BC is not shared with other
                // sequences. Field<string> returns null for a DBNull cell, and a null
                // BarcodeSequence makes StartsWith below throw.
                Barcode bc = new Barcode();
                bc.SampleId = dr.Field<string>("#SampleID");
                bc.BarcodeSequence = dr.Field<string>("BarcodeSequence");
                bc.LinkerPrimerSequence = dr.Field<string>("LinkerPrimerSequence");
                bc.BarcodeName = dr.Field<string>("BarcodeName");
                bc.ReversePrimer = dr.Field<string>("ReversePrimer");
                bc.ProjectName = dr.Field<string>("ProjectName");
                bc.Description = dr.Field<string>("Description");

                //if the sequence has an N at the start, try to replace it with each of the bases and check if it has a barcode
                if (bcSeq.StartsWith("N"))
                {
                    char[] bases = new char[] { 'A', 'C', 'G', 'T' };
                    foreach (char b in bases)
                    {
                        seqPlusBC = b + bcSeq.Substring(1);
                        if (seqPlusBC.StartsWith(bc.BarcodeSequence))
                        {
                            seqPlusBC = seqPlusBC.Substring(bc.BarcodeSequence.Length);
                            foreach (String lp in LPList)
                            {
                                if (seqPlusBC.StartsWith(lp))
                                {
                                    seq.hasBarcode = true;
                                    seq.BC = bc;
                                    seq.LinkerPrimer = lp;
                                    break;
                                }
                            }
                            if (seq.hasBarcode) break; //if this base allowed the sequence to be read, break
                        }
                    }
                }
                else if (bcSeq.StartsWith(bc.BarcodeSequence))//check if fastq sequence has one of the barcodes in the metadata
                {
                    seqPlusBC = bcSeq.Substring(bc.BarcodeSequence.Length);
                    foreach (String lp in LPList)
                    {
                        if (seqPlusBC.StartsWith(lp))
                        {
                            seq.hasBarcode = true;
                            seq.BC = bc;
                            seq.LinkerPrimer = lp;
                            break;
                        }
                    }
                    if (seq.hasBarcode) break;
                }
            }
            seq.SeqData = seqData;
            return seq;
        }
        /// <summary>
        /// Reads are kept only if their seqdef belongs to a matched read, each one is given its
        /// barcode and the rows are sorted by seqdef. When remBc and remLP are both false, no
        /// removal method runs.
        /// </summary>
        public static DataTable CheckDTForBarcode(DataTable dtFastq, DataTable dtMetadata, List<String> LPList, bool remBc, bool remLP)
        {
            DataTable dtNewFastq = dtFastq.Clone();
            
            // The first metadata barcode and the first primer fix the lengths used for every row.
            // An empty metadata table or primer list throws here.
            int bcLen = dtMetadata.Rows[0].Field<string>("BarcodeSequence").Length;
            int lpLen = LPList[0].Length;
            DataTable dtBcSeqs = GetDtSeqsWithBarcode(dtFastq, dtMetadata, LPList);
            // The table returned here must have header, seq, comment, qual, seqdef and hasBarcode
            // as its first six columns, plus one more, because GetDtSequencesWithBarcodes loads
            // seven values by position.
            dtNewFastq = DataUtility.SetHasBarcode(dtFastq, dtBcSeqs);
            dtNewFastq = GetDtSequencesWithBarcodes(dtNewFastq, dtBcSeqs);
            if (remBc && remLP) dtNewFastq = DataUtility.RemoveBarcodeAndLinkerPrimer(dtNewFastq, bcLen, lpLen);
            else if (remBc) dtNewFastq = DataUtility.RemoveBarcodeOnly(dtNewFastq, bcLen);
            else if (remLP) dtNewFastq = DataUtility.RemoveLinkerPrimerOnly(dtNewFastq, lpLen);

            return dtNewFastq;
        }
        /// <summary>
        /// Returns one row per distinct header, seqdef and barcode for reads whose first bclen
        /// bases equal a metadata BarcodeSequence and whose next lplen bases equal an LPList entry.
        /// Unlike CheckForBarcode, a leading N is not tried as other bases.
        /// </summary>
        private static DataTable GetDtSeqsWithBarcode(DataTable dtFastq, DataTable dtMetadata, List<String> LPList)
        {
            DataTable dtBcSeqs = new DataTable();
            dtBcSeqs.Columns.Add("header", typeof(String));
            dtBcSeqs.Columns.Add("seqdef", typeof(String));
            dtBcSeqs.Columns.Add("barcode", typeof(String));
            // The joins compare fixed-length substrings, so a barcode or primer of any other
            // length never matches. For example, with bclen 4 and lplen 8, the read 'ACGTGTGCCAGC'
            // is split into 'ACGT' and 'GTGCCAGC'.
            int bclen = dtMetadata.Rows[0].Field<String>("BarcodeSequence").Length;
            int lplen = LPList[0].Length;
            // Reads shorter than barcode plus primer cannot carry both and are skipped.
            var query = from seq in dtFastq.AsEnumerable()
                        where seq.Field<string>("seq").Length >= bclen + lplen
                        join bc in dtMetadata.AsEnumerable()
                        on seq.Field<string>("seq").Substring(0, bclen) equals bc.Field<string>("BarcodeSequence")
                        join lp in LPList
                        on seq.Field<string>("seq").Substring(bclen, lplen) equals lp
                        select dtBcSeqs.LoadDataRow(new object[] { seq.Field<string>("header"), seq.Field<string>("seqdef"), bc.Field<String>("BarcodeSequence") }, false);
            
            dtBcSeqs.Clear();
            // Enumerating the query here runs the joins and the LoadDataRow calls. A barcode that
            // appears in several metadata rows yields one identical result per row.
            query.Distinct().CopyToDataTable(dtBcSeqs, LoadOption.OverwriteChanges);
            List<String> columns = new List<String>();
            foreach (DataColumn c in dtBcSeqs.Columns)
            {
                columns.Add(c.ColumnName);
            }
            // With distinct set to true, ToTable keeps one row per combination of all columns,
            // which collapses those repeats, and the view sorts seqdef as ascending text.
            DataTable dtSorted = new DataView(dtBcSeqs) { Sort = "seqdef ASC" }.ToTable(true, columns.ToArray());
            return dtSorted;
        }
        /// <summary>
        /// The inner join on seqdef drops unmatched reads. Every read row sharing a matched seqdef
        /// is kept, even one whose own sequence lacked a barcode.
        /// </summary>
        private static DataTable GetDtSequencesWithBarcodes(DataTable dtFastq, DataTable dtBcSeqs)
        {
            DataTable dtNewFastq = dtFastq.Clone();
            // Field<Boolean> throws if a hasBarcode cell is DBNull.
            var query = from seq in dtFastq.AsEnumerable()
                        join bc in dtBcSeqs.AsEnumerable()
                        on seq.Field<string>("seqdef") equals bc.Field<string>("seqdef")
                        select dtNewFastq.LoadDataRow(new object[] { seq.Field<string>("header"), seq.Field<string>("seq"), seq.Field<string>("comment"), seq.Field<string>("qual"), seq.Field<string>("seqdef"), seq.Field<Boolean>("hasBarcode"), bc.Field<String>("barcode") }, false);

            dtNewFastq.Clear();
            query.Distinct().CopyToDataTable(dtNewFastq, LoadOption.OverwriteChanges);
            List<String> columns = new List<String>();
            foreach (DataColumn c in dtNewFastq.Columns)
            {
                columns.Add(c.ColumnName);
            }
            // Rows equal in all seven columns collapse to one before the result is ordered by
            // seqdef.
            DataTable dtSorted = new DataView(dtNewFastq) { Sort = "seqdef ASC" }.ToTable(true, columns.ToArray());
            return dtSorted;
        }
    }
}
