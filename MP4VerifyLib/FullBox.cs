/*
 * Base for boxes whose body starts with a 1-byte version and a 3-byte flags field after the plain
 * box header. A derived class calls LoadFullBox first in its own Load, so that the stream moves
 * past these 4 bytes before it reads its own fields. Each derived GetInformationStr begins with
 * this class's output. CheckFlags lets a subclass branch on an exact flags value read earlier.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Permissions;
using System.IO;

namespace MP4VerifyLib
{
    /// <summary>
    /// FullBox(Version,Fvlags)
    /// </summary>
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    public class FullBox : Box
    {
        // ボックスバージョン
        private const Int32 FULLBOX_VERSION_LEN = 1;   // FullBoxのVersion（固定長:8bit）
        private const Int32 FULLBOX_FLAGS_LEN = 3;     // FullBoxのFlags  （固定長:24bit）

        // プロパティ
        private Byte _version;
        /// <summary>
        /// _flags stays null until Loadflags runs. While it is null, CheckFlags returns false.
        /// </summary>
        private Byte[] _flags;

        /// <summary>
        /// バージョン
        /// </summary>
        public Byte FULLBOX_Version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// フラグ
        /// </summary>
        public Byte[] FULLBOX_Flags
        {
            get { return _flags; }
            set { _flags = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FullBox(Box boxitem)
        {
            // Copies the parsed base header through CopyBaseBox. Derived classes reach this
            // constructor through base(boxitem).
            CopyBaseBox(boxitem);
        }

        /// <summary>
        /// 取得ボックスの情報
        /// </summary>
        /// <returns>ボックスの文字列</returns>
        public override string GetInformationStr(string tab, bool isShowExInfo)
        {
            StringBuilder sbInfo = new StringBuilder();

            // Base情報の追加
            string infoBaseStr = base.GetInformationStr(tab, isShowExInfo);
            sbInfo.Append(infoBaseStr);

            // 'fullBox'の固有の情報            

            LogPrint(sbInfo, tab, "[version]", this._version);
            LogPrint(sbInfo, tab, "[flags]", this._flags);

            return sbInfo.ToString();
        }

        /// <summary>
        /// ボックスを読み込む
        /// </summary>
        public override void Load(FileStream fs)
        {
            // A plain FullBox keeps no further fields, so loading it reads only the version and
            // flags.
            LoadFullBox(fs);
        }

        /// <summary>
        /// データを読み込む
        /// </summary>
        protected void LoadFullBox(FileStream fs)
        {
            // 使用可能かをチェック
            ChkFileStream(fs);

            // バージョン取得
            Loadversion(fs);

            // フラグ取得
            Loadflags(fs);
        }

        /// <summary>
        /// フラグの整合性をチェックする
        /// </summary>
        /// <param name="value"></param>
        /// <returns>一致したか</returns>
        protected bool CheckFlags(Byte[] value)
        {
            // Starts false, so a null or wrongly sized array on either side gives false. Otherwise
            // all 3 bytes must match. Example: stored 00 00 01 against 00 00 01 gives true, and
            // against 00 00 03 gives false at the last byte.
            bool ret = false;

            if (_flags != null && _flags.Length == FULLBOX_FLAGS_LEN
                && value != null && value.Length == FULLBOX_FLAGS_LEN)
            {
                ret = true;
                for (int i = 0; i < FULLBOX_FLAGS_LEN; ++i)
                {
                    if (_flags[i] != value[i])
                    {
                        ret = false;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 'version'を読み込む
        /// </summary>
        private void Loadversion(FileStream fs)
        {
            Byte[] bytes = new Byte[FULLBOX_VERSION_LEN];
            ReadBytes(fs, ref bytes, "version");
            // The version is a single byte, taken from the 1-byte buffer.
            _version = ConvertByte(bytes);
        }

        /// <summary>
        /// 'flags'を読み込む
        /// </summary>
        private void Loadflags(FileStream fs)
        {
            Byte[] bytes = new Byte[FULLBOX_FLAGS_LEN];
            ReadBytes(fs, ref bytes, "bflags");
            // The 3 flag bytes are kept as an array, not packed into an integer, which is the form
            // CheckFlags compares.
            _flags = ConvertByteArray(bytes);
        }
    }
}
