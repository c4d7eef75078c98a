/*
 * Parses a uuid box whose body holds a product_num string padded to 16 bytes, a 4-byte IP address,
 * a 4-byte event log count, that many event entries, and then a nested psfm box. Load reads these
 * fields strictly in stream order through the base Box reading helpers. It then asks
 * MP4Analyzer.GetNextBox for the next box and keeps it only if its type is psfm. GetInformationStr
 * prints the fields with each event entry one tab deeper, followed by the nested psfm box's own
 * text or a placeholder line when no psfm box was kept.
 */
namespace MP4VerifyLib
{
	using System;
	using System.IO;
	using System.Text;
	using System.Collections.Generic;
	using System.Security.Permissions;
	/// <summary>
	/// Box_uuidクラス
	///  movie fragment metaのみ 
	/// </summary>
	[PermissionSet(SecurityAction.LinkDemand, Name="FullTrust")]
	public sealed class OrgBox_uuid : Box
	{
		/* uuid系による事前定義 */
		public const int 	UUID_PRODUCT_NUM		= 16;		/* product_num 16バイト固定 */
		public const int 	UUID_IP_ADDRESS			= 4;		/* ip_address */
		public const int 	UUID_NUM_EVENT_LOG		= 4;		/* num_event_log */
		/// <summary>
		/// Each event entry takes 6+1+1+4 = 12 bytes. event_time is stored in 6 bytes but widened
		/// into an 8-byte buffer (EVENT_TIMECONV) so it can be converted as a ulong.
		/// </summary>
		public const int 	UUID_EVENT_TIME			= 6;		/* event_time */
		public const int		EVENT_TIMECONV			= 8;		/* event_time変換用 */
		public const int 	UUID_TRIGGER_ID			= 1;		/* trigger_id */
		public const int 	UUID_FILLER				= 1;		/* filler */
		public const int 	UUID_ALARM_ID			= 4;		/* alarm_id */

		/* --- 以下が定義する変数 --- */
		private string									_product_num;		//機種固有番号
		private byte[]									_ipaddress;			//IPアドレス
		private uint									_num_event_log;		//イベントログ数
		private List<uuid_event_logItem>				_eventloglist;		//イベントログリスト
		/// <summary>
		/// Set by Loadpsfm; it stays null if the box returned there is not an OrgBox_psfm instance.
		/// </summary>
		private OrgBox_psfm							_psfm;				//psfm_MetaData

