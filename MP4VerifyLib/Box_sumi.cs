/*
 * Parses and prints a 'sumi' box. Its body holds three 16-byte UUIDs, two 8-byte unsigned values,
 * two 2-byte size fields and up to two variable-length byte runs. The constructor takes over a
 * header already parsed into a generic Box. Load then reads the body field by field from the
 * current stream position, using the inherited ReadBytes and Convert helpers. The two size fields
 * decide whether each URI read happens and how many bytes it takes, so the fields must be read in
 * the order Load calls them. GetInformationStr appends the stored values after the base box text.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Permissions;
using System.IO;

namespace MP4VerifyLib
{
    // UUID        音乐内容标识 [1, SUEP_VideoCount ] ** -- sampleefg格式中没有出现
    // UUID        连接上一个内容A 
    // UUID        连接下一个内容B
    // uint(64)    段切换时间，UTC格式 
    // uint(64)    段的显示时长
    // uint(16)    上一个媒体资源的URL长度 [3, predecessortURISize] 若置0，则为分发起始点A
    // uint(16)    下一个媒体资源的URL长度 [3, successorURISize ] 若置0，则为分发终止点B
    // string      上一个媒体资源URI名 predecessorURI
    // string      下一个媒体资源URI名 successorURI

    /// <summary>
    /// 'sumi'
    /// </summary>
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    public sealed class Box_sumi : Box
    {


        // UUID (16bytes)
        public const int SUMI_FRAGMENTUUID = 16;      // UUID        音乐内容标识 [1, SUEP_VideoCount ] 
        public const int SUMI_PREDECESSORUUID = 16;   // UUID        连接上一个内容A
        public const int SUMI_SUCCESSORUUID = 16;     // UUID        连接下一个内容B
        public const int SUMI_STARTTIME = 8;          // uint(64)    段切换时间，UTC格式 
        public const int SUMI_DURATION = 8;           // uint(64)    段的显示时长
        /// <summary>
        /// By these length constants the fixed part of the body spans 16 + 16 + 16 + 8 + 8 + 2 + 2
        /// = 68 bytes. Only the two URI runs after it vary in length.
        /// </summary>
        public const int SUMI_PREDECESSORTURISIZE = 2;// uint(16)    上一个媒体资源的URL长度 [3, predecessortURISize] -- 当UUID为全“0”时，置0
        public const int SUMI_SUCCESSORURISIZE = 2;   // uint(16)    下一个媒体资源的URL长度 [3, successorURISize  ] -- 当UUID为全“0”时，置0

        /// <summary>
        /// Load fills these fields. The two URI arrays stay null when their size field reads as
        /// zero, because Load skips those reads.
        /// </summary>
        private Guid _fragmentUUID;
        private Guid _predecessorUUID;
        private Guid _successorUUID;
        private UInt64 _startTime;
        private UInt64 _duration;
        private UInt16 _predecessortURISize;
        private UInt16 _successorURISize;
        private Byte[] _predecessorURI;
        private Byte[] _successorURI;

        public Guid SUMI_FragmentUUID
        {
            get { return _fragmentUUID; }
            set { _fragmentUUID = value; }
        }

        public Guid SUMI_PredecessorUUID
        {
            get { return _predecessorUUID; }
            set { _predecessorUUID = value; }
        }

        public Guid SUMI_SuccessorUUID
        {
            get { return _successorUUID; }
            set { _successorUUID = value; }
        }

        public UInt64 SUMI_StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        public UInt64 SUMI_Duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        public UInt16 SUMI_PredecessortURISize
        {
            get { return _predecessortURISize; }
            set { _predecessortURISize = value; }
        }

        public UInt16 SUMI_SuccessorURISize
        {
            get { return _successorURISize; }
            set { _successorURISize = value; }
        }

        /// <summary>
        /// The getter returns the stored array reference itself, so a caller that changes its
        /// elements changes this box's data.
        /// </summary>
        public Byte[] SUMI_PredecessorURI
        {
            get { return _predecessorURI; }
            set { _predecessorURI = value; }
        }

        public Byte[] SUMI_SuccessorURI
        {
            get { return _successorURI; }
            set { _successorURI = value; }
        }

        /// <summary>
        /// Copies the already parsed base header into this instance through CopyBaseBox. The body
        /// fields keep their default values until Load runs.
        /// </summary>
        public Box_sumi(Box boxitem)
        {
            CopyBaseBox(boxitem);
        }

        /// <summary>
        /// 取得ボックスの情報
        /// </summary>
        /// <returns>ボックスの文字列</returns>
        public override string GetInformationStr(string tab, bool isShowExInfo)
        {
            // Puts the base box text first, then appends one line per field in the same order the
            // body is read.
            StringBuilder sbInfo = new StringBuilder();

            // Base情報の追加
            string infoBaseStr = base.GetInformationStr(tab, isShowExInfo);
            sbInfo.Append(infoBaseStr);

            // 'sumi'のBOX固有の情報          

            LogPrint(sbInfo, tab, "[fragmentUUID]", _fragmentUUID);
            LogPrint(sbInfo, tab, "[predecessorUUID]", _predecessorUUID);
            LogPrint(sbInfo, tab, "[successorUUID]", _successorUUID);

            // startTime goes through LogPrint_Time_1904Seconds, while duration and the other
            // values use plain LogPrint.
            LogPrint_Time_1904Seconds(sbInfo, tab, "[startTime]", _startTime);
            LogPrint(sbInfo, tab, "[duration]", _duration);
            LogPrint(sbInfo, tab, "[predecessortURISize]", _predecessortURISize);
            LogPrint(sbInfo, tab, "[successorURISize]", _successorURISize);
            // The URI arrays are passed as stored, so these calls receive null when the matching
            // size field was zero.
            LogPrint(sbInfo, tab, "[predecessorURI]", _predecessorURI);
            LogPrint(sbInfo, tab, "[successorURI]", _successorURI);

            return sbInfo.ToString();
        }

        /// <summary>
        /// ボックスを読み込む
        /// </summary>
        public override void Load(FileStream fs)
        {
            // Each call moves the stream forward by its field's length. Swapping any two calls
            // would shift every later field and misread the body.
            LoadfragmentUUID(fs);
            LoadpredecessorUUID(fs);
            LoadsuccessorUUID(fs);
            LoadstartTime(fs);
            Loadduration(fs);
            LoadpredecessortURISize(fs);
            LoadsuccessorURISize(fs);

            // A size of zero means no URI bytes follow for that side, so the read is skipped.
            // Example: predecessor size 0 and successor size 12 consume 68 + 12 = 80 body bytes,
            // and _predecessorURI stays null.
            if (_predecessortURISize > 0)
            {
                // predecessor_URI（ボックスあり）
                LoadpredecessorURI(fs);
            }

            if (_successorURISize > 0)
            {
                // successor_URI（ボックスあり）
                LoadsuccessorURI(fs);
            }
        }

        /// <summary>
        /// 'fragmentUUID'を読み込む
        /// </summary>
        private void LoadfragmentUUID(FileStream fs)
        {
            // The array length sets how many bytes ReadBytes is asked for. The field name is
            // passed along with the buffer, and ConvertGuid turns the 16 bytes into the stored
            // Guid.
            Byte[] bytes = new Byte[SUMI_FRAGMENTUUID];
            ReadBytes(fs, ref bytes, "fragmentUUID");
            _fragmentUUID = ConvertGuid(bytes);
        }

        /// <summary>
        /// 'predecessorUUID'を読み込む
        /// </summary>
        private void LoadpredecessorUUID(FileStream fs)
        {
            Byte[] bytes = new Byte[SUMI_PREDECESSORUUID];
            ReadBytes(fs, ref bytes, "predecessorUUID");
            _predecessorUUID = ConvertGuid(bytes);
        }

        /// <summary>
        /// 'successorUUID'を読み込む
        /// </summary>
        private void LoadsuccessorUUID(FileStream fs)
        {
            Byte[] bytes = new Byte[SUMI_SUCCESSORUUID];
            ReadBytes(fs, ref bytes, "successorUUID");
            _successorUUID = ConvertGuid(bytes);
        }

        /// <summary>
        /// 'startTime'を読み込む
        /// </summary>
        private void LoadstartTime(FileStream fs)
        {
            Byte[] bytes = new Byte[SUMI_STARTTIME];
            ReadBytes(fs, ref bytes, "startTime");
            // ConvertULong turns the 8 bytes into the UInt64 value that GetInformationStr prints
            // as a time.
            _startTime = ConvertULong(bytes);
        }

        /// <summary>
        /// 'duration'を読み込む
        /// </summary>
        private void Loadduration(FileStream fs)
        {
            Byte[] bytes = new Byte[SUMI_DURATION];
            ReadBytes(fs, ref bytes, "duration");
            _duration = ConvertULong(bytes);
        }

        /// <summary>
        /// 'predecessortURISize'を読み込む
        /// </summary>
        private void LoadpredecessortURISize(FileStream fs)
        {
            Byte[] bytes = new Byte[SUMI_PREDECESSORTURISIZE];
            ReadBytes(fs, ref bytes, "predecessortURISize");
            // ConvertUShort gives the size later used to allocate the predecessor buffer, so it
            // ranges from 0 to 65535 bytes.
            _predecessortURISize = ConvertUShort(bytes);
        }

        /// <summary>
        /// 'successorURISize'を読み込む
        /// </summary>
        private void LoadsuccessorURISize(FileStream fs)
        {
            Byte[] bytes = new Byte[SUMI_SUCCESSORURISIZE];
            ReadBytes(fs, ref bytes, "successorURISize");
            _successorURISize = ConvertUShort(bytes);
        }

        /// <summary>
        /// 'predecessorURI'を読み込む
        /// </summary>
        private void LoadpredecessorURI(FileStream fs)
        {
            // SUMI_PredecessortURISize を使用してファイルから 'SUMI_PredecessortURISize'byteを読み込む

            if (this._predecessortURISize <= 0)
            {
                // Throws ArgumentOutOfRangeException with the EX0001 message when the size is
                // zero, before any buffer is allocated.
                throw new System.ArgumentOutOfRangeException(ExStr.Box_sumi.EX0001);
            }


            // The buffer length equals the declared size, so a size of 20 reads exactly 20 bytes.
            // The bytes are kept as a raw array and are not decoded as text.
            Byte[] bytes = new Byte[this._predecessortURISize];
            ReadBytes(fs, ref bytes, "predecessorURI");
            _predecessorURI = ConvertByteArray(bytes);

        }

        /// <summary>
        /// 'successorURI'を読み込む
        /// </summary>
        private void LoadsuccessorURI(FileStream fs)
        {
            // SUMI_SuccessorURISize を使用してファイルから 'SUMI_SuccessorURISize'byteを読み込む
            if (this._successorURISize <= 0)
            {
                // Same guard as the predecessor side, here using the EX0002 message.
                throw new System.ArgumentOutOfRangeException(ExStr.Box_sumi.EX0002);
            }

            // The successor run sits directly after the predecessor run (if any), so its position
            // depends on the predecessor size read earlier.
            Byte[] bytes = new Byte[this._successorURISize];
            ReadBytes(fs, ref bytes, "successorURI");
            _successorURI = ConvertByteArray(bytes);
        }
    }
}
