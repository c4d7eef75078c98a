/*
 * Parses an MP4 file into an MP4Info by reading boxes one after another from a FileStream until
 * its position reaches the end. AnalyzeMP4 opens the file and loops on GetNextBox, which loads a
 * generic Box header at the current position and hands it to GetBoxDetails. That method switches
 * on BOX_Type to a per-type helper, which builds the typed box from the header and calls its Load;
 * unrecognised types are skipped. After a typed Load, SkipBox moves the stream to the box's
 * computed end unless IsEndBox is true. The stream position is therefore the only state shared
 * between calls, and it must sit at a box start before each GetNextBox.
 */
using System;
using System.IO;
using System.Security.Permissions;

/******************************************************************************
**                                 Classes                                   **
******************************************************************************/
namespace MP4VerifyLib
{
    /// <summary>
    /// Under .NET Framework code access security, LinkDemand requires the immediate caller to have
    /// FullTrust when the call is linked.
    /// </summary>
    [PermissionSet( SecurityAction.LinkDemand, Name = "FullTrust" )]
    public sealed class MP4Analyzer
    {
        /// <summary>
        /// All members are static, and this private constructor keeps the class from being
        /// instantiated.
        /// </summary>
        private MP4Analyzer()
        {
        }

        /// <summary>
        /// Returns the file's top-level boxes in file order. It throws ArgumentOutOfRangeException
        /// for a null, empty or missing path. Any exception raised while reading boxes propagates
        /// to the caller after the stream is disposed, so no partial MP4Info is returned.
        /// </summary>
        public static MP4Info AnalyzeMP4( string mp4filename )
        {
            //----------------------------------------------------
            // 引数チェック
            //----------------------------------------------------
            MP4Info info = new MP4Info();

            // The name is stored even before validation; MP4Verifier.GetHashData later reopens the
            // file through this FileName.
            info.FileName = mp4filename;

            if ( string.IsNullOrEmpty( mp4filename ) == true ||
                    System.IO.File.Exists( mp4filename ) == false )
            {
                throw new ArgumentOutOfRangeException( ExStr.MP4Analyzer.EX0001 );
            }

            //----------------------------------------------------
            // ＭＰ４ファイル解析処理
            //----------------------------------------------------
            using ( System.IO.FileStream fs = new System.IO.FileStream( mp4filename,  System.IO.FileMode.Open, System.IO.FileAccess.Read ) )
            {
                Box box = null;

                // Each pass reads one top-level box; GetNextBox returns null once Position is at
                // or past Length, which is the normal way out of the loop.
                do
                {
                    box = GetNextBox( fs );
                    if ( box == null )
                    {
                        // Endで抜ける
                        break;
                    }
                    else
                    {
                        // AddBox throws on a second meta or uuid box, which aborts the whole
                        // analysis.
                        info.AddBox( box );
                    }
                } while ( box != null );
            }

            return info;
        }

        //----------------------------------------------------
        // Next Box情報を取得する
        //----------------------------------------------------
        public static Box GetNextBox( System.IO.FileStream fs )
        {
            // Null means there are no more boxes: either the stream is null or the position is at
            // or past its end.
            Box ret = null;
            if ( fs != null && fs.Position < fs.Length )
            {
                //----------------------------------------------------
                // Next Box情報を取得する
                //----------------------------------------------------
                ret = new Box();
                // Load reads from the current position, so the stream must already sit at a box
                // start; GetBoxDetails then needs the BOX_Type that Load sets.
                ret.Load( fs );

                //----------------------------------------------------
                // Box情報を取得する
                //----------------------------------------------------
                ret = GetBoxDetails( ret, fs );
            }
            return ret;
        }

