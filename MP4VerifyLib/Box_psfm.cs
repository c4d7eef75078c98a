/*
 * Parses a psfm box body into a 4-byte reserved value followed by a run of ID/Length/Data metadata
 * records, and renders them as indented text. OrgBox_psfm.Load reads the reserved field, then
 * reads records until RemainBoxSize is used up. Each record becomes a psfm_MetaBase, except ID 0,
 * which becomes a psfm_MetaFileAttr that decodes fixed-offset file attribute fields from the
 * record's data as soon as it is built. That object is kept both in the record list and in its own
 * field, and the loader uses the field to reject a second ID 0 record. GetInformationStr walks the
 * same list, printing decoded attribute fields for the file attribute record and raw data for
 * every other record.
 */
namespace MP4VerifyLib
{
	using System;
	using System.IO;
	using System.Text;
	using System.Collections.Generic;
	using System.Security.Permissions;
	/// <summary>
	/// OrgBox_psfmクラス
	/// </summary>
	[PermissionSet(SecurityAction.LinkDemand, Name="FullTrust")]
	public sealed class OrgBox_psfm : Box
	{
		/* psfm系による事前定義 */
		public const int PSFM_RESERVED	= 4;	/* reserved */
		/// <summary>
		/// Every metadata record starts with a 2-byte ID and a 2-byte Length; LoadData subtracts
		/// these 4 header bytes from Length to size the data that follows.
		/// </summary>
		public const int PSFM_ID		= 2;	/* ID */
		public const int PSFM_LENGTH	= 2;	/* Length */

		/* --- 以下が定義する変数 --- */
		private uint										_reserved;		//予約
		/// <summary>
		/// Records are held in file order; for ID 0 the entry is the parsed psfm_MetaFileAttr, not
		/// the base record it was built from.
		/// </summary>
		private List<psfm_MetaBase>							_datalist;		//データリスト
		/// <summary>
		/// Same object as the ID 0 entry in _datalist; once it is non-null, any further ID 0 record
		/// throws EX0001.
		/// </summary>
		private psfm_MetaFileAttr							_fileattr;		//ファイル属性

