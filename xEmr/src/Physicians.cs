/*
 * Shows physicians in a grid and lets the user add a new one or edit a selected one in a detail
 * panel, writing through ConfigDbBase<xEmrConfigDb>.Instance. InitControl must run first, because
 * it creates the two row styles that selection uses and fills the grid. Clicking a data row copies
 * that physician into the text boxes and sets the status to Editing, while Add New clears them and
 * sets New. Key presses and checkbox clicks mark unsaved changes. A successful save resets the
 * selection and rebuilds the grid from the database.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using xEngine.Framework;

namespace xEmr
{
    public partial class Physicians : UserControl, IControlInit
    {
        /// <summary>
        /// Row styles created in InitControl; selecting a row swaps it to csSelected and the
        /// previous row back to csNotSelected.
        /// </summary>
        CellStyle csSelected;
        CellStyle csNotSelected;
        /// <summary>
        /// Set to false by itemChanged and back to true only after a successful save; isDirty reads
        /// it.
        /// </summary>
        bool noChange = true;
        List<xphysicians> physicians = new List<xphysicians>();
        /// <summary>
        /// Grid row index of the highlighted physician, or -1 when none; data rows start at 1
        /// because row 0 holds the headers.
        /// </summary>
        int currentSelectedRow = -1;
        private enum ePhysicianStatus
        {
            None = 0,New,Delete,Modified,Existing,Editing
        }
        /// <summary>
        /// Same instance as the grid row's object and the list entry; null means Save inserts
        /// rather than updates.
        /// </summary>
        xphysicians currentPhysician;
        ePhysicianStatus currentStatus;
        public Physicians()
        {
            InitializeComponent();
        }
        public void InitControl()
        {
            menuStrip1.BackColor = Color.Transparent;
            menuStrip1.ForeColor = Color.White;
            csSelected = fg_Physicians.Styles.Add("Selected");
            
            csSelected.BackColor = Color.Blue;
            csSelected.ForeColor = Color.White;
            csSelected.Font = new Font(Font, FontStyle.Bold);

            csNotSelected = fg_Physicians.Styles.Add("NotSelected");
            csNotSelected.BackColor = Color.White;
            csNotSelected.ForeColor = Color.Black;
            csNotSelected.Font = new Font(Font, FontStyle.Bold);
            gb_Detail.Visible = false;
            initFgPhysicians();
        }
        /// <summary>
        /// Returns false when nothing changed or the user answers No. On Yes it runs the save
        /// handler and returns true even if validation or the write fails, since that handler
        /// reports failures only through the error provider and the warning label.
        /// </summary>
        public bool isDirty()
        {
            if (noChange) return false;
            if (MessageBox.Show("Changes have not been saved.  Do you wish to save your changes?", "WARNING", MessageBoxButtons.YesNo) == DialogResult.No) 
            {
                return false;
            }
            saveToolStripMenuItem_Click(this, EventArgs.Empty);
            return true;

        }
        /// <summary>
        /// Physician p goes to grid row p + 1, so three physicians give four rows. The MouseUp
        /// handler is removed before the rebuild and added again after it, so repeated reloads
        /// leave exactly one subscription.
        /// </summary>
        void initFgPhysicians()
        {
            physicians = ConfigDbBase<xEmrConfigDb>.Instance.ReadPhysicians(false);
            fg_Physicians.MouseUp -= fg_Physicians_MouseUp;
            fg_Physicians.Cols.Count = 10;
            fg_Physicians.Rows.Count = physicians.Count + 1;
            fg_Physicians.Cols[1].Name = "enabled";
            fg_Physicians.Cols[1].DataType = typeof(bool);
            fg_Physicians.Cols[2].Name = "physician_code";
            fg_Physicians.Cols[3].Name = "physician_upin";
            fg_Physicians.Cols[4].Name = "physician_fname";
            fg_Physicians.Cols[5].Name = "physician_lname";
            fg_Physicians.Cols[6].Name = "physician_mname";
            // Holds the physician object itself, so selection and populateFields read it back
            // without a lookup.
            fg_Physicians.Cols[7].Name = "object";
            fg_Physicians.Cols[8].Name = "status";
            fg_Physicians.Cols[9].Name = "physician_id";
            fg_Physicians.Rows[0]["enabled"] = "Enabled";
            fg_Physicians.Rows[0]["physician_code"] = "Code";
            fg_Physicians.Rows[0]["physician_upin"] = "UPIN";
            fg_Physicians.Rows[0]["physician_fname"] = "First Name";
            fg_Physicians.Rows[0]["physician_lname"] = "Last Name";
            fg_Physicians.Rows[0]["physician_mname"] = "Middle";
            fg_Physicians.Cols["object"].Visible = false;
            fg_Physicians.Cols["status"].Visible = false;
            fg_Physicians.Cols["physician_id"].Visible = false;
            for (int p = 0; p < physicians.Count; p++)
            {
                var phy = physicians[p];
                fg_Physicians.Rows[p + 1]["enabled"] = phy.enabled;
                fg_Physicians.Rows[p + 1]["physician_code"] = phy.physician_code;
                fg_Physicians.Rows[p + 1]["physician_upin"] = phy.physician_upin;
                fg_Physicians.Rows[p + 1]["physician_fname"] = phy.physician_fname;
                fg_Physicians.Rows[p + 1]["physician_lname"] = phy.physician_lname;
                fg_Physicians.Rows[p + 1]["physician_mname"] = phy.physician_mname;
                fg_Physicians.Rows[p + 1]["object"] = phy;
                fg_Physicians.Rows[p + 1]["status"] = ePhysicianStatus.Existing;
                fg_Physicians.Rows[p + 1]["physician_id"] = phy.physician_id;
            }
            fg_Physicians.AutoSizeCols();
            fg_Physicians.MouseUp += fg_Physicians_MouseUp;
        }

        private void fg_Physicians_MouseUp(object sender, MouseEventArgs e)
        {
            int row = fg_Physicians.MouseRow;
            // MouseRow is below 1 for the header row or when the click is outside any row, so
            // those clicks change nothing.
            if (row < 1) return;
            if (currentSelectedRow !=-1)
            {
                fg_Physicians.Rows[currentSelectedRow].Style = csNotSelected;
            }
            currentSelectedRow = row;
            fg_Physicians.Rows[currentSelectedRow].Style = csSelected;
            clearFields();
            populateFields(currentSelectedRow);
            currentPhysician = (xphysicians)fg_Physicians.Rows[currentSelectedRow]["object"];
            currentStatus = ePhysicianStatus.Editing;
            gb_Detail.Visible = true;
            tb_code.Focus();
        }
        void clearFields()
        {
            // Only TextBox children of the group box are cleared, along with their error icons;
            // the Enabled checkbox keeps its state.
            foreach(Control c in gb_Detail.Controls)
            {
                if (c.GetType() == typeof(TextBox))
                {
                    TextBox tb = (TextBox)c;
                    tb.Text = string.Empty;
                    err.SetError(tb, "");
                }
            }
        }
        void populateFields(int row_)
        {
            xphysicians physician = (xphysicians)fg_Physicians.Rows[row_]["object"];
            tb_code.Text = physician.physician_code;
            tb_UPIN.Text = physician.physician_upin;
            tb_FirstName.Text = physician.physician_fname;
            tb_LastName.Text = physician.physician_lname;
            tb_MiddleName.Text = physician.physician_mname;
            ckb_Enabled.Checked = physician.enabled;
        }

        /// <summary>
        /// Leaves currentPhysician null, which makes the next save insert a new record.
        /// </summary>
        private void btn_AddNew_Click(object sender, EventArgs e)
        {
            if (currentSelectedRow != -1) fg_Physicians.Rows[currentSelectedRow].Style = csNotSelected;
            currentSelectedRow = -1;
            clearFields();
            currentStatus = ePhysicianStatus.New;
            currentPhysician = null;
            gb_Detail.Visible = true;
            tb_code.Focus();
        }
        /// <summary>
        /// Shared by the text boxes' KeyPress and the checkbox's Click; the KeyPress hookup
        /// compiles because KeyPressEventArgs derives from EventArgs. It also hides any earlier
        /// save failure message.
        /// </summary>
        public void itemChanged(object sender, EventArgs e)
        {
            noChange = false;
            lbl_Warning.Visible = false;
        }
        bool isValidPhysician(xphysicians physician_, ePhysicianStatus status_)
        {
            bool valid = true;
            // Compares the typed UPIN with an exact string match against the list from the last
            // reload.
            var pFind = physicians.Find(xp => xp.physician_upin == tb_UPIN.Text);
            if (pFind != null)
            {
                valid = false;
                // A match with the same physician_id is the record being edited, so editing id 7
                // without changing its UPIN stays valid.
                if ((status_ == ePhysicianStatus.Editing) && (physician_.physician_id == pFind.physician_id)) valid = true;
            }
            if (!valid)
            {
                err.SetError(tb_UPIN, "Duplicate UPIN numbers are not allowed, Upin " + Environment.NewLine + tb_UPIN.Text + " Already exists for " + pFind.physician_fname + " " + pFind.physician_lname);
            }
            // Checked after the duplicate test, so an empty UPIN replaces a duplicate message on
            // the same box.
            if (tb_UPIN.Text == string.Empty)
            {
                err.SetError(tb_UPIN, "UPIN number is required");
                valid = false;
            }
            if (tb_code.Text == string.Empty)
            {
                err.SetError(tb_code, "A Code is required");
                valid = false;
            }
            return valid;
        }
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only New and Editing can be saved; any other status returns without writing
            // anything.
            switch (currentStatus)
            {
                case ePhysicianStatus.New:
                    if (!isValidPhysician(null, ePhysicianStatus.New)) return;
                    break;
                case ePhysicianStatus.Editing:
                    if (!isValidPhysician(currentPhysician, ePhysicianStatus.Editing)) return;
                    break;
                default:
                    return;
            }
            try 
            {
                if (currentPhysician == null)
                {
                    xphysicians ph = new xphysicians();
                    setupPhysician(ph);
                    // An insert result below 1 is treated as failure and reported by the catch
                    // block.
                    if (ConfigDbBase<xEmrConfigDb>.Instance.InsertPhysician(ph) < 1)
                    {
                        throw new Exception("Failed to insert ");
                    }
                }
                else
                {
                    setupPhysician(currentPhysician);
                    ConfigDbBase<xEmrConfigDb>.Instance.UpdatePhysician(currentPhysician);
                }
                // These resets run only after the database call succeeds; on failure the panel and
                // the selection stay as they are, so the user can retry.
                currentPhysician = null;
                gb_Detail.Visible = false;
                clearFields();
                if (currentSelectedRow != -1) fg_Physicians.Rows[currentSelectedRow].Style = csNotSelected;
                currentSelectedRow = -1;
                currentStatus = ePhysicianStatus.None;
                // Reloading replaces the list and rebuilds every row, so the grid shows what the
                // database now holds.
                initFgPhysicians();
                noChange = true;
            }
            catch (Exception ex)
            {
                // The failure is shown on the screen; the next edit hides it again.
                lbl_Warning.Text = "The physician was not saved: " + ex.Message;
                lbl_Warning.Visible = true;
            }
        }
        /// <summary>
        /// Copies all five text boxes and the checkbox onto the object; when editing, this changes
        /// the instance held in the list before UpdatePhysician runs.
        /// </summary>
        void setupPhysician(xphysicians physician)
        {
            physician.physician_code = tb_code.Text;
            physician.physician_fname = tb_FirstName.Text;
            physician.physician_lname = tb_LastName.Text;
            physician.physician_mname = tb_MiddleName.Text;
            physician.physician_upin = tb_UPIN.Text;
            physician.enabled = ckb_Enabled.Checked;
        }
    }
}
