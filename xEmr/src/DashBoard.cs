/*
 * Shows a dashboard of pending work per device and a grid of device online or offline status.
 * InitControl creates the grid's two status styles, fills the counts and the grid once, then
 * starts a background thread. That thread waits up to 10 seconds at a time and, unless told to
 * exit, runs both refreshes again on the UI thread. Count rows are a label and textbox pair made
 * once per Biopsy or Chemistry device inside gb_counts and found again on later passes by name.
 * isDirty stops and joins the thread.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using xEngine.Framework;

namespace xEmr 
{
    public class Dashboard : UserControl, IControlInit
    {
        /// <summary>
        /// Handle of the refresh thread: null until InitControl runs and set back to null by
        /// isDirty.
        /// </summary>
        ThreadProcImpl m_refresh = null;
        CellStyle csOnLine;
        CellStyle csOffLine;

        private IContainer components = null;
        private Label label1;
        private GroupBox gb_counts;
        private Label lbl_Feedback;
        private C1FlexGrid fg_Devices;
        private Label label2;

        /// <summary>
        /// Y position for the next label and textbox pair, growing by 26 for each new device. The
        /// first textbox sits at y 23 and its label at 25; the second pair sits at 49 and 51.
        /// </summary>
        int deviceVertical = 23;

        public Dashboard() {
            InitializeComponent();
        }

        public void InitControl() {
            // updateCounts hides this message again once the device list is not empty.
            if(ConfigDbBase<xEmrConfigDb>.Instance.ReadDevices().Count==0) {
                lbl_Feedback.Text = "No Devices have logged into to this xEmr as of yet";
                lbl_Feedback.Visible = true;
            }

            // The styles must exist before updateFg runs, because it applies them to the status
            // cells.
            csOffLine            = fg_Devices.Styles.Add("OffLine");
            csOffLine.ForeColor  = Color.Red;
            csOffLine.BackColor  = Color.White;
            csOnLine             = fg_Devices.Styles.Add("OnLine");
            csOnLine.ForeColor   = Color.Green;
            csOnLine.BackColor   = Color.White;

            updateCounts();
            updateFg();
            // The thread starts only after the first fill, so its first refresh comes about 10
            // seconds later.
            m_refresh = ThreadProcImpl.CreateThread(cbRunRefresh);
        }

        /// <summary>
        /// Blocks with no timeout until the refresh thread has exited, and always reports false.
        /// </summary>
        public bool isDirty() {
            if (m_refresh != null) {
                Common.m_log.Debug("Stopping Dashboard Thread");
                m_refresh.Stop();
                Common.m_log.Debug( "Waiting for Dashboard Thread to stop");
                m_refresh.WaitForExit( -1);
                Common.m_log.Debug("Dashboard Thread Stopped");
            }
            // Clearing the handle turns a second call into a no-op.
            m_refresh = null;
            return false;
        }

        // --------------------------------------------------------------------
        // PRIVATE METHODS
        // --------------------------------------------------------------------

        private List<Control> FindControls(int id_) {
            // Matches on exact type and on the names "Lbl" or "Dev" plus the id, so a device gets
            // at most one of each. An empty list means its pair has not been created yet.
            List<Control> list = new List<Control>();

            Label lbl = null;
            TextBox txt = null;
            foreach(Control ctrl in gb_counts.Controls) {
                if(ctrl.GetType()==typeof(Label)) {
                    lbl = (Label)ctrl;
                    if(lbl.Name=="Lbl" + id_.ToString()) list.Add(lbl);
                }
                if(ctrl.GetType() == typeof(TextBox)) {
                    txt = (TextBox)ctrl;
                    if(txt.Name == "Dev" + id_.ToString()) list.Add(txt);
                }
            }
            return list;
        }

        private Control Find(List<Control> list, string name_) {
            // Returns null when no control has the name; the callers dereference the result
            // directly.
            return list.Find((ctrl) => { return ctrl.Name == name_; });
        }

        private void updateFg() {
            // Cutting the grid to one row drops the previous pass's data but keeps header row 0,
            // so the grid is rebuilt in full each time.
            fg_Devices.Cols.Count = 3;
            fg_Devices.Rows.Count = 1;
            fg_Devices.Cols[1].Name = "name";
            fg_Devices.Cols[2].Name = "status";
            fg_Devices.Rows[0]["name"] = "Device Name";
            fg_Devices.Rows[0]["status"] = "Device Status";

            foreach(xDeviceInfo info in xClientDS.xDeviceInfo) {
                fg_Devices.Rows.Add();
                fg_Devices.Rows[fg_Devices.Rows.Count-1]["name"] = info.device.device_description;
                if(info.offLine) {
                    fg_Devices.Rows[fg_Devices.Rows.Count - 1]["status"] = "Off Line";
                    // Only column 2, the status cell, is coloured: red when off line, green when
                    // on line.
                    fg_Devices.SetCellStyle(fg_Devices.Rows.Count - 1,2,csOffLine);
                }
                else {
                    fg_Devices.Rows[fg_Devices.Rows.Count - 1]["status"] = "ON LINE";
                    fg_Devices.SetCellStyle(fg_Devices.Rows.Count - 1, 2, csOnLine);
                }
            }
            fg_Devices.Cols["name"].AllowEditing = false;
            fg_Devices.Cols["status"].AllowEditing = false;
            fg_Devices.AutoSizeCols();
            // Width is the sum of the two auto-sized columns plus 4; column 0 is hidden by
            // ColumnInfo, so it is not counted.
            fg_Devices.Width = fg_Devices.Cols["name"].Width + fg_Devices.Cols["status"].Width + 4;
        }

        private void updateCounts() {

            List<xdevices> devices = ConfigDbBase<xEmrConfigDb>.Instance.ReadDevices();
            // With no devices the feedback label is left as it is and no count controls are made.
            if(devices.Count == 0)
                return;

            lbl_Feedback.Visible = false;
            foreach(xdevices device in devices) {
                kvDeviceType dtype = (kvDeviceType)device.device_type;
                // Devices of any other type get no count row.
                if(dtype == kvDeviceType.Biopsy || dtype==kvDeviceType.Chemistry) {
                    List<Control> controls = FindControls(device.device_id);
                    // New controls are added to both the group box and the local list, so the Find
                    // calls below succeed on this pass too.
                    if(controls.Count == 0) {
                        Label lbl = new Label() {
                            Name = "Lbl" + device.device_id.ToString(),
                            Location = new System.Drawing.Point(100,deviceVertical+2),
                            Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold),
                            Width = 700
                        };
                        TextBox txt = new TextBox() {
                            Name = "Dev" + device.device_id.ToString(),
                            Location = new System.Drawing.Point(50,deviceVertical),
                            Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold),
                            Width = 40,
                            TextAlign = HorizontalAlignment.Center,
                            Enabled = false
                        };
                        gb_counts.Controls.Add(lbl);
                        controls.Add(lbl);
                        gb_counts.Controls.Add(txt);
                        controls.Add(txt);
                        deviceVertical += 26;
                    }
                    int count = 0;
                    switch(dtype) {
                        case kvDeviceType.Chemistry:
                            // Chemistry devices show a count of results and Biopsy devices a count
                            // of orders, both looked up by device_uid.
                            count = ConfigDbBase<xEmrConfigDb>.Instance.CountResults(device.device_uid);
                            Find(controls, "Lbl" + device.device_id.ToString()).Text = "Samples to Review for: " + device.device_description;
                            Find(controls, "Dev" + device.device_id.ToString()).Text = count.ToString();
                            break;
                        case kvDeviceType.Biopsy:
                            count =  ConfigDbBase<xEmrConfigDb>.Instance.CountOrders( device.device_uid);
                            Find(controls, "Lbl" + device.device_id.ToString()).Text = "Orders to Match From: " + device.device_description;
                            Find(controls, "Dev" + device.device_id.ToString()).Text = count.ToString();
                            break;
                    }
                }
            }
        }

        private void cbRunRefresh( ManualResetEvent exitEvent_) {
            while(true) {
                // WaitOne returns true only when the exit event is set, which ends the loop; a
                // 10000 ms timeout falls through to a refresh.
                if(exitEvent_.WaitOne(10000)) break;
                // The refresh touches WinForms controls, so it is marshalled onto the UI thread.
                this.InvokeIfRequired((code)=> {
                    updateCounts();
                    updateFg();
                });
            }
        }

        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the header, the feedback label, and a group box holding the grid; the grid
        /// loads its StyleInfo from resources.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Dashboard));
            lbl_Feedback = new Label();
            gb_counts = new GroupBox();
            label2 = new Label();
            fg_Devices = new C1FlexGrid();
            label1 = new Label();
            gb_counts.SuspendLayout();
            ((ISupportInitialize)fg_Devices).BeginInit();
            SuspendLayout();

            lbl_Feedback.AutoSize = true;
            lbl_Feedback.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            lbl_Feedback.Location = new System.Drawing.Point(41, 72);
            lbl_Feedback.Name = "lbl_Feedback";
            lbl_Feedback.Size = new Size(57, 20);
            lbl_Feedback.TabIndex = 6;
            lbl_Feedback.Text = "label2";
            lbl_Feedback.Visible = false;

            gb_counts.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            gb_counts.Controls.Add(label2);
            gb_counts.Controls.Add(fg_Devices);
            gb_counts.Location = new System.Drawing.Point(29, 95);
            gb_counts.Name = "gb_counts";
            gb_counts.Size = new Size(976, 594);
            gb_counts.TabIndex = 5;
            gb_counts.TabStop = false;

            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label2.Location = new System.Drawing.Point(470, 40);
            label2.Name = "label2";
            label2.Size = new Size(171, 17);
            label2.TabIndex = 1;
            label2.Text = "Device List and Status";

            fg_Devices.AllowDelete = true;
            fg_Devices.AllowDragging = AllowDraggingEnum.None;
            fg_Devices.BackColor = Color.White;
            fg_Devices.ColumnInfo = "10,1,0,0,0,95,Columns:0{Visible:False;}\t";
            fg_Devices.FocusRect = FocusRectEnum.None;
            fg_Devices.HighLight = HighLightEnum.Never;
            fg_Devices.Location = new System.Drawing.Point(469, 65);
            fg_Devices.Name = "fg_Devices";
            fg_Devices.Rows.DefaultSize = 19;
            fg_Devices.Size = new Size(250, 494);
            fg_Devices.StyleInfo = resources.GetString("fg_Devices.StyleInfo");
            fg_Devices.TabIndex = 0;

            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label1.ForeColor = Color.Tomato;
            label1.Location = new System.Drawing.Point(41, 39);
            label1.Name = "label1";
            label1.Size = new Size(97, 20);
            label1.TabIndex = 2;
            label1.Text = "Dashboard";

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = Color.Transparent;
            Controls.Add(lbl_Feedback);
            Controls.Add(gb_counts);
            Controls.Add(label1);
            Name = "Dashboard";
            Size = new Size(1024, 710);
            gb_counts.ResumeLayout(false);
            gb_counts.PerformLayout();
            ((ISupportInitialize)fg_Devices).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
