/*
 * Holds the path pieces the Qiime1 and Qiime2 writers join into output names: OutPath, the tool
 * folder, the sample ID, OutR1File or OutR2File, Ext, then ".gz". With OutPath out, sample S1,
 * OutR1File _R1 and Ext .fastq, Qiime1 writes out\qiime1\S1_R1.fastq.gz.
 */
namespace FASTqProcessor
{
    public class Paths
    {
        private string _SrcPath;
        public string SrcPath
        {
            get { return _SrcPath; }
            set { _SrcPath = value; }
        }

        private string _R1File;
        public string R1File
        {
            get { return _R1File; }
            set { _R1File = value; }
        }

        private string _R2File;
        public string R2File
        {
            get { return _R2File; }
            set { _R2File = value; }
        }

        private string _OutPath;
        public string OutPath
        {
            get { return _OutPath; }
            set { _OutPath = value; }
        }

        private string _OutR1File;
        public string OutR1File
        {
            get { return _OutR1File; }
            set { _OutR1File = value; }
        }

        private string _OutR2File;
        public string OutR2File
        {
            get { return _OutR2File; }
            set { _OutR2File = value; }
        }
        private string _Ext;
        public string Ext
        {
            get { return _Ext; }
            set { _Ext = value; }
        }
       

    }
}
