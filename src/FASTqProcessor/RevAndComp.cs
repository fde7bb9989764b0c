using System;
using System.Windows.Forms;

namespace FASTqProcessor
{
    /// <summary>
    /// Reverse, complement and reverse complement of DNA strings.
    /// </summary>
    public static class RevAndComp
    {
        #region ReverseAndComplement methods
        public static string ReverseString(string forwardString)
        {
            // Reverses by char, which for plain A, C, G and T data is one base per char.
            char[] arrayString = forwardString.ToCharArray();
            Array.Reverse(arrayString);
            string revString = new string(arrayString);
            return revString;
        }

        public static string ComplimentString(string sequenceString)
        {
            string IntermQuote = null;
            string complement = null;
            // Goes through placeholder letters so an A turned into T is not turned back into A;
            // any other letters, including lowercase and N, pass through unchanged.
            IntermQuote = sequenceString.Replace('A', 'Q').Replace('C', 'X').Replace('G', 'Y').Replace('T', 'Z');
            complement = IntermQuote.Replace('Q', 'T').Replace('X', 'G').Replace('Y', 'C').Replace('Z', 'A');
            return complement;
        }

        public static string ReverseAndComplement(string sequenceString)
        {
            return ComplimentString(ReverseString(sequenceString));
        }
        #endregion
    }
}
