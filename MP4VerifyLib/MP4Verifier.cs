/*
 * Decides whether an MP4 file carries a valid embedded RSA-PSS signature over its contents, and
 * can also check the embedded X.509 certificate against a set of registered ones. VerifyMP4 runs
 * four stages in order and stops at the first failure: analysis through MP4Analyzer, structural
 * checks on the uuid and meta box trees, the certificate check, and the signature check. The
 * signature stage hashes the file with SHA-256 through the native wrapper, hashing the file's
 * final 256 bytes as zeros. It then verifies the signature stored in the sibo box with the public
 * key from the embedded certificate. The registered certificates and the IsVerifyCert flag are
 * instance state that every VerifyMP4 call shares.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Security.Permissions;

/******************************************************************************
**                                 Classes                                   **
******************************************************************************/

namespace MP4VerifyLib
{
    /******************************************************************************
    **                                   Enumerations                           **
    ******************************************************************************/

    /// <summary>
    /// Verify処理結果
    /// </summary>
    public enum MP4VerifyResult
    {
        /// <summary>
        /// VerifyMP4 returns one of these codes; only OK means the file passed every stage.
        /// </summary>
        OK = 0,
        SignError = 1,
        CertError = 2,
        NotSupportedFileError = 3,
        RestoredFileError = 4,
        CancelError = 5,
        AnalyzeError = 6,
        UnknownError = 7,
    }

    /******************************************************************************
    **                           Class Definitions                               **
    ******************************************************************************/

    [PermissionSet( SecurityAction.InheritanceDemand, Name = "FullTrust" )]
    [PermissionSet( SecurityAction.LinkDemand, Name = "FullTrust" )]
    public class MP4Verifier
    {
        /******************************************************************************
        **                                 Fields                                    **
        ******************************************************************************/
        //----------------------------------------------------
        // Private
        //----------------------------------------------------
        private Dictionary<string, X509Certificate2> _diccert;
        /// <summary>
        /// Defaults to false, so certificate checking is off until the property is set.
        /// </summary>
        private bool _isVerifyCert;

        /******************************************************************************
        **                                 Properties                                **
        ******************************************************************************/

        /// <summary>
        /// true : チェック行う
        /// false : チェック行わない
        /// </summary>
        /// <value></value>
        public bool IsVerifyCert
        {
            get
            {
                return _isVerifyCert;
            }
            set
            {
                _isVerifyCert = value;
            }
        }


        /******************************************************************************
        **                                 Methods                                   **
        ******************************************************************************/
        //----------------------------------------------------
        // constractors
        //----------------------------------------------------
        public MP4Verifier()
        {
            // Registered certificates, keyed by Thumbprint.
            _diccert = new Dictionary<string, X509Certificate2>();
        }

        //----------------------------------------------------
        // ClearCertDic
        //----------------------------------------------------
        public void ClearCertDic()
        {
            // Removes all registered certificates; a later VerifyMP4 with IsVerifyCert true then
            // throws until a certificate is added again.
            if ( _diccert != null )
            {
                _diccert.Clear();
            }

            Liblog.DebugLog( ExStr.MP4Verifier.EX0012 );
        }

        //----------------------------------------------------
        // AddCertDic
        //----------------------------------------------------
        public void AddCertDic( X509Certificate2 certinfo )
        {
            if ( certinfo == null )
            {
                Liblog.FatalLog( ExStr.MP4Verifier.EX0001 );
                throw new ArgumentNullException( ExStr.MP4Verifier.EX0001 );
            }

            // A certificate is stored once per Thumbprint; a duplicate is only logged as a
            // warning, and the first instance stays.
            if ( _diccert.ContainsKey( certinfo.Thumbprint ) == false )
            {
                // 存在しない場合は登録
                _diccert.Add( certinfo.Thumbprint, certinfo );
                string msg = string.Format( ExStr.MP4Verifier.EX0011, certinfo.Thumbprint );
                Liblog.InfoLog( msg );
            }
            else
            {
                // 警告
                Liblog.WarnLog( ExStr.MP4Verifier.EX0010 );
            }
        }

        //----------------------------------------------------
        // Verifyチェック
        //----------------------------------------------------
        public MP4VerifyResult VerifyMP4(string mp4filepath)
        {
            MP4VerifyResult resultcode = MP4VerifyResult.OK;

            Liblog.InfoLog( string.Format( ExStr.MP4Verifier.EX0050, mp4filepath ) );

            // 引数チェック
            if ( string.IsNullOrEmpty( mp4filepath ) == true ||
                    System.IO.File.Exists( mp4filepath ) == false )
            {
                // A bad path throws instead of returning a result code.
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0002 );
                throw new ArgumentOutOfRangeException( ExStr.MP4Verifier.EX0002 );
            }