		/// <summary>機種固有番号</summary>
		public string UUID_Product_num
		{
			get { return _product_num; }
			set { _product_num = value; }
		}
		/// <summary>IPアドレス</summary>
		public byte[] UUID_Ipaddress
		{
			get { return _ipaddress; }
			set { _ipaddress = value; }
		}
		/// <summary>イベントログ数</summary>
		public uint UUID_Num_event_log
		{
			get { return _num_event_log; }
			set { _num_event_log = value; }
		}
		/// <summary>イベントログリスト</summary>
		public List<uuid_event_logItem> UUID_Eventloglist
		{
			get { return _eventloglist; }
			set { _eventloglist = value; }
		}
		/// <summary>psfm_MetaData</summary>
		public OrgBox_psfm UUID_Psfm
		{
			get { return _psfm; }
			set { _psfm = value; }
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="boxitem">box item</param>
		public OrgBox_uuid(Box boxitem)
		{
			CopyBaseBox(boxitem);

			//リスト
			_eventloglist = new List<uuid_event_logItem>();
		}
		/// <summary>
		/// 情報取得
		/// </summary>
		/// <param name="tab">tab文字列</param>
		/// <returns>情報文字列</returns>
		public override string GetInformationStr(string tab, bool isShowExInfo)
		{
			StringBuilder	sb = new StringBuilder();

			string basestr = base.GetInformationStr(tab, isShowExInfo);
			sb.Append(basestr);

			LogPrint (sb, tab, "[product_num]", _product_num);
			LogPrint_IPAddr (sb, tab, "[ip_address]", _ipaddress);
			LogPrint (sb, tab, "[num_event_log]", _num_event_log);

			if (_eventloglist != null)
			{
				foreach (uuid_event_logItem item in _eventloglist)
				{
					LogPrint (sb, tab+"\t", "[event_time]", item.Event_time);
					LogPrint (sb, tab+"\t", "[trigger_id]", item.Trigger_id);
					LogPrint (sb, tab+"\t", "[filler]", item.Filler);
					LogPrint (sb, tab+"\t", "[alarm_id]", item.Alarm_id);
				}
			}

			// The placeholder is used when no psfm box was kept; otherwise the psfm box renders
			// itself one tab deeper.
			string psfmstr = tab + "\t[psfm] is null";
			if (_psfm != null)
			{
				psfmstr = _psfm.GetInformationStr(tab+"\t", isShowExInfo);
			}
			sb.Append(psfmstr);

			return (sb.ToString());
		}
		/// <summary>
		/// 読み込み
		/// </summary>
		/// <param name="fs">file stream</param>
		public override void Load(FileStream fs)
		{
			Loadproduct_num(fs);
			Loadip_address(fs);
			Loadnum_event_log(fs);
			// Event entries are read only when the count is positive, but the psfm box is read in
			// every case.
			if (_num_event_log > 0)
			{
				Loadevent_logList(fs);
			}
			Loadpsfm(fs);
		}

		private void Loadproduct_num(FileStream fs)
		{
			// The start position is captured so the number of bytes consumed by the
			// variable-length string can be measured.
			long startpos = fs.Position;
			long readsize = 0;
			long skipsize = 0;


			//　可変長のため、16バイトになるまで読み込み
			_product_num = ReadStringBytes(fs, "product_num");
			//読み込みバイト数
			readsize = fs.Position - startpos;
			//16バイトになるまで読み込み
			if (readsize != UUID_PRODUCT_NUM)
			{
				//16バイトまで読み飛ばし
				skipsize = UUID_PRODUCT_NUM - readsize;
				// Only 1 to 15 skip bytes are accepted. A string that consumed exactly 16 bytes
				// needs no skip; one that consumed nothing or more than 16 throws EX0001. For
				// example, 9 bytes read gives skipsize 7, which is counted and then skipped by
				// seeking to start+16.
				if (skipsize <= 0 || skipsize >= UUID_PRODUCT_NUM)
				{
					throw new ArgumentOutOfRangeException(ExStr.OrgBox_uuid.EX0001);
				}

				//読み込みカウント
				IncReadSize((int)skipsize, fs);

				//16バイトまで移動
				fs.Seek(startpos + UUID_PRODUCT_NUM, SeekOrigin.Begin);
			}
		}
		private void Loadip_address(FileStream fs)
		{
			byte[] temp = new byte[UUID_IP_ADDRESS];
			ReadBytes(fs, ref temp, "ip_address");

			_ipaddress = ConvertByteArray(temp);
		}
		private void Loadnum_event_log(FileStream fs)
		{
			byte[] temp = new byte[UUID_NUM_EVENT_LOG];
			ReadBytes(fs, ref temp, "num_event_log");

			_num_event_log = ConvertUInt(temp);
		}
		private void Loadevent_logList(FileStream fs)
		{
			if (_num_event_log > 0)
			{
				for (int i = 0; i < _num_event_log; i++)
				{
					uuid_event_logItem	item = new uuid_event_logItem();
					item.Event_time	= Loadevent_time(fs);
					item.Trigger_id	= Loadtrigger_id(fs);
					item.Filler		= Loadfiller(fs);
					item.Alarm_id	= Loadalarm_id(fs);
					_eventloglist.Add(item);
				}
			}
		}
		private ulong Loadevent_time(FileStream fs)
		{
			byte[] temp = new byte[UUID_EVENT_TIME];
			byte[] temp2 = new byte[EVENT_TIMECONV];
			ulong ret = 0;

			ReadBytes(fs, ref temp, "event_time");
			// Array.Copy fills the first 6 bytes of the 8-byte buffer, and the last 2 bytes stay
			// zero before ConvertULong decodes it.
			Array.Copy(temp, temp2, UUID_EVENT_TIME);
			ret = ConvertULong(temp2);

			return (ret);
		}
		private byte Loadtrigger_id(FileStream fs)
		{
			byte[] temp = new byte[UUID_TRIGGER_ID];
			byte ret = 0;

			ReadBytes(fs, ref temp, "trigger_id");
			ret = ConvertByte(temp);

			return (ret);
		}
		private byte Loadfiller(FileStream fs)
		{
			byte[] temp = new byte[UUID_FILLER];
			byte ret = 0;

			ReadBytes(fs, ref temp, "filler");
			ret = ConvertByte(temp);

			return (ret);
		}
		private uint Loadalarm_id(FileStream fs)
		{
			byte[] temp = new byte[UUID_ALARM_ID];
			uint ret = 0;

			ReadBytes(fs, ref temp, "alarm_id");
			ret = ConvertUInt(temp);

			return (ret);
		}
		private void Loadpsfm(FileStream fs)
		{
			// The psfm box is read as a separate box through GetNextBox rather than with this
			// class's field readers; a null result throws EX0002.
			Box psfmitem = MP4Analyzer.GetNextBox(fs);
			if (psfmitem == null)
			{
				//ex
				throw new ArgumentNullException(ExStr.OrgBox_uuid.EX0002);
			}
			// A nonzero result from string.Compare means a different box type, which throws
			// EX0003.
			if (string.Compare(BoxTypeStr.psfm, psfmitem.BOX_Type) != 0)
			{
				//ex
				throw new ArgumentOutOfRangeException(ExStr.OrgBox_uuid.EX0003);
			}

			//読み込みバイト計上
			IncReadSize((int)(psfmitem.BOX_Size), fs);

			// The whole psfm box size has already been counted against this uuid box's read total.
			// The as-cast yields null if the returned object is not an OrgBox_psfm, and
			// GetInformationStr then prints the placeholder.
			_psfm = psfmitem as OrgBox_psfm;
		}
	}


	/// <summary>
	/// uuidボックス イベントログ要素
	/// </summary>
	[PermissionSet(SecurityAction.LinkDemand, Name="FullTrust")]
	[PermissionSet(SecurityAction.InheritanceDemand, Name="FullTrust")]
	public class uuid_event_logItem
	{
		private ulong		_event_time;		/* event_time */
		private byte		_trigger_id;		/* trigger_id */
		private byte		_filler;			/* filler */
		private uint		_alarm_id;			/* alarm_id */

		/// <summary>event_time</summary>
		public ulong Event_time
		{
			get { return _event_time; }
			set { _event_time = value; }
		}
		/// <summary>trigger_id</summary>
		public byte Trigger_id
		{
			get { return _trigger_id; }
			set { _trigger_id = value; }
		}
		/// <summary>filler</summary>
		public byte Filler
		{
			get { return _filler; }
			set { _filler = value; }
		}
		/// <summary>alarm_id</summary>
		public uint Alarm_id
		{
			get { return _alarm_id; }
			set { _alarm_id = value; }
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public uuid_event_logItem()
		{

		}
	}
}
