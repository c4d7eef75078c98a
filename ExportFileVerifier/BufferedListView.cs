/*
 * Supplies a ListView that turns on double buffering as soon as it is constructed.
 */
using System.Windows.Forms;

namespace ExportFileVerifier
{
    /// <summary>
    /// ちらつき防止のためダブルバッファを有効にしたListView
    /// </summary>
    public class BufferedListView : ListView
    {
        public BufferedListView()
        {
            this.DoubleBuffered = true;
        }
    }
}
