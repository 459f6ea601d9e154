using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

using Microsoft.WindowsCE.Forms;
using System.Runtime.InteropServices;

using Lannorix.CF.Forms;

namespace belneLor
{
    /// <summary>
    /// Charset Selection Dialog form
    /// </summary>
    public class CharsetDialog : BlankDialog
    {
        /// <summary>
        /// Called once for each code page with its identifier as text; returning true asks for the
        /// next one, false stops the enumeration.
        /// </summary>
        private delegate bool CODEPAGE_ENUMPROC(string lpCodePageString);
        #region Constants
        /// <summary>
        /// CODEPAGE_ENUMPROC code page flags referenced by EnumSystemCodePages
        /// </summary>
        private const int CP_INSTALLED = 0x00000001;// installed code page
        #endregion Constants

        private ListView listCharSets;

        /// <summary>
        /// Enumerates the code pages installed on the system
        /// </summary>
        /// <param name="lpCodePageEnumProc">A pointer to an application-defined callback function.</param>
        /// <param name="dwFlags">CODEPAGE_INSTALLED</param>
        /// <returns></returns>
        [DllImport("Coredll.dll")]
        static extern bool EnumSystemCodePages(CODEPAGE_ENUMPROC lpCodePageEnumProc, int dwFlags);

        public CharsetDialog()
        {
            SuspendLayout();

            listCharSets = new ListView();
            listCharSets.View = View.Details;
            // Details view shows rows only under a column.
            listCharSets.Columns.Add("Code page", -2, HorizontalAlignment.Left);
            // Each code page row gets a check box so it can be marked in the list.
            listCharSets.CheckBoxes = true;
            listCharSets.Font = Config.Settings.Instance.SysFont;
            listCharSets.Dock = DockStyle.Fill;
            Controls.Add(listCharSets);

            
            // Only code pages flagged as installed are listed. The callback fills listCharSets, so
            // the list view must be created before this call.
            EnumSystemCodePages(EnumCodePagesProc, CP_INSTALLED);


            ResumeLayout();
        }

      bool EnumCodePagesProc(string codePage)
        {
            ListViewItem item = new ListViewItem(codePage);
            listCharSets.Items.Add(item);


            // Always true, so every installed code page is added.
            return true;
        }
    }
}
