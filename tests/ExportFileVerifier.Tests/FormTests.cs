/*
 * Tests MainForm and VersionForm with xunit, checking the texts they show and using reflection to
 * call their non-public handlers, so that discovery, verification and cancellation run without any
 * user dialog. Find and Call are shared helpers that LogTests also uses. Each test builds its own
 * form inside a using block, and the constructor runs MultiLanguage.LoadWords before any form is
 * built. The assembly attribute turns off parallel runs, so tests that change the static Log and
 * Liblog fields never overlap with these ones.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ExportFileVerifier.Tests
{
    public class FormTests
    {
        public FormTests()
        {
            MultiLanguage.LoadWords();
        }

        /// <summary>
        /// Searches nested containers too, and Single throws unless exactly one control has this
        /// name, so a renamed or duplicated control fails the test right here.
        /// </summary>
        internal static Control Find(Form form, string name)
        {
            return form.Controls.Find(name, true).Single();
        }

        internal static object Call(MainForm form, string method, params object[] args)
        {
            // Looks up only non-public instance methods, so a public name gives null and the
            // Invoke call throws NullReferenceException. The args must match the parameters in
            // count and type, and the result comes back boxed, or null for a void method.
            return typeof(MainForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
        }

        [Fact]
        public void MainFormShowsTitleIconButtonsAndColumns()
        {
            using (MainForm form = new MainForm())
            {
                Assert.Equal("MP4 Integrity Verifier", form.Text);
                Assert.NotNull(form.Icon);
                Assert.Equal("Open", Find(form, "button_OpenDir").Text);
                Assert.Equal("Verify", Find(form, "button_Verify").Text);
                // Verify stays disabled while the list is empty, and the Open test below checks
                // that discovery enables it.
                Assert.False(Find(form, "button_Verify").Enabled);
                Assert.Equal("Help", Find(form, "button_Help").Text);
                ListView list = (ListView)Find(form, "listView1");
                Assert.Equal(new[] { "No", "Status", "Filename" }, list.Columns.Cast<ColumnHeader>().Select(c => c.Text));
            }
        }

        [Fact]
        public void AboutBoxShowsIconTitleVersionAndCopyright()
        {
            using (VersionForm form = new VersionForm())
            {
                Assert.Equal("About the MP4 Integrity Verifier", form.Text);
                Assert.Equal("1.1.0.0", Find(form, "label_VersionValue").Text);
                Assert.Equal("(C) Northwind Imaging Co., Ltd. 2022", Find(form, "label_Copyright").Text);
                Assert.NotNull(((PictureBox)Find(form, "pictureBox_Icon")).Image);
            }
        }

        [Fact]
        public void OpenListsMp4FilesOfNestedFoldersAsNumberedReadyRows()
        {
            // A random folder under temp keeps each run apart from the others, and the finally
            // block deletes it recursively even when an assertion fails.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dir, "a", "b"));
            string[] mp4s = { Path.Combine(dir, "top.mp4"), Path.Combine(dir, "a", "mid.mp4"), Path.Combine(dir, "a", "b", "deep.mp4") };
            foreach (string file in mp4s)
            {
                File.WriteAllText(file, string.Empty);
            }
            // A non-MP4 file inside a nested folder must not become a row, which the three-row
            // assertion below checks.
            File.WriteAllText(Path.Combine(dir, "a", "notes.txt"), string.Empty);
            try
            {
                using (MainForm main = new MainForm())
                using (SearchMP4Form search = new SearchMP4Form())
                {
                    // Joined as MainForm.button_OpenDir_Click joins them, without the folder dialog.
                    MethodInfo handler = typeof(MainForm).GetMethod("mp4form_DiscoverMP4Event", BindingFlags.Instance | BindingFlags.NonPublic);
                    search.BaseDir = dir;
                    search.DiscoverMP4Event += (DiscoverMP4EventHandler)Delegate.CreateDelegate(typeof(DiscoverMP4EventHandler), main, handler);
                    // The search runs while the dialog is shown, so the rows exist by the time
                    // ShowDialog returns OK.
                    Assert.Equal(DialogResult.OK, search.ShowDialog());

                    ListView list = (ListView)Find(main, "listView1");
                    Assert.Equal(new[] { "1", "2", "3" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                    Assert.All(list.Items.Cast<ListViewItem>(), i => Assert.Equal("Ready", i.SubItems[1].Text));
                    // Rows are numbered in list order, but the order of discovery across folders
                    // isn't fixed, so the paths are compared after sorting both sides.
                    Assert.Equal(mp4s.OrderBy(f => f), list.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text).OrderBy(f => f));
                    Assert.True(Find(main, "button_Verify").Enabled);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void VerifyMarksEachRowWithItsResultAndCountsOnlyErrors()
        {
            Samples samples = new Samples();
            string intact = samples.Export();
            string changed = samples.ExportWithOneByteChanged();
            string restored = samples.Export("--restore-status 1");
            string zeros = intact + ".bin";
            File.WriteAllBytes(zeros, new byte[64]);
            using (MainForm main = new MainForm())
            {
                // Sends four paths in one event, which makes rows 1 to 4 in this order: an intact
                // export, one with a flipped byte, a restored export and a file of 64 zero bytes.
                Call(main, "mp4form_DiscoverMP4Event", this, new DiscoverMP4EventArgs(new[] { intact, changed, restored, zeros }));
                // The certificate set as GetCertificate leaves it after the dialog.
                MP4VerifyLib.MP4Verifier verifier = (MP4VerifyLib.MP4Verifier)typeof(MainForm).GetField("_verifier", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
                verifier.AddCertDic(samples.Certificate);
                verifier.IsVerifyCert = true;

                ListViewItem[] rows = ((ListView)Find(main, "listView1")).Items.Cast<ListViewItem>().ToArray();
                // VerifyMP4 runs row by row on the test thread, with no worker, and it both
                // rewrites the Status cell and returns whether the row passed.
                bool[] passed = rows.Select(row => (bool)Call(main, "VerifyMP4", row)).ToArray();

                Assert.Equal(new[] { "No Falsification", "Corrupted", "N/A", "Analysis Error" }, rows.Select(row => row.SubItems[1].Text));
                // The restored file shows N/A but still returns true, so only Corrupted and
                // Analysis Error count as failures.
                Assert.Equal(new[] { true, false, true, false }, passed);
            }
        }

        [Fact]
        public void CancelHoldsTheButtonUntilTheWorkerStops()
        {
            using (MainForm main = new MainForm())
            {
                Button verify = (Button)Find(main, "button_Verify");
                Call(main, "ChangeVerifyButton", true);
                // The click is invoked directly with the button as sender, after
                // ChangeVerifyButton(true) has set the button's state.
                Call(main, "button_Verify_Click", verify, EventArgs.Empty);

                // No second run can start while the cancelled worker still uses the verifier.
                Assert.Equal("Cancel", verify.Text);
                Assert.False(verify.Enabled);

                // VerifyThread runs synchronously here with a null argument, and once it returns
                // the button must read Verify and be enabled again.
                Call(main, "VerifyThread", new object[] { null });
                Assert.Equal("Verify", verify.Text);
                Assert.True(verify.Enabled);
            }
        }
    }
}
