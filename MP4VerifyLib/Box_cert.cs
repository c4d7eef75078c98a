/*
 * Holds the body of a cert box as raw bytes. The constructor takes the header state from a generic
 * box, and Load reads every remaining byte of the box from the stream's current position as the
 * certificate data. GetInformationStr adds those bytes as hex rows after the common header lines.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Permissions;

namespace MP4VerifyLib
{
	/// <summary>
	/// X509証明書情報クラス
	/// </summary>
	[PermissionSet( SecurityAction.LinkDemand, Name="FullTrust" )]
	public sealed class Box_cert : Box
	{
		/// <summary>証明書本体</summary>
		private byte[]		_data		= null;

		/// <summary>証明書本体</summary>
		public byte[] CERT_Data { get{return _data;} set{_data=value;} }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Box_cert( Box boxitem )
		{
			CopyBaseBox( boxitem );
		}
		/// <summary>情報文字列取得</summary>
		/// <param name="tab">TAB文字列のプレフィックス</param>
		/// <param name="isShowExInfo">追加情報表示</param>
		/// <returns>生成した文字列を返す</returns>
		public override string GetInformationStr( string tab, bool isShowExInfo )
		{
			StringBuilder	retSb = new StringBuilder();
			// The common header lines come first, then the certificate bytes, or the word null if
			// nothing was loaded.
			string retString = base.GetInformationStr( tab, isShowExInfo );
			// 基本情報展開
			retSb.Append( retString );
			// data
			LogPrint( retSb, tab, "[data]", _data );
			return retSb.ToString();
		}
		/// <summary>ファイルから対応タイプのbox取得</summary>
		/// <param name="fs">対象ファイルストリーム</param>
		/// <exception cref="ArgumentNullException">対象ファイルストリームがnull</exception>
		/// <exception cref="ArgumentOutOfRangeException">対象ファイルストリームが不正</exception>
		/// <exception cref="ArgumentException">boxデータの経過異常</exception>
		/// <exception cref="ArgumentOutOfRangeException">boxデータの内容異常</exception>
		public override void Load( FileStream fs )
		{
			// Does not reread the header; the remaining count copied in the constructor sets how
			// much is read.
			Loaddata( fs );
		}
		/// <summary>データ読み込み</summary>
		/// <param name="fs">対象ファイルストリーム</param>
		/// <exception cref="ArgumentNullException">対象ファイルストリームがnull</exception>
		/// <exception cref="ArgumentOutOfRangeException">データが付いていない</exception>
		/// <exception cref="ArgumentException">boxサイズ異常</exception>
		private void Loaddata( FileStream fs )
		{
			// An empty body throws here, while sibo allows one. The size checks run before
			// allocation, so a remaining count beyond int range or beyond the bytes left in the
			// file throws instead of creating a huge buffer.
			if( RemainBoxSize == 0 )
				throw new ArgumentOutOfRangeException( ExStr.Box_cert.EX0001 );
			// ファイル残量を超えるサイズは不正
			if( (RemainBoxSize > (ulong)int.MaxValue) ||
				(fs.Position > fs.Length) ||
				(RemainBoxSize > (ulong)(fs.Length - fs.Position)) )
				throw new ArgumentOutOfRangeException( "[Box_cert:0002]invalid cert data size" );
			byte[]		buffer = new byte[RemainBoxSize];
			ReadBytes( fs, ref buffer, "data" );
			_data = ConvertByteArray( buffer );
		}
	}
}
