namespace MP4VerifyLib
{
	using System;

	/// <summary>
	/// 例外メッセージ
	/// </summary>
	internal sealed class ExStr
	{
		/// <summary>
		/// Private制限
		/// </summary>
		private ExStr()
		{
		}

		/// <summary>
		/// Boxクラス
		/// </summary>
		public sealed class Box
		{
			/// <summary>Invalid size data</summary>
			public const string EX0001 = "[Box:0001]Invalid size data";
			/// <summary>Invalid largesize data</summary>
			public const string EX0002 = "[Box:0002]Invalid largesize data";
			/// <summary>Invalid readSize</summary>
			public const string EX0003 = "[Box:0003]Invalid readSize";
			/// <summary>fs is null</summary>
			public const string EX0004 = "[Box:0004]fs is null";
			/// <summary>fs cant read</summary>
			public const string EX0005 = "[Box:0005]fs cant read";
			/// <summary>fs is ended</summary>
			public const string EX0006 = "[Box:0006]fs is ended";
			/// <summary>invalid readSize</summary>
			public const string EX0007 = "[Box:0007]invalid readSize";
			/// <summary>fileendposition overflow</summary>
			public const string EX0008 = "[Box:0008]fileendposition overflow";
			/// <summary>invalid readSize</summary>
			public const string EX0009 = "[Box:0009]invalid readSize";
			/// <summary>Invalid readSize</summary>
			public const string EX0010 = "[Box:0010]Invalid readSize";
			/// <summary>fs is null</summary>
			public const string EX0011 = "[Box:0011]fs is null";
			/// <summary>{0} buffer is null</summary>
			public const string EX0012 = "[Box:0012]{0} buffer is null";
			/// <summary>{0} Readed max box size</summary>
			public const string EX0013 = "[Box:0013]{0} Readed max box size";
			/// <summary>{0} error</summary>
			public const string EX0014 = "[Box:0014]{0} error";
			/// <summary>readSize error</summary>
			public const string EX0015 = "[Box:0015]readSize error";
			/// <summary>fs is null</summary>
			public const string EX0016 = "[Box:0016]fs is null";
			/// <summary>has no size</summary>
			public const string EX0017 = "[Box:0017]has no size";
			/// <summary>{0} error</summary>
			public const string EX0018 = "[Box:0018]{0} error";
			/// <summary>readSize error</summary>
			public const string EX0019 = "[Box:0019]readSize error";
			/// <summary>Invalid byte array</summary>
			public const string EX0020 = "[Box:0020][ushort] invalid byte array";
			/// <summary>Invalid byte array</summary>
			public const string EX0021 = "[Box:0021][uint] invalid byte array";
			/// <summary>Invalid byte array</summary>
			public const string EX0022 = "[Box:0022][ulong] invalid byte array";
			/// <summary>Invalid byte array</summary>
			public const string EX0023 = "[Box:0023][string] invalid byte array";
			/// <summary>Invalid byte array</summary>
			public const string EX0024 = "[Box:0024][byte[]] invalid byte array";
			/// <summary>Invalid byte array</summary>
			public const string EX0025 = "[Box:0025][byte] invalid byte array";
			/// <summary>Invalid byte array</summary>
			public const string EX0026 = "[Box:0026][Guid] invalid byte array";

			/// <summary>Private制限</summary>
			private Box()
			{
			}
		}

		/// <summary>
		/// Box_certクラス
		/// </summary>
		public sealed class Box_cert
		{
			/// <summary>no cert data</summary>
			public const string EX0001 = "[Box_cert:0001]no cert data";

			/// <summary>Private制限</summary>
			private Box_cert()
			{
			}
		}

		/// <summary>
		/// Box_schiクラス
		/// </summary>
		public sealed class Box_schi
		{
			/// <summary>second cert</summary>
			public const string EX0001 = "[Box_schi:0001]second cert";
			/// <summary>second sibo</summary>
			public const string EX0002 = "[Box_schi:0002]second sibo";
			/// <summary>not supported box type = {0}</summary>
			public const string EX0003 = "[Box_schi:0003]not supported box type = {0}";

