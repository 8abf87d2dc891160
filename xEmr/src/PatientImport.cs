/*
 * Imports patients from a CSV file whose columns the user maps to patient fields. Browsing reads
 * the whole file, turns the header row into an index-to-name table and binds that table to each
 * mapping combo box. Import checks the mapping, queues every data row and starts a worker thread.
 * The worker takes one queued row per pass and hands it back to the UI thread, which reads the
 * combo mappings, builds the patient record and inserts it unless the MRN is blank or already
 * stored. InitControl must run before an import, because the worker reaches the UI thread through
 * frmRef.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.IO;

using xEngine.Framework;

namespace xEmr
{
    public partial class PatientImport : UserControl, IControlInit
    {
        /// <summary>
        /// Maps header column index to header text, plus a placeholder under key -1 that means "not
        /// mapped"; keying by index lets two columns share a name.
        /// </summary>
        private Dictionary<int, string> dHeader = null;
        /// <summary>
        /// Every line of the chosen file, header included, kept from Browse until Import queues the
        /// data rows.
        /// </summary>
        private string[] lines = null;
        /// <summary>
        /// Handle to the running import worker, kept so a later import can stop it before starting
        /// another.
        /// </summary>
        private ThreadProcImpl m_importThread = null;
        // Filled on the UI thread and emptied by the import worker, so it is a thread-safe queue.
        private ConcurrentQueue<String> m_lines = new ConcurrentQueue<String>();
        /// <summary>
        /// The control the worker marshals its UI work through; it is set only in InitControl and
        /// is null before that.
        /// </summary>
        private PatientImport frmRef = null;
        public PatientImport()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Resets the control for a fresh import: it clears the file path, unbinds the mapping
        /// combos and hides progress and completion.
        /// </summary>
        public void InitControl()
        {
            tb_ImportFile.Text = String.Empty;
            btn_Import.Enabled = false;
            cb_DOB.DataSource = null;
            cb_FirstName.DataSource = null;
            cb_Initial.DataSource = null;
            cb_LastName.DataSource = null;
            cb_MRN.DataSource = null;
            cb_Sex.DataSource = null;
            pb_import.Visible = false;
            lbl_ImportComplete.Visible = false;
            frmRef = this;
        }
        /// <summary>
        /// Always reports no unsaved changes.
        /// </summary>
        public bool isDirty()
        {
            return false;
        }
        private void btn_Browse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Select Patient Import CSV File";
            dlg.Filter = "csv files (*.csv)|*.csv";

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                tb_ImportFile.Text = dlg.FileName;
                // The whole file is read at once; row 0 is the header and the rest are data rows,
                // used later by Import.
                lines = File.ReadAllLines(tb_ImportFile.Text);
                String csvHeader = lines[0];
                String[] tokens = csvHeader.Split(',');
                dHeader = new Dictionary<int, string>();
                // Key -1 is the "<Select>" choice that validate and the get methods treat as an
                // unmapped field.
                dHeader.Add(-1, "<Select>");
                // Keys follow column order: a header "MRN,First,Last" gives {-1:"<Select>",
                // 0:"MRN", 1:"First", 2:"Last"}.
                int i = 0;
                foreach(String s in tokens)
                {
                    dHeader.Add(i++, s);
                }

                populateCB(cb_MRN);
                populateCB(cb_FirstName);
                populateCB(cb_LastName);
                populateCB(cb_Initial);
                populateCB(cb_Sex);
                populateCB(cb_DOB);
                // Import is enabled only once the combos hold a header mapping.
                btn_Import.Enabled = true;
            }

        }
        /// <summary>
        /// Binds one combo to the header table, showing column names and returning the column index
        /// as SelectedValue.
        /// </summary>
        private void populateCB(ComboBox cb)
        {
            cb.DataSource = new BindingSource(dHeader, null);
            cb.DisplayMember = "Value";
            cb.ValueMember = "Key";
            // Each combo is set back to its first list entry whenever a file is loaded.
            cb.SelectedIndex = 0;

        }
        private void btn_Import_Click(object sender, EventArgs e)
        {
            if(validate())
            {
                // Disable import button to prevent a double import.
                btn_Import.Enabled = false;
                pb_import.Minimum = 0;
                // One step per data row: a file of 11 lines gives Maximum 10, and each processed
                // row adds 1, even a skipped one.
                pb_import.Maximum = lines.Length - 1;
                pb_import.Value = 0;
                pb_import.Visible = true;

                // Starts at 1 so the header row is never imported as a patient.
                for(int i = 1; i < lines.Length;i++)
                {
                    m_lines.Enqueue(lines[i]);
                }
                lbl_ImportComplete.Visible = false;
                
                // The queue is filled before the worker is created, so the first pass already
                // finds rows. The worker of an earlier import is told to end first.
                if (m_importThread != null)
                    m_importThread.Stop();
                m_importThread = ThreadProcImpl.CreateThread("import", importThread);
            }
        }
        /// <summary>
        /// Runs on the UI thread, because the get methods read the combo boxes; it returns without
        /// inserting when the MRN is blank or a patient with that MRN already exists.
        /// </summary>
        private void insertPatient(String[] line)
        {
            if(String.IsNullOrEmpty(getMRN(line)))
            {
                return;
            }
            // Check if the Patient already exists or not.
            xpatient myPatient = ConfigDbBase<xEmrConfigDb>.Instance.ReadPatient(getMRN(line));
            if(myPatient != null)
            {
                return;
            }
             myPatient = new xpatient
            {
                patient_mrn = getMRN(line),
                patient_fname = getFirstName(line),  
                patient_lname = getLastName(line),
                patient_initial = getInitial(line),
                patient_sex = getSex(line),
                patient_ssn = String.Empty,
                patient_dob = getDOB(line)

            };
            ConfigDbBase<xEmrConfigDb>.Instance.InsertPatient(myPatient);
        }
        /// <summary>
        /// An unmapped MRN is an error and the other fields are warnings. With warnings only, OK
        /// returns true and Cancel returns false. With any error, both buttons return false.
        /// </summary>
        private bool validate()
        { 
            List<String> errorMessages = new List<String>();
            List<String> warningMessages = new List<String>();
            if ((int)cb_MRN.SelectedValue == -1)
            {
                errorMessages.Add("MRN");
            }            
            if((int)cb_FirstName.SelectedValue == -1)
            {
                warningMessages.Add("First Name");
            }
            if ((int)cb_LastName.SelectedValue == -1)
            {
                warningMessages.Add("Last Name");
            }
            if ((int)cb_Initial.SelectedValue == -1)
            {
                warningMessages.Add("Middle initial");
            }
            if ((int)cb_Sex.SelectedValue == -1)
            {
                warningMessages.Add("Sex");
            }
            if ((int)cb_DOB.SelectedValue == -1)
            {
                warningMessages.Add("DOB");
            }
            if(errorMessages.Count == 0 && warningMessages.Count == 0)
            {
                return true;
            }
            String proceed = "Warning: Click OK to proceed anyway, Cancel to correct";
            String errorMsg = String.Empty;
            if (errorMessages.Count != 0)
            {
                proceed = "Error: You cannot proceed with the Import";
                errorMsg = "ERRORS:\n";
            }
            foreach(String s in errorMessages)
            {
                errorMsg += s + "\n";
            }
            if(warningMessages.Count != 0)
            {
                errorMsg += "WARNINGS\n";
            }
            foreach (String s in warningMessages)
            {
                errorMsg += s + "\n";
            }
            if(MessageBox.Show(errorMsg, proceed, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            {
                return false;
            }
            else
            {
                if(errorMessages.Count == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Each get method reads the column its combo maps to and returns empty when the field is
        /// unmapped or the row is too short; for example, row "123,Ann" has two tokens, so a
        /// mapping to column 2 gives empty.
        /// </summary>
        private String getMRN(String[] line)
        {
            int selectedIndex = (int)cb_MRN.SelectedValue;
            if(selectedIndex == -1 || selectedIndex >= line.Length)
            {
                return String.Empty;
            }
            return line[selectedIndex];
        }
        private String getFirstName(String[] line)
        {
            int selectedIndex = (int)cb_FirstName.SelectedValue;
            if (selectedIndex == -1 || selectedIndex >= line.Length)
            {
                return String.Empty;
            }
            return line[selectedIndex];
        }
        private String getLastName(String[] line)
        {
            int selectedIndex = (int)cb_LastName.SelectedValue;
            if (selectedIndex == -1 || selectedIndex >= line.Length)
            {
                return String.Empty;
            }
            return line[selectedIndex];
        }
        /// <summary>
        /// Keeps only the first character: "Marie" gives "M".
        /// </summary>
        private String getInitial(String[] line)
        {
            int selectedIndex = (int)cb_Initial.SelectedValue;
            if (selectedIndex == -1 || selectedIndex >= line.Length)
            {
                return String.Empty;
            }
            if(line[selectedIndex].Length == 0)
            {
                return String.Empty;
            }
            return line[selectedIndex].Substring(0, 1);
        }
        /// <summary>
        /// The first character must be M, F or U, and case counts: "Male" gives "M", but "female"
        /// gives empty.
        /// </summary>
        private String getSex(String[] line)
        {
            int selectedIndex = (int)cb_Sex.SelectedValue;
            if (selectedIndex == -1 || selectedIndex >= line.Length)
            {
                return String.Empty;
            }
            if (line[selectedIndex].Length == 0)
            {
                return String.Empty;
            }
            String sex = line[selectedIndex].Substring(0, 1);
            if(sex != "M" && sex != "F" && sex != "U")
            {
                return String.Empty;
            }
            return line[selectedIndex].Substring(0, 1);
        }
        private DateTime getDOB(String[] line)
        {
            int selectedIndex = (int)cb_DOB.SelectedValue;
            if (selectedIndex == -1 || selectedIndex >= line.Length)
            {
                // DateTime.MinValue stands for an unmapped, missing or unparsable DOB. TryParse
                // below uses the current culture's date formats.
                return DateTime.MinValue;
            }
            DateTime dob;
            if(DateTime.TryParse(line[selectedIndex], out dob))
            {
                return dob;
            }
            return DateTime.MinValue;
        }
        /// <summary>
        /// Worker loop: it runs until the exit event is set, which Stop in btn_Import_Click does.
        /// </summary>
        private void importThread(ManualResetEvent exitEvent_)
        {
            while (true)
            {
                // The 100 ms wait paces the loop, so it takes at most one row per pass: 50 rows
                // take roughly 5 seconds.
                if (exitEvent_.WaitOne(100))
                    break;
                String lineTmp;
                if (m_lines.TryDequeue(out lineTmp))
                {
                    // Splits on plain commas, so token i lines up with header column i, which is
                    // key i in dHeader.
                    String[] line = lineTmp.Split(',');
                    // The insert and the progress step run on the UI thread, since both touch
                    // controls.
                    frmRef.InvokeIfRequired(code =>
                    {
                        insertPatient(line);
                        pb_import.Value++;
                    });
                }
                else
                {
                    // When the queue is empty the label is shown on every pass; the loop keeps
                    // waiting rather than ending.
                    frmRef.InvokeIfRequired(code =>
                    {
                        lbl_ImportComplete.Visible = true;
                    });
                }
            }
        }
    }
}
