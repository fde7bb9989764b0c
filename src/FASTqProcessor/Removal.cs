/*
 * Trims primers from reads given either as a Sequence or as base and quality strings, and always
 * cuts the quality string by the same amount as the bases. RemoveBCLinkerPrimer cuts barcode and
 * linker from the front. The RemoveReversePrimer overloads search the first bases of a read for a
 * reverse primer, first exactly and then allowing a small ArrayDiffCount, and drop everything
 * through the end of the primer. When that fails, they drop one leading base at a time, up to
 * seven times, and rerun the single-pass search of the four-argument overload. The five-argument
 * overload does the same on the reverse complement and trims the read's end instead.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace FASTqProcessor
{
    public static class Removal
    {
        #region RemoveBCLinkerPrimer
        /// <summary>
        /// Returns new strings and leaves seq unchanged. With a 12-base barcode and a 19-base
        /// linker: both flags cut 31 leading characters, remBC alone cuts 12, remLP alone keeps the
        /// first 12 and drops the next 19, and neither flag returns data and quality as they are.
        /// </summary>
        public static Tuple<string,string> RemoveBCLinkerPrimer(Sequence seq, bool remBC, bool remLP)
        {
            string newData = null;
            string tempData = null;
            string newDataQual = null;
            string tempDataQual = null;
            Tuple<string, string> result = null;
            if(remBC)
            {
                newData = seq.SeqData.Substring(seq.Barcode.Length);
                newDataQual = seq.SeqQuality.Substring(seq.Barcode.Length);
                if(remLP)
                {
                    result = Tuple.Create(newData.Substring(seq.LinkerPrimer.Length), newDataQual.Substring(seq.LinkerPrimer.Length));
                }
                else
                {
                    result = Tuple.Create(newData, newDataQual);
                }
            }
            else
            {
                newData = seq.SeqData;
                newDataQual = seq.SeqQuality;
                if(remLP)
                {
                    tempData = seq.SeqData.Substring(0, seq.Barcode.Length) + seq.SeqData.Substring(seq.Barcode.Length + seq.LinkerPrimer.Length);
                    tempDataQual = seq.SeqQuality.Substring(0, seq.Barcode.Length) + seq.SeqQuality.Substring(seq.Barcode.Length + seq.LinkerPrimer.Length);
                    result = Tuple.Create(tempData, tempDataQual);
                }
                else
                {
                    result = Tuple.Create(newData, newDataQual);
                }
            }
            return result;
        }
        #endregion
        #region RemoveReversePrimer
        public static StringBuilder RemoveReversePrimer(Sequence Seq, List<string> lstRevPrimers)
        {
            
            // Only the first primer's length is read here; it sets the search window and the
            // window length used in the near-match pass.
            int RevLength = lstRevPrimers[0].Length;
            int seqWidth;
            StringBuilder sb = new StringBuilder();
            // At most the first 20 start offsets are tried; a shorter read tries every offset
            // where the first primer fits. For example, a 30-base read with a 20-base primer tries
            // offsets 0 to 9.
            if(Seq.SeqData.Length > RevLength + 20)
            {
                seqWidth = 20;
            }
            else
            { 
                seqWidth = Seq.SeqData.Length - RevLength;
            }
            bool revFound = false;
            // Remove Reverse Primer
            if (Seq.SeqData.Length > RevLength)
            {
                string tempRev;
                foreach (string rp in lstRevPrimers)
                {
                    // This loop is needed because there may be more than 1 sequence with rev primer attached.
                    for (int i = 0; i < seqWidth && i + rp.Length <= Seq.SeqData.Length; i++)
                    {
                        // The match and the cut both use the matched primer's own length.
                        tempRev = Seq.SeqData.Substring(i, rp.Length);
                        if (tempRev == rp)
                        {
                            sb.Append(Seq.SeqHeader + "\n");
                            // Bases and quality are cut by the same amount: a 20-base primer found
                            // at offset 3 keeps everything from index 23 onward.
                            sb.Append(Seq.SeqData.Substring(i + rp.Length) + "\n");
                            sb.Append(Seq.SeqComment + "\n");
                            sb.Append(Seq.SeqQuality.Substring(i + rp.Length) + "\n");
                            revFound = true;
                            break;
                        }
                        if (revFound)
                        {
                            break;
                        }
                    }
                    // Stops at the first primer in list order, and within it at the lowest offset,
                    // that matches.
                    if (revFound)
                    {
                        break;
                    }
                }
                // Look for rev primer with 1-2 bp difference
                if (!revFound)
                {
                    foreach (string rev in lstRevPrimers)
                    {
                        for (int i = 0; i < seqWidth; i++)
                        {
                            // Accepts a RevLength window whose ArrayDiffCount against the primer
                            // is at most 2; the first primer and offset that pass are used.
                            if (ArrayDifference.ArrayDiffCount(Seq.SeqData.Substring(i, RevLength), rev) <= 2)
                            {
                                sb.Append(Seq.SeqHeader + "\n");
                                sb.Append(Seq.SeqData.Substring(i + RevLength) + "\n");
                                sb.Append(Seq.SeqComment + "\n");
                                sb.Append(Seq.SeqQuality.Substring(i + RevLength) + "\n");
                                revFound = true;
                                break;
                            }
                        }
                        if (revFound)
                        {
                            break;
                        }
                    }
                }
            }
            // This section attempts to find reverse primers that are at most 6 bp in seq
            if (!revFound)
            {
                string seq = Seq.SeqData;
                string qual = Seq.SeqQuality;
                int counter = 0;
                // Shifting runs only on reads longer than RevLength + 6; shorter unmatched reads
                // go straight to the unchanged output below.
                if (seq.Length > RevLength + 6)
                {
                    // A hit on the seventh and last shift gets one more pass, where it is taken.
                    while (counter <= 6 || revFound)
                    {
                        counter++;
                        if (!revFound)
                        {
                            // A miss hands back the strings one base shorter, so the next pass
                            // searches from one base further in. A hit hands back the bases and
                            // quality after the primer, so no further cut is needed. The helper's
                            // near match accepts only a count below 2.
                            Tuple<string, string, bool> result = RemoveReversePrimer(seq.Substring(1), qual.Substring(1), lstRevPrimers, counter);
                            seq = result.Item1;
                            qual = result.Item2;
                            revFound = result.Item3;
                        }
                        else
                        {
                            // Output happens on the loop pass after the hit.
                            sb.Append(Seq.SeqHeader + "\n");
                            // seq and qual here were already cut past the primer by the helper.
                            sb.Append(seq + "\n");
                            sb.Append(Seq.SeqComment + "\n");
                            sb.Append(qual + "\n");
                            break;
                        }
                    }
                }
            }
            // Reached only when no step matched. The original read is written, not the shifted
            // copy, so every call appends exactly one four-line record.
            if (!revFound)
            {
                sb.Append(Seq.SeqHeader + "\n");
                sb.Append(Seq.SeqData + "\n");
                sb.Append(Seq.SeqComment + "\n");
                sb.Append(Seq.SeqQuality + "\n");
            }
            return sb;
        }

        /// <summary>
        /// Runs the same search as the StringBuilder overload on bare strings and returns the
        /// bases, the quality and whether a primer was found. With no hit it returns Seq and Qual
        /// as passed. Its near-match pass accepts a count below 2, not at most 2.
        /// </summary>
        public static Tuple<string,string, bool>RemoveReversePrimer(string Seq, string Qual, List<string> lstRevPrimers)
        {
            int RevLength = lstRevPrimers[0].Length;
            int seqWidth;
            string tempSeq = Seq;
            string tempQual = Qual;
            Tuple<string, string, bool> Result = null;
            if(tempSeq.Length > RevLength + 20)
            {
                seqWidth = 20;
            }
            else
            {
                seqWidth = Seq.Length - RevLength;
            }
            bool revFound = false;
            // Remove Reverse Primer
            if(tempSeq.Length > RevLength)
            {
                string tempRev;
                foreach(string rp in lstRevPrimers)
                {
                    // This loop is needed because there may be more than 1 sequence with rev primer attached.
                    for(int i = 0; i < seqWidth; i++)
                    {
                        tempRev = tempSeq.Substring(i, rp.Length);
                        if(tempRev == rp)
                        {
                            revFound = true;
                            Result = Tuple.Create(tempSeq.Substring(i + rp.Length), tempQual.Substring(i + rp.Length), revFound);
                            break;
                        }
                    }
                    if(revFound)
                    {
                        break;
                    }
                }
                if(!revFound)
                {
                    foreach(string rev in lstRevPrimers)
                    {
                        for(int i = 0; i < seqWidth; i++)
                        {
                            // Unlike the Sequence overloads, a count of exactly 2 is not a match
                            // here.
                            if(ArrayDifference.ArrayDiffCount(Seq.Substring(i, RevLength), rev) < 2)
                            {
                                revFound = true;
                                Result = Tuple.Create(tempSeq.Substring(i + RevLength), tempQual.Substring(i + RevLength), revFound);
                                break;
                            }
                        }
                        if(revFound)
                        {
                            break;
                        }
                    }
                }
            }
            // This section attempts to find reverse primers that are at most 6 bp in seq
            if(!revFound)
            {
                string _seq = tempSeq;
                string _qual = tempQual;
                int counter = 0;
                if(_seq.Length > RevLength + 6)
                {
                    // The loop has no extra pass for a hit on the seventh shift. Result already
                    // holds the helper's trimmed tuple at that point, so that hit is still
                    // returned.
                    while(counter <= 6)
                    {
                        counter++;
                        if(!revFound)
                        {
                            Result = RemoveReversePrimer(_seq.Substring(1), _qual.Substring(1), lstRevPrimers, counter);
                            _seq = Result.Item1;
                            _qual = Result.Item2;
                            revFound = Result.Item3;
                        }
                        else
                        {
                            Result = Tuple.Create(_seq, _qual, revFound);
                            break;
                        }
                    }
                }
            }
            if(!revFound)
            {
                // A miss after all shifts discards the shifted strings and returns the inputs
                // untouched.
                Result = Tuple.Create(Seq, Qual, revFound);
            }
            return Result;
        }
        /// <summary>
        /// Performs one pass of the exact search and then the near search, without shifting; this
        /// is the step the shifting loops repeat. A hit returns the strings after the primer and
        /// true; a miss returns Seq and Qual as given and false.
        /// </summary>
        public static Tuple<string, string, bool> RemoveReversePrimer(string Seq, string Qual, List<string> lstRevPrimers, int counter)
        {
            int RevLength = lstRevPrimers[0].Length;
            int seqWidth;
            string tempSeq = Seq;
            string tempQual = Qual;
            Tuple<string, string, bool> _Result = null;
            if(tempSeq.Length > RevLength + 20)
            {
                seqWidth = 20;
            }
            else
            {
                seqWidth = Seq.Length - RevLength;
            }
            bool revFound = false;
            // Remove Reverse Primer
            if(tempSeq.Length > RevLength)
            {
                string tempRev;
                foreach(string rp in lstRevPrimers)
                {
                    // This loop is needed because there may be more than 1 sequence with rev primer attached.
                    for(int i = 0; i < seqWidth; i++)
                    {
                        tempRev = tempSeq.Substring(i, rp.Length);
                        if(tempRev == rp)
                        {
                            revFound = true;
                            _Result = Tuple.Create(tempSeq.Substring(i + rp.Length), tempQual.Substring(i + rp.Length), revFound);
                            break;
                        }
                    }
                    if(revFound)
                    {
                        break;
                    }
                }
                if(!revFound)
                {
                    foreach(string rev in lstRevPrimers)
                    {
                        for(int i = 0; i < seqWidth; i++)
                        {
                            // Only a count below 2 counts as a near match in this pass.
                            if(ArrayDifference.ArrayDiffCount(Seq.Substring(i, RevLength), rev) < 2)
                            {
                                revFound = true;
                                _Result = Tuple.Create(tempSeq.Substring(i + RevLength), tempQual.Substring(i + RevLength), revFound);
                                break;
                            }
                        }
                        if(revFound)
                        {
                            break;
                        }
                    }
                }
            }
            if(!revFound)
            {
                _Result = Tuple.Create(Seq, Qual, revFound);
            }
            return _Result;
        }
        #endregion
        #region Remove Rev w/rev RevAndCom
        /// <summary>
        /// Trims Seq in place and returns the same object. The revFound argument is the starting
        /// state: when it is true, only the first primer's exact search runs, and the near-match
        /// and shifting steps are skipped.
        /// </summary>
        public static Sequence RemoveReversePrimer(Sequence Seq, List<string> rpList, bool revFound)
        {
            int seqWidth;
            // RevLength, taken from the first primer, sizes the window and the length checks for
            // the fallback.
            int RevLength = rpList[0].Length;
            string tempData = Seq.SeqData;
            string tempQual = Seq.SeqQuality;
            if(tempData.Length > RevLength + 20)
            {
                seqWidth = 20;
            }
            else
            {
                seqWidth = tempData.Length - RevLength;
            }
            // Remove Reverse Primer
            if(tempData.Length > RevLength)
            {
                string tempRev;
                foreach(string rp in rpList)
                {
                    // This loop is needed because there may be more than 1 sequence with rev primer attached.
                    for(int i = 0; i < seqWidth; i++)
                    {
                        // The exact search scans SeqData, which at this point still equals
                        // tempData, so offsets found here apply to tempData.
                        tempRev = Seq.SeqData.Substring(i, rp.Length);
                        if(tempRev == rp)
                        {
                            // Cuts by the matched primer's own length, as the near-match search
                            // below does too.
                            tempData = tempData.Substring(rp.Length + i);
                            tempQual = tempQual.Substring(rp.Length + i);
                            revFound = true;
                            break;
                        }
                    }
                    if(revFound)
                    {
                        break;
                    }
                }
                // Look for rev primer with 1-2 bp difference
                if(!revFound)
                {
                    foreach(string rev in rpList)
                    {
                        for(int i = 0; i < seqWidth; i++)
                        {
                            // This window and the cut use each primer's own length rather than
                            // RevLength.
                            if(ArrayDifference.ArrayDiffCount(Seq.SeqData.Substring(i, rev.Length), rev) <= 2)
                            {
                                tempData = tempData.Substring(rev.Length + i);
                                tempQual = tempQual.Substring(rev.Length + i);
                                revFound = true;
                                break;
                            }
                        }
                        if(revFound)
                        {
                            break;
                        }
                    }
                }
            }
            // This section attempts to find reverse primers that are at most 6 bp in seq
            if(!revFound)
            {
                string seq = tempData;
                string qual = tempQual;
                int counter = 0;
                // On a hit, the shortened strings replace tempData and tempQual. On a miss they
                // are dropped and the read is written back unchanged.
                if(seq.Length > RevLength + 6)
                {
                    // A hit on the seventh and last shift gets one more pass, where it is taken.
                    while(counter <= 6 || revFound)
                    {
                        counter++;
                        if(!revFound)
                        {
                            Tuple<string, string, bool> result = RemoveReversePrimer(seq.Substring(1), qual.Substring(1), rpList, counter);
                            seq = result.Item1;
                            qual = result.Item2;
                            revFound = result.Item3;
                        }
                        else
                        {
                            tempData = seq;
                            tempQual = qual;
                            break;
                        }
                    }
                }
            }
            // The found or unchanged strings are written back onto the Sequence passed in.
            Seq.SeqData = tempData;
            Seq.SeqQuality = tempQual;
            return Seq;
        }

        /// <summary>
        /// Looks for the reverse primer in the reverse complement of the sequence and, when found,
        /// cuts the matching part off the end of the sequence and its quality string.
        /// </summary>
        /// <param name="Seq"></param>
        /// <param name="Qual"></param>
        /// <param name="lstRevPrimers"></param>
        /// <param name="rev"></param>
        /// <param name="remRP"></param>
        /// <returns></returns>
        public static Tuple<string, string, bool> RemoveReversePrimer(string Seq, string Qual, List<string> lstRevPrimers, bool rev, bool remRP)
        {
            Tuple<string, string, bool> Result = Tuple.Create(Seq, Qual, false);
            int stopper, seqWidth, RevLength;
            bool revFound = false;
            string tempData = Seq;
            string tempQual = Qual;
            // With remRP false, or when no branch sets a result, the read comes back untrimmed.
            if(remRP)
            {
                RevLength = lstRevPrimers[0].Length;
                if(tempData.Length > RevLength + 20)
                {
                    seqWidth = 20;
                }
                else
                {
                    seqWidth = Seq.Length - RevLength;
                }
                if(tempData.Length > RevLength)
                {
                    string tempRev;
                    // Scanning the reverse complement from its front finds the primer's reverse
                    // complement near the end of the forward read, using the same offset loop as
                    // the forward overloads.
                    string RevString = RevAndComp.ReverseAndComplement(tempData);
                    foreach(string rp in lstRevPrimers)
                    {
                        for(int i = 0; i < seqWidth; i++)
                        {
                            tempRev = RevString.Substring(i, rp.Length);
                            if(tempRev == rp)
                            {
                                // Maps the hit back onto the forward read: offset i in the reverse
                                // complement keeps the first Seq.Length - (i + length) bases. For
                                // example, a 100-base read, a 20-base primer and i = 3 keep 77
                                // bases, dropping the primer site and the 3 bases after it.
                                stopper = Seq.Length - (i + rp.Length);
                                revFound = true;
                                Result = Tuple.Create(Seq.Substring(0, stopper), Qual.Substring(0, stopper), revFound);
                                break;
                            }
                        }
                        if(revFound)
                        {
                            break;
                        }
                    }
                    if(!revFound)
                    {
                        foreach(string revPrimer in lstRevPrimers)
                        {
                            for(int i = 0; i < seqWidth; i++)
                            {
                                // Near match in the reverse complement: a count of at most 2 is
                                // accepted, and the window uses this primer's own length.
                                if(ArrayDifference.ArrayDiffCount(RevString.Substring(i, revPrimer.Length), revPrimer) <= 2)
                                {
                                    stopper = Seq.Length - (i + revPrimer.Length);
                                    revFound = true;
                                    Result = Tuple.Create(Seq.Substring(0, stopper), Qual.Substring(0, stopper), revFound);
                                    break;
                                }
                            }
                            if(revFound)
                            {
                                break;
                            }
                        }
                    }
                }
                if(!revFound)
                {
                    // The fallback runs the forward helper on the reverse complement, so what it
                    // leaves is the length of the read kept from the front, as in the searches above.
                    string _seq = RevAndComp.ReverseAndComplement(tempData);
                    // The quality stays in forward order. It is shortened in step with _seq, and
                    // only its length is used once a hit is found.
                    string _qual = tempQual;
                    int counter = 0;
                    if(_seq.Length > RevLength + 6)
                    {
                        // A hit on the seventh and last shift gets one more pass, where it is taken.
                        while(counter <= 6 || revFound)
                        {
                            counter++;
                            if(!revFound)
                            {
                                Result = RemoveReversePrimer(_seq.Substring(1), _qual.Substring(1), lstRevPrimers, counter);
                                _seq = Result.Item1;
                                _qual = Result.Item2;
                                revFound = Result.Item3;
                            }
                            else
                            {
                                // Both lengths fall by the same amounts, so the kept bases and the
                                // kept quality have equal length.
                                tempData = Seq.Substring(0, _seq.Length);
                                tempQual = Qual.Substring(0, _qual.Length);
                                break;
                            }
                        }
                        // Built from tempData, which holds the trimmed read when a primer was
                        // found and the original strings otherwise.
                        Result = Tuple.Create(tempData, tempQual, revFound);
                    }
                }
            }
            return Result;
        }
        #endregion
    }
}
