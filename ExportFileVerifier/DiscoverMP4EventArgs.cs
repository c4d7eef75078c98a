using System;

namespace ExportFileVerifier
{
    /// <summary>
    /// DiscoverMP4Eventで通知する検出ファイル情報
    /// </summary>
    public class DiscoverMP4EventArgs : EventArgs
    {
        private string[] _filenamelist;

        /// <summary>
        /// Full paths of the *.mp4 files found in one searched directory.
        /// </summary>
        public string[] FileNameList
        {
            get { return _filenamelist; }
        }

        public DiscoverMP4EventArgs(string[] filenameList)
        {
            _filenamelist = filenameList;
        }
    }
}
