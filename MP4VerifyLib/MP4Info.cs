/*
 * Collects the top-level boxes of one parsed MP4 file in the order AddBox receives them, along
 * with the file name and direct references to its single meta box and single uuid box. MP4Analyzer
 * fills it through AddBox. MP4Verifier reads MetaBox and Uuidbox for its checks, BoxList for the
 * last-box rule and FileName to reopen the file for hashing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Permissions;

/******************************************************************************
**                                 Classes                                   **
******************************************************************************/

namespace MP4VerifyLib
{
    [PermissionSet( SecurityAction.LinkDemand, Name = "FullTrust" )]
    [PermissionSet( SecurityAction.InheritanceDemand, Name = "FullTrust" )]
    public class MP4Info
    {
        //----------------------------------------------------
        // fields
        //----------------------------------------------------
        private string _filename;
        /// <summary>
        /// Holds every non-null box passed to AddBox, including the meta and uuid boxes.
        /// </summary>
        private List<Box> _boxlist;
        /// <summary>
        /// Stays null until a meta box is added; only one is accepted.
        /// </summary>
        private FullBox_meta _metabox;
        private OrgBox_uuid _uuidbox;

        //----------------------------------------------------
        // properties
        //----------------------------------------------------

        /// <summary>
        /// Fileの名前
        /// </summary>
        public string FileName
        {
            get
            {
                return _filename;
            }
            set
            {
                _filename = value;
            }
        }
        /// <summary>
        /// トップレベルに存在するboxの
        /// </summary>
        public List<Box> BoxList
        {
            get
            {
                return _boxlist;
            }

        }
        public FullBox_meta MetaBox
        {
            get
            {
                return _metabox;
            }
        }
        public OrgBox_uuid Uuidbox
        {
            get
            {
                return _uuidbox;
            }
        }

        //----------------------------------------------------
        // constructors
        //----------------------------------------------------
        public MP4Info()
        {
            _filename = string.Empty;
            // The list starts empty rather than null, so BoxList can be enumerated straight away.
            _boxlist = new List<Box>();
            _metabox = null;
            _uuidbox = null;
        }

        //----------------------------------------------------
        // methods
        //----------------------------------------------------
        //----------------------------------------------------
        // Box情報設定
        //----------------------------------------------------
        public void AddBox( Box box )
        {
            // Null boxes are ignored.
            if ( box != null )
            {
                switch ( box.BOX_Type )
                {
                    case BoxTypeStr.meta:
                        // A second meta box throws before it is stored, so the list never holds it
                        // either.
                        if ( _metabox != null )
                        {
                            throw new ArgumentOutOfRangeException( ExStr.MP4Info.EX0001 );
                        }
                        // The as cast yields null when the meta box is not a FullBox_meta, but the
                        // box is still added to the list below.
                        _metabox = box as FullBox_meta;
                        break;
                    case BoxTypeStr.uuid:
                        if ( _uuidbox != null )
                        {
                            // The same single-instance rule holds for uuid.
                            throw new ArgumentOutOfRangeException( ExStr.MP4Info.EX0002 );
                        }
                        _uuidbox = box as OrgBox_uuid;
                        break;
                    default:
                        // nop
                        break;
                }

                // 格納
                _boxlist.Add( box );
            }
        }

        //----------------------------------------------------
        // デバッグ情報出力
        //----------------------------------------------------
        [Conditional( "DEBUG" )]
        public void DebugPrintMP4Info()
        {
            // The method is marked Conditional DEBUG, so calls to it are compiled away in other
            // builds.
            if ( _boxlist != null )
            {
                foreach ( Box box in _boxlist )
                {
                    Liblog.DebugLog( Environment.NewLine + box.GetInformationStr( string.Empty, true ) );
                }
            }
        }
    }
}
