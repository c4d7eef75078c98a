/*
 * Holds the body of a sibo box as raw signature bytes. The constructor takes the header state from
 * a generic box, and Load reads all remaining box bytes from the current stream position.
 * GetInformationStr appends them as hex rows after the common header lines.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Permissions;

namespace MP4VerifyLib
{
	/// <summary>
	/// 署名情報クラス
	/// </summary>
	[PermissionSet( SecurityAction.LinkDemand, Name="FullTrust" )]
	public sealed class Box_sibo : Box
	{
		/// <summary>署名本体情報</summary>
		private byte[]		_signature = null;

		/// <summary>署名本体情報</summary>
		public byte[] SIBO_Signature { get{return _signature;} set{_signature=value;} }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Box_sibo( Box boxitem )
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
			string retString = base.GetInformationStr( tab, isShowExInfo );
			// 基本情報展開
			retSb.Append( retString );

			// signature
			LogPrint( retSb, tab, "[signature]", _signature );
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
			Loadsignature( fs );
		}
		/// <summary>data読み込み</summary>
		/// <param name="fs">対象ファイルストリーム</param>
		/// <exception cref="ArgumentNullException">対象ファイルストリームがnull</exception>
		/// <exception cref="ArgumentException">boxサイズ異常</exception>
		private void Loadsignature( FileStream fs )
		{
			// An empty body returns quietly and leaves the signature null, which the report prints
			// as null. Otherwise the same range checks as for cert run before the buffer is
			// allocated.
			if( RemainBoxSize == 0 )
				return;
			// ファイル残量を超えるサイズは不正
			if( (RemainBoxSize > (ulong)int.MaxValue) ||
				(fs.Position > fs.Length) ||
				(RemainBoxSize > (ulong)(fs.Length - fs.Position)) )
				throw new ArgumentOutOfRangeException( "[Box_sibo:0001]invalid signature size" );
			byte[]		buffer = new byte[RemainBoxSize];
			ReadBytes( fs, ref buffer, "signature" );
			_signature = ConvertByteArray( buffer );
		}

	}
}
