/*
 * Holds the details of one video source: a track Guid plus name, URL, MAC and line-type strings,
 * as plain get/set properties with no validation. It mirrors suep_AudioSourceItem and adds the
 * line field. The strings are null and the Guid is Guid.Empty until they are set.
 */
using System;
using System.Security.Permissions;

namespace MP4VerifyLib
{
    /// <summary>
    /// Under .NET Framework code access security, these attributes require full trust of direct
    /// callers and of any subclass.
    /// </summary>
    [PermissionSet( SecurityAction.LinkDemand, Name = "FullTrust" )]
    [PermissionSet( SecurityAction.InheritanceDemand, Name = "FullTrust" )]
    public class suep_VideoSourceItem
    {
        /******************************************************************************
        **                                 Fields                                    **
        ******************************************************************************/

        private Guid _videoTrackUUID;

        private string _videoSourceName;

        private string _videoSourceURL;

        private string _videoSourceMAC;

        /// <summary>
        /// The one field with no audio counterpart; it is stored as free text and not checked
        /// against any set of values.
        /// </summary>
        private string _videoSourceLine;

        /******************************************************************************
        **                                 Properties                                **
        ******************************************************************************/

        /// <summary>
        /// 映像UUID
        /// </summary>
        /// <value></value>
        public Guid VideoTrackUUID
        {
            get
            {
                return _videoTrackUUID;
            }
            // Any Guid is accepted, including Guid.Empty.
            set
            {
                _videoTrackUUID = value;
            }
        }

        /// <summary>
        /// 内部名称
        /// </summary>
        /// <value></value>
        public string VideoSourceName
        {
            get
            {
                return _videoSourceName;
            }
            set
            {
                _videoSourceName = value;
            }
        }

        /// <summary>
        /// 映像取得URL
        /// </summary>
        /// <value></value>
        public string VideoSourceURL
        {
            get
            {
                return _videoSourceURL;
            }
            set
            {
                _videoSourceURL = value;
            }
        }

        /// <summary>
        /// 映像取得機器MACアドレス
        /// </summary>
        /// <value></value>
        public string VideoSourceMAC
        {
            get
            {
                return _videoSourceMAC;
            }
            set
            {
                _videoSourceMAC = value;
            }
        }

        /// <summary>
        /// 映像の回線種別
        /// </summary>
        /// <value></value>
        public string VideoSourceLine
        {
            get
            {
                return _videoSourceLine;
            }
            set
            {
                _videoSourceLine = value;
            }
        }


    }
}
