/*
 * Holds the details of one audio source: a track Guid plus name, URL and MAC strings, exposed as
 * plain get/set properties. The setters store values without validation, so the strings stay null
 * and the Guid stays Guid.Empty until they are assigned.
 */
using System;
using System.Security.Permissions;

namespace MP4VerifyLib
{
    /// <summary>
    /// Under .NET Framework code access security, these LinkDemand and InheritanceDemand attributes
    /// require full trust of direct callers and of any subclass.
    /// </summary>
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    public class suep_AudioSourceItem
    {
        /******************************************************************************
        **                                 Fields                                    **
        ******************************************************************************/

        private Guid _audioTrackUUID;

        /// <summary>
        /// Has no initialiser, so it stays null until set; the URL and MAC fields below behave the
        /// same way.
        /// </summary>
        private string _audioSourceName;

        private string _audioSourceURL;

        private string _audioSourceMAC;

        /******************************************************************************
        **                                 Properties                                **
        ******************************************************************************/

        /// <summary>
        /// 音声UUID
        /// </summary>
        /// <value></value>
        public Guid AudioTrackUUID
        {
            get
            {
                return _audioTrackUUID;
            }
            // Any Guid is accepted, including Guid.Empty.
            set
            {
                _audioTrackUUID = value;
            }
        }

        /// <summary>
        /// 内部名称
        /// </summary>
        /// <value></value>
        public string AudioSourceName
        {
            get
            {
                return _audioSourceName;
            }
            set
            {
                _audioSourceName = value;
            }
        }

        /// <summary>
        /// 音声取得URL
        /// </summary>
        /// <value></value>
        public string AudioSourceURL
        {
            get
            {
                return _audioSourceURL;
            }
            set
            {
                _audioSourceURL = value;
            }
        }

        /// <summary>
        /// 音声取得機器MACアドレス
        /// </summary>
        /// <value></value>
        public string AudioSourceMAC
        {
            get
            {
                return _audioSourceMAC;
            }
            set
            {
                _audioSourceMAC = value;
            }
        }

    }
}
