namespace MP4VerifyLib
{
	using System.IO;
	using System.Text;
	using System.Security.Permissions;

	/// <summary>
	/// Box_freeクラス
	///  不要データのみ
	/// </summary>
	[PermissionSet(SecurityAction.LinkDemand, Name="FullTrust")]
	public sealed class Box_free : Box
	{
		private uint											_dataLen;			//データ長
		/// <summary>データ長</summary>
		public uint FREE_DataLen
		{
			get { return _dataLen; }
			set { _dataLen = value; }
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="boxitem">box item</param>
		public Box_free(Box boxitem)
		{
			CopyBaseBox(boxitem);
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

			LogPrint (sb, tab, "[data-length]", _dataLen);

			return (sb.ToString());
		}

		/// <summary>
		/// 読み込み
		/// </summary>
		/// <param name="fs">file stream</param>
		public override void Load(FileStream fs)
		{
			Loaddata(fs);
		}

		private void Loaddata(FileStream fs)
		{
			if (RemainBoxSize > 0)
			{
				// All bytes left in the box are treated as padding. They are counted and skipped
				// without being read.
				_dataLen = (uint)RemainBoxSize;

				//読み込みカウント追加
				IncReadSize((int)_dataLen, fs);

				//BOXサイズ分移動
				fs.Seek(_dataLen, SeekOrigin.Current);
			}
		}
	}
}
