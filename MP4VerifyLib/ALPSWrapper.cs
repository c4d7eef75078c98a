/*
 * Declares the managed side of the native crypto library alps_libcrypto.dll: constants, two
 * structs laid out to match its native key and SHA-256 context, and P/Invoke entry points.
 * MP4Verifier drives the hash functions in the order init, update (repeatedly), final on one
 * S_SHA256_CTX passed by ref, so the native side keeps its running state between calls. It then
 * loads a public key from certificate bytes into an E_CRT_KEY and hands that key to the PSS verify
 * call. Callers treat any nonzero int return from these entry points as a failure.
 */
using System;
using System.Runtime.InteropServices;

/******************************************************************************
**                                 Classes                                   **
******************************************************************************/

namespace MP4VerifyLib
{
    internal static class ALPSWrapper
    {
        /******************************************************************************
        **                        Preprocessor Definitions                          **
        ******************************************************************************/
        public const int ALPS_MAX_RSA_BIT = 2048;
        /// <summary>
        /// 2048 / 8 = 256 bytes, the byte length of the largest supported modulus; it sizes byN,
        /// and twice it sizes byCode.
        /// </summary>
        public const int ALPS_MAX_RSA_BYTE = (ALPS_MAX_RSA_BIT / 8);
        /// <summary>
        /// Fixed byte capacity of the byE buffer; wELength records how many of those bytes are in
        /// use.
        /// </summary>
        public const int ALPS_MAX_E_LEN = 8;
        /// <summary>
        /// Passed as dwHashType to s_rsa_verify_pkcs1_pss by MP4Verifier.VerifySignature.
        /// </summary>
        public const uint S_RSA_HASH_SHA256 = 2;

        /// <summary>
        /// Sizes in bytes: 64 sizes Message_Block, and 32 sizes the digest buffer that GetHashData
        /// allocates for s_sha256_final.
        /// </summary>
        public enum ALPS_SHA2Const
        {
            S_SHA256_Message_Block_Size = 64,
            S_SHA256HashSize = 32,
        }

        /******************************************************************************
        **                               Structural Data Type                       **
        ******************************************************************************/
        //----------------------------------------------------
        // RSA 公開鍵 (n, e)
        //----------------------------------------------------
        public struct E_CRT_KEY
        {
            //値は右づめ前ゼロパディングでセットされていること
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ALPS_MAX_RSA_BYTE)]
            byte[] byN;      // modul 
            /// <summary>
            /// ByValArray with SizeConst makes the marshaller copy each array inline as a
            /// fixed-length field rather than as a pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ALPS_MAX_E_LEN)]
            byte[] byE;      // Public Exponent
            /// <summary>
            /// Inline buffer of 256 * 2 = 512 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (ALPS_MAX_RSA_BYTE * 2))]
            byte[] byCode;
            /// <summary>
            /// A struct's layout is sequential by default, so these three ushort lengths are
            /// marshalled after the arrays, in declaration order.
            /// </summary>
            ushort wNLength;    // N バイトサイズ
            ushort wELength;    // 指数部バイトサイズ
            ushort wCodeLength; // 署名対象
        }

        //----------------------------------------------------
        // SHA256
        //----------------------------------------------------
        public struct S_SHA256_CTX
        {
            /// <summary>
            /// 256 bits / 8 / sizeof(uint) = 8 words, the eight 32-bit words of a SHA-256 state.
            /// </summary>
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = ( 256 / 8 / sizeof( uint ) ) )]
            public uint[] Intermediate_Hash;        /* Message Digest */
            /// <summary>
            /// A 64-bit bit count kept as two uint halves, low then high.
            /// </summary>
            public uint Length_Low;            /* Message length in bits */
            public uint Length_High;            /* Message length in bits */
            /// <summary>
            /// Fill position within Message_Block, which holds up to 64 bytes.
            /// </summary>
            public ushort Message_Block_Index;    /* Index into message block array   */
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = (int)ALPS_SHA2Const.S_SHA256_Message_Block_Size )]
            public Byte[] Message_Block;       /* 512-bit message blocks */
            /// <summary>
            /// These are Int32 rather than bool, so each marshals as a plain 4-byte integer.
            /// </summary>
            public Int32 Computed;               /* Is the digest computed? */
            public Int32 Corrupted;              /* Is the message digest corruped? */
        };

        /******************************************************************************
        **                           Routine Descriptions                            **
        ******************************************************************************/
        //----------------------------------------------------
        // s_rsa_verify_pkcs1_pss
        //----------------------------------------------------
        [DllImport("alps_libcrypto.dll", EntryPoint = "s_rsa_verify_pkcs1_pss")]
        public static extern int s_rsa_verify_pkcs1_pss(ref E_CRT_KEY pKeybuf,
                                            [In]byte[] pbySignbuf, uint dwSignLen,
                                            [In]byte[] pbyHash,
                                            uint dwHashType,            // ＨＡＳＨ値のアルゴリズム
                                            int nSaltLen);

        //-----------------------------------------------------------------
        // s_rsa_public_setkey_by_cert<DES/HostOS/MDSec>
        //-----------------------------------------------------------------
        [DllImport("alps_libcrypto.dll", EntryPoint = "s_rsa_public_setkey_by_cert")]
        public static extern int s_rsa_public_setkey_by_cert(ref E_CRT_KEY pKeybuf, [In]byte[] pbyCert,uint dwCertLen);

        //-----------------------------------------------------------------
        // s_sha256_init
        //-----------------------------------------------------------------
        [DllImport("alps_libcrypto.dll", EntryPoint = "s_sha256_init")]
        public static extern Int32 s_sha256_init( ref S_SHA256_CTX  sContext );

        //-----------------------------------------------------------------
        // s_sha256_update
        //-----------------------------------------------------------------
        [DllImport("alps_libcrypto.dll", EntryPoint = "s_sha256_update")]
        public static extern Int32 s_sha256_update( ref S_SHA256_CTX sContext,
                    [In] Byte[] pbyMessage,
                    UInt32          nLength);

        //-----------------------------------------------------------------
        // s_sha256_final
        //-----------------------------------------------------------------
        [DllImport("alps_libcrypto.dll", EntryPoint = "s_sha256_final")]
        public static extern Int32 s_sha256_final( ref S_SHA256_CTX  sContext,
                    [Out] Byte[]    byDigest );

    }

}