		/// <summary>予約</summary>
		public uint PSFM_Reserved
		{
			get { return _reserved; }
			set { _reserved = value; }
		}
		/// <summary>データリスト</summary>
		public List<psfm_MetaBase> PSFM_Datalist
		{
			get { return _datalist; }
			set { _datalist = value; }
		}
		/// <summary>ファイル属性</summary>
		public psfm_MetaFileAttr PSFM_Fileattr
		{
			get { return _fileattr; }
			set { _fileattr = value; }
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="boxitem">box item</param>
		public OrgBox_psfm(Box boxitem)
		{
			CopyBaseBox(boxitem);

			/* リスト */
			_datalist = new List<psfm_MetaBase>();
		}
		/// <summary>
		/// 情報取得
		/// </summary>
		/// <param name="tab">tab文字列</param>
		/// <returns>情報文字列</returns>
		public override string GetInformationStr(string tab, bool isShowExInfo)
		{
			StringBuilder	sb = new StringBuilder();
			// Each nesting level adds one tab: records print at tab1, and decoded file attribute
			// fields print at tab2.
			string			tab1 = tab + "\t";
			string			tab2 = tab1 + "\t";

			string basestr = base.GetInformationStr(tab, isShowExInfo);
			sb.Append(basestr);

			LogPrint (sb, tab, "[reserved]", _reserved);

			if (_datalist != null) {
				foreach (psfm_MetaBase item in _datalist) {
					// The ID is printed in hexadecimal and the Length in the default form.
					LogPrintHEX (sb, tab1, "[ID]", item.ID);
					LogPrint (sb, tab1, "[Length]", item.Length);
					// An ID 0 record is decoded only if the list entry really is a
					// psfm_MetaFileAttr; otherwise its raw Data is printed like any other record.
					if (item.ID == 0) {
						psfm_MetaFileAttr datafileattr = item as psfm_MetaFileAttr;
						if (datafileattr != null) {
							LogPrint (sb, tab2, "[file_version]", datafileattr.File_version);
							LogPrint (sb, tab2, "[extention_flag]", datafileattr.Extention_flag);
							LogPrint (sb, tab2, "[reserved]", datafileattr.Reserved);
							LogPrint (sb, tab2, "[timescale]", datafileattr.Timescale);
							LogPrint (sb, tab2, "[duration]", datafileattr.Duration);
							LogPrint (sb, tab2, "[record_period]", datafileattr.Record_period);
							LogPrint (sb, tab2, "[encryption]", datafileattr.Encryption);
							LogPrint (sb, tab2, "[watermark]", datafileattr.Watermark);
							LogPrint (sb, tab2, "[restore_status]", datafileattr.Restore_status);
							LogPrint (sb, tab2, "[reserved2]", datafileattr.Reserved2);
							LogPrint (sb, tab2, "[num_track]", datafileattr.Num_track);
						} else {
							LogPrint (sb, tab1, "[Data]", item.Data);
						}
					} else {
						LogPrint (sb, tab1, "[Data]", item.Data);
					}
				}
			}

			return (sb.ToString());
		}
		/// <summary>
		/// 読み込み
		/// </summary>
		/// <param name="fs">file stream</param>
		public override void Load(FileStream fs)
		{
			// The stream is read sequentially, so the 4 reserved bytes must be consumed before the
			// first record header.
			Loadreserved(fs);
			LoadpsdmMeta(fs);
		}
		private void Loadreserved(FileStream fs)
		{
			byte[] temp = new byte[PSFM_RESERVED];
			ReadBytes(fs, ref temp, "reserved");

			_reserved = ConvertUInt(temp);
		}
		private void LoadpsdmMeta(FileStream fs)
		{
			// Each pass consumes one whole record of Length bytes: 4 header bytes plus Length-4
			// data bytes. The loop ends when RemainBoxSize is no longer positive.
			while (RemainBoxSize > 0)
			{
				psfm_MetaBase item = new psfm_MetaBase();

				// Fields are read in stream order: ID, then Length, then the data sized from that
				// Length.
				item.ID = LoadID(fs);
				item.Length = LoadLength(fs);
				item.Data = LoadData(fs, item.Length);

				// ID 0 marks the file attribute record. Its constructor parses the data
				// immediately and throws if the data is shorter than 28 bytes or cannot be
				// decoded.
				if (item.ID == 0)
				{
					//ファイル属性
					if (_fileattr != null)
					{
						//ex
						throw new ArgumentOutOfRangeException(ExStr.OrgBox_psfm.EX0001);
					}
					// The parsed object takes the base record's place in the list, so
					// GetInformationStr can cast the entry back to psfm_MetaFileAttr.
					psfm_MetaFileAttr newitem = new psfm_MetaFileAttr(item);
					_fileattr = newitem;
					_datalist.Add(newitem);
				}
				else
				{
					_datalist.Add(item);
				}
			}
		}
		private ushort LoadID(FileStream fs)
		{
			byte[] temp = new byte[PSFM_ID];
			ushort ret = 0;

			ReadBytes(fs, ref temp, "ID");
			ret = ConvertUShort(temp);

			return (ret);
		}
		private ushort LoadLength(FileStream fs)
		{
			byte[] temp = new byte[PSFM_LENGTH];
			ushort ret = 0;

			ReadBytes(fs, ref temp, "Length");
			ret = ConvertUShort(temp);

			return (ret);
		}
		private byte[] LoadData(FileStream fs, ushort length)
		{
			byte[] ret = null;

			// Length includes the 4-byte ID/Length header, so it must exceed 4 to leave at least
			// one data byte. For example, Length 32 reads 28 data bytes, which is exactly the
			// minimum psfm_MetaFileAttr accepts. A Length of 4 or less throws EX0002.
			if (length > 4)
			{
				byte[] temp = new byte[length-4];
				ReadBytes(fs, ref temp, "Data");
				ret = ConvertByteArray(temp);
			}
			else
			{
				//ex
				throw new ArgumentOutOfRangeException(ExStr.OrgBox_psfm.EX0002);
			}

			return (ret);
		}
	}


	/// <summary>
	/// psfmメタデータ　基本要素
	/// </summary>
	[PermissionSet(SecurityAction.LinkDemand, Name="FullTrust")]
	[PermissionSet(SecurityAction.InheritanceDemand, Name="FullTrust")]
	public class psfm_MetaBase
	{
		private ushort			_id;		/* ID */
		private ushort			_length;	/* Length */
		private byte[]			_data;		/* Data */

