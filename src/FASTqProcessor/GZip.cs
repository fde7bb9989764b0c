using System.IO;
using System.IO.Compression;

namespace FASTqProcessor
{
    /// <summary>
    /// Unpacks a gzip file beside itself, under its name less ".gz".
    /// </summary>
    public class GZip
    {
        public string strGzFile;

        /// <summary>
        /// Returns the path of the unpacked file; an earlier file of that name is overwritten.
        /// </summary>
        public string ReadCompressedFile()
        {
            string outFile = strGzFile.Substring(0, strGzFile.Length - ".gz".Length);
            using (FileStream fsIn = File.OpenRead(strGzFile))
            using (GZipStream gzIn = new GZipStream(fsIn, CompressionMode.Decompress))
            using (FileStream fsOut = File.Create(outFile))
            {
                gzIn.CopyTo(fsOut);
            }
            return outFile;
        }
    }
}
