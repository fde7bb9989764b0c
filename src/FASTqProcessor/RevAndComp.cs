/*
 * Provides reverse, complement and reverse-complement helpers for DNA strings. For example, AACG
 * reverses to GCAA, which complements to CGTT.
 */
using System;
using System.Windows.Forms;

namespace FASTqProcessor
{
    public static class RevAndComp
    {
        #region ReverseAndComplement methods
        public static string ReverseString(string forwardString)
        {
            char[] arrayString = forwardString.ToCharArray();
            Array.Reverse(arrayString);
            return new string(arrayString);
        }

        public static string ComplimentString(string sequenceString)
        {
            // Q, X, Y and Z hold the swapped bases so that a base replaced once is not swapped
            // back; only uppercase A, C, G and T are exchanged.
            string intermediate = sequenceString.Replace('A', 'Q').Replace('C', 'X').Replace('G', 'Y').Replace('T', 'Z');
            return intermediate.Replace('Q', 'T').Replace('X', 'G').Replace('Y', 'C').Replace('Z', 'A');
        }

        public static string ReverseAndComplement(string sequenceString)
        {
            return ComplimentString(ReverseString(sequenceString));
        }
        #endregion
    }
}
