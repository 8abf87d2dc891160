/*
 * Shows the runs saved in the configuration database in a grid where the user ticks rows and
 * permanently removes them. refreshFG reads every xresult, wraps each in a RunData and hands the
 * list to initFG, which rebuilds the grid with a checkbox column, timestamp, display text and a
 * hidden column holding the xresult itself. A MouseUp handler toggles a checkbox when its cell is
 * clicked, and the menu items tick all rows, untick all rows, or, after confirmation, delete each
 * ticked xresult and reload. The grid stays empty until InitControl runs.
 */
using C1.Win.C1FlexGrid;
using xEngine.Framework;
using SystemTrayApp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using xEmrConfigDb = xEngine.Framework.ConfigDbBase<xEngine.Framework.xEmrConfigDb>;

namespace xEmr
{
    public partial class ResultLog : UserControl, IControlInit
    {
        // runData will be the row source for the flex grid.  This will contain
        // a list of all the runs that has been saved within xEMR by the system.  Items that will
        // be checked for deletion are marked in the grid's delete column.
        private List<RunData> runData;
        public ResultLog()
        {
            InitializeComponent();
        }

        public void InitControl()
        {
            // Keep the menu background transparent to support the overall
            // display backdrop.  Force the desired caption color.
            menuStrip1.BackColor = Color.Transparent;
            // Each item gets this gray background, so captions show as white on gray while the
            // strip itself stays transparent.
            Color new_back = ColorTranslator.FromHtml("#666666");
            foreach (ToolStripItem tri in menuStrip1.Items)
            {
                tri.ForeColor = Color.White;
                tri.BackColor = new_back;
            }

            this.BackColor = Color.Transparent;
            refreshFG();
        }

        public bool isDirty()
        {
            // Reports no pending changes, because removals are sent to the database as soon as
            // they are confirmed.
            return false;
        }

        private void refreshFG()
        {
            // Get a list of all the current xresult objects within the database.
            List<xresult> res_data = xEmrConfigDb.Instance.ReadResults();
            // A fresh list replaces the previous one, so a reload after removal holds only the
            // runs still in the database.
            runData = new List<RunData>();
            foreach (xresult xre in res_data)
            {
                RunData rd = new RunData();
                rd.CreateRunData(xre);
                runData.Add(rd);
            }

            initFG();
        }

        private void initFG()
        {
            // initFG runs again after every removal, and the handler is added back at its end.
            // Detaching first keeps one click from firing two handlers, which would toggle the box
            // twice and leave it unchanged.
            fg_ResultLog.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.fg_ResultLog_MouseUp);
            // Keeps only header row 0. Column 0 stays as the hidden column set in the designer,
            // and columns 1 to 4 get the names below.
            fg_ResultLog.Rows.Count = 1;
            fg_ResultLog.Cols.Count = 5;
            fg_ResultLog.Cols[1].DataType = typeof(System.Boolean);
            fg_ResultLog.Cols[1].Name = "delete";
            fg_ResultLog.Cols[2].Name = "timestamp";
            fg_ResultLog.Cols[3].Name = "display";
            fg_ResultLog.Cols[4].Name = "object";
            fg_ResultLog.Rows[0]["delete"] = "Select";
            fg_ResultLog.Rows[0]["display"] = "Run Information";
            fg_ResultLog.Rows[0]["timestamp"] = "Run Date/Time";
            fg_ResultLog.Cols["object"].Visible = false;

            foreach (RunData rd in runData)
            {
                fg_ResultLog.Rows.Add();
                // Rows.Add appends, so Count - 1 is the row just added.
                fg_ResultLog.Rows[fg_ResultLog.Rows.Count - 1]["delete"] = false;
                fg_ResultLog.Rows[fg_ResultLog.Rows.Count - 1]["timestamp"] = rd.timestamp;
                fg_ResultLog.Rows[fg_ResultLog.Rows.Count - 1]["display"] = rd.displayInfo;
                // Remove reads this hidden cell back and casts it to xresult for DeleteResult.
                fg_ResultLog.Rows[fg_ResultLog.Rows.Count - 1]["object"] = rd.result_object;
            }

            fg_ResultLog.AutoSizeCols();
            fg_ResultLog.ExtendLastCol = true;
            fg_ResultLog.MouseUp += new System.Windows.Forms.MouseEventHandler(this.fg_ResultLog_MouseUp);
        }

        private void fg_ResultLog_MouseUp(object sender, MouseEventArgs e)
        {
            int r = fg_ResultLog.MouseRow;
            int c = fg_ResultLog.MouseCol;

            // Rejects header row 0 and the value -1 that MouseRow gives when the pointer is over
            // no row.
            if (r < 1)
                return;

            if (c != fg_ResultLog.Cols.IndexOf("delete"))
                return;

            if ((bool)fg_ResultLog.Rows[r][c])
                fg_ResultLog.Rows[r][c] = false;
            else
                fg_ResultLog.Rows[r][c] = true;
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Starts at 1 to leave the header text untouched.
            for (int r = 1; r < fg_ResultLog.Rows.Count; r++)
                fg_ResultLog.Rows[r]["delete"] = true;
        }

        private void deselectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            for (int r = 1; r < fg_ResultLog.Rows.Count; r++)
                fg_ResultLog.Rows[r]["delete"] = false;
        }

        private void RemoveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("You are about to permanently delete instrument runs.  Once done you cannot get them back.  Are you sure you want to proceed?", "WARNING", MessageBoxButtons.YesNo) == DialogResult.No)
                return;

            Cursor.Current = Cursors.WaitCursor;
            // The grid is not updated row by row; deleted rows disappear only when refreshFG
            // reloads from the database.
            for (int r = 1; r < fg_ResultLog.Rows.Count; r++)
            {
                if ((bool)fg_ResultLog.Rows[r]["delete"])
                    xEmrConfigDb.Instance.DeleteResult((xresult)fg_ResultLog.Rows[r]["object"]);
            }

            Cursor.Current = Cursors.Default;
            refreshFG();
        }
    }
}
