/*
 * Checks MP4Verifier results and MP4Analyzer parsing against freshly made exports. The Verifier
 * helper builds a verifier that trusts only the certificate of a given Samples, with certificate
 * checking on unless the caller turns it off. A second Samples folder yields exports whose
 * certificate isn't registered, which is how the foreign-certificate case is made. The other tests
 * write hand-built bytes to check how the analyzer handles damaged input and a name with no NUL.
 */
using System.IO;
using System.Linq;
using System.Text;
using MP4VerifyLib;
using Xunit;

namespace ExportFileVerifier.Tests
{
    public class VerifierTests
    {
        /// <summary>
        /// xunit creates a new class instance for each test, so each test writes into its own
        /// folder.
        /// </summary>
        private readonly Samples _samples = new Samples();

        /// <summary>Configured as MainForm.GetCertificate configures it after the dialog.</summary>
        private MP4Verifier Verifier(Samples certificateOf, bool checkCertificate = true)
        {
            MP4Verifier verifier = new MP4Verifier();
            // Clearing before adding leaves this Samples' certificate as the only one added.
            verifier.ClearCertDic();
            verifier.AddCertDic(certificateOf.Certificate);
            verifier.IsVerifyCert = checkCertificate;
            return verifier;
        }

        [Fact]
        public void SignedExportHasNoFalsification()
        {
            string export = _samples.Export();
            Assert.Equal(MP4VerifyResult.OK, Verifier(_samples).VerifyMP4(export));
        }

        [Fact]
        public void ChangedFileOrForeignCertificateIsAnIntegrityError()
        {
            string changed = _samples.ExportWithOneByteChanged();
            string intact = _samples.Export();
            Samples other = new Samples();
            other.Export();

            Assert.Equal(MP4VerifyResult.SignError, Verifier(_samples).VerifyMP4(changed));
            Assert.Equal(MP4VerifyResult.CertError, Verifier(other).VerifyMP4(intact));
            // With IsVerifyCert false the same foreign-signed file passes, so the CertError above
            // comes from the certificate check alone.
            Assert.Equal(MP4VerifyResult.OK, Verifier(other, false).VerifyMP4(intact));
        }

        [Fact]
        public void RestoredOrUnmarkedExportsAreNotVerified()
        {
            string restored = _samples.Export("--restore-status 1");
            MP4Verifier verifier = Verifier(_samples);
            Assert.Equal(MP4VerifyResult.RestoredFileError, verifier.VerifyMP4(restored));
            Assert.Equal(MP4VerifyResult.NotSupportedFileError, verifier.VerifyMP4(_samples.Export("--watermark 1")));
            Assert.Equal(MP4VerifyResult.NotSupportedFileError, verifier.VerifyMP4(_samples.Export("--no-uuid")));
        }

        [Fact]
        public void FileOfZerosOrBoxSmallerThanItsHeaderIsAnAnalyzeError()
        {
            string zeros = _samples.Export() + ".bin";
            File.WriteAllBytes(zeros, new byte[64]);
            string smallBox = zeros + ".small";
            // The header claims a size of 4 bytes, smaller than the 8 bytes that its own size and
            // type fields take up.
            File.WriteAllBytes(smallBox, new byte[] { 0, 0, 0, 4, (byte)'f', (byte)'t', (byte)'y', (byte)'p', (byte)'i', (byte)'s', (byte)'o', (byte)'m' });
            Assert.Equal(MP4VerifyResult.AnalyzeError, Verifier(_samples).VerifyMP4(zeros));
            Assert.Equal(MP4VerifyResult.AnalyzeError, Verifier(_samples).VerifyMP4(smallBox));
        }

        [Fact]
        public void NameWithoutNulRunsToTheBoxEnd()
        {
            // A hdlr box (size, type, version and flags, pre_defined, handler_type, reserved) whose
            // name ends with the box and has no NUL.
            byte[] name = Encoding.ASCII.GetBytes("Export signature");
            // The name starts after 32 header bytes: 4 for size, 4 for type, 4 for version and
            // flags, 4 for pre_defined, 4 for handler_type and 12 reserved.
            byte[] hdlr = new byte[32 + name.Length];
            // Only the low size byte is written, which is enough while the box stays under 256
            // bytes; here it is 32 + 16 = 48.
            hdlr[3] = (byte)hdlr.Length;
            Encoding.ASCII.GetBytes("hdlr").CopyTo(hdlr, 4);
            Encoding.ASCII.GetBytes("meta").CopyTo(hdlr, 16);
            name.CopyTo(hdlr, 32);
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, hdlr);

            FullBox_hdlr box = (FullBox_hdlr)MP4Analyzer.AnalyzeMP4(file).BoxList.Single();
            Assert.Equal("meta", box.HDLR_handler_type);
            Assert.Equal("Export signature", box.HDLR_name);
        }

        [Fact]
        public void AnalyzerReadsTheExportBoxes()
        {
            MP4Info info = MP4Analyzer.AnalyzeMP4(_samples.Export());

            // The boxes come back in file order, so a reordered or extra top-level box fails this.
            Assert.Equal(new[] { "ftyp", "uuid", "mdat", "meta" }, info.BoxList.Select(b => b.BOX_Type));
            Assert.Equal("RECORDER-0001", info.Uuidbox.UUID_Product_num);
            Assert.Equal(2, info.Uuidbox.UUID_Psfm.PSFM_Fileattr.Watermark);
            Assert.Equal(30000u, info.Uuidbox.UUID_Psfm.PSFM_Fileattr.Timescale);
            Assert.Equal("meta", info.MetaBox.META_hdlr.HDLR_handler_type);
            Assert.Equal(300u, info.MetaBox.META_sumi.SUMI_Duration);
            Assert.Equal("operator", info.MetaBox.META_suep.SUEP_ExportOperator);
            Assert.Equal("camera1.mp4", info.MetaBox.META_suep.SUEP_VideoSourceList.Single().VideoSourceName);
            FullBox_ipro ipro = info.MetaBox.META_ipro;
            Assert.Equal(1, ipro.IPRO_Protection_count);
            Assert.NotNull(ipro.IPRO_Sinf.SINF_Schm);
            // The certificate embedded in the ipro box must match recorder.cer byte for byte.
            Assert.Equal(_samples.Certificate.RawData, ipro.IPRO_Sinf.SINF_Schi.SCHI_Cert.CERT_Data);
            Assert.Equal(256, ipro.IPRO_Sinf.SINF_Schi.SCHI_Sibo.SIBO_Signature.Length);
            Assert.Contains("********** ipro **********", info.MetaBox.GetInformationStr(string.Empty, true));
        }
    }
}
