/*
 * xUnit tests that drive the WinForms shell in process: login, a full start and exit, menu
 * navigation, the dashboard, result log, patient import, physicians, the unsaved-edit prompts, and
 * the tray menu and output log. Each test starts with TestEnv.NewDb, seeds rows through
 * Common.m_db, then builds the screens directly or shows them modally. Answering keeps a UI timer
 * running that answers each message box or dialog that opens meanwhile, and ShowAndRun uses it to
 * run a test's steps inside a form's own modal loop. Common's static globals and the static
 * TimedOut flag are shared by all tests, so the tests reset what they change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using xEngine.Framework;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace xEmr.Tests
{
    /// <summary>The program's shell: login loop, main menu, tray and output log, and the screens the menu opens.</summary>
    public class ShellTests
    {
        /// <summary>
        /// Runs act while a timer answers every modal form that opens meanwhile other than own (the
        /// message boxes and the file dialog of the path; not a tray balloon): fill (if any) fills it in, then the
        /// button whose text is answer is clicked, or the form is closed. After 30 s own is closed,
        /// so a path that never ends fails instead of hanging (TimedOut tells). Returns the answered
        /// forms' captions.
        /// </summary>
        static List<string> Answering(string answer, Action act, Form own = null, Action<Form> fill = null)
        {
            // Forms already open before act are never answered; only those act opens count. The
            // shown form is added too, so its own ShowDialog is not mistaken for a message box.
            var keep = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            if (own != null) keep.Add(own);
            var answered = new List<string>();
            // The 30 s deadline is fixed once, on entry, and covers the whole of act.
            DateTime deadline = DateTime.Now.AddSeconds(30);
            // Reset on each call, so TimedOut only tells about the latest Answering call.
            TimedOut = false;
            // A Forms timer ticks on the UI thread, inside whatever modal loop act is running.
            // Disposing it after act returns means no tick outlives the call.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList copies the list first, because clicking or closing a form changes
                    // OpenForms while it is being walked. Non-modal forms, such as a tray balloon,
                    // are skipped.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !keep.Contains(f) && f.Visible && f.Modal).ToList())
                    {
                        // A form that is still open after this tick is handled and recorded again
                        // on a later tick.
                        answered.Add(f.Text);
                        fill?.Invoke(f);
                        // The search runs through nested controls as well. Mnemonic ampersands are
                        // stripped, so "&Yes" matches "Yes".
                        Button b = All(f).OfType<Button>().FirstOrDefault(x => x.Text.Replace("&", "") == answer);
                        if (b != null) b.PerformClick(); else f.Close();
                    }
                    // Only own is ever closed. Without own, a path that never ends still hangs.
                    if (DateTime.Now > deadline && own != null && own.Visible)
                    {
                        TimedOut = true;
                        own.Close();
                    }
                };
                timer.Start();
                // act runs synchronously, so this call returns only after act does, for example
                // once a ShowDialog inside it has ended.
                act();
            }
            return answered;
        }

        static bool TimedOut;

        static IEnumerable<Control> All(Control c)
        {
            // Depth first: each child comes first, followed by all its descendants, and a control
            // with no children yields nothing.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        /// <summary>Shows the form modally as the program does and runs act once it is up.</summary>
        static List<string> ShowAndRun(Form form, string answer, Action act, Action<Form> fill = null)
        {
            // BeginInvoke queues act to run after Shown returns, inside the dialog's message loop.
            // act must therefore end the dialog itself, or Answering closes it at the deadline.
            form.Shown += (s, e) => form.BeginInvoke(act);
            // Passing form as own keeps it from being answered and lets the deadline close it.
            return Answering(answer, () => form.ShowDialog(), form, fill);
        }

        /// <summary>A MainScreen with its menu, put together as EmrUIBase does.</summary>
        static MainScreen NewMainScreen(out xMainMenu menu)
        {
            var main = new MainScreen();
            // The menu is built around main, and main.mainMenu is then set, so each side can reach
            // the other before the menu is docked.
            menu = new xMainMenu(main);
            main.mainMenu = menu;
            main.Controls.Add(menu);
            menu.Dock = DockStyle.Right;
            return main;
        }

        /// <summary>
        /// OnKeyPress is protected, so it is reached through reflection. Only the first character
        /// is sent, so an empty text would throw at text[0].
        /// </summary>
        static void Type(TextBox box, string text)
        {
            // A user's typing raises KeyPress; Physicians notices edits by it.
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(box, new object[] { new KeyPressEventArgs(text[0]) });
            // Text is set after the key press, so the screen has already seen an edit when the new
            // value arrives.
            box.Text = text;
        }

        static xdevices AddDevice(string description, kvDeviceType type, bool onLine)
        {
            // The name is the description without spaces ("Chem One" gives "ChemOne"), and each
            // device gets fresh uids.
            var d = new xdevices { device_id = -1, device_uid = Guid.NewGuid(), device_parent_uid = Guid.NewGuid(), device_name = description.Replace(" ", ""), device_description = description, device_type = (int)type };
            Common.m_db.InsertDevice(d);
            // offLine is the inverse of onLine. The dashboard shows it as "ON LINE" or "Off Line".
            xClientDS.xDeviceInfo.Add(new xDeviceInfo { device = d, offLine = !onLine });
            return d;
        }

        /// <summary>Stores a run as xwm_InQue does: a results wire message around an ASTM record set.</summary>
        static void AddRun(xdevices device, string mrn, string specimen)
        {
            var storage = new xAstmStorage();
            // The lab id is "L" plus the MRN, so M2 gives LM2, as the result log's "Lab ID: LM2"
            // shows.
            var patient = new xAstmPatient(storage) { f02_SequenceNr = 1, f03_PracticeId = mrn, f04_LabId = "L" + mrn };
            patient.Orders.Add(new xAstmOrder(storage) { f02_SequenceNr = 1, f03_SpecimenIds = new List<string> { specimen } });
            storage.Header.Patients.Add(patient);
            var pb = new PacketBuffer();
            storage.Serialize(pb);
            // The blob is a copy of the buffer's used range, from 0 to Length.
            var msg = new xwmResults { BlobType = kvKey.xwmStorageAndResultBlob4jd, BinaryBlob = pb.GetRangeCopy(0, pb.Length) };
            Common.m_db.InsertResult(new xresult { uid = Guid.NewGuid(), source_device_uid = device.device_uid, timestamp = DateTime.Now, blob = msg.Serialize() });
        }

        [Fact]
        public void LoginWithSeededUserSucceeds()
        {
            TestEnv.NewDb();
            var login = new LoginScreen();
            ShowAndRun(login, "OK", () =>
            {
                TestEnv.Find<TextBox>(login, "tb_UID").Text = "admin";
                TestEnv.Find<TextBox>(login, "tb_UPW").Text = "admin";
                TestEnv.Find<Button>(login, "btn_Login").PerformClick();
            });
            Assert.Equal(eLogin.Sucessful, login.m_LoginStatus);
            Assert.Equal("admin", Common.m_loggedInUser.user_code);
        }

        [Fact]
        public void LoginWithWrongPasswordFails()
        {
            TestEnv.NewDb();
            var login = new LoginScreen();
            // The returned captions are the message boxes that were answered. The login stays open
            // after a failed attempt, so act closes it to end ShowDialog.
            var boxes = ShowAndRun(login, "OK", () =>
            {
                TestEnv.Find<TextBox>(login, "tb_UID").Text = "admin";
                TestEnv.Find<TextBox>(login, "tb_UPW").Text = "wrong";
                TestEnv.Find<Button>(login, "btn_Login").PerformClick();
                login.Close();
            });
            // The wrong password raises exactly one message box.
            Assert.Single(boxes);
            Assert.NotEqual(eLogin.Sucessful, login.m_LoginStatus);
            Assert.Null(Common.m_loggedInUser);
        }

        /// <summary>The whole start, of the Plus model with no header image on the machine: the login shows once, and Exit to Windows ends the program.</summary>
        [Fact]
        public void ExitToWindowsEndsTheProgram()
        {
            string dir = TestEnv.NewDb();
            // The model is written straight into the Info table of the new database before the
            // program starts, so the program reads it as xEmrPlus.
            using (var db = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(dir, "xEmr.db")))
            {
                db.Open();
                var cmd = new Mono.Data.Sqlite.SqliteCommand("UPDATE Info SET info_value = @model WHERE info_key = 'xEmrModel'", db);
                cmd.Parameters.AddWithValue("@model", "xEmrPlus");
                cmd.ExecuteNonQuery();
            }
            // Port 0 lets the system pick a free loopback port. The listener is stopped to release
            // it, and the port is then stored in the params the program reads.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Common.m_params["port_number"] = port.ToString();
            Common.m_db.InsertOrReplaceParams(Common.m_params, Common.me);

            int shown = 0;
            EventHandler onShow = (s, e) =>
            {
                var f = (LoginScreen)s;
                // VisibleChanged also fires on hiding, so only a visible login is counted.
                if (!f.Visible) return;
                shown++;
                // A second showing means the loop went on: end it another way so the test ends.
                f.BeginInvoke(new Action(() =>
                {
                    // The first showing clicks Exit to Windows. Any later showing aborts the login
                    // and closes it.
                    if (shown == 1) { TestEnv.Find<Button>(f, "btn_ExitToWindows").PerformClick(); }
                    else { f.m_LoginStatus = eLogin.Abort; f.Close(); }
                }));
            };
            var hooked = new HashSet<Form>();
            var before = Application.OpenForms.Cast<Form>().ToList();
            EmrUIBase program;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // hooked.Add is false for a form already seen, so each LoginScreen is hooked
                    // only once. onShow is called directly as well, because the form may already
                    // be visible when the timer finds it.
                    foreach (LoginScreen f in Application.OpenForms.OfType<LoginScreen>().Where(f => hooked.Add(f)).ToList())
                    {
                        f.VisibleChanged += onShow;
                        onShow(f, EventArgs.Empty);
                    }
                    // Any message box of a failed start.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is LoginScreen) && !before.Contains(f) && f.Visible).ToList())
                        f.Close();
                };
                timer.Start();
                // The constructor runs the whole program and returns only when it ends. The timer
                // ticks inside the program's own message loops.
                program = new EmrUIBase(new[] { "/rmrdb=" + dir });
            }
            // Every worker it started has ended.
            foreach (string worker in new[] { "m_ThreadxwmQueHandler", "m_ThreadxwmOutQueHandler", "m_ThreadAutoAccept", "m_ThreadAutoDownload" })
                Assert.True(((ThreadProcImpl)typeof(EmrUIBase).GetField(worker, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(program)).WaitForExit(0), worker);
            // Resetting these globals keeps the program's end from leaking into later tests.
            Common.processIcon = null;   // disposed by the program's end
            Common.m_hasOrders = false;
            Assert.Equal("xEmrPlus", Common.ModelName);
            // A count of 1 shows that Exit ended the loop rather than the abort branch.
            Assert.Equal(1, shown);
        }

        [Fact]
        public void MenuOpensEachScreenAndLogOutCloses()
        {
            TestEnv.NewDb();
            var main = NewMainScreen(out xMainMenu menu);
            // Dashboard goes in first, so the first entry in seen is the starting screen.
            main.addControl(menu.getControl("Dashboard"));
            var seen = new List<Type>();
            ShowAndRun(main, "OK", () =>
            {
                seen.Add(main.returnControl().GetType());
                // Each click replaces the current screen, so seen follows this order exactly.
                foreach (string b in new[] { "btn_ResultLog", "btn_PatientImport", "btn_Physicians", "btn_SystemSettings", "btn_Dashboard" })
                {
                    TestEnv.Find<Button>(menu, b).PerformClick();
                    seen.Add(main.returnControl().GetType());
                }
                // If Log Out did not close main, Answering would close it at the deadline and set
                // TimedOut.
                TestEnv.Find<Button>(menu, "btn_LogOut").PerformClick();
            });
            Assert.Equal(new[] { typeof(Dashboard), typeof(ResultLog), typeof(PatientImport), typeof(Physicians), typeof(SystemSettings), typeof(Dashboard) }, seen);
            Assert.False(TimedOut);   // Log Out closed the main screen
        }

        [Fact]
        public void DashboardListsDevicesWithStatusAndCounts()
        {
            TestEnv.NewDb();
            xdevices chem = AddDevice("Chem One", kvDeviceType.Chemistry, true);
            xdevices biopsy = AddDevice("Biopsy Two", kvDeviceType.Biopsy, false);
            AddRun(chem, "M1", "S1");
            var main = new MainScreen();
            var dash = new Dashboard();
            main.addControl(dash);
            try
            {
                var fg = TestEnv.Find<C1FlexGrid>(dash, "fg_Devices");
                // Three rows are the header row plus the two devices, at rows 1 and 2.
                Assert.Equal(3, fg.Rows.Count);
                Assert.Equal("Chem One", fg.Rows[1]["name"]);
                Assert.Equal("ON LINE", fg.Rows[1]["status"]);
                Assert.Equal("Biopsy Two", fg.Rows[2]["name"]);
                Assert.Equal("Off Line", fg.Rows[2]["status"]);
                // A Chemistry device's label reads "Samples to Review for", a Biopsy device's
                // reads "Orders to Match From", and the count box shows the one run stored for
                // Chem One.
                Assert.Equal("Samples to Review for: Chem One", TestEnv.Find<Label>(dash, "Lbl" + chem.device_id).Text);
                Assert.Equal("1", TestEnv.Find<TextBox>(dash, "Dev" + chem.device_id).Text);
                Assert.Equal("Orders to Match From: Biopsy Two", TestEnv.Find<Label>(dash, "Lbl" + biopsy.device_id).Text);
                Assert.Equal("0", TestEnv.Find<TextBox>(dash, "Dev" + biopsy.device_id).Text);
            }
            finally
            {
                dash.isDirty();
                main.Dispose();
            }
        }

        [Fact]
        public void ResultLogListsRunsAndRemovesChecked()
        {
            TestEnv.NewDb();
            xdevices chem = AddDevice("Chem One", kvDeviceType.Chemistry, true);
            AddRun(chem, "M1", "S1");
            AddRun(chem, "M2", "S2");
            var main = new MainScreen();
            var log = new ResultLog();
            main.addControl(log);
            var fg = TestEnv.Find<C1FlexGrid>(log, "fg_ResultLog");
            Assert.Equal(3, fg.Rows.Count);
            // The test does not fix the row order. m1 is whichever row holds M1, and 3 - m1 is the
            // other (1 gives 2, 2 gives 1).
            int m1 = ((string)fg.Rows[1]["display"]).Contains("MRN: M1 ") ? 1 : 2;
            Assert.Contains("MRN: M2 Lab ID: LM2 Specimen: S2", (string)fg.Rows[3 - m1]["display"]);
            Assert.Contains("Instrument: Chem One", (string)fg.Rows[m1]["display"]);

            // Ticking the delete column marks the M1 run for removal.
            fg.Rows[m1]["delete"] = true;
            var remove = TestEnv.Find<MenuStrip>(log, "menuStrip1").Items["RemoveToolStripMenuItem"];
            // Remove asks for confirmation, which is answered Yes.
            Answering("Yes", () => remove.PerformClick());

            Assert.Equal(2, fg.Rows.Count);
            // The checked run is gone from the database as well as from the grid.
            var left = Common.m_db.ReadResults();
            Assert.Single(left);
            Assert.Contains("MRN: M2 ", (string)fg.Rows[1]["display"]);
            main.Dispose();
        }

        [Fact]
        public void PatientImportImportsCsv()
        {
            string dir = TestEnv.NewDb();
            string csv = Path.Combine(dir, "patients.csv");
            // The rows cover a full patient, a blank MRN, an MRN already stored, and a row with
            // only two fields.
            File.WriteAllLines(csv, new[]
            {
                "MRN,First,Last,Middle,Sex,DOB",
                "P100,Ann,Smith,Beth,Female,1970-01-02",
                ",No,Mrn,,M,1980-01-01",
                "P200,Changed,Name,,M,1960-03-04",
                "P300,Short",
            });
            // P200 is stored beforehand so the test can show that the import leaves an existing
            // patient untouched.
            Common.m_db.InsertPatient(new xpatient { patient_mrn = "P200", patient_fname = "Old", patient_lname = "Patient", patient_initial = "", patient_sex = "F", patient_ssn = "", patient_dob = new DateTime(1950, 5, 6) });

            var main = NewMainScreen(out xMainMenu menu);
            var import = (PatientImport)menu.getControl("PatientImport");
            main.addControl(import);
            int importRight = 0;
            // The Browse button's file dialog is answered by typing the file name and clicking Open.
            ShowAndRun(main, "Open", () =>
            {
                TestEnv.Find<Button>(import, "btn_Browse").PerformClick();
                string[] combos = { "cb_MRN", "cb_FirstName", "cb_LastName", "cb_Initial", "cb_Sex", "cb_DOB" };
                for (int i = 0; i < combos.Length; i++)
                    TestEnv.Find<ComboBox>(import, combos[i]).SelectedIndex = i + 1;
                Button btn = TestEnv.Find<Button>(import, "btn_Import");
                // The button's right edge is taken in main's client coordinates, so it can be
                // compared with menu.Left.
                importRight = main.RectangleToClient(btn.RectangleToScreen(btn.ClientRectangle)).Right;
                btn.PerformClick();
                // The timer polls until the completion label shows, then closes main, which ends
                // ShowAndRun.
                var done = new Timer { Interval = 100 };
                done.Tick += (s, e) => { if (TestEnv.Find<Label>(import, "lbl_ImportComplete").Visible) { done.Stop(); main.Close(); } };
                done.Start();
            }, f => All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = csv);
            xpatient ann = Common.m_db.ReadPatient("P100");
            Assert.Equal("Ann", ann.patient_fname);
            Assert.Equal("Smith", ann.patient_lname);
            // The middle name Beth gives the initial "B", and Female is stored as "F".
            Assert.Equal("B", ann.patient_initial);
            Assert.Equal("F", ann.patient_sex);
            Assert.Equal(new DateTime(1970, 1, 2), ann.patient_dob);
            // The row with a blank MRN is not stored.
            Assert.Null(Common.m_db.ReadPatient(""));
            Assert.Equal("Old", Common.m_db.ReadPatient("P200").patient_fname);
            // The two-field row for P300 is still stored, with an empty last name.
            Assert.Equal("", Common.m_db.ReadPatient("P300").patient_lname);
            Assert.True(importRight <= menu.Left, "the Import button stands clear of the menu");
            ProgressBar bar = TestEnv.Find<ProgressBar>(import, "pb_import");
            Assert.Equal(bar.Maximum, bar.Value);
        }

        [Fact]
        public void PhysiciansSavesAndRefusesDuplicateUpin()
        {
            TestEnv.NewDb();
            var main = NewMainScreen(out xMainMenu menu);
            var phys = (Physicians)menu.getControl("Physicians");
            main.addControl(phys);
            var upin = TestEnv.Find<TextBox>(phys, "tb_UPIN");
            // The private ErrorProvider is read through reflection to get the message on the UPIN
            // box.
            var err = (ErrorProvider)typeof(Physicians).GetField("err", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(phys);
            string error = null;
            var asked = ShowAndRun(main, "No", () =>
            {
                var save = TestEnv.Find<MenuStrip>(phys, "menuStrip1").Items["saveToolStripMenuItem"];
                TestEnv.Find<Button>(phys, "btn_AddNew").PerformClick();
                Type(TestEnv.Find<TextBox>(phys, "tb_code"), "DR1");
                Type(upin, "U123");
                save.PerformClick();
                TestEnv.Find<Button>(phys, "btn_AddNew").PerformClick();
                Type(TestEnv.Find<TextBox>(phys, "tb_code"), "DR2");
                Type(upin, "U123");
                // This second save uses the same UPIN and is refused.
                save.PerformClick();
                error = err.GetError(upin);
                // The refused edit is unsaved, so leaving the screen asks first (answered No).
                TestEnv.Find<Button>(menu, "btn_LogOut").PerformClick();
            });
            var saved = Common.m_db.ReadPhysicians(false);
            Assert.Single(saved);
            Assert.Equal("DR1", saved[0].physician_code);
            Assert.Contains("Duplicate UPIN", error);
            // Only the Log Out prompt appears. The refused save itself raises no message box.
            Assert.Equal(new[] { "WARNING" }, asked);
        }

        /// <summary>
        /// System Settings: No keeps the screen and its edit. Physicians: a Yes whose save is
        /// refused asks again, and Yes again stays; once the save goes through, Yes leaves.
        /// </summary>
        [Fact]
        public void MenuStaysOnTheScreenWhenAsked()
        {
            TestEnv.NewDb();
            var main = NewMainScreen(out xMainMenu menu);
            var ss = (SystemSettings)menu.getControl("SystemSettings");
            main.addControl(ss);
            var asked = ShowAndRun(main, "No", () =>
            {
                // The unsaved edit makes leaving the screen ask first. No keeps System Settings,
                // and main is then closed directly.
                TestEnv.Find<TextBox>(ss, "tb_ConnectionLimit").Text = "7";
                TestEnv.Find<Button>(menu, "btn_Dashboard").PerformClick();
                main.Close();
            });
            Assert.Equal(new[] { "WARNING" }, asked);
            Assert.Same(ss, main.returnControl());
            Assert.Equal("7", TestEnv.Find<TextBox>(ss, "tb_ConnectionLimit").Text);

            main = NewMainScreen(out menu);
            var phys = (Physicians)menu.getControl("Physicians");
            main.addControl(phys);
            bool stayed = false;
            asked = ShowAndRun(main, "Yes", () =>
            {
                TestEnv.Find<Button>(phys, "btn_AddNew").PerformClick();
                Type(TestEnv.Find<TextBox>(phys, "tb_code"), "DR1");
                // DR1 has no UPIN yet. Answering Yes tries to save, the save is refused, and the
                // prompt asks again. Yes again keeps the Physicians screen: these are two of the
                // three WARNINGs.
                TestEnv.Find<Button>(menu, "btn_Dashboard").PerformClick();
                stayed = main.returnControl() == phys;
                Type(TestEnv.Find<TextBox>(phys, "tb_UPIN"), "U1");
                // With a UPIN the save goes through on the third Yes, and the Dashboard opens. Log
                // Out then asks nothing.
                TestEnv.Find<Button>(menu, "btn_Dashboard").PerformClick();
                TestEnv.Find<Button>(menu, "btn_LogOut").PerformClick();
            });
            Assert.Equal(new[] { "WARNING", "WARNING", "WARNING" }, asked);
            Assert.True(stayed);
            Assert.IsType<Dashboard>(main.returnControl());
            Assert.Equal("U1", Common.m_db.ReadPhysicians(false).Single().physician_upin);
        }

        [Fact]
        public void TrayMenuListsDevicesAndOutputLogShowsOneKind()
        {
            TestEnv.NewDb();
            xdevices chem = AddDevice("Chem One", kvDeviceType.Chemistry, true);
            AddRun(chem, "M1", "S1");
            Common.UpdateProcessIcon(chem);
            var items = Common.processIcon.ni.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Select(i => i.Text);
            // The tray menu lists each device with its received count, followed by Exit.
            Assert.Equal(new[] { "Chem One Received: 1", "Exit" }, items);

            var order = new xwmOrder { BlobType = kvKey.xwmStorageAndOrderBlob1jd, BinaryBlob = new byte[0], StringBlob = "" };
            // An order entry with a fixed timestamp and Processed status. The dialog shows that
            // status as "Sent".
            Common.m_db.InsertOutputLog(new xoutlog { timestamp = new DateTime(2024, 3, 14, 9, 5, 0), log_description = "download", log_device_Uid = chem.device_uid, log_msg_Uid = order.MessageUid, log_status = (int)LogStatus.Processed, log_blob = order.Serialize() }, 100);
            var results = new xwmResults { BlobType = kvKey.xwmStorageAndResultBlob4jd, BinaryBlob = new byte[0] };
            // A results entry, which dOutputLog("Orders") leaves out.
            Common.m_db.InsertOutputLog(new xoutlog { timestamp = DateTime.Now, log_description = "result", log_device_Uid = chem.device_uid, log_msg_Uid = results.MessageUid, log_status = (int)ClientStatus.ReadyForResults, log_blob = results.Serialize() }, 100);
            using (var dlg = new dOutputLog("Orders"))
            {
                var rows = TestEnv.Find<ListView>(dlg, "lv_OutputLog").Items.Cast<ListViewItem>().ToList();
                Assert.Single(rows);
                Assert.Equal("03/14/2024 09:05", rows[0].Text);   // the configured date and time style
                Assert.Equal(new[] { "Chem One", "download", "Sent" }, rows[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Select(x => x.Text));
            }
        }
    }
}
