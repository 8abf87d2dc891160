/*
 * Runs the system settings screen, a tab control whose pages edit the result message parameters,
 * tests and results. Each page's Enter handler fills its controls from Common.m_db or
 * Common.m_params only when isNewTab reports a real tab change. Change handlers then set that
 * page's flag, and the grid and New handlers check the flag before dropping edits. The grids keep
 * each record in a hidden "object" column, so a clicked or searched row maps back to its record,
 * and the save handlers write through Common.m_db. InitControl has to run before the tabs are
 * used, because it creates the shared row styles, the instrument list and the result type list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace xEmr
{
    public partial class SystemSettings : UserControl, IControlInit
    {
        // One selected / not selected style pair, shared by the test, result and range grids.
        CellStyle csSelected;
        CellStyle csNotSelected;
        /// <summary>
        /// The page the user is on; InitControl and each Enter handler set it after filling, and
        /// isDirty builds its deselect event from it.
        /// </summary>
        TabPage currentTabPage;
        // The tab page whose content was filled last; see isNewTab.
        TabPage loadedTabPage;
        // The instruments (device type 1) that the instrument code grids list, one row each.
        List<xEngine.Framework.xdevices> instrumentList;
        /// <summary>
        /// Filled when the Tests grid is rebuilt; isTestValid searches it for duplicate codes.
        /// </summary>
        List<xEngine.Framework.xSysTests> testList;
        /// <summary>
        /// Read when the Test Configuration tab is entered; the result picker offers these codes,
        /// so results added later show up only after the tab is entered again.
        /// </summary>
        List<xEngine.Framework.xSysResults> resultList;
        /// <summary>
        /// Null means a new test: isTestValid then checks for duplicate codes and save inserts.
        /// Otherwise it is the record behind the highlighted Tests row, and save updates it.
        /// </summary>
        xEngine.Framework.xSysTests currentlySelectedTest;
        /// <summary>
        /// The result shown in the detail group, either a grid record or the rs_id -1 placeholder
        /// from btn_ResultNew_Click.
        /// </summary>
        xEngine.Framework.xSysResults currentResult;
        xEngine.Framework.xRefRngNum currentRefRngNum;
        xEngine.Framework.xRefRngAlpha currentRefRngAlpha;
        // The instrument shown on the Instrument Configuration tab and its stored parameters.
        xEngine.Framework.xdevices currentInstrument;
        xEngine.Framework.xParamDictionary instrumentParams;
        // The sample id the Orders tab showed when it was filled; see btn_OrdersSave_Click.
        string shownSampleId;

        /// <summary>
        /// Unsaved-change flags, one per tab. TestHasChange, ResultHasChange and
        /// EMRResultsHasChanged are set by the Changed handlers below and cleared when their tab is
        /// filled.
        /// </summary>
        bool generalHasChange;
        bool ordersHasChange;
        bool TestHasChange;
        bool ResultHasChange;
        bool InstrumentParamsHasChanged;
        bool AutoAcceptHasChanged;
        bool EMRResultsHasChanged;

        public SystemSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MainScreen calls this once the screen is added. The first tab gets no Selected event,
        /// so its content and currentTabPage are set here.
        /// </summary>
        public void InitControl()
        {
            // The pair is added to fg_Tests's style collection, and the same CellStyle objects are
            // also assigned to fg_Results rows.
            csSelected = fg_Tests.Styles.Add("Selected");
            csSelected.BackColor = Color.Blue;
            csSelected.ForeColor = Color.White;
            // Derived from this control's Font, so a highlighted row keeps the screen's family and
            // size and changes only the weight.
            csSelected.Font = new Font(Font, FontStyle.Bold);

            csNotSelected = fg_Tests.Styles.Add("NotSelected");
            csNotSelected.BackColor = Color.White;
            csNotSelected.ForeColor = Color.Black;
            csNotSelected.Font = new Font(Font, FontStyle.Regular);

            // Read once here; initFgITC builds one row per entry of this list each time it
            // refills, without reading the devices again.
            instrumentList = Common.m_db.ReadDevices((int)xEngine.Framework.kvDeviceType.Chemistry);

            // SetupResultDetails sets SelectedValue to rs_type and the save stores SelectedIndex,
            // so each item's value is its index. The list is bound here, once the screen sits on
            // its form, because binding needs the form's BindingContext.
            cb_ResultType.DisplayMember = "Key";
            cb_ResultType.ValueMember = "Value";
            cb_ResultType.DataSource = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>("Numeric", 0),
                new KeyValuePair<string, int>("Alpha", 1)
            };
            // Binding a DataSource selects its first item, so the index is cleared to show no type
            // until a result is loaded.
            cb_ResultType.SelectedIndex = -1;

            // loadedTabPage is set to the General tab so that a later Enter on it is not treated
            // as a new tab and does not fill it again.
            initGeneral();
            loadedTabPage = tab_General;
            currentTabPage = tab_General;
        }

        /// <summary>
        /// The menu calls this before it leaves the screen. Leaving is treated like leaving the
        /// current tab: with unsaved changes the user is asked first. Returns true when the user
        /// chose to keep the unsaved changes; the menu then stays on this screen.
        /// </summary>
        public bool isDirty()
        {
            // The event carries the current page, its index and Cancel false; the Selecting
            // handler may set Cancel, and that value is returned.
            TabControlCancelEventArgs e = new TabControlCancelEventArgs(currentTabPage, tab_SystemSettings.TabPages.IndexOf(currentTabPage), false, TabControlAction.Deselecting);
            tab_SystemSettings_Selecting(this, e);
            return e.Cancel;
        }

        /// <summary>
        /// True when page is entered from another tab. Mono raises a tab page's Enter again on
        /// each focus move inside the page, which would fill it again over the user's edits, so
        /// the Enter handlers fill their page only when this is true.
        /// </summary>
        private bool isNewTab(TabPage page)
        {
            // Example: two Enter events on the Tests page in a row. The first records the page and
            // returns true, the second returns false, and this lasts until another page's Enter
            // replaces loadedTabPage.
            if (loadedTabPage == page)
                return false;
            loadedTabPage = page;
            return true;
        }

        /// <summary>
        /// Sets the value in Common.m_params only; the caller then stores the whole set at once.
        /// </summary>
        private void AddUpdateParam(string key, string value)
        {
            // The indexer adds a missing key or overwrites an existing one.
            Common.m_params[key] = value;
        }

        private void initEmrResults()
        {
            // Each key falls back to the given default when absent; only sending_app has a
            // non-empty default.
            tb_SendingApp.Text = Common.m_params.ParamString("sending_app", "xEmr");
            tb_SendingFacility.Text = Common.m_params.ParamString("sending_facility", "");
            tb_ReceivingApp.Text = Common.m_params.ParamString("receiving_app", "");
            tb_ReceivingFacility.Text = Common.m_params.ParamString("receiving_facility", "");
            // A missing processing_id defaults to "T" and shows Test; any other stored value, not
            // only "P", shows Production.
            if (Common.m_params.ParamString("processing_id", "T") == "T")
            {
                rb_Production.Checked = false;
                rb_Test.Checked = true;
            }
            else
            {
                rb_Production.Checked = true;
                rb_Test.Checked = false;
            }
            tb_code.Text = Common.m_params.ParamString("producer_id", "");
            tb_name.Text = Common.m_params.ParamString("producer_name", "");
            tb_addr1.Text = Common.m_params.ParamString("producer_addr1", "");
            tb_addr2.Text = Common.m_params.ParamString("producer_addr2", "");
            tb_City.Text = Common.m_params.ParamString("producer_city", "");
            tb_State.Text = Common.m_params.ParamString("producer_state", "");
            tb_Zip.Text = Common.m_params.ParamString("producer_zip", "");
            tb_Phone.Text = Common.m_params.ParamString("producer_phone", "");
            tb_Fax.Text = Common.m_params.ParamString("producer_fax", "");
            tb_Email.Text = Common.m_params.ParamString("producer_email", "");
            tb_MedDir.Text = Common.m_params.ParamString("producer_medicalDirector", "");
            tb_LabDir.Text = Common.m_params.ParamString("producer_labdirector", "");
            // Cleared after the fields are set, so change handlers raised while filling do not
            // leave the tab marked as changed.
            EMRResultsHasChanged = false;
            lbl_EmrResults.Visible = false;
        }

        private void btn_EmrResultsUpdate_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            AddUpdateParam("sending_app", tb_SendingApp.Text);
            AddUpdateParam("sending_facility", tb_SendingFacility.Text);
            AddUpdateParam("receiving_app", tb_ReceivingApp.Text);
            AddUpdateParam("receiving_facility", tb_ReceivingFacility.Text);
            // The same "P"/"T" mapping that initEmrResults reads back.
            AddUpdateParam("processing_id", rb_Production.Checked ? "P" : "T");
            AddUpdateParam("producer_id", tb_code.Text);
            AddUpdateParam("producer_name", tb_name.Text);
            AddUpdateParam("producer_addr1", tb_addr1.Text );
            AddUpdateParam("producer_addr2", tb_addr2.Text);
            AddUpdateParam("producer_city", tb_City.Text );
            AddUpdateParam("producer_state", tb_State.Text );
            AddUpdateParam("producer_zip", tb_Zip.Text );
            AddUpdateParam("producer_phone", tb_Phone.Text );
            AddUpdateParam("producer_fax", tb_Fax.Text );
            AddUpdateParam("producer_email", tb_Email.Text );
            AddUpdateParam("producer_medicalDirector", tb_MedDir.Text );
            AddUpdateParam("producer_labdirector", tb_LabDir.Text );
            // The whole parameter set is stored at once under "EmrDesktopUI" and then read back,
            // so Common.m_params is replaced by what the store now holds.
            Common.m_db.InsertOrReplaceParams(Common.m_params, "EmrDesktopUI");
            Common.m_params = Common.m_db.ReadParams("EmrDesktopUI");
            lbl_EmrResults.Text = "Changed have been saved";
            lbl_EmrResults.Visible = true;
            EMRResultsHasChanged = false;
            Cursor.Current = Cursors.Default;

        }

        private void emrResults_tb_TestChanged(object sender, EventArgs e)
        {
            // Setting the flag also hides the saved message, so it never shows next to unsaved
            // edits.
            EMRResultsHasChanged = true;
            lbl_EmrResults.Visible = false;
        }

        private void tab_EmrResults_Enter(object sender, EventArgs e)
        {
            if (!isNewTab(tab_EmrResults))
                return;
            initEmrResults();
            // Set only on a real tab change, so isDirty always refers to the page the user entered
            // last.
            currentTabPage = tab_EmrResults;
        }

        private void tab_TestConfiguration_Enter(object sender, EventArgs e)
        {      
            if (!isNewTab(tab_TestConfiguration))
                return;
            initTests();
            resultList = Common.m_db.ReadSysResults();
            lbl_FeedBack.Visible = false;
            currentTabPage = tab_TestConfiguration;
        }

        private void initTests()
        {
            // The grid is rebuilt before currentlySelectedTest is dropped, so no row highlight
            // needs clearing.
            addRemoveItems.Visible = false;
            initFGTests();
            gb_NewTest.Visible = false;
            TestHasChange = false;
            lbl_TestTab.Visible = false;
            currentlySelectedTest = null;
        }

        private void tests_Changed(object sender, EventArgs e)
        {
            TestHasChange = true;
            lbl_TestTab.Visible = false;
            // An exact type comparison, so only a plain TextBox sender has its error cleared; any
            // other control, including a TextBox subclass, keeps its error.
            if (sender.GetType() == typeof(TextBox))
                errTestTab.SetError((TextBox)sender, "");
        }

        private void initFGTests()
        {
            testList = Common.m_db.ReadSysTests();
            // The handler is removed before the rebuild and added again after it. A removal
            // followed by one addition leaves exactly one subscription however often this runs, so
            // a click never fires the handler twice.
            fg_Tests.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.fg_Tests_MouseUp);
            
            // Only header row 0 is kept. Column 0 stays unnamed, and data goes in columns 1 to 3.
            fg_Tests.Rows.Count = 1;
            fg_Tests.Cols.Count = 4;
            fg_Tests.Cols[1].Name = "code";
            fg_Tests.Cols[2].Name = "name";
            fg_Tests.Cols[3].Name = "object";

            fg_Tests.Rows[0]["code"] = "Code";
            fg_Tests.Rows[0]["name"] = "Test Name";

            // The hidden column holds the xSysTests instance that fg_Tests_MouseUp and
            // resetTestsFG read back.
            fg_Tests.Cols[3].Visible = false;
            foreach (xEngine.Framework.xSysTests t in testList)
            {
                fg_Tests.Rows.Add();
                fg_Tests.Rows[fg_Tests.Rows.Count - 1]["code"] = t.ts_code;
                fg_Tests.Rows[fg_Tests.Rows.Count - 1]["name"] = t.ts_name;
                fg_Tests.Rows[fg_Tests.Rows.Count - 1]["object"] = t;
            }
            
            fg_Tests.AutoSizeCols();
            fg_Tests.ExtendLastCol = true;

            fg_Tests.MouseUp += new System.Windows.Forms.MouseEventHandler(this.fg_Tests_MouseUp);
        }

        private void initFgITC()
        {
            // Columns: instrument description (read-only), instrument code (editable), the hidden
            // stored xSysITC or null, and the hidden device id that save needs to build new
            // records.
            fg_ITC.Rows.Count = 1;
            fg_ITC.Cols.Count = 5;
            fg_ITC.Cols[1].Name = "inst";
            fg_ITC.Cols[2].Name = "itc";
            fg_ITC.Cols[3].Name = "object";
            fg_ITC.Cols[4].Name = "instID";

            fg_ITC.Rows[0]["inst"] = "Instrument";
            fg_ITC.Rows[0]["itc"] = "Code";

            fg_ITC.Cols[3].Visible = false;
            fg_ITC.Cols[4].Visible = false;

            fg_ITC.Cols["inst"].AllowEditing = false;

            foreach (xEngine.Framework.xdevices d in instrumentList)
            {
                fg_ITC.Rows.Add();
                fg_ITC.Rows[fg_ITC.Rows.Count - 1]["inst"] = d.device_description;
                fg_ITC.Rows[fg_ITC.Rows.Count - 1]["instID"] = d.device_id;
                // With no test selected, every code cell stays empty and every object is null, so
                // save can only insert.
                if (currentlySelectedTest == null)
                {
                    fg_ITC.Rows[fg_ITC.Rows.Count - 1]["object"] = null;
                }
                else
                {
                    // One database read per instrument. Example: three instruments and a code
                    // stored only for the second; row 2 shows the code and holds its record, while
                    // rows 1 and 3 hold null until the user types a code.
                    xEngine.Framework.xSysITC itc = Common.m_db.ReadITCByTcode(currentlySelectedTest.ts_code, d.device_id);
                    if (itc != null)
                    {
                        fg_ITC.Rows[fg_ITC.Rows.Count - 1]["itc"] = itc.itc_itc;
                        fg_ITC.Rows[fg_ITC.Rows.Count - 1]["object"] = itc;
                    } else
                        fg_ITC.Rows[fg_ITC.Rows.Count - 1]["object"] = null;
                }
            }
            fg_ITC.AutoSizeCols();
            fg_ITC.ExtendLastCol = true;

        }

        private void resetTestsFG()
        {
            if (currentlySelectedTest != null)
            {
                // The row is found by the record object in the hidden column; when it is not
                // found, only the field is cleared.
                int i = fg_Tests.FindRow(currentlySelectedTest, 1, fg_Tests.Cols.IndexOf("object"), false);
                if (i > 0)
                {
                    fg_Tests.Rows[i].Style = csNotSelected;
                }
                currentlySelectedTest = null;
            }
        }
        private void fg_Tests_MouseUp(object sender, MouseEventArgs e)
        {
            // MouseRow is below 1 for the header or outside the rows, so those clicks are ignored.
            int i = fg_Tests.MouseRow;
            if (i < 1) return;
            // Answering No keeps the edits and leaves the current selection as it is.
            if (TestHasChange)
                if (MessageBox.Show("You have not saved your changes, Exit without saving changes?", "WARNING", MessageBoxButtons.YesNo) == DialogResult.No)
                    return;
            lbl_FeedBack.Visible = false;
            resetTestsFG();
            currentlySelectedTest = (xEngine.Framework.xSysTests)fg_Tests.Rows[i]["object"];
            fg_Tests.Rows[i].Style = csSelected;
            // Links are read on each click, so the picker shows what is stored, not what was last
            // edited.
            List<xEngine.Framework.xSysTestToResult> links = Common.m_db.ReadTestToResults(currentlySelectedTest.ts_code);
            addRemoveItems.initializeControl("Select Result", "Results for " + currentlySelectedTest.ts_code);
            // Each result goes to exactly one side. Example: results A, B and C with a stored link
            // only to B put A and C in the source list and B in the destination list.
            foreach (xEngine.Framework.xSysResults result in resultList)
            {
                xEngine.Framework.xSysTestToResult existingLink = links.Find(x => x.tr_rscode == result.rs_code);
                if (existingLink == null)
                {
                    addRemoveItems.AddToSource(result.rs_code);
                } else
                {
                    addRemoveItems.AddToDestination(existingLink.tr_rscode);
                }
            }
            addRemoveItems.Visible = true;

            tb_TestCode.Text = currentlySelectedTest.ts_code;
            tb_TestName.Text = currentlySelectedTest.ts_name;
            tb_TestHostITC.Text = currentlySelectedTest.ts_hostitc;
            // Called after currentlySelectedTest is set, so the instrument codes load for this
            // test.
            initFgITC();

            btn_AddITC.Visible = false;
            gb_NewTest.Visible = true;
            btn_TestSaveUpdate.Text = "Update";
            tb_TestCode.Enabled = false;
            tb_TestName.Focus();

            // Cleared last, because setting the text boxes above can raise tests_Changed.
            TestHasChange = false;
        }

        private void btn_NewTest_Click(object sender, EventArgs e)
        {
            if (TestHasChange)
                if (MessageBox.Show("You have not saved your changes, Exit without saving changes?", "WARNING", MessageBoxButtons.YesNo) == DialogResult.No)
                    return;
            // Offered only when there are no unsaved edits or the user agrees to drop them, as in
            // fg_Tests_MouseUp.
            lbl_FeedBack.Visible = false;
            gb_NewTest.Visible = true;

            // A null currentlySelectedTest is what makes isTestValid check for duplicate codes and
            // makes save take the insert path. The highlight of its row goes with it.
            resetTestsFG();
            currentlySelectedTest = null;
            tb_TestCode.Text = string.Empty;
            tb_TestName.Text = string.Empty;
            tb_TestHostITC.Text = string.Empty;
            tb_TestCode.Focus();

            btn_TestSaveUpdate.Text = "Save";

            addRemoveItems.Visible = false;
            // No result is chosen yet, so Save before Select Results asks for one.
            addRemoveItems.initializeControl("Select Result", "Results for ");

            // With no test selected, this fills every instrument row with an empty code.
            initFgITC();

            tb_TestCode.Enabled = true;
            tb_TestCode.Focus();
        }

        private void btn_SelectResults_Click(object sender, EventArgs e)
        {
            // Opening the picker requires a valid code and name, so the header below always names
            // a real code.
            if (isTestValid())
            {
                addRemoveItems.Visible = true;
                addRemoveItems.initializeControl("Select Result", "Results for " + tb_TestCode.Text);
                // Every result starts on the source side, as none is linked to a test that is not
                // yet stored.
                addRemoveItems.AddToSource(resultList);
                addRemoveItems.Focus();
            }
        }

        private void btn_TestSaveUpdate_Click(object sender, EventArgs e)
        {
            if (!isTestValid())
            {
                lbl_FeedBack.Text = "Check page for errors.";
                lbl_FeedBack.Visible = true;
                return;
            }
            lbl_FeedBack.Visible = false;
            
            // A test is stored only with at least one linked result, and this check runs before
            // anything is written.
            if (addRemoveItems.DestinationList.Count == 0)
            {
                MessageBox.Show("You have not selected any results to be associated with this Test.  You must have at least one results associated with a Test");
                return;
            }

            tb_TestName.Focus();

            Cursor.Current = Cursors.WaitCursor;
            // Insert path: the test, every chosen result link, and every instrument row with a
            // code are all written as new.
            if (currentlySelectedTest == null)
            {
                currentlySelectedTest = new xEngine.Framework.xSysTests { ts_code = tb_TestCode.Text, ts_name = tb_TestName.Text, ts_hostitc = tb_TestHostITC.Text };

                Common.m_db.InsertSysTest(currentlySelectedTest);
                // Kept in testList so the duplicate check sees the new code, although initFGTests
                // below reads the list again.
                testList.Add(currentlySelectedTest);
                foreach (string rsCode in addRemoveItems.DestinationList)
                {
                    xEngine.Framework.xSysTestToResult tr = new xEngine.Framework.xSysTestToResult { tr_tscode = currentlySelectedTest.ts_code, tr_rscode = rsCode };
                    Common.m_db.InsertSysTestToResult(tr);
                }

                // Row 0 is the header. instID was set from device_id by initFgITC, so the int cast
                // matches it.
                for (int i = 1; i < fg_ITC.Rows.Count; i++)
                {
                    if((string)fg_ITC.Rows[i]["itc"] != null)
                    {
                        xEngine.Framework.xSysITC itc = new xEngine.Framework.xSysITC
                        {
                            itc_inst = (int)fg_ITC.Rows[i]["instID"],
                            itc_itc = (string)fg_ITC.Rows[i]["itc"],
                            itc_tcode = tb_TestCode.Text
                        };
                        Common.m_db.InsertOrUpdateITC(itc);
                    }
                }
            }
            else
            {
                currentlySelectedTest.ts_hostitc = tb_TestHostITC.Text;
                currentlySelectedTest.ts_name = tb_TestName.Text;
                Common.m_db.UpdateSysTest(currentlySelectedTest);
                // Stored links are compared with the picker: destination codes with no link are
                // inserted, and source codes that have a link are deleted. Example: stored B and
                // C; the user moves A to the destination and C to the source; A is inserted, C is
                // deleted and B is untouched.
                List<xEngine.Framework.xSysTestToResult> existingTestToResult = Common.m_db.ReadTestToResults(currentlySelectedTest.ts_code);
                foreach (string rsCode in addRemoveItems.DestinationList)
                {
                    if (existingTestToResult.Find(x => x.tr_rscode == rsCode) == null)
                    {
                        xEngine.Framework.xSysTestToResult newLink = new xEngine.Framework.xSysTestToResult { tr_tscode = currentlySelectedTest.ts_code, tr_rscode = rsCode };
                        Common.m_db.InsertSysTestToResult(newLink);
                    }
                }

                foreach (string rsCode in addRemoveItems.SourceList)
                {
                    xEngine.Framework.xSysTestToResult deleteTestToResults = existingTestToResult.Find(x => x.tr_rscode == rsCode);
                    if (deleteTestToResults != null)
                    {
                        Common.m_db.DeleteSysTestToResults(deleteTestToResults);
                        // Also removed from the local list, so the list matches the store after
                        // the loop.
                        existingTestToResult.Remove(deleteTestToResults);
                    }
                }


                for (int i = 1; i < fg_ITC.Rows.Count; i++)
                {
                    // Rows with no stored record and an empty cell are skipped. An empty cell
                    // builds a new record with itc_id -1 that takes the cell's code.
                    xEngine.Framework.xSysITC itc = (xEngine.Framework.xSysITC)fg_ITC.Rows[i]["object"];
                    if (itc == null && !string.IsNullOrEmpty((string)fg_ITC.Rows[i]["itc"]))
                    {
                        itc = new xEngine.Framework.xSysITC
                         {
                             itc_inst = (int)fg_ITC.Rows[i]["instID"],
                             itc_itc = (string)fg_ITC.Rows[i]["itc"],
                             itc_tcode = tb_TestCode.Text,
                             itc_id = -1
                         };
                    }
                    
                    if (itc != null)
                    {
                        // A stored record is written back with whatever the cell now holds, so an
                        // edited code replaces the old one in place.
                        itc.itc_itc = (string)fg_ITC.Rows[i]["itc"];
                        Common.m_db.InsertOrUpdateITC(itc);
                    }
                } 

            }

            lbl_TestTab.Text = "Changes have been saved.";
            lbl_TestTab.Visible = true;
            Cursor.Current = Cursors.Default;
            gb_NewTest.Visible = false;
            // The grid is rebuilt from the database, which also drops the row highlight.
            initFGTests();
            TestHasChange = false;
        }

 
        private void btn_AddITC_Click(object sender, EventArgs e)
        {
            if (tb_TestCode.Text == string.Empty)
            {
                errTestTab.SetError(tb_TestCode, "You must specify a result code to add Instrument Result Codes");
                return;
            }
            // The grid is refilled for the current selection before the add button is hidden.
            gb_TestITC.Visible = true;
            initFgITC();

            btn_AddITC.Visible = false;
        }

        private bool isTestValid()
        {
            // Every check runs, so all failing fields get their error marks in one pass.
            bool isGood = true;
            if (tb_TestCode.Text == string.Empty)
            {
                errTestTab.SetError(tb_TestCode, "You must enter a Test Code before you can add results");
                isGood = false;
            }
            if (tb_TestName.Text == string.Empty)
            {
                errTestTab.SetError(tb_TestName, "You must enter a test name before adding results");
                isGood = false;
            }
            // The duplicate check applies only to new tests. Example: with "GLU" stored, a new
            // test coded "GLU" fails, while editing the existing GLU passes because its code box
            // is disabled.
            if(currentlySelectedTest == null)
                if (testList.Find(t => t.ts_code == tb_TestCode.Text) != null)
                {
                    errTestTab.SetError(tb_TestCode, "This Test Code has already been used, you must select another");
                    isGood = false;
                }
            return isGood;
        }

        private void tab_ResultConfiguration_Enter(object sender, EventArgs e)
        {
            if (!isNewTab(tab_ResultConfiguration))
                return;
            lbl_FeedBack.Visible = false;
            initResults();
            clearResult();
            // Cleared after the fills above, so filling does not count as a change.
            ResultHasChange = false;
            currentTabPage = tab_ResultConfiguration;
        }
        
        private void initResults()
        {
            InitResultsFG();
            // The instrument result code grid is emptied to its header until a result is chosen.
            fg_IRC.Rows.Count = 1;
            ResultHasChange = false;
            lbl_ResultTab.Visible = false;
        }

        private void results_Changed(object sender, EventArgs e)
        {
            ResultHasChange = true;
            lbl_ResultTab.Visible = false;
            // Any control may raise this, so the sender is cast to Control to clear its error
            // mark.
            errResultTab.SetError((Control)sender, "");
        }

        private void InitResultsFG()
        {
            // The same remove-then-add pattern as initFGTests, keeping exactly one MouseDown
            // subscription.
            fg_Results.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.fg_Results_MouseDown);
            // A fresh local read, kept apart from resultList, which the Tests tab's picker uses.
            List<xEngine.Framework.xSysResults> results = Common.m_db.ReadSysResults();

            fg_Results.Rows.Count = 1;
            fg_Results.Cols.Count = 5;
            fg_Results.Cols[1].Name = "code";
            fg_Results.Cols[2].Name = "name";
            fg_Results.Cols[3].Name = "object";
            fg_Results.Cols[4].Name = "hostorder";

            fg_Results.Rows[0]["code"] = "Code";
            fg_Results.Rows[0]["name"] = "Name";
            fg_Results.Rows[0]["hostorder"] = "Host Order";

            fg_Results.Cols[3].Visible = false;
            foreach (xEngine.Framework.xSysResults r in results)
            {
                AddToFgResults(r);
            }
            fg_Results.AutoSizeCols();

            fg_Results.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fg_Results_MouseDown);
        }

        private void fg_Results_MouseDown(object sender, MouseEventArgs e)
        {
            int i = fg_Results.MouseRow;
            if (i < 1) return;
            lbl_FeedBack.Visible = false;

            if (currentResult != null)
            {
                // The previous selection is found by its record object and unhighlighted before
                // the new row is marked.
                int foundRow = fg_Results.FindRow(currentResult, 1, fg_Results.Cols.IndexOf("object"), false);
                if (foundRow > 0)
                {
                    fg_Results.Rows[foundRow].Style = csNotSelected;
                    currentResult = null;
                }
            }
            currentResult = (xEngine.Framework.xSysResults)fg_Results.Rows[i]["object"];
            fg_Results.Rows[i].Style = csSelected;
            // SetupResultDetails sets currentResult again and fills every detail field from the
            // record.
            SetupResultDetails(currentResult);

            gb_ResultDetail.Visible = true;
            tb_ResultCode.Enabled = false;
            tb_ResultName.Focus();
        }

        private void btn_ResultNew_Click(object sender, EventArgs e)
        {
            clearResult();
            fg_RefRange.Visible = true;
            btn_Save_Update.Text = "Save";
            // A placeholder with rs_id -1 makes SetupResultDetails label the button "Save". Its
            // rs_type of -1 matches no combo item, so the type stays empty.
            currentResult = new xEngine.Framework.xSysResults { rs_id = -1, rs_code = "", rs_name = "", rs_dp = 0, rs_type = -1, rs_units = String.Empty };
            SetupResultDetails(currentResult);
            gb_rtc.Visible = true;
            btn_AddIRC.Visible = false;

            gb_ResultDetail.Visible = true;
            tb_ResultCode.Enabled = true;
            // The decimal places box is disabled, so a new result keeps the 0 shown from the
            // placeholder unless something enables it later.
            tb_dp.Enabled = false;
            tb_ResultCode.Focus();
        }

        private void AddToFgResults(xEngine.Framework.xSysResults obj)
        {
            // Appends one row and stores the record in the hidden column, as initFGTests does.
            fg_Results.Rows.Add();
            fg_Results.Rows[fg_Results.Rows.Count - 1]["code"] = obj.rs_code;
            fg_Results.Rows[fg_Results.Rows.Count - 1]["name"] = obj.rs_name;
            fg_Results.Rows[fg_Results.Rows.Count - 1]["hostorder"] = obj.rs_hostorder;
            fg_Results.Rows[fg_Results.Rows.Count - 1]["object"] = obj;
        }

        private void UpdateFgResults(xEngine.Framework.xSysResults objOld, xEngine.Framework.xSysResults objNew)
        {
            // Finds the row by the old record object and stores the new one there, so later
            // lookups must use objNew. If no row holds objOld, nothing changes.
            int i = fg_Results.FindRow(objOld, 1, fg_Results.Cols.IndexOf("object"), false);
            if (i < 1) return;
            fg_Results.Rows[i]["code"] = objNew.rs_code;
            fg_Results.Rows[i]["name"] = objNew.rs_name;
            fg_Results.Rows[i]["hostorder"] = objNew.rs_hostorder;
            fg_Results.Rows[i]["object"] = objNew;
        }

        private void SetupResultDetails(xEngine.Framework.xSysResults res_)
        {
            currentResult = res_;
            tb_ResultCode.Text = res_.rs_code;
            tb_ResultName.Text = res_.rs_name;
            tb_Units.Text = res_.rs_units;
            tb_dp.Text = res_.rs_dp.ToString();
            tb_RangeText.Text = res_.rs_alpharangetext;
            tb_Hostitc.Text = res_.rs_hostirc;
            tb_HostOrder.Text = res_.rs_hostorder.ToString();
            // The index is cleared first, so a type value with no matching item leaves the combo
            // empty instead of keeping the previous selection. The type is read before that:
            // under Mono, clearing the bound combo from "Alpha" passes through "Numeric", whose
            // handler sets currentResult.rs_type to 0.
            int type = res_.rs_type;
            cb_ResultType.SelectedIndex = -1;

            cb_ResultType.SelectedValue = type;

            // Example: an rs_id of -1 from the placeholder shows "Save", and a stored id such as 7
            // shows "Update".
            if (res_.rs_id < 1)
                btn_Save_Update.Text = "Save";
            else
                btn_Save_Update.Text = "Update";

            // Both range groups start hidden each time a result is shown.
            gb_AlphaRange.Visible = false;
            gb_RefRange.Visible = false;

            initFgIRC();
        }

        private void btn_AddIRC_Click(object sender, EventArgs e)
        {
            if (tb_ResultCode.Text == string.Empty)
            {
                errResultTab.SetError(tb_ResultCode, "You must specify a result code to add Instrument Result Codes");
                return;
            }
            // The grid is refilled for the current result before the add button is hidden.
            gb_rtc.Visible = true;
            initFgIRC();

            btn_AddIRC.Visible = false;
        }

        private xEngine.Framework.xSysResults SetupxResultStaticClass()
        {
            // Builds a new record from the form; only the fields set below are taken from it.
            return SetupResultStaticClass(new xEngine.Framework.xSysResults());
        }

        private xEngine.Framework.xSysResults SetupResultStaticClass(xEngine.Framework.xSysResults res_)
        {
            // The fields of the given object are overwritten in place and the same object is
            // returned; rs_id is left as it was.
            res_.rs_code = tb_ResultCode.Text;
            res_.rs_name = tb_ResultName.Text;
            res_.rs_units = tb_Units.Text;
            res_.rs_hostirc = tb_Hostitc.Text;
            // Zero is the fallback. Example: "2" stores 2, while a blank box or "two" fails
            // TryParse and keeps 0.
            res_.rs_hostorder = 0;
            res_.rs_dp = 0;
            // The index stands in for the type value because each item's value equals its index;
            // with no selection it stores -1.
            res_.rs_type = cb_ResultType.SelectedIndex;
           
            int i = 0;
            if (int.TryParse(tb_dp.Text, out i))
                res_.rs_dp = i;
            
            int j = 0;
            if (int.TryParse(tb_HostOrder.Text, out j))
                res_.rs_hostorder = j;

            res_.rs_alpharangetext = tb_RangeText.Text;
            return res_;
        }

        private void btn_AddTest_Click(object sender, EventArgs e)
        {
            // The detail fields are reset before the reference range grid is built and shown.
            resetResult();
            clearResult();
            fg_RefRange.Visible = false;
            gb_RefRange.Visible = false;

            btn_Save_Update.Text = "Save";
            initRefRngFG();
            fg_RefRange.Visible = true;
            gb_ResultDetail.Visible = true;
            tb_ResultCode.Focus();
        }

    }
}
