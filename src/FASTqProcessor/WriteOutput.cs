/*
 * Writes each table row, in row order, as a four-line FASTQ record: '@' plus header, then seq,
 * comment and qual. Any existing file at outFileName is replaced.
 */
using System.IO;
using System.Data;

namespace FASTqProcessor
{
    public static class WriteOutput
    {
        public static void WriteFastqDtToFile(DataTable dtBcSeqs, string outFileName)
        {
            StreamWriter sw = new StreamWriter(outFileName);
            foreach (DataRow dr in dtBcSeqs.Rows)
            {
                sw.WriteLine("@" + dr.Field<string>("header"));
                sw.WriteLine(dr.Field<string>("seq"));
                sw.WriteLine(dr.Field<string>("comment"));
                sw.WriteLine(dr.Field<string>("qual"));
            }
            sw.Close();
        }
    }
}