            // ＭＰ４情報取得
            MP4Info mp4info = null;
            // Any exception from analysis, such as a duplicate meta or uuid box or an unreadable
            // file, becomes AnalyzeError instead of propagating.
            try
            {
                mp4info = MP4Analyzer.AnalyzeMP4( mp4filepath );

                Liblog.DebugLog( ExStr.MP4Verifier.EX0014 );
            }
            catch ( Exception ex )
            {
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0013 );

                Liblog.DebugLog_Exception( ex );

                mp4info = null;
            }

            if ( mp4info == null )
            {
                resultcode = MP4VerifyResult.AnalyzeError;
            }
            else
            {

                //
                // サポート対象ファイル化の確認
                //
                resultcode = CheckSupportMP4( mp4info );

                // Each stage runs only when the one before it returned OK, so later checks can
                // follow the box chain that CheckSupportMP4 has already found to be non-null.
                if ( resultcode != MP4VerifyResult.OK )
                {
                    Liblog.ErrorLog( ExStr.MP4Verifier.EX0015 );
                }
                else
                {
                    //
                    // Certチェック
                    //
                    resultcode = CheckCertificate( mp4info );

                    if ( resultcode != MP4VerifyResult.OK )
                    {
                        Liblog.ErrorLog( ExStr.MP4Verifier.EX0016 );
                    }
                    else
                    {
                        //
                        // Ｓｉｇｎａｔｕｒｅチェック
                        //
                        resultcode = CheckSignature( mp4info );
                        if ( resultcode != MP4VerifyResult.OK )
                        {
                            Liblog.ErrorLog( ExStr.MP4Verifier.EX0017 );
                        }
                    }
                }
            }

            Liblog.InfoLog( string.Format( ExStr.MP4Verifier.EX0051, resultcode.ToString(),Environment.NewLine ) );

