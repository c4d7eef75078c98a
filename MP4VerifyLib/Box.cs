/*
 * Reads and reports the common header of one ISO base media (MP4) box: a 4-byte big-endian size, a
 * 4-byte ASCII type, an 8-byte size when the 32-bit size is 1, and a 16-byte user type when the
 * type is uuid. Load records the start offset and reads the header through ReadBytes. It then sets
 * HasBoxSize and the remaining byte count, so later reads through ReadBytes, ReadStringBytes or
 * IncReadSize are charged against the box and refused past its end. Subclasses copy this header
 * state with CopyBaseBox and parse their bodies from the same stream, while the LogPrint helpers
 * build the indented report returned by GetInformationStr.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Permissions;

namespace MP4VerifyLib
{
	/// <summary>
	/// boxの異常用アサーション情報
	/// </summary>
	/// <param name="message">アサートメッセージ</param>
	public delegate void BoxAssertException(string message);

	/// <summary>
	/// Box情報クラス
	/// </summary>
	[PermissionSet( SecurityAction.LinkDemand, Name="FullTrust" )]
	[PermissionSet( SecurityAction.InheritanceDemand, Name="FullTrust" )]
	public class Box
	{
		/// <summary>BOX_Size_byte数</summary>
		private	const int	BOX_SIZE_LEN			= 4;
		/// <summary>BOX_Type_byte数</summary>
		private	const int	BOX_TYPE_LEN			= 4;
		/// <summary>BOX_LargeSize_byte数</summary>
		private	const int	BOX_LARGESIZE_LEN		= 8;
		/// <summary>BOX_UserType_byte数</summary>
		private	const int	BOX_USETTYPE_LEN		= 16;
		/// <summary>文字列取得最大バッファーサイズ</summary>
		private	const int	READSTRING_BUFFSIZE		= 1024;
		/// <summary>boxのsize値</summary>
		private	uint		_size			= 0;
		/// <summary>boxのtype値</summary>
		private string		_type			= string.Empty;
		/// <summary>boxのlargeszVal値</summary>
		private	ulong		_largesize		= 0;
		/// <summary>boxのuserTypeVal値</summary>
		private byte[]		_usertype		= null;
		/// <summary>ファイスストリームの開始地点</summary>
		private	long		_filestartposition	= 0;
		/// <summary>ファイルをリードした地点</summary>
		private	long		_filereadposition	= 0;
		/// <summary>ファイスストリームの末端地点</summary>
		private	long		_fileendposition	= 0;
		/// <summary>残りのボックスサイズ</summary>
		private	ulong		_remainSize			= 0;
		/// <summary>boxのsize読み込みフラグ</summary>
		private	bool		_hasboxSize			= false;

		/// <summary>boxのサイズ値</summary>
		public uint BOX_Size { get{return _size;} set{_size=value;} }
		/// <summary>boxのタイプ値</summary>
		public string BOX_Type{get{return _type;} set{_type=value;}}

		/// <summary>boxの拡張サイズ値</summary>
		public ulong BOX_LargeSize{get{return _largesize;} set{_largesize=value;}}
		/// <summary>boxのユーザータイプ値</summary>
		public byte[] BOX_UserType{get{return _usertype;} set{_usertype=value;}}

		/// <summary>boxのファイスストリーム開始地点</summary>
		public long FileStartPosition { get{return _filestartposition;} set{_filestartposition=value;} }
		/// <summary>boxのファイルストリームの読み込み地点</summary>
		public long FileReadPosition { get{return _filereadposition;} set{_filereadposition=value;} }
		/// <summary>boxのファイスストリーム末端地点</summary>
		public long FileEndPosition { get{return _fileendposition;} set{_fileendposition=value;} }

		/// <summary>拡張サイズ値を有効か判定</summary>
		/// <value>TRUE=有効、FALSE=無効</value>
		public bool IsLargeSize
		{
			get
			{
				// A 32-bit size of 1 means the real size follows the type as a 64-bit largesize;
				// any other value, including 0, gives false.
				bool	ret = false;
				// 32bit_sizeが1が拡張sizeありのフラグ
				if( _size == 1 )
					ret = true;
				return ret;
			}
		}
		/// <summary>UUIDタイプかどうか判定</summary>
		/// <value>TRUE=UUIDタイプ、FALSE=非UUIDタイプ</value>
		public bool IsUUIDType
		{
			get
			{
				// A null or empty type never counts as uuid; otherwise it must compare equal to
				// BoxTypeStr.uuid, and this decides whether Load reads the 16-byte user type.
				bool	ret = false;
				if(	(string.IsNullOrEmpty( _type ) == false) &&
					(string.Compare( _type, BoxTypeStr.uuid ) == 0) )
					ret = true;
				return ret;
			}
		}

		/// <summary>未解析のbox_size値</summary>
		public ulong RemainBoxSize{get{return _remainSize;} set{_remainSize=value;}}
		/// <summary>boxのsize読み込みフラグ</summary>
		/// <value>TRUE=サイズ読み込み済み、FALSE=サイズ読み込み未済</value>
		public bool HasBoxSize{get{return _hasboxSize;} set{_hasboxSize=value;}}

		/// <summary>boxlargeサイズを考慮した最大のbox_size</summary>
		public ulong MaxBoxSize
		{
			get
			{
				// Gives the size of the whole box, header included: a 32-bit size of 24 yields 24,
				// while a size of 1 yields the largesize read after the type, e.g. 4294967304,
				// unchanged.
				ulong	ret = BOX_Size;
				// 32bit_sizeが1が拡張sizeありのフラグ
				if( ret == 1 )
					ret = BOX_LargeSize;
				return ret;
			}
		}

		/// <summary>box解析済を判定</summary>
		/// <value>TRUE=解析済み、FALSE=未解析</value>
		public bool IsEndBox
		{
			get
			{
				bool	ret = false;
				// Also true before Load has set anything, since the remaining count starts at 0.
				if( RemainBoxSize == 0 )
					ret = true;
				return ret;
			}
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Box()
		{
		}

		/// <summary>情報文字列取得</summary>
		/// <param name="tab">TAB文字列のプレフィックス</param>
		/// <param name="isShowExInfo">追加情報表示</param>
		/// <returns>生成した文字列を返す</returns>
		public virtual string GetInformationStr( string tab, bool isShowExInfo )
		{
			// Optional position lines come first, then size and type, the largesize only when the
			// size is 1, and the user type only for uuid boxes; subclasses append their own fields
			// after this text.
			StringBuilder	sb = new StringBuilder();
			// tab存在
			if( string.IsNullOrEmpty( tab ) == false )
				// TABを出力
				sb.Append( tab );
			// The banner holds the type between rows of asterisks, e.g. '********** free
			// **********', and every following line repeats the same tab prefix.
			sb.AppendLine(
				"********** " +
				BOX_Type +
				" **********"
				);
			// 追加情報表示
			if( isShowExInfo == true )
				LogPrint_ExInfo( sb, tab );
			// size
			LogPrint( sb, tab, "[size]", _size );
			// type
			LogPrint( sb, tab, "[type]", _type );
			// 拡張size
			if( IsLargeSize == true )
				LogPrint( sb, tab, "[largesize]", _largesize );
			// 拡張type
			if( IsUUIDType == true )
				LogPrint( sb, tab, "[usertype]", _usertype );

			return sb.ToString();
		}
	
		/// <summary>ファイルから対応タイプのbox取得</summary>
		/// <param name="fs">対象ファイルストリーム</param>
		/// <exception cref="ArgumentNullException">対象ファイルストリームがnull</exception>
		/// <exception cref="ArgumentOutOfRangeException">対象ファイルストリームが不正</exception>
		/// <exception cref="ArgumentException">boxデータの経過異常</exception>
		/// <exception cref="ArgumentOutOfRangeException">boxデータの内容異常</exception>
		public virtual void Load( FileStream fs )
		{
			// Rejects a null, unreadable, empty or fully consumed stream first. The size and type
			// are read while HasBoxSize is false, so they are not charged against any limit. A
			// size of 0, or a size of 1 with a zero largesize, throws. The end offset is
			// inclusive: start 100 with size 24 gives end 123. After the 8 header bytes, 24 - 8
			// leaves 16 remaining; for a uuid box the 16-byte user type is then charged, leaving
			// 0.
			ChkFileStream( fs );
			

			// 開始地点取得
			_filestartposition	= fs.Position;
			// 現在地をbox開始位置に取得
			_fileendposition	= _filestartposition;
			// 読み込み地点を開始箇所に
			_filereadposition	= _filestartposition;
			// sizeデータを取得
			LoadSize( fs );
			// typeデータを取得
			LoadType( fs );
			// 拡張サイズフラグが立っていたら
			if( IsLargeSize == true )
				LoadLargeSize( fs );
			// 通常のsize判定
			if( _size <= 0 )
				throw new ArgumentOutOfRangeException( ExStr.Box.EX0001 );
			// largesize判定
			if( (_size == 1) && (_largesize == 0) )
				throw new ArgumentOutOfRangeException( ExStr.Box.EX0002 );
			// boxサイズ取得済み
			_hasboxSize			= true;
			// box終了位置調整
			_fileendposition	= _filestartposition + ((long)MaxBoxSize - 1);
			// ストリーム位置チェック
			if( _filereadposition <= _filestartposition )
				throw new ArgumentOutOfRangeException(
								ExStr.Box.EX0003 );
			// 今まで読み込んだサイズ
			ulong	readpossize = (ulong)(_filereadposition - _filestartposition);
			// A size smaller than the header already read is invalid, e.g. size 4.
			if( MaxBoxSize < readpossize )
				throw new ArgumentOutOfRangeException( ExStr.Box.EX0001 );
			// 残りはboxサイズチェック
			_remainSize = MaxBoxSize - readpossize;
			// UUIDフラグが立っていたら
			if( IsUUIDType == true )
				LoadUserType( fs );
			// 解析されることを期待する
		}
		/// <summary>情報文字列一行追加（追加情報）</summary>
		/// <param name="sb">文字列ビルダー</param>
		/// <param name="tab">TAB文字列のプレフィックス</param>
		protected void LogPrint_ExInfo(
						StringBuilder	sb,
						string			tab )
		{
			// Writes up to four position lines, each wrapped in ' - ' and ' -'. Offsets print in
			// hex and in decimal, e.g. 16 becomes '0x00000010, 16'.
			if( sb != null )
			{
				// tab存在
				if( string.IsNullOrEmpty( tab ) == false )
					// TABを出力
					sb.Append( tab );
				// title(180 pbyte)
				sb.Append( " - File Start Position " );
				// 開始位置文字列(07C0 pbyte)
				sb.Append(
					string.Format(
						"0x{0,0:X8}, {0}",
						_filestartposition ) );
				sb.Append( " -" );
				sb.AppendLine();


				// tab存在
				if( string.IsNullOrEmpty( tab ) == false )
					// TABを出力
					sb.Append( tab );
				// title(180 pbyte)
				sb.Append( " - File Readed Position " );
				// 現在位置文字列(07D8 pbyte)
				sb.Append(
					string.Format( "0x{0,0:X8}, {0}",
								(_filereadposition - 1)
					) );
				// The read position marks the next unread byte, so one less is printed as the
				// offset of the last byte read.
				sb.Append( " -" );
				sb.AppendLine();

				// tab存在
				if( string.IsNullOrEmpty( tab ) == false )
					// TABを出力
					sb.Append( tab );
				// title(180 pbyte)
				sb.Append( " - File BoxEnd Position " );
				// 終端位置文字列(07EF pbyte)
				sb.Append(
					string.Format( "0x{0,0:X8}, {0}",
					_fileendposition ) );
				// The unread-size line below appears only while bytes of the box remain unparsed.
				sb.Append( " -" );
				sb.AppendLine();
				// boxサイズ余り
				if( RemainBoxSize > 0 )
				{
					// tab存在
					if( string.IsNullOrEmpty( tab ) == false )
						// TABを出力
						sb.Append( tab );
					// title(180 pbyte)
					sb.Append( " - No analysis data size " );
					// 現在位置文字列(07D8 pbyte)
					sb.Append(
							RemainBoxSize.ToString() );
					sb.Append( " bytes -" );
					sb.AppendLine();
				}
			}
		}
		/// <summary>情報文字列一行追加（基本）</summary>
		/// <param name="sb">文字列ビルダー</param>
		/// <param name="tab">TAB文字列のプレフィックス</param>
		/// <param name="title">見出し文字列</param>
		/// <param name="value">値文字列</param>
		protected void LogPrint_Base(
						StringBuilder	sb,
						string			tab,
						string			title,
						string			value )
		{
			// Every report line has the shape tab + title + one space + value + newline; each
			// LogPrint helper does nothing when the builder is null.
			if( sb != null )
			{
				// tab存在
				if( string.IsNullOrEmpty( tab ) == false )
					// TABを出力
					sb.Append( tab );
				// title(180 pbyte)
				sb.Append( title );
				// 空白追加
				sb.Append( " " );
				// 値文字列(07C0 pbyte)
				sb.Append( value );
				sb.AppendLine();
			}
		}
		/// <summary>情報文字列一行追加（uint）</summary>
		/// <param name="sb">文字列ビルダー</param>
		/// <param name="tab">TAB文字列のプレフィックス</param>
		/// <param name="title">見出し文字列</param>
		/// <param name="value">値文字列</param>
		protected void LogPrint(
						StringBuilder	sb,
						string			tab, 
						string			title,
						uint			value )
		{
			string	valstr = string.Empty;
			if( sb != null )
			{
				valstr = value.ToString();
				LogPrint_Base( sb, tab, title, valstr );
			}
		}
		/// <summary>情報文字列一行追加（文字列）</summary>
		/// <param name="sb">文字列ビルダー</param>
		/// <param name="tab">TAB文字列のプレフィックス</param>
		/// <param name="title">見出し文字列</param>
		/// <param name="value">値文字列</param>
		protected void LogPrint(
						StringBuilder	sb,
						string			tab, 
						string			title,
						string			value )
		{
			string	valstr = string.Empty;
			if( sb != null )
			{
				// A null string prints as the word null rather than as an empty value.
				valstr = (value == null) ? "null" : value;
				LogPrint_Base( sb, tab, title, valstr );
			}
		}
		/// <summary>情報文字列一行追加（リスト文字列）</summary>
		/// <param name="sb">文字列ビルダー</param>
		/// <param name="tab">TAB文字列のプレフィックス</param>
		/// <param name="title">見出し文字列</param>
		/// <param name="value">値文字列</param>
		protected void LogPrint(
						StringBuilder	sb,
						string			tab, 
						string			title,
						List<string>	value )
		{
			string	valstr = string.Empty;
			if( sb != null )
			{
				StringBuilder	sb2 = new StringBuilder();
				if( value != null )
				{
					// Joins items with commas and no spaces, e.g. a and b give 'a,b'; an empty
					// list gives an empty value and a null list the word null.
					for( int cnt = 0; cnt < value.Count; cnt++ )
					{
						if( cnt != 0 )
							sb2.Append( "," );
						sb2.Append( value[cnt] );
					}
				}
				else
					sb2.Append( "null" );
				valstr = sb2.ToString();
				LogPrint_Base( sb, tab, title, valstr );
			}
		}
		/// <summary>情報文字列一行追加（ulong）</summary>
		/// <param name="sb">文字列ビルダー</param>
		/// <param name="tab">TAB文字列のプレフィックス</param>
		/// <param name="title">見出し文字列</param>
		/// <param name="value">値文字列</param>
		protected void LogPrint(
						StringBuilder	sb,
						string			tab, 
						string			title,
						ulong			value )
		{
			string	valstr = string.Empty;
			if( sb != null )
			{
				valstr = value.ToString();
				LogPrint_Base( sb, tab, title, valstr );
			}
		}
		/// <summary>情報文字列一行追加（ulong・HEX）</summary>
		/// <param name="sb">文字列ビルダー</param>
		/// <param name="tab">TAB文字列のプレフィックス</param>
		/// <param name="title">見出し文字列</param>
		/// <param name="value">値文字列</param>
		protected void LogPrintHEX(
						StringBuilder	sb,
						string			tab, 
						string			title,
						ulong			value )
		{
			string	valstr = string.Empty;
			if( sb != null )
			{
				// X8 pads to at least eight hex digits, e.g. 255 gives 0x000000FF; larger values
				// print in full.
				valstr = "0x" + value.ToString("X8");
				LogPrint_Base( sb, tab, title, valstr );
			}
		}
		/// <summary>情報文字列一行追加（ushort）</summary>
		/// <param name="sb">文字列ビルダー</param>
		/// <param name="tab">TAB文字列のプレフィックス</param>
		/// <param name="title">見出し文字列</param>
		/// <param name="value">値文字列</param>
		protected void LogPrint(
						StringBuilder	sb,
						string			tab, 
						string			title,
						ushort			value )
		{
			string	valstr = string.Empty;
			if( sb != null )
			{
				valstr = value.ToString();
				LogPrint_Base( sb, tab, title, valstr );
			}
		}
		/// <summary>情報文字列一行追加（ushort・HEX）</summary>
		/// <param name="sb">文字列ビルダー</param>
		/// <param name="tab">TAB文字列のプレフィックス</param>
		/// <param name="title">見出し文字列</param>
		/// <param name="value">値文字列</param>
		protected void LogPrintHEX(
						StringBuilder	sb,
						string			tab, 
						string			title,
						ushort			value )
		{
			string	valstr = string.Empty;
			if( sb != null )
			{
				// X4 pads to four hex digits, e.g. 10 gives 0x000A.
				valstr = "0x" + value.ToString("X4");
				LogPrint_Base( sb, tab, title, valstr );
			}
		}
		/// <summary>情報文字列一行追加（byte[]）</summary>
		/// <param name="sb">文字列ビルダー</param>
		/// <param name="tab">TAB文字列のプレフィックス</param>
		/// <param name="title">見出し文字列</param>
		/// <param name="value">値文字列</param>
		protected void LogPrint(
						StringBuilder	sb,
						string			tab, 
						string			title,
						byte[]			value )
		{
			string		valstr				= string.Empty;
			StringBuilder	ssb			= new StringBuilder();
			long		readtotalcnt			= 0;
			int			datalen				= BOX_USETTYPE_LEN;
			string		hexString			= string.Empty;
			int			ptridx				= 0;
			string		preTab				= string.Empty;
			if( sb != null )
			{
				if( value != null )
				{
					// Builds the indent for continuation rows from the tab, one space per title
					// character and one more, so those rows line up under the first value that
					// LogPrint_Base writes after 'title '.
					ssb.Append( tab );
					for( int cnt = 0; cnt < title.Length; cnt++ )
					{
						ssb.Append( " " );
					}
					ssb.Append( " " );


					preTab = ssb.ToString();
					ssb = new StringBuilder();
					// １６進数切り出し
					readtotalcnt = value.Length;
					// Splits the bytes into rows of at most 16 hyphen-joined hex pairs. For
					// example, 20 bytes give a row of 16 pairs and an indented row of 4, with a
					// newline only between rows. An empty array leaves the value empty.
					while( readtotalcnt > 0 )
					{
						// 最大サイズ以上は残り
						if( readtotalcnt < BOX_USETTYPE_LEN )
							datalen = (int)readtotalcnt;

						// n文字単位でHEX変換して、ハイフン付きの文字列に変換
						hexString = System.BitConverter.ToString( value, ptridx, datalen );
						// Only rows after the first get the indent, because the first row follows
						// the title on the same line.
						if( ptridx != 0 )
						{
							ssb.Append( preTab );
						}
						ssb.Append( hexString );

						ptridx += datalen;
						readtotalcnt -= datalen;
						// 終端超えたらおしまい
						if( readtotalcnt <= 0 )
							break;
						ssb.AppendLine();
					}
					valstr = ssb.ToString();
				}
				else
					valstr = "null";
				LogPrint_Base( sb, tab, title, valstr );
			}
		}
		/// <summary>情報文字列一行追加（Guid）</summary>
		/// <param name="sb">文字列ビルダー</param>
		/// <param name="tab">TAB文字列のプレフィックス</param>
		/// <param name="title">見出し文字列</param>
		/// <param name="value">値文字列</param>
		protected void LogPrint(
							StringBuilder	sb,
							string			tab, 
							string			title,
							Guid			value )
		{
			string	valstr = string.Empty;
			if( sb != null )
			{
				// Prints the Guid in its default hyphenated form.
				valstr = value.ToString();
				LogPrint_Base( sb, tab, title, valstr );
			}
		}
		/// <summary>情報文字列一行追加（IPアドレス（IPv4））</summary>
		/// <param name="sb">文字列ビルダー</param>
		/// <param name="tab">TAB文字列のプレフィックス</param>
		/// <param name="title">見出し文字列</param>
		/// <param name="value">値文字列</param>
		protected void LogPrint_IPAddr(
						StringBuilder	sb,
						string			tab, 
						string			title,
						byte[]			value )
		{
			string			valstr			= string.Empty;
			StringBuilder	ssb				= new StringBuilder();
			if( sb != null )
			{
				if( value != null )
				{
					if( value.Length == 4 )
					{
						for( int cnt = 0; cnt < 4; cnt++ )
						{
							if( cnt != 0 )
								ssb.Append( "." );
							ssb.Append( value[ cnt ].ToString() );
						}
						valstr = ssb.ToString();
					}
					else
						valstr = "Invalid datasize " + value.Length.ToString();
				}
				else
					valstr = "null";
				LogPrint_Base( sb, tab, title, valstr );
			}
		}
		/// <summary>情報文字列一行追加（時間(windows1601ticks時間)）</summary>
		/// <param name="sb">文字列ビルダー</param>
		/// <param name="tab">TAB文字列のプレフィックス</param>
		/// <param name="title">見出し文字列</param>
		/// <param name="value">値文字列</param>
		protected void LogPrint_Time_1601Tikcs(
						StringBuilder	sb,
						string			tab, 
						string			title,
						ulong			value )
		{
			string		valstr		= string.Empty;
			if( sb != null )
			{
				try
				{
					// The value counts 100-nanosecond ticks from 1601-01-01 midnight, so
					// 864000000000 gives one day later. A date outside DateTime's range throws,
					// and the catch prints 'DateTime parse error' in its place.
					TimeSpan	time_span	= new TimeSpan( (long)value );	// 100ナノ秒を1Tickとして
					DateTime	starttime	= new DateTime( 1601,1,1,0,0,0 );
					DateTime	result		= starttime.Add( time_span );
					valstr = value.ToString() + " : " + result.ToString();
				}
				catch
				{
					valstr = value.ToString() + " : DateTime parse error";
				}
				LogPrint_Base( sb, tab, title, valstr );
			}
		}
		/// <summary>情報文字列一行追加（時間(1904起算状態から1秒刻みで経過した時間)）</summary>
		/// <param name="sb">文字列ビルダー</param>
		/// <param name="tab">TAB文字列のプレフィックス</param>
		/// <param name="title">見出し文字列</param>
		/// <param name="value">値文字列</param>
		protected void LogPrint_Time_1904Seconds(
						StringBuilder	sb,
						string			tab, 
						string			title,
						ulong			value )
		{
			string		valstr		= string.Empty;
			if( sb != null )
			{
				try
				{
					// Seconds are scaled by 10,000,000 to ticks, so 86400 from 1904-01-01 gives
					// 1904-01-02. Results outside DateTime's range fall into the catch below.
					long		timevalue	= ((long)value)*1000*1000*10;	// 1秒を1Tickとして
					TimeSpan	time_span	= new TimeSpan( timevalue );
					DateTime	starttime	= new DateTime( 1904,1,1,0,0,0 );
					DateTime	result		= starttime.Add( time_span );
					valstr = value.ToString() + " : " + result.ToString();
				}
				catch
				{
					valstr = value.ToString() + " : DateTime parse error";
				}
				LogPrint_Base( sb, tab, title, valstr );
			}
		}
		/// <summary>Box情報をコピー</summary>
		/// <param name="box">コピー元情報</param>
		protected void CopyBaseBox( Box box )
		{
			// Copies every header field and position so a typed subclass continues from where the
			// generic box stopped. The user type array is shared by reference, not cloned.
			BOX_Size			= box.BOX_Size;
			BOX_Type			= box.BOX_Type;
			BOX_LargeSize		= box.BOX_LargeSize;
			BOX_UserType		= box.BOX_UserType;
			FileStartPosition	= box.FileStartPosition;
			FileReadPosition	= box.FileReadPosition;
			FileEndPosition		= box.FileEndPosition;
			RemainBoxSize		= box.RemainBoxSize;
			HasBoxSize			= box.HasBoxSize;
		}
		/// <summary>ファイルストリームチェック</summary>
		/// <param name="fs">対象ファイルストリーム</param>
		/// <exception cref="ArgumentNullException">対象ファイルストリームがnull</exception>
		/// <exception cref="ArgumentOutOfRangeException">対象ファイルストリームが不正</exception>
		protected void ChkFileStream( FileStream fs )
		{
			// Only a null stream gives ArgumentNullException. An unreadable or empty stream, or
			// one already positioned at its end, gives ArgumentOutOfRangeException.
			if( fs == null )
				throw new ArgumentNullException( ExStr.Box.EX0004 );
			if( (fs.CanRead == false) || (fs.Length == 0) )
				throw new ArgumentOutOfRangeException( ExStr.Box.EX0005 );
			if( fs.Position == fs.Length )
				throw new ArgumentOutOfRangeException( ExStr.Box.EX0006 );
		}
		/// <summary>byte配列逆変換</summary>
		/// <param name="barray">変換元byte配列</param>
		protected byte[] ReverseByteArray( byte[] barray )
		{
			byte[]	retByteArray = null;
			if( barray != null )
			{
				// Reverses a clone so the caller's buffer keeps file order; null returns null. The
				// Convert methods use this so BitConverter on a little-endian machine reads the
				// bytes most significant first: 00 00 00 18 becomes 24.
				retByteArray = (byte[])barray.Clone();
				Array.Reverse( retByteArray );
			}
			return retByteArray;
		}
		/// <summary>読み込みサイズ増加</summary>
		/// <param name="readSize">増加サイズ</param>
		/// <param name="fs">対象ファイルストリーム</param>
		/// <exception cref="ArgumentNullException">対象ファイルストリームがnull</exception>
		/// <exception cref="ArgumentOutOfRangeException">異常サイズサイズ</exception>
		protected void IncReadSize( int readSize, FileStream fs )
		{
			// サイズチェック
			if( readSize <= 0 )
				throw new ArgumentOutOfRangeException( ExStr.Box.EX0007 );
			// Only the tracked read position and remaining count change here; the stream itself is
			// not moved. The new position is checked for wraparound and against the file length
			// before it is stored.
			long	checkrange = _filereadposition + readSize;
			// overflowチェック
			if( checkrange < _filereadposition )
				throw new ArgumentOutOfRangeException( ExStr.Box.EX0008 );
			// ファイルサイズ越えチェック
			if( checkrange > fs.Length )
				throw new ArgumentOutOfRangeException( ExStr.Box.EX0009 );
			// 読み込みポインタを移動
			_filereadposition += readSize;
			// box削除サイズ判定
			if( HasBoxSize == true )
			{
				// Once the header has set the box size, each charged byte comes off the remaining
				// count. A charge larger than what remains throws, e.g. 20 bytes against 16
				// remaining, so the count never wraps below zero.
				if( _remainSize < (ulong)readSize )
					throw new ArgumentOutOfRangeException( ExStr.Box.EX0010 );
				_remainSize -= (ulong)readSize;
			}
		}
		/// <summary>byte配列読み込み</summary>
		/// <param name="fs">対象ファイルストリーム</param>
		/// <param name="value">出力バッファー</param>
		/// <param name="title">エラー用タイトル</param>
		/// <exception cref="ArgumentNullException">対象ファイルストリームがnull</exception>
		/// <exception cref="ArgumentNullException">出力バッファーがnull</exception>
		/// <exception cref="ArgumentNullException">Readerがnull</exception>
		/// <exception cref="ArgumentException">出力バッファーサイズ異常</exception>
		/// <exception cref="ArgumentOutOfRangeException">出力バッファーサイズ異常</exception>
		protected void ReadBytes( FileStream fs, ref byte[] value, string title )
		{
			// The buffer length sets how many bytes are read. Before HasBoxSize is set, as during
			// the header reads in Load, no box limit applies; after that, a fully consumed box or
			// a buffer longer than the remaining count is refused.
			int	readSize	= 0;
			int	needreadsize= 0;
			// ファイルストリーム判定
			if( fs == null )
				throw new ArgumentNullException( ExStr.Box.EX0011 );
			// バッファー判定
			if( value == null )
				throw new ArgumentNullException( string.Format(
								ExStr.Box.EX0012, title ) );
			// 指定boxが設定されていたら、それを読んでも大丈夫か判定
			if( HasBoxSize == true )
			{
				// 終端に到達済みはダメ
				if( RemainBoxSize == 0 )
					throw new ArgumentNullException( string.Format(
									ExStr.Box.EX0013, title ) );
				// boxの残りバイトサイズを超えたかどうか判定
				if( RemainBoxSize < (ulong)value.Length )
					throw new ArgumentOutOfRangeException( string.Format(
									ExStr.Box.EX0013, title ) );
				else
					needreadsize = value.Length;
			}
			else
				needreadsize = value.Length;
			// A short read, e.g. 3 of 4 bytes at the end of the file, throws instead of returning
			// partial data. On success the bytes are charged through IncReadSize.
			readSize = fs.Read( value, 0, needreadsize );
			if( readSize != needreadsize )
				throw new ArgumentException( string.Format(
								ExStr.Box.EX0014, title ) );

			// ストリームを全て読み終わったら
			if( readSize <= 0 )
				throw new ArgumentOutOfRangeException( ExStr.Box.EX0015 );

			// 読み込みサイズ増加
			IncReadSize( readSize, fs );
		}
		/// <summary>文字列読み込み</summary>
		/// <param name="fs">対象ファイルストリーム</param>
		/// <param name="title">エラー用タイトル</param>
		/// <exception cref="ArgumentNullException">対象ファイルストリームがnull</exception>
		/// <exception cref="ArgumentException">出力バッファーサイズ異常</exception>
		/// <exception cref="ArgumentOutOfRangeException">出力バッファーサイズ異常</exception>
		protected string ReadStringBytes( FileStream fs, string title )
		{
			// Reads a NUL-terminated ASCII string from the rest of the box. It needs HasBoxSize,
			// returns null when nothing remains, and reads in chunks of up to 1024 bytes.
			int			readSize	= 0;
			long		needreadsize= 0;
			StringBuilder	retSb	= new StringBuilder();
			byte[]		retByte		= null;
			int			readbuffsize= READSTRING_BUFFSIZE;
			string		retString	= string.Empty;
			long		nowStreamPos= 0;
			long		remainSize	= (long)RemainBoxSize;
			string		lastText	= string.Empty;
			byte		zeroval		= 0;
			int			zeroIndex	= -1;
			// ファイルストリーム判定
			if( fs == null )
				throw new ArgumentNullException( ExStr.Box.EX0016 );
			// 指定boxが設定されていたら、それを読んでも大丈夫か判定
			if( HasBoxSize == true )
			{
				// 終端に到達済みはダメ
				if( RemainBoxSize == 0 )
					return null;
			}
			else
				throw new ArgumentOutOfRangeException( ExStr.Box.EX0017 );
			// box開始地点のストレージ現在地を記録
			nowStreamPos= fs.Position;
			do
			{
				// The last chunk shrinks to what is left in the box so a read never crosses the
				// box end; 1500 remaining bytes are read as 1024 then 476.
				if( readbuffsize >= remainSize )
					readbuffsize = (int)remainSize;
				// 読み込み用バッファー作成
				retByte		= new byte[ readbuffsize ];
				readSize = fs.Read( retByte, 0, readbuffsize );
				if( readSize != readbuffsize )
					throw new ArgumentException( string.Format(
									ExStr.Box.EX0018, title ) );

				// ストリームを全て読み終わったら
				if( readSize <= 0 )
					throw new ArgumentOutOfRangeException( ExStr.Box.EX0019 );

				// \0が出るまで読む
				zeroIndex = Array.IndexOf<byte>( retByte, zeroval );
				// At a NUL the consumed length counts the text plus the NUL, and the loop stops.
				// With 10 remaining and 'abc' then NUL, 10 bytes are read, but only 4 are consumed
				// and 'abc' is returned.
				if( zeroIndex >= 0 )
				{
					needreadsize += zeroIndex + 1;
					lastText = ConvertString( retByte, zeroIndex );
					retSb.Append( lastText );
					break;
				}
				else
				{
					// With no NUL in the chunk, all of it is text and the loop goes on while box
					// bytes remain.
					needreadsize += readSize;
					remainSize -= readSize;
					lastText = ConvertString( retByte, readSize );
					retSb.Append( lastText );
				}
			} while( remainSize > 0 );
			// 読み込みサイズ増加
			if( needreadsize > 0 )
			{
				// Charges only the consumed bytes, then seeks back from the over-read chunk to
				// just past the NUL (start + 4 in the 'abc' case), so the stream and the tracked
				// read position agree.
				IncReadSize( (int)needreadsize, fs );
				// box開始地点のストレージ現在地を復帰
				fs.Seek( nowStreamPos+needreadsize, SeekOrigin.Begin );
			}

			// Without a NUL, the text up to the box end is returned.
			retString = retSb.ToString();
			return retString;
		}
		/// <summary>ushortタイプに変換</summary>
		/// <param name="value">対象byte配列</param>
		/// <returns>通常値を返す</returns>
		protected ushort ConvertUShort( byte[] value )
		{
			// Needs exactly 2 bytes, read most significant first, e.g. 01 00 gives 256; null or
			// any other length throws.
			ushort	retData = 0;
			if( (value == null) || (value.Length != 2) )
				throw new ArgumentOutOfRangeException(
					ExStr.Box.EX0020 );
			retData = System.BitConverter.ToUInt16( ReverseByteArray( value ), 0 );
			return retData;
		}
		/// <summary>uintタイプに変換</summary>
		/// <param name="value">対象byte配列</param>
		/// <returns>通常値を返す</returns>
		protected uint ConvertUInt( byte[] value )
		{
			// Same scheme with exactly 4 bytes, e.g. 00 00 01 00 gives 256.
			uint	retData = 0;
			if( (value == null) || (value.Length != 4) )
				throw new ArgumentOutOfRangeException(
					ExStr.Box.EX0021 );
			retData = System.BitConverter.ToUInt32( ReverseByteArray( value ), 0 );
			return retData;
		}
		/// <summary>ulongタイプに変換</summary>
		/// <param name="value">対象byte配列</param>
		/// <returns>通常値を返す</returns>
		protected ulong ConvertULong( byte[] value )
		{
			// Same scheme with exactly 8 bytes, as used for the largesize.
			ulong	retData = 0;
			if( (value == null) || (value.Length != 8) )
				throw new ArgumentOutOfRangeException(
					ExStr.Box.EX0022 );
			retData = System.BitConverter.ToUInt64( ReverseByteArray( value ), 0 );
			return retData;
		}
		/// <summary>文字列タイプに変換</summary>
		/// <param name="value">対象byte配列</param>
		/// <returns>通常値を返す</returns>
		protected string ConvertString( byte[] value, int count )
		{
			string	retData = string.Empty;
			if( value == null )
				throw new ArgumentOutOfRangeException(
					ExStr.Box.EX0023 );
			// Decodes the first count bytes as ASCII, where bytes above 127 become '?'; count must
			// not exceed the array length.
			retData = Encoding.ASCII.GetString( value, 0, count );
			return retData;
		}
		/// <summary>byte配列タイプに変換</summary>
		/// <param name="value">対象byte配列</param>
		/// <returns>通常値を返す</returns>
		protected byte[] ConvertByteArray( byte[] value )
		{
			byte[]	retData = null;
			if( value == null )
				throw new ArgumentOutOfRangeException(
					ExStr.Box.EX0024 );
			// Returns a clone so the stored value does not share the read buffer.
			retData = (byte[])value.Clone();
			return retData;
		}
		/// <summary>byteタイプに変換</summary>
		/// <param name="value">対象byte配列</param>
		/// <returns>通常値を返す</returns>
		protected byte ConvertByte( byte[] value )
		{
			byte	retData = 0;
			// Exactly one byte is accepted.
			if( (value == null) || (value.Length != 1) )
				throw new ArgumentOutOfRangeException(
					ExStr.Box.EX0025 );
			retData = value[0];
			return retData;
		}
		/// <summary>Guidタイプに変換</summary>
		/// <param name="value">対象byte配列</param>
		/// <returns>通常値を返す</returns>
		protected Guid ConvertGuid( byte[] value )
		{
			Guid	retData = Guid.Empty;
			// Needs exactly the 16-byte user type length. Guid(byte[]) reads its first three
			// fields little-endian, so the printed text differs from the byte order in the file.
			if( (value == null) || (value.Length != BOX_USETTYPE_LEN) )
				throw new ArgumentOutOfRangeException(
					ExStr.Box.EX0026 );
			retData = new Guid( value );
			return retData;
		}
		/// <summary>boxサイズ読み込み</summary>
		/// <param name="fs">対象ファイルストリーム</param>
		/// <exception cref="ArgumentNullException">対象ファイルストリームがnull</exception>
		/// <exception cref="ArgumentNullException">Readerがnull</exception>
		/// <exception cref="ArgumentException">boxサイズ異常</exception>
		private void LoadSize( FileStream fs )
		{
			byte[]		buffer = new byte[BOX_SIZE_LEN];
			// Read while HasBoxSize is still false, so these 4 bytes are not charged against a box
			// limit.
			ReadBytes( fs, ref buffer, "size" );
			_size = ConvertUInt( buffer );
		}
		/// <summary>boxタイプ読み込み</summary>
		/// <param name="fs">対象ファイルストリーム</param>
		/// <exception cref="ArgumentNullException">対象ファイルストリームがnull</exception>
		/// <exception cref="ArgumentNullException">Readerがnull</exception>
		/// <exception cref="ArgumentException">boxタイプ異常</exception>
		private void LoadType( FileStream fs )
		{
			byte[]		buffer = new byte[BOX_TYPE_LEN];
			ReadBytes( fs, ref buffer, "type" );
			// The 4 type bytes become a 4-character ASCII string that is compared against the
			// BoxTypeStr values.
			_type = ConvertString( buffer, buffer.Length );
		}
		/// <summary>boxサイズ読み込み</summary>
		/// <param name="fs">対象ファイルストリーム</param>
		/// <exception cref="ArgumentNullException">対象ファイルストリームがnull</exception>
		/// <exception cref="ArgumentNullException">Readerがnull</exception>
		/// <exception cref="ArgumentException">boxサイズ異常</exception>
		private void LoadLargeSize( FileStream fs )
		{
			byte[]		buffer = new byte[BOX_LARGESIZE_LEN];
			// Called only when the 32-bit size is 1; MaxBoxSize then uses this 8-byte value as the
			// box size.
			ReadBytes( fs, ref buffer, "largesize" );
			_largesize = ConvertULong( buffer );
		}
		/// <summary>UUIDタイプ読み込み</summary>
		/// <param name="fs">対象ファイルストリーム</param>
		/// <exception cref="ArgumentNullException">対象ファイルストリームがnull</exception>
		/// <exception cref="ArgumentNullException">Readerがnull</exception>
		/// <exception cref="ArgumentException">UUIDタイプ異常</exception>
		private void LoadUserType( FileStream fs )
		{
			byte[]		buffer = new byte[BOX_USETTYPE_LEN];
			// Called after HasBoxSize is set, so these 16 bytes come off the remaining count; a
			// box with fewer than 16 bytes left fails here.
			ReadBytes( fs, ref buffer, "usertype" );
			_usertype =  ConvertByteArray( buffer );
		}
	}
}
