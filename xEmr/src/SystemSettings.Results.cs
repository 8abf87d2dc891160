/*
 * Handles the Results tab of the system settings control: the user edits a test result's fields,
 * its numeric or alpha reference ranges and its per-instrument codes, then writes them to the
 * database on Save. The selected result, numeric range and alpha range are held in currentResult,
 * currentRefRngNum and currentRefRngAlpha. Each grid row keeps its record in an "object" column,
 * and FindRow locates rows by that record. The result type combo chooses which range grid shows
 * and which handler the Add button runs. Range edits change only the grids and set
 * ResultHasChange, except that removing a stored range deletes it at once. btn_Save_Update_Click
 * validates the form, then inserts or updates the result and writes its ranges and instrument
 * codes with the result's id and code.
 */
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using xEngine.Framework;

namespace xEmr
{
    public partial class SystemSettings : UserControl, IControlInit
    {
        #region Methods
        /// <summary>
        /// Empties the result editor for a fresh entry: text fields, the feedback label and the
        /// error markers, and it cuts the instrument-code grid back to its header row.
        /// </summary>
        private void clearResult()
        {

            this.lbl_FeedBack.Visible = false;
            this.tb_ResultCode.Text = string.Empty;
            this.tb_ResultName.Text = string.Empty;
            this.tb_Units.Text = string.Empty;
            this.tb_dp.Text = string.Empty;
            this.tb_Hostitc.Text = string.Empty;
            this.tb_HostOrder.Text = string.Empty;
            foreach (var item in this.gb_ResultDetail.Controls)
            {
                // The exact-type test skips labels and other controls in the group, and it also
                // skips any control derived from TextBox, so only plain text boxes lose their
                // error marker.
                if (item.GetType() != typeof(TextBox))
                    continue;
                this.errResultTab.SetError((Control)item, "");
            }
            // Rows.Count = 1 keeps only the header row, so no instrument code from the previous
            // result remains.
            this.fg_IRC.Rows.Count = 1;
        }
        /// <summary>
        /// Takes the current result out of the selection. Its row in fg_Results gets the unselected
        /// style and currentResult is cleared, but only when that row is found searching from row 1
        /// down. The change flag is cleared in every case.
        /// </summary>
        private void resetResult()
        {

            if (this.currentResult != null)
            {
                int index = this.fg_Results.FindRow(this.currentResult, 1, this.fg_Results.Cols.IndexOf("object"), false);
                if (index > 0)
                {
                    this.fg_Results.Rows[index].Style = this.csNotSelected;
                    this.currentResult = null;
                }
            }
            this.ResultHasChange = false;
        }
        /// <summary>
        /// Shared key handler: typing in a marked field removes its error marker, so a marker lasts
        /// only until the user starts correcting the value.
        /// </summary>
        private void tb_KeyDown(object sender, KeyEventArgs e)
        {

            this.errResultTab.SetError((Control)sender, "");
        }
        /// <summary>
        /// A result already in the grid matches its own row once, so only a second match counts as
        /// a duplicate. A new result has no row yet, so any match counts. For example, code "GLU"
        /// found in one row is a duplicate for a new result but not for the result that owns that
        /// row.
        /// </summary>
        private bool isDuplicateResult(C1FlexGrid fg, string col, object obj, bool newResult)
        {

            List<int> indexList = this.fgFindAllRows(fg, col, obj);
            if (newResult)
                return indexList.Count > 0;
            return indexList.Count > 1;
        }
        /// <summary>
        /// Collects, in ascending order, the index of every data row whose cell matches obj. It
        /// calls FindRow repeatedly, starting each search one row below the last hit. A grid with
        /// only its header row gives an empty list.
        /// </summary>
        private List<int> fgFindAllRows(C1FlexGrid fg, string col, object obj)
        {

            List<int> intList = new List<int>();
            int start = 1;
            if (fg.Rows.Count < 2)
                return intList;
            while (true)
            {
                int num = fg.FindRow(obj, start, this.fg_Results.Cols.IndexOf(col), false);
                // FindRow returns -1 once no row from start down matches, which ends the loop.
                if (num == -1)
                    break;
                intList.Add(num);
                // A hit on the last row ends the search, so start never passes the end of the
                // grid. With 6 rows and hits at rows 2 and 5, the searches start at 1 and 3, and
                // the loop stops after row 5.
                if (num == fg.Rows.Count - 1)
                    break;
                start = num + 1;
            }
            return intList;
        }
        /// <summary>
        /// Rebuilds the instrument-code grid with one row per entry of instrumentList, in list
        /// order. The hidden columns hold the stored xSysIRC ("object") and the device id
        /// ("instID") that Save needs to write a code back.
        /// </summary>
        private void initFgIRC()
        {

            this.fg_IRC.Rows.Count = 1;
            this.fg_IRC.Cols.Count = 5;
            this.fg_IRC.Cols[1].Name = "inst";
            this.fg_IRC.Cols[2].Name = "irc";
            this.fg_IRC.Cols[3].Name = "object";
            this.fg_IRC.Cols[4].Name = "instID";
            this.fg_IRC.Rows[0]["inst"] = "Instrument";
            this.fg_IRC.Rows[0]["irc"] = "Code";
            this.fg_IRC.Cols[3].Visible = false;
            this.fg_IRC.Cols[4].Visible = false;
            // The instrument name is a fixed label, which leaves the code as the visible column
            // the user fills in.
            this.fg_IRC.Cols["inst"].AllowEditing = false;
            foreach (xdevices instrument in this.instrumentList)
            {
                this.fg_IRC.Rows.Add();
                this.fg_IRC.Rows[this.fg_IRC.Rows.Count - 1]["inst"] = instrument.device_description;
                this.fg_IRC.Rows[this.fg_IRC.Rows.Count - 1]["instID"] = instrument.device_id;
                // With no current result the rows stay empty, so a new result starts with no
                // codes.
                if (this.currentResult != null)
                {
                    // Codes are looked up by the result's code and the device id, not by the
                    // result's id.
                    xSysIRC irc = Common.m_db.ReadIRCByRcode(this.currentResult.rs_code, instrument.device_id);
                    // A row whose object is null has no stored code; Save creates one for it if
                    // the user types a code.
                    if (irc != null)
                    {
                        this.fg_IRC.Rows[this.fg_IRC.Rows.Count - 1]["irc"] = irc.irc_irc;
                        this.fg_IRC.Rows[this.fg_IRC.Rows.Count - 1]["object"] = irc;
                    }
                    else
                        this.fg_IRC.Rows[this.fg_IRC.Rows.Count - 1]["object"] = null;
                }
            }
            this.fg_IRC.AutoSizeCols();
            this.fg_IRC.ExtendLastCol = true;
        }
        /// <summary>
        /// Switches the editor to an alpha result. The Add button gets the alpha handler in place
        /// of the numeric one, rs_type becomes 1, the decimal box gives way to the range text box,
        /// and the alpha grid is loaded for this result. Nothing happens without a current result
        /// and a selected type.
        /// </summary>
        private void init4Alpha()
        {

            if (this.currentResult == null || this.cb_ResultType.SelectedIndex == -1)
                return;
            // Removing a handler that is not attached does nothing, so the numeric handler is
            // detached whichever handler the button had.
            this.btn_AddNewRange.Click -= new EventHandler(btn_AddNewRange_Click);
            this.btn_AddNewRange.Click += new EventHandler(btn_AddNewAlphaRange_click);
            this.currentResult.rs_type = 1;
            this.lbl_dp.Text = "Alpha Range:";
            this.lbl_dp.Visible = true;
            this.tb_dp.Visible = false;
            this.tb_RangeText.Visible = true;
            this.setupRefRngAlphaFG(this.currentResult);
            this.tb_RangeText.Focus();
            // The alpha editor stays closed until Add or a grid click opens it.
            this.gb_AlphaRange.Visible = false;
        }
        /// <summary>
        /// Numeric counterpart of init4Alpha: rs_type becomes 0, the Add button opens the numeric
        /// range editor, the decimal-point box comes back enabled, and the numeric grid is loaded.
        /// Unlike init4Alpha, it needs only a current result.
        /// </summary>
        private void init4Numeric()
        {

            if (this.currentResult == null)
                return;
            this.btn_AddNewRange.Click -= new EventHandler(btn_AddNewAlphaRange_click);
            this.btn_AddNewRange.Click += new EventHandler(btn_AddNewRange_Click);
            this.currentResult.rs_type = 0;
            this.lbl_dp.Text = "Decimal Point:";
            this.lbl_dp.Visible = true;
            this.tb_dp.Visible = true;
            this.tb_RangeText.Visible = false;
            this.setupRefRngFG(this.currentResult);
            this.tb_dp.Enabled = true;
            this.tb_dp.Focus();
            this.gb_RefRange.Visible = false;
        }
        #endregion Methods