            return resultcode;
        }


        //----------------------------------------------------
        // UUIDボックス有無／改変チェック
        //----------------------------------------------------
        MP4VerifyResult CheckUUIDBox( MP4Info mp4info )
        {
            // Requires the uuid box, its psfm and the psfm file attributes. Restore_status 0x01 is
            // checked before Watermark, which must equal 0x02; for example, Restore_status 0x01
            // with Watermark 0x02 still gives RestoredFileError.
            MP4VerifyResult ret = MP4VerifyResult.OK;

            if ( mp4info.Uuidbox == null || mp4info.Uuidbox.UUID_Psfm == null || mp4info.Uuidbox.UUID_Psfm.PSFM_Fileattr == null )
            {
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0019 );
                ret = MP4VerifyResult.NotSupportedFileError;
            }
            else if ( mp4info.Uuidbox.UUID_Psfm.PSFM_Fileattr.Restore_status == 0x01 )
            {
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0021 );
                ret = MP4VerifyResult.RestoredFileError;
            }
            else if ( mp4info.Uuidbox.UUID_Psfm.PSFM_Fileattr.Watermark != 0x02 )
            {
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0020 );
                ret = MP4VerifyResult.NotSupportedFileError;
            }

            return ret;
        }
        //----------------------------------------------------
        // metaボックス有無チェック
        //----------------------------------------------------
        MP4VerifyResult CheckmetaBox( MP4Info mp4info )
        {
            // Walks meta and then its hdlr, sumi and suep children in that order, reports the
            // first one missing, and then hands over to CheckiproBox.
            MP4VerifyResult ret = MP4VerifyResult.OK;

            if ( mp4info.MetaBox == null )
            {
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0022 );
                ret = MP4VerifyResult.NotSupportedFileError;
            }
            else if ( mp4info.MetaBox.META_hdlr == null )
            {
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0023 );
                ret = MP4VerifyResult.NotSupportedFileError;
            }
            else if ( mp4info.MetaBox.META_sumi == null )
            {
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0024 );
                ret = MP4VerifyResult.NotSupportedFileError;
            }
            else if ( mp4info.MetaBox.META_suep == null )
            {
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0025 );
                ret = MP4VerifyResult.NotSupportedFileError;
            }
            else
            {
                ret = CheckiproBox( mp4info );
            }

            return ret;
        }
        //----------------------------------------------------
        // iproボックス有無チェック
        //----------------------------------------------------
        MP4VerifyResult CheckiproBox( MP4Info mp4info )
        {
            MP4VerifyResult ret = MP4VerifyResult.OK;

            // Requires ipro, its sinf and the sinf's schm before going on to the schi checks.
            if ( mp4info.MetaBox.META_ipro == null )
            {
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0026 );
                ret = MP4VerifyResult.NotSupportedFileError;
            }
            else if ( mp4info.MetaBox.META_ipro.IPRO_Sinf == null )
            {
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0027 );
                ret = MP4VerifyResult.NotSupportedFileError;
            }
            else if ( mp4info.MetaBox.META_ipro.IPRO_Sinf.SINF_Schm == null )
            {
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0028 );
                ret = MP4VerifyResult.NotSupportedFileError;
            }
            else
            {
                ret = CheckschiBox( mp4info );
            }

            return ret;

        }
        //----------------------------------------------------
        // schiボックス有無チェック
        //----------------------------------------------------
        MP4VerifyResult CheckschiBox( MP4Info mp4info )
        {
            MP4VerifyResult ret = MP4VerifyResult.OK;

            // Requires schi, a cert with non-empty CERT_Data, and a sibo with a non-empty
            // signature; the first missing item decides the error that is logged.
            if ( mp4info.MetaBox.META_ipro.IPRO_Sinf.SINF_Schi == null )
            {
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0029 );
                ret = MP4VerifyResult.NotSupportedFileError;
            }
            else if ( mp4info.MetaBox.META_ipro.IPRO_Sinf.SINF_Schi.SCHI_Cert == null )
            {
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0030 );
                ret = MP4VerifyResult.NotSupportedFileError;
            }
            else if ( mp4info.MetaBox.META_ipro.IPRO_Sinf.SINF_Schi.SCHI_Cert.CERT_Data == null ||
                        mp4info.MetaBox.META_ipro.IPRO_Sinf.SINF_Schi.SCHI_Cert.CERT_Data.Length == 0 )
            {
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0031 );
                ret = MP4VerifyResult.NotSupportedFileError;
            }
            else if ( mp4info.MetaBox.META_ipro.IPRO_Sinf.SINF_Schi.SCHI_Sibo == null )
            {
                // 澄ましデータチェック
                if ( mp4info.MetaBox.META_ipro.IPRO_Sinf.SINF_Schi.SCHI_Free != null )
                {
                    // 復元ファイル
                    Liblog.ErrorLog( ExStr.MP4Verifier.EX0053 );
                    // A schi that holds a free box instead of sibo is reported as a restored file
                    // rather than an unsupported one.
                    ret = MP4VerifyResult.RestoredFileError;
                }
                else
                {
                    Liblog.ErrorLog( ExStr.MP4Verifier.EX0032 );
                    ret = MP4VerifyResult.NotSupportedFileError;
                }
            }
            else if ( mp4info.MetaBox.META_ipro.IPRO_Sinf.SINF_Schi.SCHI_Sibo.SIBO_Signature == null ||
                    mp4info.MetaBox.META_ipro.IPRO_Sinf.SINF_Schi.SCHI_Sibo.SIBO_Signature.Length == 0 )
            {
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0033 );
                ret = MP4VerifyResult.NotSupportedFileError;
            }
            else
            {
                // nop
            }

            return ret;
        }
        //-----------------------------------------------------------------
        // MP4Infoからサポート対象ＭＰ４であることを確認
        //-----------------------------------------------------------------
        MP4VerifyResult CheckSupportMP4( MP4Info mp4info )
        {
            // Returns the first failing result; uuid is checked before meta, so a file that fails
            // both reports the uuid error.
            MP4VerifyResult ret = MP4VerifyResult.OK;

            if ( mp4info == null )
            {
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0018 );
                ret = MP4VerifyResult.NotSupportedFileError;
            }
            else
            {
                //
                // UUIDボックスチェック
                //
                ret = CheckUUIDBox( mp4info );

                if ( ret == MP4VerifyResult.OK )
                {
                    //
                    // metaボックスチェック
                    //
                    ret = CheckmetaBox( mp4info );
                }
            }

            return ret;
        }

        //-----------------------------------------------------------------
        // Ｃｅｒｔチェック
        //-----------------------------------------------------------------
        private MP4VerifyResult CheckCertificate( MP4Info mp4info )
        {
            MP4VerifyResult ret = MP4VerifyResult.OK;
            //
            // Ｃｅｒｔチェックフラグチェック
            //
            if ( _isVerifyCert == false )
            {
                // チェックしない
                Liblog.DebugLog( ExStr.MP4Verifier.EX0034 );
                // With IsVerifyCert false, this check passes without reading the certificate.
                return ret;
            }

            //
            // Ｃｅｒｔストア情報が登録されているかチェック
            //
            if ( _diccert == null || _diccert.Count == 0 )
            {
                // With checking on but no certificate registered, this throws; VerifyMP4 does not
                // catch the exception, so it reaches VerifyMP4's caller.
                Liblog.FatalLog( ExStr.MP4Verifier.EX0003 );
                throw new ArgumentNullException( ExStr.MP4Verifier.EX0003 );
            }


            //
            // X509Certificate2に変換
            //
            try
            {
                // Parses the embedded certificate bytes; a parse failure throws into the catch
                // below and becomes CertError.
                X509Certificate2 cert2 = new X509Certificate2( mp4info.MetaBox.META_ipro.IPRO_Sinf.SINF_Schi.SCHI_Cert.CERT_Data );
                if ( cert2 == null )
                {
                    ret = MP4VerifyResult.CertError;
                    Liblog.FatalLog( ExStr.MP4Verifier.EX0036 );
                    return ret;
                }

                //
                // ハッシュをキーにして、ディクショナリに存在するか確認
                //
                if ( _diccert.ContainsKey( cert2.Thumbprint ) == true )
                {
                    // The thumbprint lookup selects the registered certificate; its Subject and
                    // then its Issuer must also be equal by string.Compare, where 0 means equal.
                    X509Certificate2 cert2key = _diccert[cert2.Thumbprint];

                    // 発行元と発行先を比較して、同一であるか確認
                    int nret = string.Compare( cert2key.Subject, cert2.Subject );
                    if ( nret != 0 )
                    {
                        ret = MP4VerifyResult.CertError;
                        Liblog.ErrorLog( ExStr.MP4Verifier.EX0038 );
                        return ret;
                    }
                    else
                    {
                        nret = string.Compare( cert2key.Issuer, cert2.Issuer );
                        if ( nret != 0 )
                        {
                            ret = MP4VerifyResult.CertError;
                            Liblog.ErrorLog( ExStr.MP4Verifier.EX0039 );
                            return ret;
                        }
                        else
                        {
                            ret = MP4VerifyResult.OK;
                            return ret;
                        }
                    }
                }
                else
                {
                    // An embedded certificate whose thumbprint is not registered fails the check.
                    ret = MP4VerifyResult.CertError;
                    Liblog.ErrorLog( ExStr.MP4Verifier.EX0037 );
                    return ret;
                }

            }
            catch ( Exception ex )
            {
                // Any exception inside the check, including a certificate parse failure, becomes
                // CertError.
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0035 );
                Liblog.DebugLog_Exception( ex );
                ret = MP4VerifyResult.CertError;
                return ret;
            }
        }

        //-----------------------------------------------------------------
        // Ｓｉｇｎａｔｕｒｅチェック
        //-----------------------------------------------------------------
        private MP4VerifyResult CheckSignature( MP4Info mp4info )
        {
            // Checks the file layout first and then hashes and verifies; each early exit returns
            // before any hashing.
            MP4VerifyResult ret = MP4VerifyResult.OK;
            byte[] hashdata = null;

            try
            {

                //
                // 最後にあるべきボックスが存在するか
                //
                Box lastbox = mp4info.BoxList[mp4info.BoxList.Count - 1];
                // The last top-level box must be meta; CheckSupportMP4 already required a meta
                // box, so BoxList cannot be empty here.
                if ( lastbox.BOX_Type != BoxTypeStr.meta )
                {
                    //最後のボックスがmetaでない場合
                    ret = MP4VerifyResult.NotSupportedFileError;
                    Liblog.ErrorLog( ExStr.MP4Verifier.EX0041 );
                    return ret;
                }
                // 続いてmetaボックスの内ののsiboボックスがmetaボックスの最後のボックスとなるか
                if ( lastbox.FileEndPosition != mp4info.MetaBox.META_ipro.IPRO_Sinf.SINF_Schi.SCHI_Sibo.FileEndPosition )
                {
                    //最後のボックスがsiboでない場合
                    ret = MP4VerifyResult.NotSupportedFileError;
                    // Reached when the meta box's end position differs from the sibo box's end,
                    // meaning sibo does not close the final top-level box.
                    Liblog.ErrorLog( ExStr.MP4Verifier.EX0042 );
                    return ret;
                }

                //
                // 署名サイズのチェック
                //
                if ( mp4info.MetaBox.META_ipro.IPRO_Sinf.SINF_Schi.SCHI_Sibo.BOX_Size != 0x108 )
                {
                    // 署名サイズが違う
                    ret = MP4VerifyResult.NotSupportedFileError;
                    // Reached when the sibo box is not 0x108 = 264 bytes; only that size is
                    // accepted, and it is rejected before any hashing.
                    Liblog.ErrorLog( ExStr.MP4Verifier.EX0043 );
                    return ret;
                }

                // ハッシュ値取得
                hashdata = GetHashData( mp4info );

                //
                // ハッシュ値の取得
                //
                if ( hashdata == null )
                {
                    // GetHashData throws on its own failures, and those land in the catches below;
                    // this branch covers only a null return.
                    ret = MP4VerifyResult.UnknownError;
                    Liblog.ErrorLog( ExStr.MP4Verifier.EX0044 );
                    return ret;
                }


                // Ｓｉｇｎａｔｕｒｅチェック
                ret = VerifySignature( mp4info, hashdata, mp4info.MetaBox.META_ipro.IPRO_Sinf.SINF_Schi.SCHI_Cert.CERT_Data, mp4info.MetaBox.META_ipro.IPRO_Sinf.SINF_Schi.SCHI_Sibo.SIBO_Signature );
            }
            catch ( DllNotFoundException ex )
            {
                // Dllがいない
                Liblog.FatalLog( ExStr.MP4Verifier.EX0052 );
                // A missing native DLL is caught ahead of the general handler and reported as
                // UnknownError rather than SignError.
                Liblog.DebugLog_Exception( ex );
                ret = MP4VerifyResult.UnknownError;
            }
            catch ( Exception ex )
            {
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0040 );
                Liblog.DebugLog_Exception( ex );
                // Any other exception, including read failures and native hash failures from
                // GetHashData, becomes SignError.
                ret = MP4VerifyResult.SignError;
            }

            return ret;
        }

        //
        // private methods
        //
        //-----------------------------------------------------------------
        // ハッシュ値を算出する
        //-----------------------------------------------------------------
        private byte[] GetHashData( MP4Info mp4info )
        {
            // Returns the 32-byte SHA-256 of the file with its last 256 bytes replaced by zeros,
            // reading the file in chunks of at most 1 MiB.
            int rtn = 0;
            ALPSWrapper.S_SHA256_CTX crypto = new ALPSWrapper.S_SHA256_CTX();
            string mp4filename = string.Empty;
            // The chunk size is 1024 * 1024 = 1,048,576 bytes; it shrinks on the last pass so that
            // reading stops 256 bytes before the end.
            int bufsize = 1024 * 1024;    // 1MBで分けて処理する
            byte[] indatabuf = new byte[bufsize];
            int inputlen = 0;
            long fsize = 0;
            int readlen = 0;
            byte[] hashdata = null;

            // ファイル名の取得
            mp4filename = mp4info.FileName;
            // The file is reopened by name, so it must still exist after analysis.
            if ( System.IO.File.Exists( mp4filename ) == false )
            {
                Liblog.ErrorLog( ExStr.MP4Verifier.EX0004 );
                throw new ArgumentNullException( ExStr.MP4Verifier.EX0004 );
            }

            // 初期化
            rtn = ALPSWrapper.s_sha256_init( ref crypto );
            if ( rtn != 0 )
            {
                Liblog.FatalLog( ExStr.MP4Verifier.EX0005 );
                throw new ArgumentOutOfRangeException( ExStr.MP4Verifier.EX0005 );
            }

            using ( System.IO.FileStream fs = new System.IO.FileStream( mp4filename, System.IO.FileMode.Open, System.IO.FileAccess.Read ) )
            {
                // サイズ取得
                fsize = fs.Length;

                // Trace for a 1,048,836-byte file. First pass: 1,048,836 - 1,048,576 = 260 > 256,
                // so a full 1 MiB is read and 260 bytes remain. Second pass: 260 - 1,048,576 <=
                // 256, so bufsize becomes 4, 4 bytes are read, 256 remain, and the loop ends. A
                // file of 256 bytes or less gives bufsize 0 or below on the first pass, so Read
                // returns nothing or throws.
                do
                {
                    // 1MB分を読み込む
                    if ( ( fsize - bufsize ) <= 256 )
                    {
                        // 残り処理分が256バイト以下のときは、最後尾の256バイトを除いたサイズだけで読み込む
                        bufsize = (int)( fsize - 256 );
                    }
                    // Read may return fewer bytes than asked for; fsize tracks what was actually
                    // read, so the loop simply runs again.
                    readlen = fs.Read( indatabuf, 0, bufsize );
                    if ( readlen <= 0 )
                    {
                        Liblog.FatalLog( ExStr.MP4Verifier.EX0006 );
                        throw new ArgumentOutOfRangeException( ExStr.MP4Verifier.EX0006 );
                    }
                    fsize -= readlen;
                    inputlen += readlen;

                    // Only readlen bytes of the buffer are fed in, so leftover bytes from an
                    // earlier, larger pass are never hashed.
                    rtn = ALPSWrapper.s_sha256_update( ref crypto, indatabuf, (uint)( readlen ) );
                    if ( rtn != 0 )
                    {
                        Liblog.FatalLog( ExStr.MP4Verifier.EX0007 );
                        throw new ArgumentOutOfRangeException( ExStr.MP4Verifier.EX0007 );
                    }
                } while ( fsize > 256 );


                // 最後の署名分の256バイトはnullとして算出する
                byte[] bufzero = new byte[256];
                // The file's last 256 bytes are never read; 256 zero bytes are hashed in their
                // place, so the digest does not depend on what the tail holds.
                rtn = ALPSWrapper.s_sha256_update( ref crypto, bufzero, (uint)bufzero.Length );
                if ( rtn != 0 )
                {
                    Liblog.FatalLog( ExStr.MP4Verifier.EX0008 );
                    throw new ArgumentOutOfRangeException( ExStr.MP4Verifier.EX0008 );
                }

                // The 32-byte output buffer is sized from S_SHA256HashSize.
                hashdata = new byte[(int)ALPSWrapper.ALPS_SHA2Const.S_SHA256HashSize];
                rtn = ALPSWrapper.s_sha256_final( ref crypto, hashdata );
                if ( rtn != 0 )
                {
                    Liblog.FatalLog( ExStr.MP4Verifier.EX0009 );
                    throw new ArgumentOutOfRangeException( ExStr.MP4Verifier.EX0009 );
                }
            }

            return hashdata;
        }

        //-----------------------------------------------------------------
        // MP4情報を解析して、ハッシュ値とＳｉｇｎａｔｕｒｅを同時比較する
        //-----------------------------------------------------------------
        private MP4VerifyResult VerifySignature( MP4Info mp4info, byte[] hashdata, byte[] certdata, byte[] signdata )
        {
            MP4VerifyResult ret = MP4VerifyResult.OK;
            int rtn = 0;
            // A zero-initialised key struct that s_rsa_public_setkey_by_cert fills from the
            // certificate bytes; it is passed by ref so the native code writes into it.
            ALPSWrapper.E_CRT_KEY pub = new ALPSWrapper.E_CRT_KEY();

            if ( hashdata == null || certdata == null || signdata == null )
            {
                ret = MP4VerifyResult.SignError;
                Liblog.FatalLog( ExStr.MP4Verifier.EX0046 );
                return ret;
            }


            // A nonzero return means no key could be taken from the certificate, and this is
            // reported as UnknownError.
            rtn = ALPSWrapper.s_rsa_public_setkey_by_cert( ref pub, certdata, (uint)certdata.Length );
            if ( rtn != 0 )
            {
                // 公開鍵取得失敗
                ret = MP4VerifyResult.UnknownError;
                Liblog.FatalLog( ExStr.MP4Verifier.EX0047 );
                return ret;
            }

            //---------------------------------------------------
            // 署名チェック
            //---------------------------------------------------
            rtn = ALPSWrapper.s_rsa_verify_pkcs1_pss( ref pub, signdata, (uint)signdata.Length, hashdata, ALPSWrapper.S_RSA_HASH_SHA256, 20 );
            // Verification uses the SHA-256 hash type and a salt length of 20. A return of 0 is a
            // good signature, -1 is treated as an internal failure (UnknownError), and any other
            // value as a bad signature (SignError).
            switch ( rtn )
            {
                case 0:
                    ret = MP4VerifyResult.OK;
                    break;
                case -1:
                    ret = MP4VerifyResult.UnknownError;
                    Liblog.FatalLog( ExStr.MP4Verifier.EX0048 );
                    break;
                default:
                    ret = MP4VerifyResult.SignError;
                    Liblog.ErrorLog( ExStr.MP4Verifier.EX0049 );
                    break;
            }

            return ret;
        }

    }
}
