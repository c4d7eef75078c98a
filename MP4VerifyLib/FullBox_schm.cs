/*
 * Parses and prints an 'schm' full box: a 4-byte scheme_type, a 4-byte scheme_version and, for one
 * exact flags value, a scheme_uri string. Load reads the version and flags first, because the
 * later CheckFlags call compares against the flags just read to decide whether the string is
 * present. Both numbers are printed in hexadecimal through LogPrintHEX. scheme_uri stays null when
 * it is not read.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Permissions;
using System.IO;

namespace MP4VerifyLib
{
    //### 'schm'
    //+---+-+-+-+-+
    //|0 = 0|0 = 0|1 = 1|
    //+---------------+
    //+---------------+-+
    //| uint(32) scheme_type |
    //+---------------------+
    //    u i n t(32) scheme_version
    //    i f (flags & 0x000001)
    //        string scheme_uri


    /// <summary>
    /// 'schm'
    /// </summary>
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    public sealed class FullBox_schm : FullBox
    {
        // 指定した 'flags' だった場合のみシリアルデータに係数を取る
        public static byte[] SCHEM_VALID_SCHEMEURI_FLAGS = { 0x00, 0x00, 0x01 };

        // FullBoxを除く、BOXのシリアルサイズ
        public const int SCHM_SCHEME_TYPE = 4;                  // uint(32) scheme_type 
        /// <summary>
        /// With scheme_type this gives 8 fixed bytes after the full box header. The optional string
        /// follows them.
        /// </summary>
        public const int SCHM_SCHEME_VERSION = 4;               // uint(32) scheme_version 
        // string scheme_uri  文字列を解析して内容量を得る

        // プロパティ
        private UInt32 _scheme_type;
        private UInt32 _scheme_version;
        /// <summary>
        /// Null unless Load found the flags equal to SCHEM_VALID_SCHEMEURI_FLAGS and read the
        /// string.
        /// </summary>
        private String _scheme_uri;

        public UInt32 SCHM_Scheme_type
        {
            get { return _scheme_type; }
            set { _scheme_type = value; }
        }
        public UInt32 SCHM_Scheme_version
        {
            get { return _scheme_version; }
            set { _scheme_version = value; }
        }
        public String SCHM_Scheme_uri
        {
            get { return _scheme_uri; }
            set { _scheme_uri = value; }
        }

        /// <summary>
        /// Only forwards the parsed header to FullBox. All schm fields stay at their defaults until
        /// Load.
        /// </summary>
        public FullBox_schm(Box boxitem)
        : base(boxitem)
        {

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

            // 'schm'ボックスの固有の情報            
            LogPrintHEX(sbInfo, tab, "[scheme_type]", _scheme_type);
            LogPrintHEX(sbInfo, tab, "[scheme_version]", _scheme_version);
            LogPrint(sbInfo, tab, "[scheme_uri]", this._scheme_uri);


            return sbInfo.ToString();
        }

        /// <summary>
        /// ボックスを読み込む
        /// </summary>
        public override void Load(FileStream fs)
        {
            LoadFullBox(fs);

            Loadscheme_type(fs);
            Loadscheme_version(fs);
            // CheckFlags needs an exact match of all 3 bytes. Stored flags 00 00 01 read the URI,
            // while 00 00 00 or 00 00 03 skip it and leave the box body at 8 bytes.
            if ( CheckFlags(SCHEM_VALID_SCHEMEURI_FLAGS) )
            {
                Loadscheme_uri(fs);
            }

        }

        /// <summary>
        /// 'scheme_type'を読み込む
        /// </summary>
        private void Loadscheme_type(FileStream fs)
        {
            Byte[] bytes = new Byte[SCHM_SCHEME_TYPE];
            ReadBytes(fs, ref bytes, "scheme_type");
            // ConvertUInt turns the 4 bytes into the UInt32 that GetInformationStr prints in hex.
            _scheme_type = ConvertUInt(bytes);
        }


        /// <summary>
        /// 'scheme_version'を読み込む
        /// </summary>
        private void Loadscheme_version(FileStream fs)
        {
            Byte[] bytes = new Byte[SCHM_SCHEME_VERSION];
            ReadBytes(fs, ref bytes, "scheme_version");
            _scheme_version = ConvertUInt(bytes);
        }

        /// <summary>
        /// 'scheme_uri'を読み込む
        /// </summary>
        private void Loadscheme_uri(FileStream fs)
        {
            // The length comes from ReadStringBytes rather than a fixed constant, so this read
            // must stay last in the body.
            _scheme_uri = ReadStringBytes(fs, "scheme_uri");
        }
    }

}