        //----------------------------------------------------
        // Box情報を取得する
        //----------------------------------------------------
        public static Box GetBoxDetails( Box box, System.IO.FileStream fs )
        {
            // Returns the same header box for skipped types, or a new typed box built from it for
            // the recognised ones.
            Box ret = box;

            // A header with no type cannot be dispatched, so it is logged as fatal and rejected by
            // throwing.
            if ( fs == null || box == null || string.IsNullOrEmpty( box.BOX_Type ) )
            {
                Liblog.FatalLog( ExStr.MP4Analyzer.EX0002 );
                throw new ArgumentOutOfRangeException( ExStr.MP4Analyzer.EX0002 );
            }

            Liblog.DebugLog( string.Format( ExStr.MP4Analyzer.EX0003, box.BOX_Type ) );

            // Skip
            switch ( box.BOX_Type )
            {
                // Thirteen type strings get a typed box, including the ones MP4Verifier later
                // reads under meta and uuid, such as hdlr, sumi, suep, ipro, cert, sibo and psfm.
                case BoxTypeStr.meta:
                    ret = GetBoxDetails_meta( box, fs );
                    break;

                case BoxTypeStr.hdlr:
                    ret = GetBoxDetails_hdlr( box, fs );
                    break;

                case BoxTypeStr.sumi:
                    ret = GetBoxDetails_sumi( box, fs );
                    break;

                case BoxTypeStr.suep:
                    ret = GetBoxDetails_suep( box, fs );
                    break;

                case BoxTypeStr.ipro:
                    ret = GetBoxDetails_ipro( box, fs );
                    break;

                case BoxTypeStr.sinf:
                    ret = GetBoxDetails_sinf( box, fs );
                    break;

                case BoxTypeStr.schm:
                    ret = GetBoxDetails_schm( box, fs );
                    break;

                case BoxTypeStr.schi:
                    ret = GetBoxDetails_schi( box, fs );
                    break;

                case BoxTypeStr.cert:
                    ret = GetBoxDetails_cert( box, fs );
                    break;

                case BoxTypeStr.sibo:
                    ret = GetBoxDetails_sibo( box, fs );
                    break;

                case BoxTypeStr.uuid:
                    ret = GetBoxDetails_uuid( box, fs );
                    break;

                case BoxTypeStr.psfm:
                    ret = GetBoxDetails_psfm( box, fs );
                    break;

                case BoxTypeStr.free:
                    ret = GetBoxDetails_free( box, fs );
                    break;

                // For an unknown type only the header is kept, and the stream jumps past the body
                // so nothing inside it is parsed.
                default:
                    SkipBox( box, fs );
                    break;

            }

            return ret;
        }

        //----------------------------------------------------
        // SkipBox
        //----------------------------------------------------
        public static void SkipBox( Box box, System.IO.FileStream fs )
        {
            if ( fs != null && box != null )
            {
                // The end of the box is its start plus its full size; for example, a box that
                // starts at 1000 with MaxBoxSize 2048 ends at 3048.
                long nextpos = box.FileStartPosition + (long)box.MaxBoxSize;
                // A size that reaches past the stream is clamped to the stream length, so the next
                // GetNextBox returns null and AnalyzeMP4's loop ends.
                if ( nextpos >= fs.Length )
                {
                    // はじめフッタを読み飛ばそうとしてやめれるようにする
                    nextpos = fs.Length;
                }
                // The stream seeks only when the target differs from the current position and is
                // not negative; for a negative target the position stays where Load left it.
                if ( fs.Position != nextpos &&
                     nextpos >= 0 )
                {
                    // Next Box を設定する
                    fs.Seek( nextpos, SeekOrigin.Begin );
                }
            }
        }