			/// <summary>Private制限</summary>
			private Box_schi()
			{
			}
		}

		/// <summary>
		/// Box_sinfクラス
		/// </summary>
		public sealed class Box_sinf
		{
			/// <summary>second schm</summary>
			public const string EX0001 = "[Box_sinf:0001]second schm";
			/// <summary>second schi</summary>
			public const string EX0002 = "[Box_sinf:0002]second schi";
			/// <summary>not supported box type = {0}</summary>
			public const string EX0003 = "[Box_sinf:0003]not supported box type = {0}";

			/// <summary>Private制限</summary>
			private Box_sinf()
			{
			}
		}

		/// <summary>
		/// Box_sumiクラス
		/// </summary>
		public sealed class Box_sumi
		{
			/// <summary>Invalid predecessortURISize</summary>
			public const string EX0001 = "[Box_sumi:0001]Invalid predecessortURISize";
			/// <summary>Invalid successorURISize</summary>
			public const string EX0002 = "[Box_sumi:0002]Invalid successorURISize";

			/// <summary>Private制限</summary>
			private Box_sumi()
			{
			}
		}

		/// <summary>
		/// FullBox_iproクラス
		/// </summary>
		public sealed class FullBox_ipro
		{
			/// <summary>sinf is null</summary>
			public const string EX0001 = "[FullBox_ipro:0001]sinf is null";
			/// <summary>Invalid Box</summary>
			public const string EX0002 = "[FullBox_ipro:0002]Invalid Box";

			/// <summary>Private制限</summary>
			private FullBox_ipro()
			{
			}
		}

		/// <summary>
		/// FullBox_metaクラス
		/// </summary>
		public sealed class FullBox_meta
		{
			/// <summary>second hdlr</summary>
			public const string EX0001 = "[FullBox_meta:0001]second hdlr";
			/// <summary>second sumi</summary>
			public const string EX0002 = "[FullBox_meta:0002]second sumi";
			/// <summary>second suep</summary>
			public const string EX0003 = "[FullBox_meta:0003]second suep";
			/// <summary>second ipro</summary>
			public const string EX0004 = "[FullBox_meta:0004]second ipro";
			/// <summary>Unknown box. BoxType={0}</summary>
			public const string EX0005 = "[FullBox_meta:0005]Unknown box. BoxType={0}";
			/// <summary>second free</summary>
			public const string EX0006 = "[FullBox_meta:0006]second free";

			/// <summary>Private制限</summary>
			private FullBox_meta()
			{
			}
		}

		/// <summary>
		/// OrgBox_psfmクラス
		/// </summary>
		public sealed class OrgBox_psfm
		{
			/// <summary>second file attr</summary>
			public const string EX0001 = "[OrgBox_psfm:0001]second file attr";
			/// <summary>Invalid Length</summary>
			public const string EX0002 = "[OrgBox_psfm:0002]Invalid Length";

			/// <summary>Private制限</summary>
			private OrgBox_psfm()
			{
			}
		}

		/// <summary>
		/// OrgBox_uuidクラス
		/// </summary>
		public sealed class OrgBox_uuid
		{
			/// <summary>Invalid product_num skip size</summary>
			public const string EX0001 = "[OrgBox_uuid:0001]Invalid product_num skip size";
			/// <summary>psfm is null</summary>
			public const string EX0002 = "[OrgBox_uuid:0002]psfm is null";
			/// <summary>Invalid BoxType</summary>
			public const string EX0003 = "[OrgBox_uuid:0003]Invalid BoxType";

			/// <summary>Private制限</summary>
			private OrgBox_uuid()
			{
			}
		}

		/// <summary>
		/// psfm_MetaFileAttrクラス
		/// </summary>
		public sealed class psfm_MetaFileAttr
		{
			/// <summary>Invalid Data</summary>
			public const string EX0001 = "[psfm_MetaFileAttr:0001]Invalid Data";
			/// <summary>parse is failed</summary>
			public const string EX0002 = "[psfm_MetaFileAttr:0002]parse is failed";