        #region Events

        #region ComboBox
        private void cb_ResultType_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (this.cb_ResultType.SelectedIndex == -1)
                return;
            // A SelectedValue of 0 picks the numeric editor and any other value picks the alpha
            // one. A value that is not an int also goes to the alpha editor, since the as cast
            // then gives null and null == 0 is false.
            int? selectedValue = this.cb_ResultType.SelectedValue as int?;
            if (selectedValue == 0)
                this.init4Numeric();
            else
                this.init4Alpha();
        }
        #endregion

        #region Button
        /// <summary>
        /// Validates the result form, then writes the result with its ranges and instrument codes.
        /// It runs only when ResultHasChange is set. Every check runs before the method decides
        /// whether to write, so all errors show at once.
        /// </summary>
        private void btn_Save_Update_Click(object sender, EventArgs e)
        {

            if (!this.ResultHasChange)
                return;
            Cursor.Current = Cursors.WaitCursor;
            bool hasError = false;
            // A null currentResult, or one not stored yet (rs_id below 1, as New makes it), means a
            // new result is being created, so any existing row with this code counts as a
            // duplicate.
            if (this.isDuplicateResult(this.fg_Results, "code", this.tb_ResultCode.Text, this.currentResult == null || this.currentResult.rs_id < 1))
            {
                this.errResultTab.SetError(this.tb_ResultCode, "This Code has already been used, try a different code");
                hasError = true;
            }
            // This check runs after the duplicate check, so an empty code shows this message
            // rather than the duplicate one.
            if (this.tb_ResultCode.Text == string.Empty)
            {
                this.errResultTab.SetError(this.tb_ResultCode, "You must specify a Code");
                hasError = true;
            }
            if (this.tb_Hostitc.Text == string.Empty)
            {
                this.errResultTab.SetError(this.tb_Hostitc, "You must specify a Host Code");
                hasError = true;
            }
            int dp;
            // A failed TryParse, as for "", "2.5" or "x", counts as an error just like a value
            // outside 0 to 4.
            if (!int.TryParse(this.tb_dp.Text, out dp) || dp < 0 || dp > 4)
            {
                this.errResultTab.SetError(this.tb_dp, "Decimal must be between 0 and 4");
                hasError = true;
            }
            int hostOrder;
            // The same rule gives 0 to 999 for the host order; "1000" and "-1" are refused.
            if (!int.TryParse(this.tb_HostOrder.Text, out hostOrder) || hostOrder < 0 || hostOrder > 999)
            {
                this.errResultTab.SetError(this.tb_HostOrder, "Host order must be between 0 and 999");
                hasError = true;
            }
            if (this.tb_ResultName.Text == string.Empty)
            {
                this.errResultTab.SetError(this.tb_ResultName, "You must enter a test name");
                hasError = true;
            }
            if (this.cb_ResultType.SelectedIndex == -1)
            {
                this.errResultTab.SetError(this.cb_ResultType, "You must select a result type");
                hasError = true;
            }
            if (hasError)
            {
                // Nothing is written; the markers and the feedback label tell the user what to
                // change.
                Cursor.Current = Cursors.Default;
                this.lbl_FeedBack.Text = "Check page for errors.";
                this.lbl_FeedBack.Visible = true;
            }
            else
            {
                this.tb_ResultName.Focus();
                // A null current result, or rs_id -1, means a result not yet stored, so it is
                // inserted; any other id is updated.
                if (this.currentResult == null || this.currentResult.rs_id == -1)
                {
                    xSysResults newResult = this.SetupxResultStaticClass();
                    int rsID = Common.m_db.InsertSysResult(newResult);
                    // The grid row keeps this record, so it takes the new id; selecting the row
                    // then reads its ranges and a later save updates it.
                    newResult.rs_id = rsID;
                    // The first entry of the type combo selects the numeric ranges; any other
                    // entry selects the alpha ranges.
                    if (this.cb_ResultType.SelectedIndex == 0)
                    {
                        // Every numeric range in the grid is new along with the result, so each
                        // one is inserted and takes its database id, which lets a later save
                        // update it instead.
                        for (int index = 1; index < this.fg_RefRange.Rows.Count; ++index)
                        {
                            xRefRngNum range = (xRefRngNum)this.fg_RefRange.Rows[index]["object"];
                            range.rr_rsid = rsID;
                            range.rr_id = Common.m_db.InsertRefRngNum(range);
                        }
                    }
                    else
                    {
                        // Alpha ranges are written through one insert-or-update call after taking
                        // the new result id.
                        for (int index = 1; index < this.fg_AlphaRanges.Rows.Count; ++index)
                        {
                            xRefRngAlpha alphaRange = (xRefRngAlpha)this.fg_AlphaRanges.Rows[index]["object"];
                            alphaRange.ar_rsid = rsID;
                            Common.m_db.InsertOrUpdateRefRngAlpha(alphaRange);
                        }
                    }
                    // Only rows where the user typed a code are written. irc_id -1, together with
                    // the result code and device id, describes a code that is not yet stored.
                    for (int index = 1; index < this.fg_IRC.Rows.Count; ++index)
                    {
                        if (this.fg_IRC.Rows[index]["irc"] != null)
                        {
                            xSysIRC irc = new xSysIRC();
                            irc.irc_inst = (int)this.fg_IRC.Rows[index]["instID"];
                            irc.irc_rcode = newResult.rs_code;
                            irc.irc_irc = (string)this.fg_IRC.Rows[index]["irc"];
                            irc.irc_id = -1;
                            Common.m_db.InsertOrUpdateIRC(irc);
                        }
                    }
                    // The stored record, now carrying its id, is handed to AddToFgResults.
                    this.AddToFgResults(newResult);
                    this.gb_ResultDetail.Visible = false;
                }
                else
                {
                    // The returned record may be a different object, so the old reference is kept
                    // and both go to UpdateFgResults.
                    xSysResults oldResult = this.currentResult;
                    this.currentResult = this.SetupResultStaticClass(this.currentResult);
                    Common.m_db.UpdateSysResult(this.currentResult);
                    if (this.cb_ResultType.SelectedIndex == 0)
                    {
                        for (int index = 1; index < this.fg_RefRange.Rows.Count; ++index)
                        {
                            xRefRngNum range = (xRefRngNum)this.fg_RefRange.Rows[index]["object"];
                            range.rr_rsid = this.currentResult.rs_id;
                            // rr_id -1 marks a range added since the last save. Inserting it
                            // stores the returned id on the object, so the next save updates it
                            // rather than inserting it again.
                            if (range.rr_id == -1)
                            {
                                range.rr_id = Common.m_db.InsertRefRngNum(range);
                            }
                            else
                                Common.m_db.UpdateRefRngNum(range);
                        }
                    }
                    else
                    {
                        for (int index = 1; index < this.fg_AlphaRanges.Rows.Count; ++index)
                        {
                            xRefRngAlpha alphaRange = (xRefRngAlpha)this.fg_AlphaRanges.Rows[index]["object"];
                            alphaRange.ar_rsid = this.currentResult.rs_id;
                            Common.m_db.InsertOrUpdateRefRngAlpha(alphaRange);
                        }
                    }
                    // A row with a stored xSysIRC has that record updated with the code in the
                    // grid. A row without one gets a new xSysIRC only if a code was typed. Rows
                    // with neither are skipped.
                    for (int index = 1; index < this.fg_IRC.Rows.Count; ++index)
                    {
                        xSysIRC irc = (xSysIRC)this.fg_IRC.Rows[index]["object"];
                        if (irc == null && this.fg_IRC.Rows[index]["irc"] != null)
                        {
                            irc = new xSysIRC();
                            irc.irc_inst = (int)this.fg_IRC.Rows[index]["instID"];
                            irc.irc_irc = (string)this.fg_IRC.Rows[index]["irc"];
                            irc.irc_rcode = this.currentResult.rs_code;
                            irc.irc_id = -1;
                        }
                        if (irc != null)
                        {
                            // Setting irc_irc here also carries an edited code into an existing
                            // record.
                            irc.irc_irc = (string)this.fg_IRC.Rows[index]["irc"];
                            Common.m_db.InsertOrUpdateIRC(irc);
                        }
                    }
                    this.UpdateFgResults(oldResult, this.currentResult);
                }
                // Both paths end here: the editor closes and the result is deselected, so the next
                // click starts clean.
                this.gb_ResultDetail.Visible = false;
                Cursor.Current = Cursors.Default;
                this.lbl_ResultTab.Text = "Changes have been saved.";
                this.lbl_ResultTab.Visible = true;
                this.resetResult();
                this.ResultHasChange = false;
            }
        }
        #endregion

