using System;
using System.Collections.Generic;
using System.Linq;

namespace FASTqProcessor
{
    /// <summary>
    /// This class will match a sequence to a list of barcodes as found in the MAP file and return a match
    /// or fail if there is no barcode identified. It assumes that all primers and barcodes are of equal
    /// length.  This could be problematic if barcodes are of unequal lengths, but they should all be
    /// the same in a single Illumina run for production.
    /// It will account for possible ambiguous start bases.
    /// </summary>
    public class BarcodeIdentifier
    {
        public List<Sample> sampleList;
        public int primerDiffThreshold { get; set; }
        public bool doublebarcoded;
        public List<string> linkerPrimerList;
        public List<string> reversePrimerList;
        public ReturnData returnData;

        public BarcodeIdentifier()
        {
            sampleList = new List<Sample>();
        }

        /// <summary>
        /// A leading 'N' is retried as A, C, G and T in that order, and the first variant that
        /// matches wins. Only the first base is substituted; any later N stays literal.
        /// </summary>
        public ReturnData TestSequenceForBarcode(string Seq)
        {
            ReturnData data = new ReturnData();
            

            if (Seq.StartsWith("N"))
            {
                // if starting with a "N" build and seach for variations
                char[] startBase = { 'A', 'C', 'G', 'T' };
               
                foreach (char bstart in startBase)
                {
                    string baseSeq = (bstart.ToString() + Seq.Substring(1));
                    data = BarcodeTest(baseSeq);
                    if (data.hasBarcode)
                    {
                        // stop the search when the first ACGT barcode match is found
                        break;
                    }
                }
            }
            else 
            {
                // return simple match if there is no "N"
                data = BarcodeTest(Seq);
            }
            // With a leading N and no match, this is the result from the final 'T' attempt, which
            // has hasBarcode false.
            return data;
        }   // end TestSequenceForBarcode

        private ReturnData BarcodeTest(string Seq)
        {
            // sampleList must hold at least one sample, and all forward barcodes are assumed to be
            // this first sample's length.
            var fbarcodeLength = sampleList[0].fwdBarcode.Length;
            ReturnData data = new ReturnData();
            data.hasBarcode = false;

            if (doublebarcoded)
            {
                // double barcoded
                var revbarcodeLength = sampleList[0].revBarcode.Length;
                // The reverse search depends on the forward result, so this order must stay.
                data.fwdBarcode = testForFrowardBarcode(Seq);
                data.revBarcode = TestForReverseBarcode(Seq, data.fwdBarcode);

                // A double-barcoded read counts only when both ends matched.
                if (!string.IsNullOrEmpty(data.fwdBarcode) && !string.IsNullOrEmpty(data.revBarcode))
                {
                    data.hasBarcode = true;
                }
                
            }
            else
            {
                // single barcoded
                data.fwdBarcode = testForFrowardBarcode(Seq);
                data.revBarcode = "";
                if (!string.IsNullOrEmpty(data.fwdBarcode))
                {
                    data.hasBarcode = true;
                }
            }

            return data;
        }   // end BarcodeTest

        private string testForFrowardBarcode(string Seq)
        {
            bool primerFound = false;
           
            string barcode = "";

            // loop through barcode list in indentifier object and test for the barcode
            // strip barcode from front to end
            //      search for primer in the first x number of bases where x is equal to primer Length

            foreach (Sample identifier in sampleList)
            {
                // Sample order matters: the first barcode that is a prefix of the read decides. If
                // its primer fails, the search stops there and no other sample is tried.
                if (Seq.StartsWith(identifier.fwdBarcode))
                {
                    primerFound = TestForPrimer(Seq.Substring(identifier.fwdBarcode.Length), linkerPrimerList);
                    if (primerFound == false)
                    {
                        break;
                    }
                    else
                    {
                        barcode = identifier.fwdBarcode;
                        break;
                    }
                    
                }
            }
            if (primerFound == false)
            {
                barcode = "";
            }
            return barcode;

        }   // private string testForFrowardBarcode