			/// <summary>Private制限</summary>
			private psfm_MetaFileAttr()
			{
			}
		}

		/// <summary>
		/// MP4Analyzerクラス
		/// </summary>
		public sealed class MP4Analyzer
		{
			/// <summary>Invalid mp4 file path</summary>
			public const string EX0001 = "[MP4Analyzer:0001]Invalid mp4 file path";
			/// <summary>Invalid args</summary>
			public const string EX0002 = "[MP4Analyzer:0002]Invalid args";
			/// <summary>Box Type = {0}</summary>
			public const string EX0003 = "[MP4Analyzer:0003]Box Type = {0}";

			/// <summary>Private制限</summary>
			private MP4Analyzer()
			{
			}
		}

		/// <summary>
		/// MP4Infoクラス
		/// </summary>
		public sealed class MP4Info
		{
			/// <summary>second meta</summary>
			public const string EX0001 = "[MP4Info:0001]second meta";
			/// <summary>second uuid</summary>
			public const string EX0002 = "[MP4Info:0002]second uuid";

			/// <summary>Private制限</summary>
			private MP4Info()
			{
			}
		}

		/// <summary>
		/// MP4Verifierクラス
		/// </summary>
		public sealed class MP4Verifier
		{
			/// <summary>certinfo is null</summary>
			public const string EX0001 = "[MP4Verifier:0001]certinfo is null";
			/// <summary>invalid mp4 file path</summary>
			public const string EX0002 = "[MP4Verifier:0002]invalid mp4 file path";
			/// <summary>Invalid Certificate Store</summary>
			public const string EX0003 = "[MP4Verifier:0003]Invalid Certificate Store";
			/// <summary>No MP4 File</summary>
			public const string EX0004 = "[MP4Verifier:0004]No MP4 File";
			/// <summary>hash init error</summary>
			public const string EX0005 = "[MP4Verifier:0005]hash init error";
			/// <summary>invalid readSize</summary>
			public const string EX0006 = "[MP4Verifier:0006]invalid readSize";
			/// <summary>update hash error</summary>
			public const string EX0007 = "[MP4Verifier:0007]update hash error";
			/// <summary>update last hash error</summary>
			public const string EX0008 = "[MP4Verifier:0008]update last hash error";
			/// <summary>final hash error</summary>
			public const string EX0009 = "[MP4Verifier:0009]final hash error";
			/// <summary>certinfo is already registered</summary>
			public const string EX0010 = "[MP4Verifier:0010]certinfo is already registered";
			/// <summary>certinfo is registered. Thumbprint:{0}</summary>
			public const string EX0011 = "[MP4Verifier:0011]certinfo is registered. Thumbprint:{0}";
			/// <summary>certinfo is cleared</summary>
			public const string EX0012 = "[MP4Verifier:0012]certinfo is cleared";
			/// <summary>parse MP4 is failed.</summary>
			public const string EX0013 = "[MP4Verifier:0013]parse MP4 is failed.";
			/// <summary>parse MP4 is success.</summary>
			public const string EX0014 = "[MP4Verifier:0014]parse MP4 is success.";
			/// <summary>Check Support Error.</summary>
			public const string EX0015 = "[MP4Verifier:0015]Check Support Error.";
			/// <summary>Check Cert Error.</summary>
			public const string EX0016 = "[MP4Verifier:0016]Check Cert Error.";
			/// <summary>Check Signature Error.</summary>
			public const string EX0017 = "[MP4Verifier:0017]Check Signature Error.";
			/// <summary>mp4info is null</summary>
			public const string EX0018 = "[MP4Verifier:0018]mp4info is null";
			/// <summary>no uuid box</summary>
			public const string EX0019 = "[MP4Verifier:0019]no uuid box";
			/// <summary>no integritycheck flag</summary>
			public const string EX0020 = "[MP4Verifier:0020]no integritycheck flag";
			/// <summary>restored file</summary>
			public const string EX0021 = "[MP4Verifier:0021]restored file";
			/// <summary>no meta box</summary>
			public const string EX0022 = "[MP4Verifier:0022]no meta box";
			/// <summary>no hdlr box</summary>
			public const string EX0023 = "[MP4Verifier:0023]no hdlr box";
			/// <summary>no sumi box</summary>
			public const string EX0024 = "[MP4Verifier:0024]no sumi box";
			/// <summary>no suep box</summary>
			public const string EX0025 = "[MP4Verifier:0025]no suep box";
			/// <summary>no ipro box</summary>
			public const string EX0026 = "[MP4Verifier:0026]no ipro box";
			/// <summary>no sinf box</summary>
			public const string EX0027 = "[MP4Verifier:0027]no sinf box";
			/// <summary>no schm box</summary>
			public const string EX0028 = "[MP4Verifier:0028]no schm box";
			/// <summary>no schi box</summary>
			public const string EX0029 = "[MP4Verifier:0029]no schi box";
			/// <summary>no cert box</summary>
			public const string EX0030 = "[MP4Verifier:0030]no cert box";
			/// <summary>no cert data</summary>
			public const string EX0031 = "[MP4Verifier:0031]no cert data";
			/// <summary>no sibo box</summary>
			public const string EX0032 = "[MP4Verifier:0032]no sibo box";
			/// <summary>no sibo data</summary>
			public const string EX0033 = "[MP4Verifier:0033]no sibo data";
			/// <summary>no chk cert</summary>
			public const string EX0034 = "[MP4Verifier:0034]no chk cert";
			/// <summary>parse cert is failed</summary>
			public const string EX0035 = "[MP4Verifier:0035]parse cert is failed";
			/// <summary>cert is null</summary>
			public const string EX0036 = "[MP4Verifier:0036]cert is null";
			/// <summary>Thumbprint error</summary>
			public const string EX0037 = "[MP4Verifier:0037]Thumbprint error";
			/// <summary>Subject error</summary>
			public const string EX0038 = "[MP4Verifier:0038]Subject error";
			/// <summary>Issuer error</summary>
			public const string EX0039 = "[MP4Verifier:0039]Issuer error";
			/// <summary>chk signature is failed</summary>
			public const string EX0040 = "[MP4Verifier:0040]chk signature is failed";
			/// <summary>meta box is not last Box</summary>
			public const string EX0041 = "[MP4Verifier:0041]meta box is not last Box";
			/// <summary>sibo box is not last Box</summary>
			public const string EX0042 = "[MP4Verifier:0042]sibo box is not last Box";
			/// <summary>signature data is not 256 bytes</summary>
			public const string EX0043 = "[MP4Verifier:0043]signature data is not 256 bytes";
			/// <summary>get hash error</summary>
			public const string EX0044 = "[MP4Verifier:0044]get hash error";
			/// <summary>Hash error</summary>
			public const string EX0045 = "[MP4Verifier:0045]Hash error";
			/// <summary>Invalid Args</summary>
			public const string EX0046 = "[MP4Verifier:0046]Invalid Args";
			/// <summary>get cert information error</summary>
			public const string EX0047 = "[MP4Verifier:0047]get cert information error";
			/// <summary>verify error</summary>
			public const string EX0048 = "[MP4Verifier:0048]verify error";
			/// <summary>Integrity check error</summary>
			public const string EX0049 = "[MP4Verifier:0049]Integrity check error";
			/// <summary>Start Verify. filename = {0}</summary>
			public const string EX0050 = "[MP4Verifier:0050]Start Verify. filename = {0}";
			/// <summary>End Verify. ret = {0}{1}</summary>
			public const string EX0051 = "[MP4Verifier:0051]End Verify. ret = {0}{1}";
			/// <summary>No Dll</summary>
			public const string EX0052 = "[MP4Verifier:0052]No Dll";
			/// <summary>restore file</summary>
			public const string EX0053 = "[MP4Verifier:0053]restore file";

			/// <summary>Private制限</summary>
			private MP4Verifier()
			{
			}
		}
	}
}