        #region Add New Range
        /// <summary>
        /// Opens the numeric range editor empty for a new range. resetRRSelect leaves
        /// currentRefRngNum null, which btn_refrange_Click reads as a new range.
        /// </summary>
        private void btn_AddNewRange_Click(object sender, EventArgs e)
        {

            this.resetRRSelect();
            this.tb_AgeLow.Text = string.Empty;
            this.tb_AgeHigh.Text = string.Empty;
            this.tb_sex.Text = string.Empty;
            this.tb_CritHigh.Text = string.Empty;
            this.tb_CritLow.Text = string.Empty;
            this.tb_low.Text = string.Empty;
            this.tb_high.Text = string.Empty;
            this.btn_refrange.Text = "Add";
            this.btn_RefRemove.Visible = false;
            this.gb_AlphaRange.Visible = false;
            this.gb_RefRange.Visible = true;
            this.tb_AgeLow.Focus();
        }
        #endregion

        #region Numeric Reference Ranges
        /// <summary>
        /// Loads the numeric grid from the database for the result's id. Limits are shown at
        /// currentResult.rs_dp decimal places and ages go through Common.returnAge. Each row keeps
        /// its xRefRngNum in the hidden column, which selection, update and removal all use to find
        /// it.
        /// </summary>
        private void setupRefRngFG(xSysResults res_)
        {

            this.initRefRngFG();
            foreach (xRefRngNum range in Common.m_db.ReadRefRngNum(res_.rs_id))
            {
                this.fg_RefRange.Rows.Add();
                this.fg_RefRange.Rows[this.fg_RefRange.Rows.Count - 1]["agelow"] = Common.returnAge(range.rr_agelow);
                this.fg_RefRange.Rows[this.fg_RefRange.Rows.Count - 1]["agehigh"] = Common.returnAge(range.rr_agehigh);
                this.fg_RefRange.Rows[this.fg_RefRange.Rows.Count - 1]["sex"] = range.rr_sex;
                this.fg_RefRange.Rows[this.fg_RefRange.Rows.Count - 1]["criticallow"] = Common.returnPrecisionResult(range.rr_criticallow, this.currentResult.rs_dp);
                this.fg_RefRange.Rows[this.fg_RefRange.Rows.Count - 1]["low"] = Common.returnPrecisionResult(range.rr_low, this.currentResult.rs_dp);
                this.fg_RefRange.Rows[this.fg_RefRange.Rows.Count - 1]["high"] = Common.returnPrecisionResult(range.rr_high, this.currentResult.rs_dp);
                this.fg_RefRange.Rows[this.fg_RefRange.Rows.Count - 1]["criticalhigh"] = Common.returnPrecisionResult(range.rr_criticalhigh, this.currentResult.rs_dp);
                this.fg_RefRange.Rows[this.fg_RefRange.Rows.Count - 1]["object"] = range;
            }
            // Only one of the two range grids is visible at a time.
            this.fg_AlphaRanges.Visible = false;
            this.fg_RefRange.Visible = true;
        }
        /// <summary>
        /// Cuts the numeric grid to its header row and names its columns, with the record in hidden
        /// column 4 between sex and the limits. MouseUp is detached first and attached last, so
        /// however often the grid is reset, the handler runs once per click.
        /// </summary>
        private void initRefRngFG()
        {

            this.fg_RefRange.MouseUp -= new MouseEventHandler(fg_RefRange_MouseUp);
            this.fg_RefRange.Rows.Count = 1;
            this.fg_RefRange.Cols.Count = 9;
            this.fg_RefRange.Cols[1].Name = "agelow";
            this.fg_RefRange.Cols[2].Name = "agehigh";
            this.fg_RefRange.Cols[3].Name = "sex";
            this.fg_RefRange.Cols[4].Name = "object";
            this.fg_RefRange.Cols[5].Name = "criticallow";
            this.fg_RefRange.Cols[6].Name = "low";
            this.fg_RefRange.Cols[7].Name = "high";
            this.fg_RefRange.Cols[8].Name = "criticalhigh";
            this.fg_RefRange.Cols[4].Visible = false;
            this.fg_RefRange.Rows[0]["agelow"] = "Age Low";
            this.fg_RefRange.Rows[0]["agehigh"] = "Age High";
            this.fg_RefRange.Rows[0]["sex"] = "Sex";
            this.fg_RefRange.Rows[0]["criticalhigh"] = "Crit Hi";
            this.fg_RefRange.Rows[0]["high"] = "High";
            this.fg_RefRange.Rows[0]["criticallow"] = "Crit Low";
            this.fg_RefRange.Rows[0]["low"] = "Low";
            this.fg_RefRange.AutoSizeCols();
            this.fg_RefRange.MouseUp += new MouseEventHandler(fg_RefRange_MouseUp);
        }
        /// <summary>
        /// Selects the clicked range for editing. A MouseRow below 1 is the header row or no row,
        /// and it is ignored. The previous selection is cleared before the new record is taken, and
        /// the editor switches to Update with Remove shown.
        /// </summary>
        private void fg_RefRange_MouseUp(object sender, MouseEventArgs e)
        {

            int mouseRow = this.fg_RefRange.MouseRow;
            if (mouseRow < 1)
                return;
            this.resetRRSelect();
            this.currentRefRngNum = (xRefRngNum)this.fg_RefRange.Rows[mouseRow]["object"];
            this.setupRRDetail(this.currentRefRngNum);
            this.gb_RefRange.Visible = true;
            this.btn_refrange.Text = "Update";
            this.btn_RefRemove.Visible = true;
        }
        /// <summary>
        /// Fills the editor from one range, formatting values the same way the grid does so the
        /// boxes match the row.
        /// </summary>
        private void setupRRDetail(xRefRngNum rr_)
        {

            this.tb_AgeLow.Text = Common.returnAge(rr_.rr_agelow);
            this.tb_AgeHigh.Text = Common.returnAge(rr_.rr_agehigh);
            this.tb_sex.Text = rr_.rr_sex;
            this.tb_CritHigh.Text = Common.returnPrecisionResult(rr_.rr_criticalhigh, this.currentResult.rs_dp);
            this.tb_CritLow.Text = Common.returnPrecisionResult(rr_.rr_criticallow, this.currentResult.rs_dp);
            this.tb_low.Text = Common.returnPrecisionResult(rr_.rr_low, this.currentResult.rs_dp);
            this.tb_high.Text = Common.returnPrecisionResult(rr_.rr_high, this.currentResult.rs_dp);
        }
        private void btn_refrange_Click(object sender, EventArgs e)
        {

            // Each limit box shows its crossed limit, or no error; a crossed range is not added.
            string[] items = { "CritLow", "Low", "High", "CritHigh" };
            TextBox[] boxes = { this.tb_CritLow, this.tb_low, this.tb_high, this.tb_CritHigh };
            bool crossed = false;
            for (int i = 0; i < items.Length; ++i)
            {
                string error;
                // Because |= always evaluates its right side, all four limits are compared and
                // marked even after one has failed.
                crossed |= !this.compareRefRng(items[i], out error);
                this.errResultTab.SetError(boxes[i], error);
            }
            if (crossed)
                return;
            // The change flag lets Save run; without it, Save returns at once.
            this.ResultHasChange = true;
            xRefRngNum range;
            // No selection means a new range: rr_id -1 tells Save to insert it, and Save replaces
            // rr_rsid -1 with the result's id. A selected range is the same object its grid row
            // holds, so it is edited in place.
            if (this.currentRefRngNum == null)
            {
                range = new xRefRngNum();
                range.rr_rsid = -1;
                range.rr_id = -1;
                this.btn_RefRemove.Visible = false;
            }
            else
            {
                range = this.currentRefRngNum;
                this.btn_RefRemove.Visible = true;
            }
            range.rr_agelow = Common.convertAge(this.tb_AgeLow.Text);
            range.rr_agehigh = Common.convertAge(this.tb_AgeHigh.Text);
            range.rr_low = Common.convertDecimal(this.tb_low.Text);
            range.rr_high = Common.convertDecimal(this.tb_high.Text);
            range.rr_criticallow = Common.convertDecimal(this.tb_CritLow.Text);
            range.rr_criticalhigh = Common.convertDecimal(this.tb_CritHigh.Text);
            range.rr_sex = this.tb_sex.Text;
            if (this.fg_RefRange.Rows.Count > 1)
            {
                // The record is found by reference. A selected range finds its own row, which is
                // rewritten; a new object finds none and is appended.
                int index = this.fg_RefRange.FindRow(range, 1, this.fg_RefRange.Cols.IndexOf("object"), false);
                if (index < 1)
                {
                    this.addRR(range);
                }
                else
                {
                    this.fg_RefRange.Rows[index]["criticallow"] = Common.returnPrecisionResult(range.rr_criticallow, this.currentResult.rs_dp);
                    this.fg_RefRange.Rows[index]["low"] = Common.returnPrecisionResult(range.rr_low, this.currentResult.rs_dp);
                    this.fg_RefRange.Rows[index]["high"] = Common.returnPrecisionResult(range.rr_high, this.currentResult.rs_dp);
                    this.fg_RefRange.Rows[index]["criticalhigh"] = Common.returnPrecisionResult(range.rr_criticalhigh, this.currentResult.rs_dp);
                    this.fg_RefRange.Rows[index]["agelow"] = Common.returnAge(range.rr_agelow);
                    this.fg_RefRange.Rows[index]["agehigh"] = Common.returnAge(range.rr_agehigh);
                    this.fg_RefRange.Rows[index]["sex"] = range.rr_sex;
                    this.fg_RefRange.Rows[index]["object"] = range;
                }
            }
            else
                this.addRR(range);
            // Dropping the selection here means the next click or Add starts fresh.
            this.resetRRSelect();
            this.fg_RefRange.Refresh();
            this.fg_RefRange.AutoSizeCols();
            this.gb_RefRange.Visible = false;
        }
        /// <summary>
        /// Appends one range row, formatted like setupRefRngFG, with the record in the hidden
        /// column.
        /// </summary>
        private void addRR(xRefRngNum rr)
        {

            this.fg_RefRange.Rows.Add();
            this.fg_RefRange.Rows[this.fg_RefRange.Rows.Count - 1]["agelow"] = Common.returnAge(rr.rr_agelow);
            this.fg_RefRange.Rows[this.fg_RefRange.Rows.Count - 1]["agehigh"] = Common.returnAge(rr.rr_agehigh);
            this.fg_RefRange.Rows[this.fg_RefRange.Rows.Count - 1]["sex"] = rr.rr_sex;
            this.fg_RefRange.Rows[this.fg_RefRange.Rows.Count - 1]["criticallow"] = Common.returnPrecisionResult(rr.rr_criticallow, this.currentResult.rs_dp);
            this.fg_RefRange.Rows[this.fg_RefRange.Rows.Count - 1]["low"] = Common.returnPrecisionResult(rr.rr_low, this.currentResult.rs_dp);
            this.fg_RefRange.Rows[this.fg_RefRange.Rows.Count - 1]["high"] = Common.returnPrecisionResult(rr.rr_high, this.currentResult.rs_dp);
            this.fg_RefRange.Rows[this.fg_RefRange.Rows.Count - 1]["criticalhigh"] = Common.returnPrecisionResult(rr.rr_criticalhigh, this.currentResult.rs_dp);
            this.fg_RefRange.Rows[this.fg_RefRange.Rows.Count - 1]["object"] = rr;
        }
        /// <summary>
        /// Ends the numeric selection: it clears the limit markers, restores the row's unselected
        /// style if the row is still in the grid, and clears currentRefRngNum.
        /// </summary>
        private void resetRRSelect()
        {

            // A refused range's markers go with it, so the next range opens without them.
            foreach (TextBox box in new[] { this.tb_CritLow, this.tb_low, this.tb_high, this.tb_CritHigh })
                this.errResultTab.SetError(box, "");
            if (this.currentRefRngNum == null)
                return;
            int index = this.fg_RefRange.FindRow(this.currentRefRngNum, 1, this.fg_RefRange.Cols.IndexOf("object"), false);
            if (index > 0)
                this.fg_RefRange.Rows[index].Style = this.csNotSelected;
            this.currentRefRngNum = null;
        }
        /// <summary>
        /// Only hides the editor; currentRefRngNum and the boxes stay until Add or a grid click
        /// resets them.
        /// </summary>
        private void btn_CancelRefRng_Click(object sender, EventArgs e)
        {

            this.gb_RefRange.Visible = false;
        }
        /// <summary>
        /// Removes the selected range from the grid, and from the database at once when it is
        /// stored (rr_id above 0). A range added since the last save is only in the grid.
        /// </summary>
        private void btn_RefRemove_Click(object sender, EventArgs e)
        {

            if (this.currentRefRngNum == null)
                return;
            // The reference is taken before resetRRSelect, which clears currentRefRngNum.
            xRefRngNum removed = this.currentRefRngNum;
            this.resetRRSelect();
            if (removed.rr_id > 0)
                Common.m_db.DeleteRefRngNum(removed);
            // The grid is rebuilt from the ranges that stay.
            List<xRefRngNum> ranges = new List<xRefRngNum>();
            // Rows are compared by reference with the removed record; header row 0 is skipped.
            for (int index = 1; index < this.fg_RefRange.Rows.Count; ++index)
            {
                if (this.fg_RefRange.Rows[index]["object"] != removed)
                    ranges.Add((xRefRngNum)this.fg_RefRange.Rows[index]["object"]);
            }
            // initRefRngFG cuts the grid back to the header, so the kept ranges are added again in
            // their old order.
            this.initRefRngFG();
            foreach (xRefRngNum rr in ranges)
                this.addRR(rr);
            this.fg_RefRange.AutoSizeCols();
            this.gb_RefRange.Visible = false;
        }
        #endregion

