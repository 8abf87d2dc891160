using System;
using System.Collections.Generic;
using System.Windows.Forms;
using xEngine.Framework;

namespace xEmr
{
    /// <summary>
    /// Read-only list of the output log (xoutlog) rows of one kind of message, opened from the
    /// tray menu: "Orders" lists the order downloads (xwmOrder), "Results" the results sent on
    /// (xwmResults). The kind of a row is the message type in the first byte of its log_blob.
    /// </summary>
    public partial class dOutputLog : Form
    {
        private kvMessageType messageType;

        public dOutputLog(string kind_)
        {
            InitializeComponent();
            messageType = kind_ == "Orders" ? kvMessageType.Order : kvMessageType.Results;
            Text = kind_ + " Output Log";
            fillList();
        }

        private void fillList()
        {
            // Device descriptions by uid; a row whose device is no longer configured shows the uid.
            Dictionary<Guid, string> devices = new Dictionary<Guid, string>();
            foreach (xdevices d in ConfigDbBase<xEmrConfigDb>.Instance.ReadDevices())
                devices[d.device_uid] = d.device_description;

            lv_OutputLog.BeginUpdate();
            lv_OutputLog.Items.Clear();
            // ReadOutputLogs gives every row, newest first.
            foreach (xoutlog log in ConfigDbBase<xEmrConfigDb>.Instance.ReadOutputLogs())
            {
                if (log.log_blob == null || log.log_blob.Length < 1 || log.log_blob[0] != (byte)messageType)
                    continue;
                string device;
                if (!devices.TryGetValue(log.log_device_Uid, out device))
                    device = log.log_device_Uid.ToString();
                ListViewItem item = new ListViewItem(Date_Time.DateTimeToString(log.timestamp));
                item.SubItems.Add(device);
                item.SubItems.Add(log.log_description);
                item.SubItems.Add(statusText(log.log_status));
                lv_OutputLog.Items.Add(item);
            }
            lv_OutputLog.EndUpdate();
        }

        private static string statusText(int status_)
        {
            switch (status_)
            {
                case 1: return "Queued";
                case (int)LogStatus.Processed: return "Sent";
                case 3: return "Status OK";
                case 4: return "Status Error";
            }
            return status_.ToString();
        }

        private void btn_Close_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
