using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using xEngine.Framework;

namespace xEmr.Model
{
    /// <summary>
    /// Exports the lab's compendium to a CSV file the user picks: one line per test and linked
    /// result, with the codes, names, units and host codes. A test with no results linked gets
    /// one line with the result columns empty.
    /// </summary>
    public partial class dExportCompendium : Form
    {
        public dExportCompendium()
        {
            InitializeComponent();
        }

        private void btn_Export_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = "Export Compendium";
            dlg.Filter = "csv files (*.csv)|*.csv";
            dlg.FileName = "compendium.csv";
            if (dlg.ShowDialog() != DialogResult.OK)
                return;
            try
            {
                int tests = Export(dlg.FileName);
                lbl_Status.Text = "Tests written: " + tests + ", to " + dlg.FileName;
            }
            catch (Exception ex)
            {
                lbl_Status.Text = "";
                MessageBox.Show("The compendium could not be written: " + ex.Message, "Export Compendium");
            }
        }

        /// <summary>
        /// Writes the compendium to fileName, replacing the file, and returns the number of tests.
        /// </summary>
        public int Export(string fileName)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Test Code,Test Name,Test Host Code,Result Code,Result Name,Units,Result Host Code");
            List<xSysTests> tests = Common.m_db.ReadSysTests();
            foreach (xSysTests t in tests)
            {
                string test = csv(t.ts_code) + "," + csv(t.ts_name) + "," + csv(t.ts_hostitc);
                List<xSysTestToResult> links = Common.m_db.ReadTestToResults(t.ts_code);
                if (links.Count == 0)
                    sb.AppendLine(test + ",,,,");
                foreach (xSysTestToResult link in links)
                {
                    // A link to a result that is no longer defined still shows its code.
                    xSysResults r = Common.m_db.ReadSysResult(link.tr_rscode) ?? new xSysResults { rs_code = link.tr_rscode };
                    sb.AppendLine(test + "," + csv(r.rs_code) + "," + csv(r.rs_name) + "," + csv(r.rs_units) + "," + csv(r.rs_hostirc));
                }
            }
            File.WriteAllText(fileName, sb.ToString());
            return tests.Count;
        }

        /// <summary>
        /// Quotes a field that holds a comma, a quote or a line break.
        /// </summary>
        private static string csv(string value)
        {
            if (value == null)
                return "";
            if (value.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
                return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        private void btn_Close_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
