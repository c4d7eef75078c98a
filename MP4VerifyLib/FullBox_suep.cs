/*
 * Parses and prints a 'suep' full box that describes an export session and its video and audio
 * sources. After the version and flags, Load reads four strings and one 8-byte time value, then a
 * 1-byte video count followed by that many video records, then a 1-byte audio count followed by
 * that many audio records. Strings are read with ReadStringBytes, which works out each string's
 * length from the data. Every field position therefore depends on all earlier ones, and the read
 * order cannot change. Records are collected into lists created in the constructor.
 * GetInformationStr prints the session fields, each count, and each record one tab deeper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Permissions;
using System.IO;

namespace MP4VerifyLib
{
    // 4. SUEP ***版权信息1级标志位
    // version:0x01
    // flags  :000000
    // string  导出流媒体系统          ExportUnitName;     
    // string  流媒体协议              ExportUnitURL　     
    // string  流媒体系统MAC地址       ExportUnitMAC;       
    // uint(64)会话创建时间            ExportUnitTime;        
    // string  会话组织者              ExportOperator; 

    // uint(8)视频分组数量    VideoCount 
    // {
    //     UUID    视频内容标识     VideoTrackUUID[1, VideoCount ] 
    //     string  视频文件名       VideoSourceName[1, VideoCount]
    //     string  视频文件url      VideoSourceURL [1, VideoCount]
    //     string  视频文件高速端口 VideoSourceMAC[1, VideoCount ] 
    //     string  压缩带宽         VideoSourceLine[1, VideoCount ]
    // } [VideoCount]

    // uint(8)音频分组数量    AudioCount
    // {
    //       UUID    音频内容标识  AudioTrackUUID[1, AudioCount ] 
    //       string  音频文件名    AudioSourceName[1, AudioCount]
    //       string  音频文件url   AudioSourceURL [1, AudioCount] 
    //       string  音频文件ip    AudioSourceMAC [1, AudioCount]
    //   } [AudioCount]


    //##  'suep'
    //+--------+-------+-------+-+->
    //|1 = 01  |0 = 0000 00|
    //+-----------------------+  |

    //      string ExportUnitName
    //      string ExportUnitURL
    //      string ExportUnitMAC
    //      u i n t(64) ExportUnitTime
    //      string ExportOperator

    //      u i n t(8) video_count
    //      f o r (i = 0; i < video_count; ++i)
    //          {
    //          Guid VideoTrackUUID[i]
    //          string VideoSourceName[i]
    //          string VideoSourceURL[i]
    //          string VideoSourceMAC[i]
    //          string VideoSourceLine[i]
    //          }
    //      u i n t(8) audio_count
    //      f o r (i = 0; i < audio_count; ++i)
    //          {
    //          Guid AudioTrackUUID[i]
    //          string AudioSourceName[i]
    //          string AudioSourceURL[i]
    //          string AudioSourceMAC[i]
    //          }
    //  <-+

    /// <summary>
    /// 'suep'
    /// </summary>
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    public sealed class FullBox_suep : FullBox
    {
        // FullBoxを除く、BOXのシリアルサイズ
        // cf. _exportUnitMACは文字列
        public const int SUEP_EXPORTUNITTIME = 8;     // uint(64) ExportUnitTime
        /// <summary>
        /// The counts are single bytes, so each list can hold at most 255 records.
        /// </summary>
        public const int SUEP_VIDEO_COUNT = 1;        // uint(8)  video_count
        /// <summary>
        /// Only the UUID inside a record has a fixed length. The four record strings vary, so a
        /// record's total size is known only after it is read.
        /// </summary>
        public const int SUEP_VIDEOTRACKUUID = 16;       // UUID(16byte)  Guid VideoTrackUUID[i]
        // cf. _videoSourceNameは文字列 
        // cf. _videoSourceURLは文字列 
        // cf. _videoSourceMACは文字列 
        // cf. _videoSourceLineは文字列 
        public const int SUEP_AUDIOCOUNT = 1;         // uint(8)  audio_count
        /// <summary>
        /// Audio records use the same 16-byte UUID width as video records.
        /// </summary>
        public const int SUEP_AUDIOTRACKUUID = 16;       // UUID(16byte)  Guid AudioTrackUUID[i]
        // cf. _audioSourceNameは文字列 
        // cf. _audioSourceURLは文字列 
        // cf. _audioSourceMACは文字列 


        // プロパティ
        private String _exportUnitName;                // string ExportUnitName
        /// <summary>
        /// Session fields are read in declaration order, before the counts. Each string consumes as
        /// many bytes as ReadStringBytes finds for it.
        /// </summary>
        private String _exportUnitURL;                 // string ExportUnitURL
        private String _exportUnitMAC;                 // string ExportUnitMAC
        /// <summary>
        /// This is the only fixed-width session field, read as 8 bytes and printed as a time.
        /// </summary>
        private UInt64 _exportUnitTime;                // uint(64) ExportUnitTime
        private String _exportOperator;                // string ExportOperator

        /// <summary>
        /// The count as read from the file. LoadVideoSourceInfos loops exactly this many times.
        /// </summary>
        private Byte _video_count;                     // uint(8) video_count
        /// <summary>
        /// Created empty in the constructor and filled only by LoadVideoSourceInfos, one entry per
        /// record in file order.
        /// </summary>
        private List<suep_VideoSourceItem> _videoSourceList;

        /// <summary>
        /// The audio count sits directly after the last video record, so its position depends on
        /// every video string before it.
        /// </summary>
        private Byte _audio_count;                                // uint(8) audio_count
        private List<suep_AudioSourceItem> _audioSourceList;
        //-------------------------------------------------------

        public String SUEP_ExportUnitName
        {
            get { return _exportUnitName; }
            set { _exportUnitName = value; }
        }

        public String SUEP_ExportUnitURL
        {
            get { return _exportUnitURL; }
            set { _exportUnitURL = value; }
        }
        public String SUEP_ExportUnitMAC
        {
            get { return _exportUnitMAC; }
            set { _exportUnitMAC = value; }
        }

        public UInt64 SUEP_ExportUnitTime
        {
            get { return _exportUnitTime; }
            set { _exportUnitTime = value; }
        }

        public String SUEP_ExportOperator
        {
            get { return _exportOperator; }
            set { _exportOperator = value; }
        }

        public Byte SUEP_Video_count
        {
            get { return _video_count; }
            set { _video_count = value; }
        }

        public List<suep_VideoSourceItem> SUEP_VideoSourceList
        {
            get { return _videoSourceList; }
            set { _videoSourceList = value; }
        }

        public Byte SUEP_Audio_count
        {
            get { return _audio_count; }
            set { _audio_count = value; }
        }

        public List<suep_AudioSourceItem> SUEP_AudioSourceList
        {
            get { return _audioSourceList; }
            set { _audioSourceList = value; }
        }

        /// <summary>
        /// Both lists are created here, so Load can add to them and GetInformationStr can walk them
        /// without first creating them.
        /// </summary>
        public FullBox_suep(Box boxitem)
        : base(boxitem)
        {
            // The lists are never cleared in Load. Load adds to whatever entries the lists already
            // hold.
            _videoSourceList = new List<suep_VideoSourceItem>();
            _audioSourceList = new List<suep_AudioSourceItem>();
        }

        /// <summary>
        /// 取得ボックスの情報
        /// </summary>
        /// <returns>ボックスの文字列</returns>
        public override string GetInformationStr(string tab, bool isShowExInfo)
        {
            StringBuilder sbInfo = new StringBuilder();

            // FullBox情報の追加
            string infoBaseStr = base.GetInformationStr(tab, isShowExInfo);
            sbInfo.Append(infoBaseStr);

            // 'suep'ボックスの固有の情報     
            LogPrint(sbInfo, tab, "[ExportUnitName]", _exportUnitName);
            LogPrint(sbInfo, tab, "[ExportUnitURL]", _exportUnitURL);
            LogPrint(sbInfo, tab, "[ExportUnitMAC]", _exportUnitMAC);

            // ExportUnitTime uses LogPrint_Time_1904Seconds, like startTime in the 'sumi' box,
            // instead of plain LogPrint.
            LogPrint_Time_1904Seconds(sbInfo, tab, "[ExportUnitTime]", _exportUnitTime);

            LogPrint(sbInfo, tab, "[ExportOperator]", _exportOperator);

            // The count is printed as read and is not checked against the list length.
            LogPrint(sbInfo, tab, "[video_count]", _video_count);
            // The null checks cover lists that were replaced through the public setters. The
            // constructor's lists are never null.
            if (_videoSourceList != null)
            {
                foreach (var item in _videoSourceList)
                {
                    // Record fields are printed one tab deeper than the box fields, in the same
                    // order they are read.
                    LogPrint(sbInfo, tab + "\t", "[VideoTrackUUID]", item.VideoTrackUUID);
                    LogPrint(sbInfo, tab + "\t", "[VideoSourceName]", item.VideoSourceName);
                    LogPrint(sbInfo, tab + "\t", "[VideoSourceURL]", item.VideoSourceURL);
                    LogPrint(sbInfo, tab + "\t", "[VideoSourceMAC]", item.VideoSourceMAC);
                    LogPrint(sbInfo, tab + "\t", "[VideoSourceLine]", item.VideoSourceLine);
                }
            }

            // Printed after all video records, in the same position it has in the file.
            LogPrint(sbInfo, tab, "[audio_count]", _audio_count);
            if (_audioSourceList != null)
            {
                foreach (var item in _audioSourceList)
                {
                    LogPrint(sbInfo, tab + "\t", "[AudioTrackUUID]", item.AudioTrackUUID);
                    LogPrint(sbInfo, tab + "\t", "[AudioSourceName]", item.AudioSourceName);
                    LogPrint(sbInfo, tab + "\t", "[AudioSourceURL]", item.AudioSourceURL);
                    LogPrint(sbInfo, tab + "\t", "[AudioSourceMAC]", item.AudioSourceMAC);
                }
            }
            return sbInfo.ToString();
        }

        /// <summary>
        /// ボックスを読み込む
        /// </summary>
        public override void Load(FileStream fs)
        {
            // Follows the file layout: session fields, then the video count and its records, then
            // the audio count and its records. Moving any call would misread everything after it.
            LoadFullBox(fs);

            LoadExportUnitName(fs);
            LoadExportUnitURL(fs);
            LoadExportUnitMAC(fs);
            LoadExportUnitTime(fs);
            LoadExportOperator(fs);

            Loadvideo_count(fs);
            LoadVideoSourceInfos(fs);

            Loadaudio_count(fs);
            LoadAudioSourceInfos(fs);
        }

        /// <summary>
        /// 'ExportUnitName'を読み込む
        /// </summary>
        private void LoadExportUnitName(FileStream fs)
        {
            // The first variable-length field, so every later offset in the body depends on its
            // length.
            _exportUnitName = ReadStringBytes(fs, "ExportUnitName");
        }

        /// <summary>
        /// 'ExportUnitURL'を読み込む
        /// </summary>
        private void LoadExportUnitURL(FileStream fs)
        {
            _exportUnitURL = ReadStringBytes(fs, "ExportUnitURL");
        }

        /// <summary>
        /// 'ExportUnitMAC'を読み込む
        /// </summary>
        private void LoadExportUnitMAC(FileStream fs)
        {
            _exportUnitMAC = ReadStringBytes(fs, "ExportUnitMAC");
        }

        /// <summary>
        /// 'ExportUnitTime'を読み込む
        /// </summary>
        private void LoadExportUnitTime(FileStream fs)
        {
            Byte[] bytes = new Byte[SUEP_EXPORTUNITTIME];
            ReadBytes(fs, ref bytes, "ExportUnitTime");
            // ConvertULong turns the 8 bytes into the stored UInt64.
            _exportUnitTime = ConvertULong(bytes);
        }

        /// <summary>
        /// 'ExportOperator'を読み込む
        /// </summary>
        private void LoadExportOperator(FileStream fs)
        {
            // The last session field. The video count byte follows it directly.
            _exportOperator = ReadStringBytes(fs, "ExportOperator");
        }

        /// <summary>
        /// 'video_count'を読み込む
        /// </summary>
        private void Loadvideo_count(FileStream fs)
        {
            Byte[] bytes = new Byte[SUEP_VIDEO_COUNT];
            ReadBytes(fs, ref bytes, "video_count");
            // One byte, so the value range is 0 to 255 and no further conversion of width is
            // needed.
            _video_count = ConvertByte(bytes);
        }

        /// <summary>
        /// 'VideoSourceInfo'を読み込む'
        /// </summary>
        private void LoadVideoSourceInfos(FileStream fs)
        {
            // video_count分の情報をかき集める
            if (_video_count > 0)
            {
                // Example: a count of 2 adds two records, each a 16-byte UUID followed by four
                // strings. That consumes 32 UUID bytes plus whatever the eight string reads take.
                // A count of 0 adds nothing and moves straight on to the audio count.
                for (int i = 0; i < _video_count; ++i) 
                {
                    suep_VideoSourceItem videoSourceItem = new suep_VideoSourceItem();
                    videoSourceItem.VideoTrackUUID = LoadVideoTrackUUID(fs);
                    videoSourceItem.VideoSourceName = LoadVideoSourceName(fs);
                    videoSourceItem.VideoSourceURL = LoadVideoSourceURL(fs);
                    videoSourceItem.VideoSourceMAC = LoadVideoSourceMAC(fs);
                    videoSourceItem.VideoSourceLine = LoadVideoSourceLine(fs);

                    // Records are appended in file order, so list index i matches the i-th video
                    // record in the box.
                    _videoSourceList.Add(videoSourceItem);
                }
            }
        }

        /// <summary>
        /// 'VideoTrackUUID'を読み込む
        /// </summary>
        private Guid LoadVideoTrackUUID(FileStream fs)
        {
            // Guid.Empty is only a starting value. ConvertGuid's result overwrites it before the
            // return.
            Guid uuid = Guid.Empty;
            Byte[] bytes = new Byte[SUEP_VIDEOTRACKUUID];
            ReadBytes(fs, ref bytes, "VideoTrackUUID");
            uuid = ConvertGuid(bytes);
            return uuid;
        }

        /// <summary>
        /// 'VideoSourceName'を読み込む
        /// </summary>
        private string LoadVideoSourceName(FileStream fs)
        {
            return ReadStringBytes(fs, "VideoSourceName");
        }

        /// <summary>
        /// 'VideoSourceURL'を読み込む
        /// </summary>
        private string LoadVideoSourceURL(FileStream fs)
        {
            return ReadStringBytes(fs, "VideoSourceURL");
        }

        /// <summary>
        /// 'VideoSourceMAC'を読み込む
        /// </summary>
        private string LoadVideoSourceMAC(FileStream fs)
        {
            return ReadStringBytes(fs, "VideoSourceMAC");
        }

        /// <summary>
        /// 'VideoSourceLine'を読み込む
        /// </summary>
        private string LoadVideoSourceLine(FileStream fs)
        {
            // The fifth and last field of a video record. Audio records have no matching field.
            return ReadStringBytes(fs, "VideoSourceLine");
        }



        /// <summary>
        /// 'audio_count'を読み込む
        /// </summary>
        private void Loadaudio_count(FileStream fs)
        {
            Byte[] bytes = new Byte[SUEP_AUDIOCOUNT];
            ReadBytes(fs, ref bytes, "audio_count");
            // Read only after every video record, since the count byte follows them in the file.
            _audio_count = ConvertByte(bytes);
        }


        /// <summary>
        /// 'AudioSourceInfo'を読み込む'
        /// </summary>
        private void LoadAudioSourceInfos(FileStream fs)
        {
            // audio_count分の情報をかき集める
            if (_audio_count > 0)
            {
                // Audio records have four fields, one fewer than video records: a 16-byte UUID and
                // three strings. Example: a count of 3 reads 48 UUID bytes plus nine string reads.
                for (int i = 0; i < _audio_count; ++i)
                {
                    suep_AudioSourceItem audioSourceItem = new suep_AudioSourceItem();
                    audioSourceItem.AudioTrackUUID = LoadAudioTrackUUID(fs);
                    audioSourceItem.AudioSourceName = LoadAudioSourceName(fs);
                    audioSourceItem.AudioSourceURL = LoadAudioSourceURL(fs);
                    audioSourceItem.AudioSourceMAC = LoadAudioSourceMAC(fs);

                    // Appended in file order, so index i matches the i-th audio record. No further
                    // field of this box is read after the last one.
                    _audioSourceList.Add(audioSourceItem);
                }
            }
        }

        /// <summary>
        /// 'AudioTrackUUID'を読み込む
        /// </summary>
        private Guid LoadAudioTrackUUID(FileStream fs)
        {
            Guid uuid = Guid.Empty;
            Byte[] bytes = new Byte[SUEP_AUDIOTRACKUUID];
            ReadBytes(fs, ref bytes, "AudioTrackUUID");
            // Reads 16 bytes exactly as LoadVideoTrackUUID does, with only the field name passed
            // to ReadBytes differing.
            uuid = ConvertGuid(bytes);
            return uuid;
        }

        /// <summary>
        /// 'AudioSourceName'を読み込む
        /// </summary>
        private string LoadAudioSourceName(FileStream fs)
        {
            return ReadStringBytes(fs, "AudioSourceName");
        }

        /// <summary>
        /// 'AudioSourceURL'を読み込む
        /// </summary>
        private string LoadAudioSourceURL(FileStream fs)
        {
            return ReadStringBytes(fs, "AudioSourceURL");
        }

        /// <summary>
        /// 'AudioSourceMAC'を読み込む
        /// </summary>
        private string LoadAudioSourceMAC(FileStream fs)
        {
            // The last field of an audio record, and after the final record the last field the box
            // reads.
            return ReadStringBytes(fs, "AudioSourceMAC");
        }
    }

}
