/*
 * Holds the children of a schi box: at most one cert and one sibo, plus a free box. Load walks the
 * child boxes from the current stream position through MP4Analyzer.GetNextBox, files each one by
 * type and charges its size against this box. GetInformationStr appends each child's report one
 * tab deeper, or an 'is null' line for a missing child.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Permissions;

namespace MP4VerifyLib
{
	/// <summary>
	/// 暗号化情報詳細情報クラス
	/// </summary>
	[PermissionSet( SecurityAction.LinkDemand, Name="FullTrust" )]
	public sealed class Box_schi : Box
	{
		/// <summary>X509証明書情報</summary>
		private Box_cert	_cert	= null;
		/// <summary>署名情報</summary>
		private Box_sibo	_sibo	= null;
		/// <summary>自由領域</summary>
		private Box_free	_free	= null;

		/// <summary>X509証明書情報</summary>
		public Box_cert SCHI_Cert{get{return _cert;} set{_cert=value;}}
		/// <summary>署名情報</summary>
		public Box_sibo SCHI_Sibo{get{return _sibo;} set{_sibo=value;}}
		/// <summary>自由領域</summary>
		public Box_free SCHI_Free{get{return _free;} set{_free=value;}}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Box_schi( Box boxitem )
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

			// cert
			retString = tab + "\t[cert] is null";
			// Each child report uses the parent tab plus one tab, so nesting shows as indentation.
			if( _cert != null )
				retString = _cert.GetInformationStr( tab + "\t", isShowExInfo );
			retSb.Append( retString );
			// sibo
			retString = tab + "\t[sibo] is null";
			if( _sibo != null )
				retString = _sibo.GetInformationStr( tab + "\t", isShowExInfo );
			retSb.Append( retString );
			// free
			retString = tab + "\t[free] is null";
			if( _free != null )
				retString = _free.GetInformationStr( tab + "\t", isShowExInfo );
			retSb.Append( retString );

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
			LoadBoxes( fs );
		}
		/// <summary>box読み込み</summary>
		/// <param name="fs">対象ファイルストリーム</param>
		/// <exception cref="ArgumentNullException">対象ファイルストリームがnull</exception>
		/// <exception cref="ArgumentOutOfRangeException">boxデータの内容異常</exception>
		private void LoadBoxes( FileStream fs )
		{
			Box			tmpBox = null;
			// Stops once the stream reaches FileEndPosition or GetNextBox returns null.
			do
			{
				// 終端チェック
				if( fs.Position >= FileEndPosition )
					break;
				// ビット展開
				tmpBox = MP4Analyzer.GetNextBox( fs );
				// Charges each child's 32-bit size against this box, so children that together
				// exceed the remaining count throw.
				if( tmpBox != null )
				{
					// 追加
					AddBox( tmpBox );
					// 読み込みサイズ増加
					IncReadSize( (int)tmpBox.BOX_Size, fs );
				}
			} while( tmpBox != null );
		}
		/// <summary>追加</summary>
		/// <param name="box">追加アイテム</param>
		/// <exception cref="ArgumentOutOfRangeException">帳票特定情報異常</exception>
		private void AddBox( Box box )
		{
			if( box != null )
			{
				// A second cert or sibo throws, while a later free replaces an earlier one; other
				// types are only logged as warnings and dropped. The as casts leave a field null
				// if the child is not of the expected class.
				switch( box.BOX_Type )
				{
					case BoxTypeStr.cert:
						if( _cert != null )
							throw new ArgumentOutOfRangeException(
										ExStr.Box_schi.EX0001 );
						_cert = box as Box_cert;
						break;
					case BoxTypeStr.sibo:
						if( _sibo != null )
							throw new ArgumentOutOfRangeException(
										ExStr.Box_schi.EX0002 );
						_sibo = box as Box_sibo;
						break;
					case BoxTypeStr.free:
						_free = box as Box_free;
						break;
					default:
						Liblog.WarnLog( string.Format(
											ExStr.Box_schi.EX0003, box.BOX_Type ) );
						break;
				}
			}
		}
	}
}
