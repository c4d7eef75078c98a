/*
 * Parses and prints a 'hdlr' full box. After LoadFullBox consumes the version and flags, Load
 * reads a 4-byte pre_defined number, a 4-byte handler_type converted to a string, 12 reserved
 * bytes kept raw, and then a name string whose length ReadStringBytes works out from the data. The
 * fixed fields span 4 + 4 + 12 = 20 bytes after the full box header. Name comes last because its
 * length is not fixed. GetInformationStr appends these values after the FullBox text.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Permissions;
using System.IO;


namespace MP4VerifyLib
{
    /// <summary>
    /// 'hdlr'
    /// </summary>
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    public sealed class FullBox_hdlr : FullBox
    {
        public const int HDLR_PRE_DEFINED = 4;  // uint(32)   hdlr“0"
        public const int HDLR_HANDLER_TYPE = 4; // uint(32)  种类别编码方式 4byte
        public const int HDLR_RESERVED = 12;     // hdlr ***byte

        /// <summary>
        /// All four fields keep their default values until Load runs. handler_type and name are
        /// held as strings, and reserved as a byte array.
        /// </summary>
        private UInt32 _pre_defined;
        private String _handler_type;
        private Byte[] _reserved;
        private String _name;

        public UInt32 HDLR_predefined
        {
            get { return _pre_defined; }
            set { _pre_defined = value; }
        }
        public String HDLR_handler_type
        {
            get { return _handler_type; }
            set { _handler_type = value; }
        }
        public Byte[] HDLR_reserved
        {
            get { return _reserved; }
            set { _reserved = value; }
        }
        public String HDLR_name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Passes the parsed header on to FullBox, which copies it. Nothing specific to hdlr is set
        /// here.
        /// </summary>
        public FullBox_hdlr(Box boxitem)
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

            // 'hdlr'ボックスの固有の情報            
            LogPrint(sbInfo, tab, "[pre_defined]", this._pre_defined);
            LogPrint(sbInfo, tab, "[handler_type]", this._handler_type);
            LogPrint(sbInfo, tab, "[reserved]", this._reserved);
            LogPrint(sbInfo, tab, "[name]", this._name);

            return sbInfo.ToString();
        }

        /// <summary>
        /// ボックスを読み込む
        /// </summary>
        public override void Load(FileStream fs)
        {
            // Must run first, so the stream is past the 4 version and flags bytes before
            // pre_defined is read.
            LoadFullBox(fs);

            Loadpre_defined(fs);
            Loadhandler_type(fs);
            Loadreserved(fs);

            // 'name'を読み込む
            Loadname(fs);
        }

        /// <summary>
        /// 'pre_defined'を読み込む
        /// </summary>
        private void Loadpre_defined(FileStream fs)
        {
            Byte[] bytes = new Byte[HDLR_PRE_DEFINED];
            ReadBytes(fs, ref bytes, "pre_defined");
            // ConvertUInt turns the 4 bytes into the stored UInt32.
            _pre_defined = ConvertUInt(bytes);
        }

        /// <summary>
        /// 'handler_type'を読み込む
        /// </summary>
        private void Loadhandler_type(FileStream fs)
        {
            Byte[] bytes = new Byte[HDLR_HANDLER_TYPE];
            ReadBytes(fs, ref bytes, "handler_type");
            // The whole 4-byte buffer length is passed, so all four bytes feed the handler_type
            // string.
            _handler_type = ConvertString(bytes, bytes.Length);
        }

        /// <summary>
        /// 'reserved'を読み込む
        /// </summary>
        private void Loadreserved(FileStream fs)
        {
            Byte[] bytes = new Byte[HDLR_RESERVED];
            ReadBytes(fs, ref bytes, "reserved");
            // The 12 reserved bytes are stored without interpretation and printed as an array.
            _reserved = ConvertByteArray(bytes);
        }

        /// <summary>
        /// 'name'を読み込む
        /// </summary>
        private void Loadname(FileStream fs)
        {
            // There is no fixed-size buffer here. ReadStringBytes decides how many bytes to
            // consume, which is why this read stays last.
            _name = ReadStringBytes(fs, "name");
        }
    }

}
