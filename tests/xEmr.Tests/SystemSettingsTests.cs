/*
 * Drives the System Settings screen the way a user would and checks both the prompts it raises and
 * what it stores. Run shows a MainScreen modally and executes a test's steps on the UI thread once
 * the screen is up. Meanwhile a timer answers or closes every other modal dialog and records its
 * caption. The helpers Open, Select, Set, Click, ClickRow and Error stand in for menu navigation,
 * typing, clicks and reading validation markers. Each test first gets a new database from
 * TestEnv.NewDb, seeds rows through Common.m_db, and afterwards reads the stored rows and params
 * back. The export test skips the screen, calls dExportCompendium.Export and compares the CSV line
 * by line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using xEmr.Model;
using xEngine.Framework;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace xEmr.Tests
{
    /// <summary>The System Settings screen, opened as the menu opens it, and its compendium export.</summary>
    public class SystemSettingsTests
    {
        /// <summary>
        /// Shows main modally, runs act once it is up and closes it. Meanwhile every other modal
        /// form (a message box; not a tray balloon) gets the button whose text is answer clicked,
        /// or is closed; after 30 s main is closed so a stuck path fails. Returns those forms'
        /// captions; an exception in act is thrown again here.
        /// </summary>
        static List<string> Run(MainScreen main, string answer, Action act)
        {
            // Holds the caption of each dialog the timer meets, in the order met; tests assert it
            // is empty, has a single entry, or holds exactly the expected captions.
            var asked = new List<string>();
            // The 30 s limit counts from entry, so it also covers building and showing the screen.
            DateTime deadline = DateTime.Now.AddSeconds(30);
            // A WinForms Timer ticks on the UI thread, so the handler runs between messages of
            // whichever modal loop is pumping, including the loop of a message box that act itself
            // opened.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList snapshots the forms first, because clicking or closing one changes
                    // Application.OpenForms while it is being enumerated; a dialog that survives a
                    // tick is recorded again on the next one.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != main && f.Visible && f.Modal).ToList())
                    {
                        asked.Add(f.Text);
                        // Ampersands mark access keys in button text, so "&No" still matches "No";
                        // All searches nested containers as well as the form's direct children.
                        Button b = All(f).OfType<Button>().FirstOrDefault(x => x.Text.Replace("&", "") == answer);
                        // With no matching button the dialog is closed anyway, so an unexpected
                        // prompt cannot block the test; its caption is still recorded.
                        if (b != null) b.PerformClick(); else f.Close();
                    }
                    // Closing main ends ShowDialog; a path that got stuck then fails on the test's
                    // assertions.
                    if (DateTime.Now > deadline) main.Close();
                };
                timer.Start();
                Exception failed = null;
                // BeginInvoke queues act behind the Shown handlers, so it runs inside the modal
                // loop after the screen is fully up; an exception there could not reach the test
                // through the message loop, so it is kept in failed.
                main.Shown += (s, e) => main.BeginInvoke(new Action(() =>
                {
                    try { act(); } catch (Exception ex) { failed = ex; }
                    // Main closes whether act succeeded or threw, which lets ShowDialog return.
                    main.Close();
                }));
                main.ShowDialog();
                // The screen is disposed before any rethrow; the timer is disposed when the using
                // block ends.
                main.Dispose();
                if (failed != null)
                    throw new Exception("The screen failed: " + failed.Message, failed);
            }
            return asked;
        }

        /// <summary>
        /// Depth-first: each child, then its descendants; c itself is not included.
        /// </summary>
        static IEnumerable<Control> All(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        /// <summary>A MainScreen with its menu, as EmrUIBase builds it, showing System Settings.</summary>
        static SystemSettings Open(out MainScreen main)
        {
            // The menu is attached to main, both as mainMenu and as a child control, before the
            // settings control is taken from it with getControl; the cast throws if that returns
            // another type.
            main = new MainScreen();
            var menu = new xMainMenu(main);
            main.mainMenu = menu;
            main.Controls.Add(menu);
            menu.Dock = DockStyle.Right;
            var ss = (SystemSettings)menu.getControl("SystemSettings");
            main.addControl(ss);
            return ss;
        }

        static void Select(SystemSettings ss, string page)
        {
            // Setting SelectedTab raises the tab-change events; DoEvents runs the messages they
            // queue, so the page's handlers have finished before the next step.
            TestEnv.Find<TabControl>(ss, "tab_SystemSettings").SelectedTab = TestEnv.Find<TabPage>(ss, page);
            Application.DoEvents();
        }

        /// <summary>The control gets the focus first, as the user's click gives it (the tab page's Enter runs then).</summary>
        static void Set(SystemSettings ss, string box, string text)
        {
            TextBox tb = TestEnv.Find<TextBox>(ss, box);
            tb.Focus();
            // Assigning Text raises TextChanged, as typing would.
            tb.Text = text;
        }

        static void Click(SystemSettings ss, string button)
        {
            Button b = TestEnv.Find<Button>(ss, button);
            // Focusing first moves focus off the previous control, so its Leave and validation run
            // before the click, as they would with the mouse.
            b.Focus();
            b.PerformClick();
        }

        /// <summary>A click on a data row of a grid, as the mouse gives it (column 1, the first shown).</summary>
        static void ClickRow(SystemSettings ss, string grid, int row)
        {
            var fg = TestEnv.Find<C1FlexGrid>(ss, grid);
            // The y coordinate is the middle of the given row, assuming rows of default height and
            // no scrolling; with DefaultSize 20, row 1 gives 1*20+10 = 30, inside 20..40. Row 0 is
            // the header, so data rows start at 1.
            var e = new MouseEventArgs(MouseButtons.Left, 1, 5, row * fg.Rows.DefaultSize + fg.Rows.DefaultSize / 2, 0);
            // OnMouseDown and OnMouseUp are protected, so reflection calls them; Invoke dispatches
            // virtually, so the grid's own overrides run and raise its mouse events.
            foreach (string m in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(m, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fg, new object[] { e });
        }

        static string Error(SystemSettings ss, string provider, string control)
        {
            // Reads the screen's private ErrorProvider by its field name; GetError yields "" when
            // the control carries no error.
            var err = (ErrorProvider)typeof(SystemSettings).GetField(provider, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ss);
            return err.GetError(TestEnv.Find<Control>(ss, control));
        }

        static int AddResult(string code, string name)
        {
            // The int returned by InsertSysResult serves as the result's id, for example as
            // rr_rsid in StoredRangeIsRemoved; units "mg/dL" and the host code "H-" + code are
            // what the export test expects, e.g. "H-GLU".
            return Common.m_db.InsertSysResult(new xSysResults { rs_id = -1, rs_code = code, rs_name = name, rs_units = "mg/dL", rs_hostirc = "H-" + code, rs_alpharangetext = "", rs_type = 0 });
        }

        [Fact]
        public void EmrResultsUpdateStoresTheParams()
        {
            TestEnv.NewDb();
            var ss = Open(out MainScreen main);
            var asked = Run(main, "OK", () =>
            {
                Select(ss, "tab_EmrResults");
                Set(ss, "tb_name", "North Lab");
                Set(ss, "tb_ReceivingFacility", "HOSP");
                // The Production choice must be stored as processing_id "P".
                TestEnv.Find<RadioButton>(ss, "rb_Production").Checked = true;
                Click(ss, "btn_EmrResultsUpdate");
            });
            Assert.Empty(asked);
            var stored = Common.m_db.ReadParams("EmrDesktopUI");
            Assert.Equal("North Lab", stored["producer_name"]);
            Assert.Equal("HOSP", stored["receiving_facility"]);
            Assert.Equal("P", stored["processing_id"]);
            // Checks the in-memory params as well as the database, so the update must refresh
            // Common.m_params too.
            Assert.Equal("North Lab", Common.m_params.ParamString("producer_name", ""));
        }

        [Fact]
        public void NewTestIsSavedWithItsResultAndInstrumentCode()
        {
            TestEnv.NewDb();
            var inst = new xdevices { device_id = -1, device_uid = Guid.NewGuid(), device_parent_uid = Guid.NewGuid(), device_name = "Chem1", device_description = "Chem One", device_type = (int)kvDeviceType.Chemistry };
            // The test later uses inst.device_id to look up the instrument code, so it relies on
            // InsertDevice filling in that id.
            Common.m_db.InsertDevice(inst);
            AddResult("GLU", "Glucose");
            var ss = Open(out MainScreen main);
            var asked = Run(main, "OK", () =>
            {
                Select(ss, "tab_TestConfiguration");
                Click(ss, "btn_NewTest");
                Set(ss, "tb_TestCode", "CHEM1");
                Set(ss, "tb_TestName", "Chem Panel");
                Set(ss, "tb_TestHostITC", "H-CHEM1");
                Click(ss, "btn_SelectResults");
                // The list holds result codes as strings, so the code itself is selected.
                TestEnv.Find<ListBox>(ss, "lb_From").SelectedItem = "GLU";
                Click(ss, "btn_Add");
                // Row 1 is the first data row; the code typed there must be stored against the
                // single device inserted above.
                TestEnv.Find<C1FlexGrid>(ss, "fg_ITC").Rows[1]["itc"] = "C1";
                Click(ss, "btn_TestSaveUpdate");
            });
            Assert.Empty(asked);
            Assert.Equal("Chem Panel", Common.m_db.ReadSysTest("CHEM1").ts_name);
            Assert.Equal("GLU", Common.m_db.ReadTestToResults("CHEM1").Single().tr_rscode);
            Assert.Equal("C1", Common.m_db.ReadITCByTcode("CHEM1", inst.device_id).itc_itc);
        }

        /// <summary>On a fresh screen and after another test was opened: Save before Select Results asks for a result and stores nothing.</summary>
        [Fact]
        public void NewTestWithoutResultsIsRefused()
        {
            TestEnv.NewDb();
            AddResult("GLU", "Glucose");
            Common.m_db.InsertSysTest(new xSysTests { ts_code = "CHEM1", ts_name = "Chem Panel", ts_hostitc = "H-CHEM1" });
            Common.m_db.InsertSysTestToResult(new xSysTestToResult { tr_tscode = "CHEM1", tr_rscode = "GLU" });
            // The same steps run twice, each on a new screen: once directly, and once after
            // opening stored test CHEM1 from its row, so results left from the opened test must
            // not count for the new one. Each pass expects exactly one prompt and no stored test.
            foreach (bool opened in new[] { false, true })
            {
                var ss = Open(out MainScreen main);
                var asked = Run(main, "OK", () =>
                {
                    Select(ss, "tab_TestConfiguration");
                    if (opened) ClickRow(ss, "fg_Tests", 1);
                    Click(ss, "btn_NewTest");
                    Set(ss, "tb_TestCode", "NORES");
                    Set(ss, "tb_TestName", "No Results");
                    Set(ss, "tb_TestHostITC", "H-NORES");
                    Click(ss, "btn_TestSaveUpdate");
                });
                Assert.Single(asked);
                Assert.Null(Common.m_db.ReadSysTest("NORES"));
            }
        }

        /// <summary>New result through the detail group; the range's ages are typed as the age boxes take them.</summary>
        static void NewResult(SystemSettings ss, string code, int type)
        {
            Click(ss, "btn_ResultNew");
            Set(ss, "tb_ResultCode", code);
            Set(ss, "tb_ResultName", "Result " + code);
            Set(ss, "tb_Units", "mmol/L");
            Set(ss, "tb_Hostitc", "H-" + code);
            Set(ss, "tb_HostOrder", "1");
            // Index 0 is numeric and 1 is alpha, as the rs_type assertions of the two save tests
            // show.
            TestEnv.Find<ComboBox>(ss, "cb_ResultType").SelectedIndex = type;
        }

        /// <summary>Also: the saved result, selected again, shows the range's age as it was typed.</summary>
        [Fact]
        public void NewNumericResultIsSavedWithItsRange()
        {
            TestEnv.NewDb();
            var ss = Open(out MainScreen main);
            // The shown age is captured inside act because the screen is disposed when Run
            // returns.
            object shownAge = null;
            var asked = Run(main, "OK", () =>
            {
                Select(ss, "tab_ResultConfiguration");
                NewResult(ss, "NA", 0);
                Set(ss, "tb_dp", "1");
                Click(ss, "btn_AddNewRange");
                // Ages are stored as numbers: "3M" becomes 2190 = 3 × 730 and "5Y" becomes 43800 =
                // 5 × 8760, a month counting as one twelfth of a year's 8760.
                Set(ss, "tb_AgeLow", "3M");
                Set(ss, "tb_AgeHigh", "5Y");
                Set(ss, "tb_sex", "M");
                Set(ss, "tb_low", "135");
                Set(ss, "tb_high", "145");
                Click(ss, "btn_refrange");
                Click(ss, "btn_Save_Update");
                // Reopening the saved result reloads its ranges, and the age must convert back to
                // "3M" rather than to an equal value in another unit.
                ClickRow(ss, "fg_Results", 1);
                shownAge = TestEnv.Find<C1FlexGrid>(ss, "fg_RefRange").Rows[1]["agelow"];
            });
            Assert.Empty(asked);
            xSysResults na = Common.m_db.ReadSysResult("NA");
            Assert.Equal(0, na.rs_type);
            xRefRngNum range = Common.m_db.ReadRefRngNum(na.rs_id).Single();
            Assert.Equal(2190, range.rr_agelow);
            Assert.Equal(5 * 8760, range.rr_agehigh);
            Assert.Equal(135m, range.rr_low);
            Assert.Equal(145m, range.rr_high);
            Assert.Equal("3M", shownAge);
        }

        /// <summary>A limit that is not a number does not end the program; a new range opens without the markers.</summary>
        [Fact]
        public void CrossedRangeIsShownAndNotAdded()
        {
            TestEnv.NewDb();
            var ss = Open(out MainScreen main);
            string error = null, cleared = null;
            int rows = -1;
            var asked = Run(main, "OK", () =>
            {
                Select(ss, "tab_ResultConfiguration");
                NewResult(ss, "NA", 0);
                Click(ss, "btn_AddNewRange");
                // The non-numeric critical low must not crash the check; the crossed pair 20 ≥ 10
                // is what is reported, on tb_low.
                Set(ss, "tb_CritLow", "x");
                Set(ss, "tb_low", "20");
                Set(ss, "tb_high", "10");
                Click(ss, "btn_refrange");
                error = Error(ss, "errResultTab", "tb_low");
                // Count 1 means only the header row, so the crossed range was not added.
                rows = TestEnv.Find<C1FlexGrid>(ss, "fg_RefRange").Rows.Count;
                // Starting a new range must clear the marker; GetError then returns "".
                Click(ss, "btn_AddNewRange");
                cleared = Error(ss, "errResultTab", "tb_low");
            });
            Assert.Empty(asked);
            Assert.Equal("Low Range cannot be Greater Than or Equal to High", error);
            Assert.Equal(1, rows);
            Assert.Equal("", cleared);
        }

        [Fact]
        public void StoredRangeIsRemoved()
        {
            TestEnv.NewDb();
            int rsId = AddResult("K", "Potassium");
            // One stored range, ages 0 to 8760, so selecting the result shows one data row.
            Common.m_db.InsertRefRngNum(new xRefRngNum { rr_id = -1, rr_rsid = rsId, rr_sex = "", rr_agelow = 0, rr_agehigh = 8760, rr_low = 3.5m, rr_high = 5.1m });
            var ss = Open(out MainScreen main);
            int rowsLeft = -1;
            var asked = Run(main, "OK", () =>
            {
                Select(ss, "tab_ResultConfiguration");
                ClickRow(ss, "fg_Results", 1);
                ClickRow(ss, "fg_RefRange", 1);
                Click(ss, "btn_RefRemove");
                // Minus 1 removes the header row from the count.
                rowsLeft = TestEnv.Find<C1FlexGrid>(ss, "fg_RefRange").Rows.Count - 1;
            });
            Assert.Empty(asked);
            Assert.Equal(0, rowsLeft);
            Assert.Empty(Common.m_db.ReadRefRngNum(rsId));
        }

        [Fact]
        public void NewAlphaResultIsSavedWithItsRange()
        {
            TestEnv.NewDb();
            var ss = Open(out MainScreen main);
            var asked = Run(main, "OK", () =>
            {
                Select(ss, "tab_ResultConfiguration");
                NewResult(ss, "UCOL", 1);
                Set(ss, "tb_RangeText", "Yellow");
                Click(ss, "btn_AddNewRange");
                Set(ss, "tb_AlphaRangeValue", "RED");
                TestEnv.Find<ComboBox>(ss, "cb_AlphaFlag").SelectedItem = "H";
                // The alpha range goes into the range grid first; saving the result then stores it
                // with the result.
                Click(ss, "btn_AlphaSaveUpdate");
                Click(ss, "btn_Save_Update");
            });
            Assert.Empty(asked);
            xSysResults ucol = Common.m_db.ReadSysResult("UCOL");
            Assert.Equal(1, ucol.rs_type);
            xRefRngAlpha range = Common.m_db.ReadRefRngAlphas(ucol.rs_id).Single();
            Assert.Equal("RED", range.ar_value);
            Assert.Equal("H", range.ar_flag);
        }

        [Fact]
        public void DuplicateResultCodeIsRefused()
        {
            TestEnv.NewDb();
            AddResult("GLU", "Glucose");
            var ss = Open(out MainScreen main);
            string error = null;
            Run(main, "OK", () =>
            {
                Select(ss, "tab_ResultConfiguration");
                NewResult(ss, "GLU", 0);
                Click(ss, "btn_Save_Update");
                error = Error(ss, "errResultTab", "tb_ResultCode");
            });
            // Matched by substring, so only this part of the message is fixed; the single stored
            // result shows the duplicate was not inserted.
            Assert.Contains("already been used", error);
            Assert.Single(Common.m_db.ReadSysResults());
        }

        /// <summary>Also: leaving the tab with the edit unsaved asks first, and No keeps the tab.</summary>
        [Fact]
        public void AutoAcceptSavesItsKeys()
        {
            TestEnv.NewDb();
            int id = Common.m_db.InsertPhysician(new xphysicians { enabled = true, physician_code = "DR1", physician_upin = "U1", physician_fname = "Ann", physician_lname = "Lee" });
            var ss = Open(out MainScreen main);
            TabPage left = null;
            // "No" answers the unsaved-edit WARNING; left records which tab is selected after the
            // attempt to switch to General.
            var asked = Run(main, "No", () =>
            {
                Select(ss, "tab_AutoAccept");
                TestEnv.Find<ComboBox>(ss, "cb_AutoAccept").SelectedItem = "abnormal";
                // Index 1 picks the physician inserted above, whose id must be what is stored.
                TestEnv.Find<ComboBox>(ss, "cb_DefaultPhysician").SelectedIndex = 1;
                Select(ss, "tab_General");
                left = TestEnv.Find<TabControl>(ss, "tab_SystemSettings").SelectedTab;
                Click(ss, "btn_AutoAcceptSave");
            });
            Assert.Equal(new[] { "WARNING" }, asked);
            Assert.Equal("tab_AutoAccept", left.Name);
            var stored = Common.m_db.ReadParams("EmrDesktopUI");
            Assert.Equal("abnormal", stored["auto_accept"]);
            Assert.Equal(id.ToString(), stored["default_physician"]);
        }

        [Fact]
        public void ExportWritesTestsAndTheirResults()
        {
            // NewDb returns a directory, used here as the folder for the exported file.
            string dir = TestEnv.NewDb();
            AddResult("GLU", "Glucose");
            AddResult("NA", "Sodium, serum");
            Common.m_db.InsertSysTest(new xSysTests { ts_code = "CHEM1", ts_name = "Chem Panel", ts_hostitc = "H-CHEM1" });
            Common.m_db.InsertSysTestToResult(new xSysTestToResult { tr_tscode = "CHEM1", tr_rscode = "GLU" });
            Common.m_db.InsertSysTestToResult(new xSysTestToResult { tr_tscode = "CHEM1", tr_rscode = "NA" });
            string file = Path.Combine(dir, "compendium.csv");
            using (var d = new dExportCompendium())
                d.Export(file);
            string[] lines = File.ReadAllLines(file);
            // The header comes first, then one line per test-result pair; a name containing a
            // comma is quoted, so the comma does not split the field.
            Assert.Equal(new[]
            {
                "Test Code,Test Name,Test Host Code,Result Code,Result Name,Units,Result Host Code",
                "CHEM1,Chem Panel,H-CHEM1,GLU,Glucose,mg/dL,H-GLU",
                "CHEM1,Chem Panel,H-CHEM1,NA,\"Sodium, serum\",mg/dL,H-NA",
            }, lines);
        }
    }
}
