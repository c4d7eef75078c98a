/*
 * Holds fixed exception message texts, grouped into nested classes per form, each beginning with a
 * bracketed tag made of the group name and a four-digit number. Every class has a private
 * constructor, so the messages are reached only as constants, such as ExStr.MainForm.EX0001. Some
 * texts carry a {0} placeholder that the caller fills by formatting, for example with a file name
 * or directory.
 */
using System;

namespace ExportFileVerifier
{
    //************************************************************************
    //<remarks>
    //Exceptionメッセージ定義
    //</remarks>
    //************************************************************************
    internal sealed class ExStr
    {
        /// <summary>
        /// Private so no instance can be created; the class only serves as a container for its
        /// nested constant groups.
        /// </summary>
        private ExStr()
        {
            //何もしない
        }

        //********************************************************************
        //MainForm.cs用Exceptionメッセージ定義
        //********************************************************************
        public sealed class MainForm
        {
            /// <summary>
            /// Both parts are constants, so the + joins them at compile time into one literal, here
            /// "[MainForm:0001]Invalid ListView Item", with no space between the tag and the text.
            /// </summary>
            public const String EX0001 = "[MainForm:0001]" +
                                         "Invalid ListView Item";

            public const String EX0002 = "[MainForm:0002]" +
                                         "Search MP4 Error";

            public const String EX0003 = "[MainForm:0003]" +
                                         "Verify MP4 Error";

            public const String EX0004 = "[MainForm:0004]" +
                                         "Open Help Error";

            public const String EX0005 = "[MainForm:0005]" +
                                         "Register MP4 Error";

            public const String EX0006 = "[MainForm:0006]" +
                                         "Select Cert Error";

            public const String EX0007 = "[MainForm:0007]" +
                                         "Verify Error";

            /// <summary>
            /// EX0007 and EX0008 carry the same text after their tags, as do EX0005 and EX0009, so
            /// only the number inside the tag tells them apart in a log.
            /// </summary>
            public const String EX0008 = "[MainForm:0008]" +
                                         "Verify Error";
            public const String EX0009 = "[MainForm:0009]" +
                                         "Register MP4 Error";



            //コンストラクタ
            private MainForm()
            {
                //何もしない
            }
        }


        //********************************************************************
        //InputCertificateForm.cs用Exceptionメッセージ定義
        //********************************************************************
        public sealed class InputCertificateForm
        {
            /// <summary>
            /// The {0} slot takes one argument: String.Format(EX0001, "a.cer") yields
            /// "[InputCertificateForm:0001]parse cert error. filename = a.cer".
            /// </summary>
            public const String EX0001 = "[InputCertificateForm:0001]" +
                                         "parse cert error. filename = {0}";

            public const String EX0002 = "[InputCertificateForm:0002]" +
                                         "cert information error.";

            //コンストラクタ
            private InputCertificateForm()
            {
                //何もしない
            }
        }


        //********************************************************************
        //SearchMP4Form.cs用Exceptionメッセージ定義
        //********************************************************************
        public sealed class SearchMP4Form
        {
            public const String EX0001 = "[SearchMP4Form:0001]" +
                                         "MaxMP4Files";

            public const String EX0002 = "[SearchMP4Form:0002]" +
                                         "Unknown error has occuerd";

            /// <summary>
            /// EX0003 and EX0004 share the same text with a {0} slot for the directory; the tag
            /// number separates them.
            /// </summary>
            public const String EX0003 = "[SearchMP4Form:0003]" +
                                         "Access error. dir = {0}";

            public const String EX0004 = "[SearchMP4Form:0004]" +
                                         "Access error. dir = {0}";


            //コンストラクタ
            private SearchMP4Form()
            {
                //何もしない
            }
        }


        //********************************************************************
        //VersionForm.cs用Exceptionメッセージ定義
        //********************************************************************
        public sealed class VersionForm
        {
            /// <summary>
            /// Written as single literals instead of joined parts, which gives the same kind of
            /// constant.
            /// </summary>
            public const String EX0001 = "[VersionForm:0001]NO Web URL";
            public const String EX0002 = "[VersionForm:0002]Start browser is failed";


            //コンストラクタ
            private VersionForm()
            {
                //何もしない
            }
        }
    }
}
