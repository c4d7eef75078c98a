/*
 * Parses and prints an 'ipro' full box: a 2-byte protection_count followed by one nested 'sinf'
 * box. Load reads the version and flags, then the count, then takes the next box from
 * MP4Analyzer.GetNextBox and insists that its type is 'sinf'. After storing it, Load adds the
 * nested box's size to this box's read tally through IncReadSize. GetInformationStr prints the
 * count and then the nested box one tab deeper.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Permissions;
using System.IO;

namespace MP4VerifyLib
{
    /// <summary>
    /// 'ipro'
    /// </summary>
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    public sealed class FullBox_ipro : FullBox
    {
        public const int IPRO_PROTECTION_COUNT = 2;     // uint(16)   用来加密item数据的数目; 不能为0;

        /// <summary>
        /// protection_count is only stored and printed here. Loadsinf reads a single nested box.
        /// </summary>
        private UInt16 _protection_count; // int(16)   用来加密item数据的数目; 不能为0;
        private Box_sinf _sinf;

        public UInt16 IPRO_Protection_count
        {
            get { return _protection_count; }
            set { _protection_count = value; }
        }

        public Box_sinf IPRO_Sinf
        {
            get { return _sinf; }
            set { _sinf = value; }
        }

        public FullBox_ipro(Box boxitem)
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

            // 'ipro'ボックスの固有の情報  
            LogPrint(sbInfo, tab, "[protection_count]", _protection_count);

            { // 'sinf'ボックスの固有の情報  
                // Starts as a null marker line, so the output still shows the sinf slot when no
                // box was stored. Otherwise the nested box's own text, indented one extra tab,
                // replaces the marker.
                string infoStr = tab + "\t[sinf] is null";
                if (_sinf != null)
                {
                    infoStr = _sinf.GetInformationStr(tab + "\t", isShowExInfo);
                }
                sbInfo.Append(infoStr);
            }

            return sbInfo.ToString();
        }

        /// <summary>
        /// ボックスを読み込む
        /// </summary>
        public override void Load(FileStream fs)
        {
            LoadFullBox(fs);

            // The count has to be read before the nested box, because the nested box begins right
            // after these 2 bytes.
            Loadprotection_count(fs);
            Loadsinf(fs);

        }

        /// <summary>
        /// 'protection_count'を読み込む
        /// </summary>
        private void Loadprotection_count(FileStream fs)
        {
            Byte[] bytes = new Byte[IPRO_PROTECTION_COUNT];
            ReadBytes(fs, ref bytes, "protection_count");
            _protection_count = ConvertUShort(bytes);
        }

        /// <summary>
        /// '_sinf'を読み込む
        /// </summary>
        private void Loadsinf(FileStream fs)
        {
            // A null result throws ArgumentNullException, and a box of any other type throws
            // ArgumentOutOfRangeException. So a successful load has always consumed a box typed
            // 'sinf'.
            Box box = MP4Analyzer.GetNextBox(fs);
            if (box == null)
            {
                throw new System.ArgumentNullException(ExStr.FullBox_ipro.EX0001);
            }
            if (String.Compare(BoxTypeStr.sinf, box.BOX_Type) != 0)
            {
                throw new System.ArgumentOutOfRangeException(ExStr.FullBox_ipro.EX0002);
            }
            // The as cast yields null when the returned object is not a Box_sinf instance, even
            // though its type string matched.
            _sinf = box as Box_sinf;
            // Counts the whole nested box size, cast to Int32, as read by this box.
            IncReadSize((Int32)box.BOX_Size, fs);
        }
    }
}
