/*
 * Holds the children of a sinf box: a schm full box and a schi box, each allowed once. Load reads
 * child boxes from the current stream position through MP4Analyzer.GetNextBox until the box end,
 * files them by type and charges their sizes against this box. GetInformationStr nests each
 * child's report one tab deeper, or writes an 'is null' line for a missing child.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Permissions;

namespace MP4VerifyLib
{
	/// <summary>
	/// 保護メディア情報クラス
	/// </summary>
	[PermissionSet( SecurityAction.LinkDemand, Name="FullTrust" )]
	public sealed class Box_sinf : Box
	{
		/// <summary>暗号化方式情報</summary>
		private FullBox_schm	_schm		= null;
		/// <summary>暗号化情報詳細</summary>
		private Box_schi		_schi		= null;

		/// <summary>暗号化方式情報</summary>
		public FullBox_schm SINF_Schm { get{return _schm;} }
		/// <summary>暗号化情報詳細</summary>
		public Box_schi SINF_Schi { get{return _schi;} set{_schi=value;} }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Box_sinf( Box boxitem )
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

			// schm
			retString = tab + "\t[schm] is null";
			// Child reports are indented by the parent tab plus one tab.
			if( _schm != null )
				retString = _schm.GetInformationStr( tab + "\t", isShowExInfo );
			retSb.Append( retString );
			// schi
			retString = tab + "\t[schi] is null";
			if( _schi != null )
				retString = _schi.GetInformationStr( tab + "\t", isShowExInfo );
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
			// Stops at FileEndPosition or when GetNextBox returns null. Each child's 32-bit size
			// comes off the remaining count, so children larger than this box throw.
			do
			{
				// 終端チェック
				if( fs.Position >= FileEndPosition )
					break;
				// ビット展開
				tmpBox = MP4Analyzer.GetNextBox( fs );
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
				// A repeated schm or schi throws; other types are logged as warnings and dropped.
				// The as casts leave a field null if the child is not of the expected class.
				switch( box.BOX_Type )
				{
					case BoxTypeStr.schm:
						if( _schm != null )
							throw new ArgumentOutOfRangeException(
										ExStr.Box_sinf.EX0001 );
						_schm = box as FullBox_schm;
						break;
					case BoxTypeStr.schi:
						if( _schi != null )
							throw new ArgumentOutOfRangeException(
										ExStr.Box_sinf.EX0002 );
						_schi = box as Box_schi;
						break;
					default:
						Liblog.WarnLog( string.Format(
											ExStr.Box_sinf.EX0003, box.BOX_Type ) );
						break;
				}
			}
		}
	}
}
