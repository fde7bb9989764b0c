/*
 * Holds one sample's metadata from a tab-separated mapping file, along with the file streams, gzip
 * streams and writers that callers can attach for its R1, R2 and QIIME output. The static
 * ReadBarcodeFile reads a .txt map file, skips any line containing the column name
 * BarcodeSequence, and builds one Barcode per remaining line. The first entry's linker primer is
 * expanded through Nucleic.BuildReplacementSequences, and that list is returned together with the
 * barcodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Compression;

namespace FASTqProcessor
{
    public class Barcode
    {
        private string _SampleID;
        private string _BarcodeSequence;
        private string _LinkerPrimerSequence;
        private string _BarcodeName;
        private string _ReversePrimer;
        private string _ProjectName;
        private string _Description;
        /// <summary>
        /// These stream and writer fields are only stored and returned here; nothing in this class
        /// opens, flushes or disposes them, so whoever assigns them must manage their lifetime.
        /// </summary>
        private FileStream _R1OutFS;
        private FileStream _R2OutFS;
        private FileStream _QiimeFS;
        private GZipStream _R1comp;
        private GZipStream _R2comp;
        private StreamWriter _R1OutSW;
        private StreamWriter _R2OutSW;
        private StreamWriter _QiimeSW;
        /// <summary>
        /// ReadBarcodeFile does not fill this field; it returns the primer list in its tuple
        /// instead.
        /// </summary>
        private List<string> _LinkerPrimers;

        public string SampleId {
            get { return this._SampleID; }
            set { this._SampleID = value; } }
        public string BarcodeSequence {
            get { return this._BarcodeSequence; }
            set { this._BarcodeSequence = value; } }
        public string LinkerPrimerSequence {
            get { return this._LinkerPrimerSequence; }
            set { this._LinkerPrimerSequence = value; } }
        public string BarcodeName {
            get { return this._BarcodeName; }
            set { this._BarcodeName = value; } }
        public string ReversePrimer {
            get { return this._ReversePrimer; }
            set { this._ReversePrimer = value; } }
        public string ProjectName {
            get { return this._ProjectName; }
            set { this._ProjectName = value; } }
        public string Description {
            get { return this._Description; }
            set { this._Description = value; } }
        public FileStream R1OutFS {
            get { return _R1OutFS; }
            set { _R1OutFS = value; } }
        public FileStream R2OutFS {
            get { return _R2OutFS; }
            set { _R2OutFS = value; } }
        public FileStream QiimeFS {
            get { return _QiimeFS; }
            set { _QiimeFS = value; } }
        public GZipStream R1Comp {
            get { return _R1comp; }
            set { _R1comp = value; } }
        public GZipStream R2Comp {
            get { return _R2comp; }
            set { _R2comp = value; }
        }
        public StreamWriter R1OutSW {
            get { return _R1OutSW; }
            set { _R1OutSW = value; } }
        public StreamWriter R2OutSW {
            get { return _R2OutSW; }
            set { _R2OutSW = value; } }
        public StreamWriter QiimeSW {
            get { return this._QiimeSW; }
            set { _QiimeSW = value; } }
        public List<string> LinkerPrimers {
            get { return this._LinkerPrimers; }
            set { this._LinkerPrimers = value; } }

        /// <summary>
        /// Returns the barcodes as Item1 and the expanded primer list as Item2. The extension check
        /// is case-sensitive, so any file not ending in exactly ".txt" returns two empty lists
        /// without being read.
        /// </summary>
        public static Tuple<List<Barcode>, List<string>> ReadBarcodeFile(string MapFile)
        {
            try
            {
                Nucleic auxNucleic = new Nucleic();
                FileInfo fileInfo = new FileInfo(MapFile);
                string fileExt = fileInfo.Extension;
                List<string> LinkerPrimers = new List<string>();
                List<Barcode> BarcodeList = new List<Barcode>();

                BarcodeList.Clear();

                if (fileExt == ".txt")
                {
                    using (FileStream BCFS = File.Open(MapFile, FileMode.Open))
                    {
                        using (StreamReader BCSR = new StreamReader(BCFS))
                        {
                            string line;
                            // Read lines from the file until the end of 
                            // the file is reached.
                            while ((line = BCSR.ReadLine()) != null)
                            {
                                // The test is a plain substring match, so any line containing
                                // BarcodeSequence is skipped, not only the header.
                                if (!line.Contains("BarcodeSequence"))
                                {
                                    // process barcode file Entry
                                    string[] entry = line.Split('\t');

                                    // Each data line must have at least six tab-separated fields,
                                    // or indexing entry throws; extra fields are ignored.
                                    // ReversePrimer is never set from the file.
                                    Barcode aBC = new Barcode();
                                    aBC.SampleId = entry[0];
                                    aBC.BarcodeSequence = entry[1];
                                    aBC.LinkerPrimerSequence = entry[2];
                                    aBC.BarcodeName = entry[3];
                                    aBC.ProjectName = entry[4];
                                    aBC.Description = entry[5];
                                    // Only the first data row's primer is expanded, so later rows
                                    // with a different primer do not change the list. If the
                                    // expansion returns an empty list, the next row's primer is
                                    // tried.
                                    if (LinkerPrimers.Count == 0)
                                    {
                                        LinkerPrimers = auxNucleic.BuildReplacementSequences(aBC.LinkerPrimerSequence);
                                    }

                                    BarcodeList.Add(aBC);


                                }
                            }
                        }
                    }
                }

                var ReturnData = Tuple.Create(BarcodeList, LinkerPrimers);

                return ReturnData;
            }
            catch (Exception)
            {
                // A bare throw rethrows the original exception with its stack trace, so callers
                // see the error from the file or parsing step.
                throw;
            }
        }

    }
}