		/// <summary>ID</summary>
		public ushort ID
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>Length</summary>
		public ushort Length
		{
			get { return _length; }
			set { _length = value; }
		}
		/// <summary>Data</summary>
		public byte[] Data
		{
			get { return _data; }
			set { _data = value; }
		}
		/// <summary>
		/// 基本要素コピー
		/// </summary>
		/// <param name="item">psfmメタ基本アイテム</param>
		protected void CopyBaseItem(psfm_MetaBase item)
		{
			// A null item leaves every field at its default: ID 0, Length 0 and Data null.
			if (item != null)
			{
				_id = item.ID;
				_length = item.Length;
				// Only the array reference is assigned, so both records share the same byte
				// buffer.
				_data = item.Data;
			}
		}
		/// <summary>
		/// バイト配列リバース　配列指定
		/// </summary>
		/// <param name="barray">バイト配列</param>
		/// <returns>リバース済みバイト配列</returns>
		protected byte[] ReverseByteArray(byte[] barray, int index)
		{
			// Returns null when barray is null or holds fewer than index+4 bytes. For example, a
			// 26-byte array with index 24 yields null.
			byte[] ret = null;

			if (barray != null)
			{
				if (barray.Length >= index + 4)
				{
					// The four bytes are copied and then reversed so that BitConverter, which
					// decodes in host byte order, reads them most-significant byte first on a
					// little-endian host.
					ret = new byte[4];

					//コピー
					Array.Copy(barray, index, ret, 0, ret.Length);

					//リバース
					Array.Reverse(ret);
				}
			}
			return (ret);
		}
	}


	/// <summary>
	/// psfm ファイル属性
	/// </summary>
	[PermissionSet(SecurityAction.LinkDemand, Name="FullTrust")]
	public sealed class psfm_MetaFileAttr : psfm_MetaBase
	{
		/* psfm系による事前定義 */
		public const int FILE_VERSION	= 1;		/* file_version */
		/// <summary>
		/// These constants are the byte widths of the fixed fields, in stream order. Their sum,
		/// 1+1+2+4+4+1+1+1+1+8+4 = 28, is the minimum Data length AnalyzeData accepts.
		/// </summary>
		public const int EXTENTION_FLAG	= 1;		/* extention_flag */
		public const int RESERVED		= 2;		/* reserved */
		public const int TIMESCALE		= 4;		/* timescale */
		public const int DURATION		= 4;		/* duration */
		public const int RECORD_PERIOD	= 1;		/* record_period */
		public const int ENCRYPTION		= 1;		/* encryption */
		public const int WATERMARK		= 1;		/* watermark */
		public const int RESTORE_STATUS	= 1;		/* restore_status */
		public const int RESERVED2		= 8;		/* reserved */
		public const int NUM_TRACK		= 4;		/* num_track */

		/// <summary>
		/// Byte widths of the four fields of a track entry, 4 bytes in all; AnalyzeData stops after
		/// num_track and reads no track entries.
		/// </summary>
		public const int TYPE_ID		= 1;		/* type_id */
		public const int REC_STREAM_ID	= 1;		/* rec_stream_id */
		public const int REC_STREAM_META= 1;		/* rec_stream_meta */
		public const int FILLER			= 1;		/* filler */

		/* --- 以下が定義する変数 --- */
		private byte													_file_version;		/* file_version */						// バージョン
		private byte													_extention_flag;	/* extention_flag */					// 拡張フラグ
		private byte[]												_reserved;			/* reserved */							// 予約
		private uint													_timescale;			/* timescale */							// タイムスケール
		private uint													_duration;			/* duration */							// 配信時間
		private byte													_record_period;		/* record_period */						// レコード周期
		private byte													_encryption;		/* encryption */						// 暗号化
		private byte													_watermark;			/* watermark */							// ウォーターマーク
		private byte													_restore_status;	/* restore_status */					// リストアステータス
		private byte[]												_reserved2;			/* reserved */							// 予約
		private uint													_num_track;			/* num_track */							// トラック数
		private List<psfm_MetaFileAttr_trak>								_trakinfolist;		/* Trakinfolist */						// トラック情報リスト