        //----------------------------------------------------
        // meta Box の情報を取得する
        //----------------------------------------------------
        private static Box GetBoxDetails_meta( Box box, System.IO.FileStream fs )
        {
            // The typed box is built from the header that has already been read, and its Load goes
            // on reading from the current stream position.
            FullBox_meta fbox = new FullBox_meta( box );
            fbox.Load( fs );
            // When IsEndBox is true, the position Load left is kept; otherwise the stream is moved
            // to the box end, however much Load consumed.
            if ( fbox.IsEndBox == false )
            {
                SkipBox( fbox, fs );
            }
            return fbox;
        }
        //----------------------------------------------------
        // hdlr Box の情報を取得する
        //----------------------------------------------------
        private static Box GetBoxDetails_hdlr( Box box, System.IO.FileStream fs )
        {
            // Follows the same construct, Load and conditional SkipBox pattern as the meta helper.
            FullBox_hdlr fbox = new FullBox_hdlr( box );
            fbox.Load( fs );
            if ( fbox.IsEndBox == false )
            {
                SkipBox( fbox, fs );
            }
            return fbox;
        }
        //----------------------------------------------------
        // sumi Box の情報を取得する
        //----------------------------------------------------
        private static Box GetBoxDetails_sumi( Box box, System.IO.FileStream fs )
        {
            // Box_ types follow the same construct-from-header and Load pattern as the FullBox_
            // types.
            Box_sumi sbox = new Box_sumi( box );
            sbox.Load( fs );
            if ( sbox.IsEndBox == false )
            {
                SkipBox( sbox, fs );
            }
            return sbox;
        }
        //----------------------------------------------------
        // suep Box の情報を取得する
        //----------------------------------------------------
        private static Box GetBoxDetails_suep( Box box, System.IO.FileStream fs )
        {
            FullBox_suep fbox = new FullBox_suep( box );
            fbox.Load( fs );
            if ( fbox.IsEndBox == false )
            {
                SkipBox( fbox, fs );
            }
            return fbox;
        }
        //----------------------------------------------------
        // ipro Box の情報を取得する
        //----------------------------------------------------
        private static Box GetBoxDetails_ipro( Box box, System.IO.FileStream fs )
        {

            // When this helper runs at top level, AddBox stores the ipro box only in the list,
            // since it tracks just meta and uuid separately.
            FullBox_ipro fbox = new FullBox_ipro( box );
            fbox.Load( fs );
            if ( fbox.IsEndBox == false )
            {
                SkipBox( fbox, fs );
            }
            return fbox;
        }
        //----------------------------------------------------
        // sinf Box の情報を取得する
        //----------------------------------------------------
        private static Box GetBoxDetails_sinf( Box box, System.IO.FileStream fs )
        {
            Box_sinf sbox = new Box_sinf( box );
            sbox.Load( fs );
            if ( sbox.IsEndBox == false )
            {
                SkipBox( sbox, fs );
            }
            return sbox;
        }
        //----------------------------------------------------
        // schm Box の情報を取得する
        //----------------------------------------------------
        private static Box GetBoxDetails_schm( Box box, System.IO.FileStream fs )
        {
            FullBox_schm fbox = new FullBox_schm( box );
            fbox.Load( fs );
            if ( fbox.IsEndBox == false )
            {
                SkipBox( fbox, fs );
            }
            return fbox;
        }
        //----------------------------------------------------
        // schi Box の情報を取得する
        //----------------------------------------------------
        private static Box GetBoxDetails_schi( Box box, System.IO.FileStream fs )
        {
            Box_schi sbox = new Box_schi( box );
            sbox.Load( fs );
            if ( sbox.IsEndBox == false )
            {
                SkipBox( sbox, fs );
            }
            return sbox;
        }
        //----------------------------------------------------
        // cert Box の情報を取得する
        //----------------------------------------------------
        private static Box GetBoxDetails_cert( Box box, System.IO.FileStream fs )
        {
            // The stream is realigned to the box end here, whatever length Load read.
            Box_cert cbox = new Box_cert( box );
            cbox.Load( fs );
            if ( cbox.IsEndBox == false )
            {
                SkipBox( cbox, fs );
            }
            return cbox;
        }
        //----------------------------------------------------
        // sibo Box の情報を取得する
        //----------------------------------------------------
        private static Box GetBoxDetails_sibo( Box box, System.IO.FileStream fs )
        {
            Box_sibo sbox = new Box_sibo( box );
            // If IsEndBox is true, the stream stays exactly where Load stopped.
            sbox.Load( fs );
            if ( sbox.IsEndBox == false )
            {
                SkipBox( sbox, fs );
            }
            return sbox;
        }
        //----------------------------------------------------
        // uuid Box の情報を取得する
        //----------------------------------------------------
        private static Box GetBoxDetails_uuid( Box box, System.IO.FileStream fs )
        {
            // When this helper runs at top level, the result becomes MP4Info.Uuidbox, and a second
            // uuid box makes AddBox throw.
            OrgBox_uuid ubox = new OrgBox_uuid( box );
            ubox.Load( fs );
            if ( ubox.IsEndBox == false )
            {
                SkipBox( ubox, fs );
            }
            return ubox;
        }
        //----------------------------------------------------
        // psfm Box の情報を取得する
        //----------------------------------------------------
        private static Box GetBoxDetails_psfm( Box box, System.IO.FileStream fs )
        {
            // Follows the same pattern as the uuid helper.
            OrgBox_psfm pbox = new OrgBox_psfm( box );
            pbox.Load( fs );
            if ( pbox.IsEndBox == false )
            {
                SkipBox( pbox, fs );
            }
            return pbox;
        }

        //----------------------------------------------------
        // free Box の情報を取得する
        //----------------------------------------------------
        private static Box GetBoxDetails_free( Box box, System.IO.FileStream fs )
        {
            // MP4Verifier.CheckschiBox treats a free box under schi, with no sibo beside it, as a
            // sign of a restored file.
            Box_free pbox = new Box_free( box );
            pbox.Load( fs );
            if ( pbox.IsEndBox == false )
            {
                SkipBox( pbox, fs );
            }
            return pbox;
        }
    }
}
