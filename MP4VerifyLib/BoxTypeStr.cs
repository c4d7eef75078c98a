using System.Security.Permissions;

namespace MP4VerifyLib
{
	/// <summary>
	/// boxタイプの文字列クラス
	/// </summary>
	[PermissionSet( SecurityAction.LinkDemand, Name="FullTrust")]
	public sealed class BoxTypeStr
	{
		/// <summary>メタ</summary>
		public const string meta = "meta";
		/// <summary>ハンドラー</summary>
		public const string hdlr = "hdlr";
		/// <summary>SDID起動時使用ヘッダー情報</summary>
		public const string sumi = "sumi";
		/// <summary>SUID起動時使用ヘッダー情報</summary>
		public const string suep = "suep";
		/// <summary>暗号化情報</summary>
		public const string ipro = "ipro";
		/// <summary>保護メディア情報</summary>
		public const string sinf = "sinf";
		/// <summary>暗号化方式情報</summary>
		public const string schm = "schm";
		/// <summary>暗号化情報詳細</summary>
		public const string schi = "schi";
		/// <summary>X509証明書情報</summary>
		public const string cert = "cert";
		/// <summary>署名情報</summary>
		public const string sibo = "sibo";
		/// <summary>UUID情報</summary>
		public const string uuid = "uuid";
		/// <summary>ペンダントメタ情報</summary>
		public const string psfm = "psfm";
		/// <summary>自由領域</summary>
		public const string free = "free";

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private BoxTypeStr()
		{
		}
	}
}