        private string TestForReverseBarcode(string Seq, string fbarcode)
        {

            bool primerFound = false;
            string barcode = "";
            // Removes trailing line-break characters so they do not become the first bases of the
            // reverse complement.
            string Seq2 = Seq.TrimEnd('\n');
            string revcompby5 = RevAndComp(Seq2.TrimEnd('\r'));


            // When fbarcode is empty or matches no sample, bc stays default; its null revBarcode
            // becomes "", so no reverse barcode is reported.
            Sample bc = new Sample();
            foreach (Sample identifier in sampleList)
            {
                if (identifier.fwdBarcode == fbarcode)
                {
                    bc = identifier;
                }
            }
            barcode = bc.revBarcode ?? "";
            // Seq has already been through the N substitution in TestSequenceForBarcode, so this
            // branch sees a leading N only for reads given to BarcodeTest directly. The loop body
            // does not use bstart.
            if (Seq.StartsWith("N"))
            {
                // if starting with a "N" build and seach for variations
                char[] startBase = new char[] { 'A', 'C', 'G', 'T' };
                foreach (char bstart in startBase)
                {
                    if (revcompby5.StartsWith(barcode))
                    {
                        // This tests Seq itself, not the reverse complement, unlike the other
                        // branches.
                        primerFound = TestForPrimer(Seq.Substring(barcode.Length, Seq.Length - barcode.Length), reversePrimerList);
                    }
                    else
                    {
                        // Allows the reverse barcode to start up to 5 bases into the reverse
                        // complement. Each shift that matches overwrites primerFound, so the last
                        // matching shift decides.
                        for (int i = 0; i < 5; i++)
                        {
                            revcompby5 = revcompby5.Substring(1);
                            if (revcompby5.StartsWith(barcode))
                            {
                                primerFound = TestForPrimer(revcompby5.Substring(barcode.Length), reversePrimerList);
                            }
                        }
                    }

                }
            }
            else
            {
                // return simple match if there is no "N"
                if (revcompby5.StartsWith(barcode))
                {
                    primerFound = TestForPrimer(revcompby5.Substring(barcode.Length), reversePrimerList);
                }
                else
                {
                    for (int i = 0; i < 5; i++)
                    {
                        revcompby5 = revcompby5.Substring(1);
                        if (revcompby5.StartsWith(barcode))
                        {
                            primerFound = TestForPrimer(revcompby5.Substring(barcode.Length), reversePrimerList);
                        }
                    }
                }
            }

            // if primer not found empty out the barcode string
            if (primerFound == false)
            {
                barcode = "";
            }

            return barcode;
        }   // private string TestForReverseBarcode

        private bool TestForPrimer(string seq, List<string> primerList)
        {
            bool primerFound = false;
            // The read must be strictly longer than the primer, so a read of exactly primer length
            // never matches. All primers are assumed to be the length of the first.
            if (seq.Length > primerList[0].Length)
            {
                string viewSeq = seq.Substring(0, primerList[0].Length);
                int primerDiff = 0;
                foreach (string p in primerList)
                {
                    if (viewSeq == p)
                    {
                        primerFound = true;
                        break;
                    }
                    else
                    {
                        // check for differences between primer and seq
                        primerDiff = ArrayDiffCount(viewSeq, p, primerDiffThreshold);
                        // Example: with threshold 2, a window differing from a primer at 2
                        // positions is accepted; at 3 it is rejected.
                        if (primerDiff <= primerDiffThreshold)
                        {
                            primerFound = true;
                            break;
                        }
                    }
                }
            }
            return primerFound;
        }

        private string RevAndComp(string seq)
        {
            // reverse and complement sequence

            char[] charint = seq.ToCharArray();
            Array.Reverse(charint);
            string revseq = new string(charint);
            // Temporary letters keep earlier swaps from being undone, since a direct A->T then
            // T->A would send every base back. Bases other than ACGT, such as N, pass through only
            // reversed.
            string midRev = revseq.Replace('A', 'Q').Replace('C', 'X').Replace('G', 'Y').Replace('T', 'Z');
            return midRev.Replace('Q', 'T').Replace('X', 'G').Replace('Y', 'C').Replace('Z', 'A');
        }   // private string RevAndComp

        /// <summary>
        /// Compares only over the shorter length and stops once the count exceeds threshold. The
        /// result is therefore capped at threshold+1 and is not a full count.
        /// </summary>
        public static int ArrayDiffCount(string string1, string string2, int threshold)
        {
            // returns: number of differences between unequal-length strings 
            int diffCount = 0;

            char[] array1 = string1.ToCharArray();
            char[] array2 = string2.ToCharArray();
            if (array1.Length >= array2.Length)
            {
                for (int i = 0; i <= array2.GetUpperBound(0); i++)
                {
                    if (array1[i] != array2[i])
                    {
                        diffCount += 1;
                    }
                    // if more differences than allowed break out
                    if (diffCount > threshold)
                    {
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i <= array1.GetUpperBound(0); i++)
                {
                    if (array1[i] != array2[i])
                    {
                        diffCount += 1;
                    }
                    // if more differences than allowed break out
                    if (diffCount > threshold)
                    {
                        break;
                    }
                }
            }

            return diffCount;
        }   // public static int ArrayDiffCount

        public struct ReturnData
        {
            public bool hasBarcode;
            public string fwdBarcode;
            public string revBarcode;
        }

        public struct Sample
        {
            public string SampleID;
            public string fwdBarcode;
            public string revBarcode;
        }
    }
}
