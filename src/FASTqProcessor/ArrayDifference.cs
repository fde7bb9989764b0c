/*
 * Compares two strings position by position to count mismatched characters, then turns that count
 * into a difference or match percentage of the source string's length.
 */
namespace FASTqProcessor
{
    public static class ArrayDifference
    {
        public static int ArrayDiffCount(string string1, string string2)
        {
            // returns: number of differences between equal-length strings 
            int diffCount = 0;

            char[] array1 = string1.ToCharArray();
            char[] array2 = string2.ToCharArray();

            // The loop runs over string1's length, so string2 must be at least that long or
            // indexing throws; extra characters in string2 are ignored.
            for (int i = 0; i <= array1.GetUpperBound(0); i++)
            {
                if (array1[i] != array2[i])
                {
                    diffCount += 1;
                } 
            }

            return diffCount;
        }

        /// <summary>
        /// For example, "ACGT" against "ACGA" gives one mismatch, so 1 / 4 * 100 = 25 percent
        /// difference and 75 percent match.
        /// </summary>
        public static float ArrayPercentage(string source, string target)
        {
            // returns:  percentage difference as float
            return ((float)ArrayDiffCount(source, target) / source.Length) * 100;
        }

        public static float MatchingPercentage(string source, string target)
        {
            // returns:  percentage of match as float
            return 100 - ArrayPercentage(source, target);
        }

    }
}
