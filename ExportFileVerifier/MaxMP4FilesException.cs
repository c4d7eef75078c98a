using System;
using System.Security.Permissions;

namespace ExportFileVerifier
{
    /// <summary>
    /// ファイル数が上限値を超えたときの例外処理クラス
    /// </summary>
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    public class MaxMP4FilesException : System.Exception
    {
        /// <summary>
        /// エラー情報を初期化する
        /// </summary>
        public MaxMP4FilesException()
        {
        }

        /// <summary>
        /// エラー情報を初期化する
        /// </summary>
        /// <param name="message">module名</param>
        public MaxMP4FilesException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// エラー情報を初期化する
        /// </summary>
        /// <param name="message">module名</param>
        /// <param name="inner">エラー定義</param>
        public MaxMP4FilesException(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }
}
