/*
 * Lets the user view and edit four groups of settings, each tab following one cycle. Entering a
 * tab fills its controls from stored parameters unless isNewTab returns false. Edits set that
 * tab's change flag and hide its saved label. Save validates the values, writes them, shows the
 * label and clears the flag. The General, Orders and Auto Accept tabs pass values through
 * AddUpdateParam and then saveParams, while the Instrument tab keeps its own instrumentParams for
 * the selected xdevices entry and writes them under that device's name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using xEngine.Framework;

namespace xEmr
{
    /// <summary>
    /// The General, Orders, Auto Accept and Instrument Configuration tabs. Each shows the settings
    /// the program reads, marks its change flag on edit and stores them with its Save button: the
    /// first three under "EmrDesktopUI" as the EMR Results tab does, the instrument's under its
    /// device_name. A tab is filled when it is entered from another tab.
    /// </summary>
    public partial class SystemSettings : UserControl, IControlInit
    {
        /// <summary>
        /// Stores Common.m_params under "EmrDesktopUI" and reads them back, as
        /// btn_EmrResultsUpdate_Click does.
        /// </summary>
        private void saveParams()
        {
            Common.m_db.InsertOrReplaceParams(Common.m_params, "EmrDesktopUI");
            // The read-back replaces Common.m_params with what the database now holds under
            // "EmrDesktopUI", so later readers see the stored values.
            Common.m_params = Common.m_db.ReadParams("EmrDesktopUI");
        }

        /// <summary>
        /// Selects the item equal to value; an unknown value selects the first item.
        /// </summary>
        private static void selectItem(ComboBox cb, string value)
        {
            // Setting SelectedItem to text not among the items leaves SelectedIndex at -1, which
            // triggers the fallback. For example, a stored date_format missing from the list shows
            // the first format, and the next save stores that one. The box must hold at least one
            // item, since index 0 is set without a check.
            cb.SelectedItem = value;
            if (cb.SelectedIndex == -1)
                cb.SelectedIndex = 0;
        }

        /// <summary>
        /// Marks the box in error unless its text is a whole number from min to max.
        /// </summary>
        private bool isNumberBetween(TextBox tb, int min, int max, string error)
        {
            int i;
            // TryParse rejects blanks, decimals and numbers beyond the int range, and the bounds
            // are inclusive. A port of 65535 passes, while 65536 or "80.5" fails.
            if (int.TryParse(tb.Text, out i) && i >= min && i <= max)
                return true;
            // The mark stays until the change handler for that box clears it on the next edit.
            errSettings.SetError(tb, error);
            return false;
        }

        /// <summary>
        /// Every check box setting is stored as this lowercase text.
        /// </summary>
        private static string boolParam(CheckBox ckb)
        {
            return ckb.Checked ? "true" : "false";
        }

        #region General
        private void tab_General_Enter(object sender, EventArgs e)
        {
            // When returning early, the controls keep whatever the user left in them.
            // currentTabPage moves only after a refill.
            if (!isNewTab(tab_General))
                return;
            initGeneral();
            currentTabPage = tab_General;
        }

        private void initGeneral()
        {
            selectItem(cb_DateFormat, Common.m_params.ParamString("date_format", "MM/dd/yyyy"));
            selectItem(cb_TimeFormat, Common.m_params.ParamString("time_format", "24 hour"));
            tb_PortNumber.Text = Common.m_params.ParamString("port_number", "10001");
            tb_ConnectionLimit.Text = Common.m_params.ParamString("connection_limit", "-1");
            // The level's ToString text must equal one of cb_LogLevel's items, or selectItem shows
            // the first item instead.
            selectItem(cb_LogLevel, Common.m_params.GetLogLevel("log_level", LL.Debug).ToString());
            tb_InqueWaitTime.Text = Common.m_params.ParamString("inque_waittime", "10");
            tb_DownloadWaitTime.Text = Common.m_params.ParamString("download_waittime", "10");
            ckb_UseNormalRanges.Checked = Common.m_params.ParamBool("use_normalranges", "false");
            ckb_CriticalLessThan.Checked = Common.m_params.ParamBool("critical_lessthan", "False");
            ckb_CriticalGreaterThan.Checked = Common.m_params.ParamBool("critical_greaterthan", "False");
            ckb_LowLessThan.Checked = Common.m_params.ParamBool("low_lessthan", "False");
            ckb_HighGreaterThan.Checked = Common.m_params.ParamBool("high_greaterthan", "False");
            // Filling the controls raised general_Changed.
            generalHasChange = false;
            lbl_General.Visible = false;
        }

        private void general_Changed(object sender, EventArgs e)
        {
            generalHasChange = true;
            lbl_General.Visible = false;
            errSettings.SetError((Control)sender, "");
        }

        private void btn_GeneralSave_Click(object sender, EventArgs e)
        {
            // The checks are joined with &= rather than && so that every box is checked and all
            // bad boxes are marked at once. For example, a port of 0 and a wait of "abc" are both
            // flagged. Nothing is written if any check fails.
            bool isGood = isNumberBetween(tb_PortNumber, 1, 65535, "The port number must be between 1 and 65535");
            // With int.MaxValue as the upper bound, any parsed whole number from -1 up passes, and
            // -2 fails.
            isGood &= isNumberBetween(tb_ConnectionLimit, -1, int.MaxValue, "The connection limit must be a whole number, -1 for no limit");
            isGood &= isNumberBetween(tb_InqueWaitTime, 1, 1000000, "The wait must be a whole number above 0");
            isGood &= isNumberBetween(tb_DownloadWaitTime, 1, 1000000, "The wait must be a whole number above 0");
            if (!isGood)
                return;
            Cursor.Current = Cursors.WaitCursor;
            AddUpdateParam("date_format", (string)cb_DateFormat.SelectedItem);
            AddUpdateParam("time_format", (string)cb_TimeFormat.SelectedItem);
            AddUpdateParam("port_number", tb_PortNumber.Text);
            AddUpdateParam("connection_limit", tb_ConnectionLimit.Text);
            AddUpdateParam("log_level", (string)cb_LogLevel.SelectedItem);
            AddUpdateParam("inque_waittime", tb_InqueWaitTime.Text);
            AddUpdateParam("download_waittime", tb_DownloadWaitTime.Text);
            AddUpdateParam("use_normalranges", boolParam(ckb_UseNormalRanges));
            AddUpdateParam("critical_lessthan", boolParam(ckb_CriticalLessThan));
            AddUpdateParam("critical_greaterthan", boolParam(ckb_CriticalGreaterThan));
            AddUpdateParam("low_lessthan", boolParam(ckb_LowLessThan));
            AddUpdateParam("high_greaterthan", boolParam(ckb_HighGreaterThan));
            // The label and the flag change only after saveParams returns, so an exception while
            // storing leaves the tab marked as changed.
            saveParams();
            lbl_General.Visible = true;
            generalHasChange = false;
            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region Orders
        private void tab_Orders_Enter(object sender, EventArgs e)
        {
            if (!isNewTab(tab_Orders))
                return;
            initOrders();
            currentTabPage = tab_Orders;
        }

        private void initOrders()
        {
            ckb_AutoMatch.Checked = Common.m_params.ParamBool("auto_match", "false");
            ckb_MatchOnMrn.Checked = Common.m_params.ParamBool("match_on_mrn", "false");
            ckb_AutoGenerateSample.Checked = Common.m_params.ParamBool("auto_generate_sample", "false");
            // Without a stored value the first id issued follows 100000 (Common.getAutoSampleId).
            shownSampleId = Common.m_params.ParamString("starting_sampleId", "100000");
            tb_StartingSampleId.Text = shownSampleId;
            ordersHasChange = false;
            lbl_Orders.Visible = false;
        }

        private void orders_Changed(object sender, EventArgs e)
        {
            ordersHasChange = true;
            lbl_Orders.Visible = false;
            errSettings.SetError((Control)sender, "");
        }

        private void btn_OrdersSave_Click(object sender, EventArgs e)
        {
            // Only emptiness is checked here, and whitespace alone counts as empty. The text is
            // not parsed as a number.
            if (tb_StartingSampleId.Text.Trim() == string.Empty)
            {
                errSettings.SetError(tb_StartingSampleId, "Enter the last Sample Id issued");
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            AddUpdateParam("auto_match", boolParam(ckb_AutoMatch));
            AddUpdateParam("match_on_mrn", boolParam(ckb_MatchOnMrn));
            AddUpdateParam("auto_generate_sample", boolParam(ckb_AutoGenerateSample));
            // Auto accept issues sample ids meanwhile; an unedited box would put an old one back.
            if (tb_StartingSampleId.Text != shownSampleId)
                AddUpdateParam("starting_sampleId", tb_StartingSampleId.Text.Trim());
            saveParams();
            // Records the box text as the shown value, so the next save writes starting_sampleId
            // only if the user edits it again.
            shownSampleId = tb_StartingSampleId.Text;
            lbl_Orders.Visible = true;
            ordersHasChange = false;
            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region Auto Accept
        private void tab_AutoAccept_Enter(object sender, EventArgs e)
        {
            if (!isNewTab(tab_AutoAccept))
                return;
            initAutoAccept();
            currentTabPage = tab_AutoAccept;
        }

        private void initAutoAccept()
        {
            selectItem(cb_AutoAccept, Common.m_params.ParamString("auto_accept", "never"));
            // Key is the text shown, Value the physician_id stored; 0 is no default physician.
            int defaultId = Common.m_params.ParamInt("default_physician", "0");
            // The "(none)" entry carries 0, which matches the ParamInt default. With no stored
            // default, or a stored id not found among the physicians, "(none)" stays selected.
            cb_DefaultPhysician.Items.Clear();
            cb_DefaultPhysician.Items.Add(new KeyValuePair<string, int>("(none)", 0));
            cb_DefaultPhysician.SelectedIndex = 0;
            foreach (xphysicians p in Common.m_db.ReadPhysicians(false))
            {
                cb_DefaultPhysician.Items.Add(new KeyValuePair<string, int>(p.physician_lname + ", " + p.physician_fname + " (" + p.physician_code + ")", p.physician_id));
                // When an entry is added, its index is Count - 1, so the matching physician
                // becomes the selection.
                if (p.physician_id == defaultId)
                    cb_DefaultPhysician.SelectedIndex = cb_DefaultPhysician.Items.Count - 1;
            }
            AutoAcceptHasChanged = false;
            lbl_AutoAccept.Visible = false;
        }

        private void autoAccept_Changed(object sender, EventArgs e)
        {
            // Unlike the other tabs, no error mark is cleared here, because this tab has no
            // validated boxes.
            AutoAcceptHasChanged = true;
            lbl_AutoAccept.Visible = false;
        }

        private void btn_AutoAcceptSave_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            AddUpdateParam("auto_accept", (string)cb_AutoAccept.SelectedItem);
            // The stored value is the entry's physician_id as text, so choosing "(none)" saves
            // "0". initAutoAccept always selects an entry, so the cast finds a KeyValuePair once
            // the tab has been filled.
            AddUpdateParam("default_physician", ((KeyValuePair<string, int>)cb_DefaultPhysician.SelectedItem).Value.ToString());
            saveParams();
            lbl_AutoAccept.Visible = true;
            AutoAcceptHasChanged = false;
            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region Instrument Configuration
        private void tab_InstrumentConfiguration_Enter(object sender, EventArgs e)
        {
            if (!isNewTab(tab_InstrumentConfiguration))
                return;
            initInstruments();
            currentTabPage = tab_InstrumentConfiguration;
        }

        private void initInstruments()
        {
            // Clearing currentInstrument makes the later SelectedIndex = 0 differ from it, so the
            // handler reloads the first device even if it was shown before. While the items are
            // cleared, the handler sees a null selection and returns.
            currentInstrument = null;
            cb_Instrument.Items.Clear();
            foreach (xdevices d in instrumentList)
                cb_Instrument.Items.Add(d);
            bool any = cb_Instrument.Items.Count > 0;
            ckb_CanDownload.Enabled = any;
            ckb_UseInstrumentUnits.Enabled = any;
            ckb_UseInstrumentRange.Enabled = any;
            // With no devices, the check boxes and Save stay disabled and currentInstrument stays
            // null.
            btn_InstrumentSave.Enabled = any;
            // Selecting the first instrument fills the check boxes.
            if (any)
                cb_Instrument.SelectedIndex = 0;
            // Covers the case with no devices, where no selection handler runs to reset the flag.
            InstrumentParamsHasChanged = false;
            lbl_Instrument.Visible = false;
        }

        /// <summary>
        /// Shows the chosen instrument's parameters. With unsaved changes to the one shown, the
        /// user is asked first, and answering No selects it again.
        /// </summary>
        private void cb_Instrument_SelectedIndexChanged(object sender, EventArgs e)
        {
            xdevices d = cb_Instrument.SelectedItem as xdevices;
            // A null selection happens while the list is cleared. Choosing the device already
            // shown, including the reselect after answering No, does not reload its values.
            if (d == null || d == currentInstrument)
                return;
            if (InstrumentParamsHasChanged && !okToChangeMessage())
            {
                // Reselecting raises this handler again with d equal to currentInstrument, which
                // returns at once, so the unsaved values and the flag are kept.
                cb_Instrument.SelectedItem = currentInstrument;
                return;
            }
            currentInstrument = d;
            // The whole stored set for the device is kept, so keys other than the three shown are
            // written back unchanged on save.
            instrumentParams = Common.m_db.ReadParams(d.device_name);
            ckb_CanDownload.Checked = instrumentParams.ParamBool("can_download", "false");
            // When a device has no stored value, downloading defaults to off, while instrument
            // units and range default to on.
            ckb_UseInstrumentUnits.Checked = instrumentParams.ParamBool("use_instrument_units", "true");
            ckb_UseInstrumentRange.Checked = instrumentParams.ParamBool("use_instrument_range", "true");
            // Setting the check boxes above raised instrument_Changed, so the flag is cleared
            // afterwards.
            InstrumentParamsHasChanged = false;
            lbl_Instrument.Visible = false;
        }

        private void instrument_Changed(object sender, EventArgs e)
        {
            InstrumentParamsHasChanged = true;
            lbl_Instrument.Visible = false;
        }

        private void btn_InstrumentSave_Click(object sender, EventArgs e)
        {
            // Nothing is saved until a device has been selected.
            if (currentInstrument == null)
                return;
            Cursor.Current = Cursors.WaitCursor;
            instrumentParams["can_download"] = boolParam(ckb_CanDownload);
            instrumentParams["use_instrument_units"] = boolParam(ckb_UseInstrumentUnits);
            instrumentParams["use_instrument_range"] = boolParam(ckb_UseInstrumentRange);
            // Unlike saveParams, this save does not read the values back. instrumentParams stays
            // the in-memory set that was just written.
            Common.m_db.InsertOrReplaceParams(instrumentParams, currentInstrument.device_name);
            lbl_Instrument.Visible = true;
            InstrumentParamsHasChanged = false;
            Cursor.Current = Cursors.Default;
        }
        #endregion
    }
}
