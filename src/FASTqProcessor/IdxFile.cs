using System;
using System.IO;
using System.IO.Compression;

namespace FASTqProcessor
{
    /// <summary>
    /// An index file writer: plain text, or gzip-compressed when asked.
    /// </summary>
    public class IdxFile : IDisposable
    {
        public StreamWriter sw;
        private FileStream fs;
        private GZipStream gz;

        /// <summary>
        /// Plain text. The writer may stay open after a run, so every line goes to the file as it
        /// is written.
        /// </summary>
        public void SetFS(string path)
        {
            SetFS(path, false);
        }

        public void SetFS(string path, bool compress)
        {
            fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read);
            if (compress)
            {
                gz = new GZipStream(fs, CompressionMode.Compress);
                sw = new StreamWriter(gz);
            }
            else
            {
                sw = new StreamWriter(fs);
                sw.AutoFlush = true;
            }
        }

        /// <summary>
        /// Writer, then gzip, then file, so the gzip trailer is written before the file closes.
        /// </summary>
        public void Dispose()
        {
            sw.Close();
            if (gz != null)
            {
                gz.Close();
            }
            fs.Close();
        }
    }
}
