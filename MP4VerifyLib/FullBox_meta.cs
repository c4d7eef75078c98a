/*
 * Parses and prints a 'meta' full box, whose body after the version and flags is a run of child
 * boxes. LoadBoxes pulls children from MP4Analyzer.GetNextBox until the stream reaches
 * FileEndPosition or no box is returned. Each child is added to _boxlist and its size recorded
 * through IncReadSize. AddBox also keeps the first hdlr, sumi, free, suep or ipro child in a typed
 * field, throws on a second child of the same type, and logs a warning for any other type.
 * GetInformationStr prints only the five typed children, or a null marker for each one missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Permissions;
using System.IO;

namespace MP4VerifyLib
{
    /// <summary>
    /// 'meta'
    /// </summary>
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    public sealed class FullBox_meta : FullBox
    {
        /// <summary>
        /// One slot per recognised child type. Each slot is filled by AddBox through an as cast and
        /// stays null when that type never appears.
        /// </summary>
        private FullBox_hdlr _hdlr;
        private Box_sumi _sumi;
        private Box_free _free;
        private FullBox_suep _suep;
        private FullBox_ipro _ipro;

        /// <summary>
        /// Holds every child in file order, including types that have no typed field. It is created
        /// in the constructor, so AddBox can append without a null check.
        /// </summary>
        private List<Box> _boxlist;

        public FullBox_hdlr META_hdlr
        {
            get { return _hdlr; }
            set { _hdlr = value; }
        }
        public Box_sumi META_sumi
        {
            get { return _sumi; }
            set { _sumi = value; }
        }
        public Box_free META_free
        {
            get { return _free; }
            set { _free = value; }
        }
        public FullBox_suep META_suep
        {
            get { return _suep; }
            set { _suep = value; }
        }
        public FullBox_ipro META_ipro
        {
            get { return _ipro; }
            set { _ipro = value; }
        }

        public List<Box> META_boxlist
        {
            get { return _boxlist; }
            set { _boxlist = value; }
        }

        public FullBox_meta(Box boxitem)
        : base(boxitem)
        {
            _boxlist = new List<Box>();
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

            {// 'hdlr'ボックスの固有の情報  
                // Each block prints a '[name] is null' marker one tab deeper when that child is
                // missing, and otherwise the child's own text one tab deeper. The order is fixed
                // (hdlr, sumi, free, suep, ipro), not the file order, and untyped children in
                // _boxlist are not printed.
                string infoStr = tab + "\t[hdlr] is null";
                if (_hdlr != null) { infoStr = _hdlr.GetInformationStr(tab + "\t", isShowExInfo); }
                sbInfo.Append(infoStr);
            }

            { // 'sumi'ボックスの固有の情報  
                string infoStr = tab + "\t[sumi] is null";
                if (_sumi != null) { infoStr = _sumi.GetInformationStr(tab + "\t", isShowExInfo); }
                sbInfo.Append(infoStr);
            }
            { // 'free'ボックスの固有の情報  
                string infoStr = tab + "\t[free] is null";
                if (_free != null) { infoStr = _free.GetInformationStr(tab + "\t", isShowExInfo); }
                sbInfo.Append(infoStr);
            }
            { // 'suep'ボックスの固有の情報  
                string infoStr = tab + "\t[suep] is null";
                if (_suep != null) { infoStr = _suep.GetInformationStr(tab + "\t", isShowExInfo); }
                sbInfo.Append(infoStr);
            }
            { // 'ipro'ボックスの固有の情報  
                string infoStr = tab + "\t[ipro] is null";
                if (_ipro != null) { infoStr = _ipro.GetInformationStr(tab + "\t", isShowExInfo); }
                sbInfo.Append(infoStr);
            }
            return sbInfo.ToString();
        }

        /// <summary>
        /// ボックスを読み込む
        /// </summary>
        public override void Load(FileStream fs)
        {
            // The version and flags come first, so LoadBoxes starts at the first child box.
            LoadFullBox(fs);            // FullBox(Version, Flags)
            LoadBoxes(fs);              // HDLR, (*IREF, *ISO)
        }

        /// <summary>
        /// 'boxes'を読み込む
        /// </summary>
        private void LoadBoxes(FileStream fs)
        {
            Box box = null;

            // The loop ends either at FileEndPosition, which is checked before every read, or when
            // GetNextBox returns null. Children that end exactly at FileEndPosition therefore stop
            // the loop without another read attempt.
            do
            {
                // 終端に来たかをチェック
                if (fs.Position >= this.FileEndPosition)
                {
                    return;
                }

                box = MP4Analyzer.GetNextBox(fs);
                // IncReadSize runs only after AddBox returns. A duplicate-type exception therefore
                // leaves that box's size uncounted and ends the whole load.
                if (box != null)
                {
                    // リストに入れる
                    AddBox(box);

                    // サイズだけ読み取ったことにする
                    IncReadSize((int)box.BOX_Size, fs);
                }
            } while (box != null);
        }

        /// <summary>
        /// ボックスを格納する
        /// </summary>
        private void AddBox(Box box)
        {
            if (box != null)
            {
                // The box is added to the list before the type checks, so a duplicate is already
                // in _boxlist when the exception is raised.
                _boxlist.Add(box);

                // boxの種類に応じて格納位置を変える
                switch (box.BOX_Type)
                {
                    // A second box whose type slot is already set throws
                    // ArgumentOutOfRangeException with that type's message. Each case uses its own
                    // EX code, with free using EX0006.
                    case BoxTypeStr.hdlr:
                        // ダブっている場合はエラー
                        if (_hdlr != null) { throw new System.ArgumentOutOfRangeException(ExStr.FullBox_meta.EX0001); }
                        _hdlr = box as FullBox_hdlr;
                        break;
                    case BoxTypeStr.sumi:
                        // ダブっている場合はエラー
                        if (_sumi != null) { throw new System.ArgumentOutOfRangeException(ExStr.FullBox_meta.EX0002); }
                        _sumi = box as Box_sumi;
                        break;
                    case BoxTypeStr.free:
                        // ダブっている場合はエラー
                        if (_free != null) { throw new System.ArgumentOutOfRangeException(ExStr.FullBox_meta.EX0006); }
                        _free = box as Box_free;
                        break;
                    case BoxTypeStr.suep:
                        // ダブっている場合はエラー
                        if (_suep != null) { throw new System.ArgumentOutOfRangeException(ExStr.FullBox_meta.EX0003); }
                        _suep = box as FullBox_suep;
                        break;
                    case BoxTypeStr.ipro:
                        // ダブっている場合はエラー
                        if (_ipro != null) { throw new System.ArgumentOutOfRangeException(ExStr.FullBox_meta.EX0004); }
                        _ipro = box as FullBox_ipro;
                        break;
                    default:
                        // Unrecognised types are kept only in _boxlist and reported through
                        // Liblog.WarnLog, with the type string inserted into EX0005. Loading
                        // continues afterwards.
                        Liblog.WarnLog(string.Format(ExStr.FullBox_meta.EX0005, box.BOX_Type));
                        break;
                }
            }
        }

    }

}