        #region Result Alpha Range
        /// <summary>
        /// Opens the alpha editor empty for a new value. The value box is enabled again because a
        /// grid click disables it.
        /// </summary>
        private void btn_AddNewAlphaRange_click(object sender, EventArgs e)
        {

            this.resetARSelect();
            this.tb_AlphaRangeValue.Text = string.Empty;
            this.cb_AlphaFlag.SelectedIndex = -1;
            this.gb_RefRange.Visible = false;
            this.btn_AlphaSaveUpdate.Text = "Save";
            this.btn_AlphaRangeRemove.Visible = false;
            this.tb_AlphaRangeValue.Enabled = true;
            this.gb_AlphaRange.Visible = true;
            this.tb_AlphaRangeValue.Focus();
        }
        /// <summary>
        /// Mirrors setupRefRngFG for the alpha ranges: the grid is rebuilt from the database for
        /// this result's id, each row keeping its xRefRngAlpha in the hidden "object" column.
        /// </summary>
        private void setupRefRngAlphaFG(xSysResults res_)
        {

            this.initRefRngAlphaFG();
            foreach (xRefRngAlpha alphaRange in Common.m_db.ReadRefRngAlphas(res_.rs_id))
                this.addAR(alphaRange);
            this.fg_AlphaRanges.AutoSizeCols();
            // The numeric grid is hidden so only the alpha grid shows.
            this.fg_RefRange.Visible = false;
            this.fg_AlphaRanges.Visible = true;
        }
        private void initRefRngAlphaFG()
        {

            // As in initRefRngFG, MouseUp is attached only once however often the grid is reset.
            this.fg_AlphaRanges.MouseUp -= new MouseEventHandler(fg_AlphaRanges_MouseUp);
            // The selection is cleared while its row still exists, so FindRow can find it and
            // restore its style before the rows go.
            this.resetARSelect();
            this.fg_AlphaRanges.Rows.Count = 1;
            this.fg_AlphaRanges.Cols.Count = 4;
            this.fg_AlphaRanges.Cols[1].Name = "value";
            this.fg_AlphaRanges.Cols[2].Name = "flag";
            this.fg_AlphaRanges.Cols[3].Name = "object";
            this.fg_AlphaRanges.Cols[3].Visible = false;
            this.fg_AlphaRanges.Rows[0]["value"] = "Value";
            this.fg_AlphaRanges.Rows[0]["flag"] = "Flag";
            this.fg_AlphaRanges.AutoSizeCols();
            this.fg_AlphaRanges.MouseUp += new MouseEventHandler(fg_AlphaRanges_MouseUp);
        }
        /// <summary>
        /// Appends one alpha row, showing the value and flag as stored, with the record in the
        /// hidden column.
        /// </summary>
        private void addAR(xRefRngAlpha ar)
        {

            this.fg_AlphaRanges.Rows.Add();
            this.fg_AlphaRanges.Rows[this.fg_AlphaRanges.Rows.Count - 1]["value"] = ar.ar_value;
            this.fg_AlphaRanges.Rows[this.fg_AlphaRanges.Rows.Count - 1]["flag"] = ar.ar_flag;
            this.fg_AlphaRanges.Rows[this.fg_AlphaRanges.Rows.Count - 1]["object"] = ar;
        }
        /// <summary>
        /// Ends the alpha selection; unlike resetRRSelect, it leaves the error markers alone.
        /// </summary>
        private void resetARSelect()
        {

            if (this.currentRefRngAlpha == null)
                return;
            int index = this.fg_AlphaRanges.FindRow(this.currentRefRngAlpha, 1, this.fg_AlphaRanges.Cols.IndexOf("object"), false);
            if (index > 0)
                this.fg_AlphaRanges.Rows[index].Style = this.csNotSelected;
            this.currentRefRngAlpha = null;
        }
        /// <summary>
        /// Opens the selected range in the editor. The value is what identifies a stored alpha
        /// range, so only its flag can be updated; a new value is a new range.
        /// </summary>
        private void fg_AlphaRanges_MouseUp(object sender, MouseEventArgs e)
        {

            int mouseRow = this.fg_AlphaRanges.MouseRow;
            // A MouseRow below 1 is the header or no row.
            if (mouseRow < 1)
                return;
            // The previous row loses its highlight before the new row gets csSelected.
            this.resetARSelect();
            this.currentRefRngAlpha = (xRefRngAlpha)this.fg_AlphaRanges.Rows[mouseRow]["object"];
            this.fg_AlphaRanges.Rows[mouseRow].Style = this.csSelected;
            this.tb_AlphaRangeValue.Text = this.currentRefRngAlpha.ar_value;
            this.tb_AlphaRangeValue.Enabled = false;
            this.cb_AlphaFlag.SelectedItem = this.currentRefRngAlpha.ar_flag;
            // Any marker left from an earlier add is cleared, since the value box cannot be edited
            // now.
            this.errResultTab.SetError(this.tb_AlphaRangeValue, "");
            this.gb_RefRange.Visible = false;
            this.btn_AlphaSaveUpdate.Text = "Update";
            this.btn_AlphaRangeRemove.Visible = true;
            this.gb_AlphaRange.Visible = true;
        }
        /// <summary>
        /// Adds an alpha range or changes the flag of the selected one, in the grid only. Checks
        /// stop at the first failure, so one marker shows at a time.
        /// </summary>
        private void btn_AlphaSaveUpdate_Click(object sender, EventArgs e)
        {

            if (this.tb_AlphaRangeValue.Text == string.Empty)
            {
                this.errResultTab.SetError(this.tb_AlphaRangeValue, "You must enter a value");
                return;
            }
            if (this.cb_AlphaFlag.SelectedIndex == -1)
            {
                this.errResultTab.SetError(this.cb_AlphaFlag, "You must select a flag");
                return;
            }
            if (this.currentRefRngAlpha == null)
            {
                // A value can have only one range.
                for (int index = 1; index < this.fg_AlphaRanges.Rows.Count; ++index)
                {
                    // The string comparison is ordinal and case-sensitive, so "Pos" and "pos"
                    // count as different values.
                    if ((string)this.fg_AlphaRanges.Rows[index]["value"] == this.tb_AlphaRangeValue.Text)
                    {
                        this.errResultTab.SetError(this.tb_AlphaRangeValue, "This value already has a range");
                        return;
                    }
                }
                // ar_rsid -1 marks a range that is not stored yet; Save sets the result's id.
                this.addAR(new xRefRngAlpha { ar_rsid = -1, ar_value = this.tb_AlphaRangeValue.Text, ar_flag = (string)this.cb_AlphaFlag.SelectedItem });
            }
            else
            {
                // The grid row holds this same object, so setting the flag changes the record Save
                // writes; the cell is rewritten so the grid shows the new flag.
                this.currentRefRngAlpha.ar_flag = (string)this.cb_AlphaFlag.SelectedItem;
                int index = this.fg_AlphaRanges.FindRow(this.currentRefRngAlpha, 1, this.fg_AlphaRanges.Cols.IndexOf("object"), false);
                if (index > 0)
                    this.fg_AlphaRanges.Rows[index]["flag"] = this.currentRefRngAlpha.ar_flag;
            }
            // As with the numeric ranges, the change reaches the database through Save.
            this.ResultHasChange = true;
            // Both markers are cleared once the range is accepted.
            this.errResultTab.SetError(this.tb_AlphaRangeValue, "");
            this.errResultTab.SetError(this.cb_AlphaFlag, "");
            this.resetARSelect();
            this.fg_AlphaRanges.AutoSizeCols();
            this.gb_AlphaRange.Visible = false;
        }
        /// <summary>
        /// Removes the selected range from the grid, and from the database at once when it is
        /// stored (ar_rsid above 0).
        /// </summary>
        private void btn_AlphaRangeRemove_Click(object sender, EventArgs e)
        {

            if (this.currentRefRngAlpha == null)
                return;
            // The reference is kept before resetARSelect clears currentRefRngAlpha.
            xRefRngAlpha removed = this.currentRefRngAlpha;
            this.resetARSelect();
            // A range with ar_rsid -1 was added since the last save and exists only in the grid.
            if (removed.ar_rsid > 0)
                Common.m_db.DeleteRefRngAlpha(removed);
            List<xRefRngAlpha> ranges = new List<xRefRngAlpha>();
            for (int index = 1; index < this.fg_AlphaRanges.Rows.Count; ++index)
            {
                if (this.fg_AlphaRanges.Rows[index]["object"] != removed)
                    ranges.Add((xRefRngAlpha)this.fg_AlphaRanges.Rows[index]["object"]);
            }
            // initRefRngAlphaFG leaves only the header row, so the kept ranges go back in their
            // old order.
            this.initRefRngAlphaFG();
            foreach (xRefRngAlpha ar in ranges)
                this.addAR(ar);
            this.fg_AlphaRanges.AutoSizeCols();
            this.gb_AlphaRange.Visible = false;
        }
        /// <summary>
        /// Unlike the numeric Cancel, this also ends the selection, so the row loses its highlight.
        /// </summary>
        private void btn_AlphaCancel_Click(object sender, EventArgs e)
        {

            this.resetARSelect();
            this.gb_AlphaRange.Visible = false;
        }
        #endregion

        #endregion
    }
}