		/// <summary>file_version</summary>
		public byte File_version
		{
			get { return _file_version; }
			set { _file_version = value; }
		}
		/// <summary>extention_flag</summary>
		public byte Extention_flag
		{
			get { return _extention_flag; }
			set { _extention_flag = value; }
		}
		/// <summary>reserved</summary>
		public byte[] Reserved
		{
			get { return _reserved; }
			set { _reserved = value; }
		}
		/// <summary>timescale</summary>
		public uint Timescale
		{
			get { return _timescale; }
			set { _timescale = value; }
		}
		/// <summary>duration</summary>
		public uint Duration
		{
			get { return _duration; }
			set { _duration = value; }
		}
		/// <summary>record_period</summary>
		public byte Record_period
		{
			get { return _record_period; }
			set { _record_period = value; }
		}
		/// <summary>encryption</summary>
		public byte Encryption
		{
			get { return _encryption; }
			set { _encryption = value; }
		}
		/// <summary>watermark</summary>
		public byte Watermark
		{
			get { return _watermark; }
			set { _watermark = value; }
		}
		/// <summary>restore_status</summary>
		public byte Restore_status
		{
			get { return _restore_status; }
			set { _restore_status = value; }
		}
		/// <summary>reserved</summary>
		public byte[] Reserved2
		{
			get { return _reserved2; }
			set { _reserved2 = value; }
		}
		/// <summary>num_track</summary>
		public uint Num_track
		{
			get { return _num_track; }
			set { _num_track = value; }
		}
		/// <summary>Trakinfolist</summary>
		public List<psfm_MetaFileAttr_trak> Trakinfolist
		{
			get { return _trakinfolist; }
			set { _trakinfolist = value; }
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="metaitem">基本メタ</param>
		public psfm_MetaFileAttr(psfm_MetaBase metaitem)
		{
			// The reserved arrays are allocated before AnalyzeData, because AnalyzeData writes
			// into them by index.
			_trakinfolist = new List<psfm_MetaFileAttr_trak>();
			_reserved = new byte[RESERVED];
			_reserved2 = new byte[RESERVED2];
			// The base fields are copied before AnalyzeData runs, because AnalyzeData decodes from
			// Data.
			CopyBaseItem(metaitem);
			AnalyzeData();
		}
		private void AnalyzeData()
		{
			// Null data, or data shorter than 28 bytes, throws EX0001; any bytes past offset 27
			// are ignored.
			if (Data != null && Data.Length >= (FILE_VERSION+EXTENTION_FLAG+RESERVED+TIMESCALE+DURATION+RECORD_PERIOD+ENCRYPTION+WATERMARK+RESTORE_STATUS+RESERVED2+NUM_TRACK))
			{
				try
				{
					byte[] tempdata = Data;
					_file_version = tempdata[0];
					_extention_flag = tempdata[1];
					_reserved[0] = tempdata[2];
					_reserved[1] = tempdata[3];
					// Offsets follow the field widths: file_version 0, extention_flag 1, reserved
					// 2-3, timescale 4-7, duration 8-11, four single-byte fields 12-15, reserved2
					// 16-23 and num_track 24-27.
					_timescale = BitConverter.ToUInt32(ReverseByteArray(tempdata, 4), 0);
					_duration = BitConverter.ToUInt32(ReverseByteArray(tempdata, 8), 0);
					_record_period = tempdata[12];
					_encryption = tempdata[13];
					_watermark = tempdata[14];
					_restore_status = tempdata[15];
					_reserved2[0] = tempdata[16];
					_reserved2[1] = tempdata[17];
					_reserved2[2] = tempdata[18];
					_reserved2[3] = tempdata[19];
					_reserved2[4] = tempdata[20];
					_reserved2[5] = tempdata[21];
					_reserved2[6] = tempdata[22];
					_reserved2[7] = tempdata[23];
					_num_track = BitConverter.ToUInt32(ReverseByteArray(tempdata, 24), 0);
					//ここで止めていい
				}
				catch (Exception ex)
				{
					// Any failure while decoding, such as a null from ReverseByteArray reaching
					// BitConverter, is logged at debug level and rethrown as
					// ArgumentOutOfRangeException with EX0002.
					Liblog.DebugLog_Exception(ex);

					//ex
					throw new ArgumentOutOfRangeException(ExStr.psfm_MetaFileAttr.EX0002);
				}
			}
			else
			{
				//ex
				throw new ArgumentOutOfRangeException(ExStr.psfm_MetaFileAttr.EX0001);
			}
		}
	}

	/// <summary>
	/// psfm ファイル属性　トラック要素
	/// </summary>
	[PermissionSet(SecurityAction.InheritanceDemand, Name="FullTrust")]
	[PermissionSet(SecurityAction.LinkDemand, Name="FullTrust")]
	public class psfm_MetaFileAttr_trak
	{
		private byte			_type_id;			/* type_id */
		private byte			_rec_stream_id;		/* rec_stream_id */
		private byte			_rec_stream_meta;	/* rec_stream_meta */
		private byte			_filler;			/* filler */

		/// <summary>type_id</summary>
		public byte TRAK_Type_id
		{
			get { return _type_id; }
			set { _type_id = value; }
		}
		/// <summary>rec_stream_id</summary>
		public byte TRAK_Rec_stream_id
		{
			get { return _rec_stream_id; }
			set { _rec_stream_id = value; }
		}
		/// <summary>rec_stream_meta</summary>
		public byte TRAK_Rec_stream_meta
		{
			get { return _rec_stream_meta; }
			set { _rec_stream_meta = value; }
		}
		/// <summary>filler</summary>
		public byte TRAK_Filler
		{
			get { return _filler; }
			set { _filler = value; }
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public psfm_MetaFileAttr_trak()
		{
		}
	}
}
