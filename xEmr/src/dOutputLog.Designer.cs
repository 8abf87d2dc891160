namespace xEmr
{
    partial class dOutputLog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lv_OutputLog = new System.Windows.Forms.ListView();
            this.col_Time = new System.Windows.Forms.ColumnHeader();
            this.col_Device = new System.Windows.Forms.ColumnHeader();
            this.col_Description = new System.Windows.Forms.ColumnHeader();
            this.col_Status = new System.Windows.Forms.ColumnHeader();
            this.btn_Close = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lv_OutputLog
            // 
            this.lv_OutputLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lv_OutputLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.col_Time,
            this.col_Device,
            this.col_Description,
            this.col_Status});
            this.lv_OutputLog.FullRowSelect = true;
            this.lv_OutputLog.GridLines = true;
            this.lv_OutputLog.HideSelection = false;
            this.lv_OutputLog.Location = new System.Drawing.Point(12, 12);
            this.lv_OutputLog.MultiSelect = false;
            this.lv_OutputLog.Name = "lv_OutputLog";
            this.lv_OutputLog.Size = new System.Drawing.Size(660, 378);
            this.lv_OutputLog.TabIndex = 0;
            this.lv_OutputLog.UseCompatibleStateImageBehavior = false;
            this.lv_OutputLog.View = System.Windows.Forms.View.Details;
            // 
            // col_Time
            // 
            this.col_Time.Text = "Time";
            this.col_Time.Width = 140;
            // 
            // col_Device
            // 
            this.col_Device.Text = "Device";
            this.col_Device.Width = 160;
            // 
            // col_Description
            // 
            this.col_Description.Text = "Description";
            this.col_Description.Width = 250;
            // 
            // col_Status
            // 
            this.col_Status.Text = "Status";
            this.col_Status.Width = 90;
            // 
            // btn_Close
            // 
            this.btn_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Close.Location = new System.Drawing.Point(597, 400);
            this.btn_Close.Name = "btn_Close";
            this.btn_Close.Size = new System.Drawing.Size(75, 23);
            this.btn_Close.TabIndex = 1;
            this.btn_Close.Text = "Close";
            this.btn_Close.UseVisualStyleBackColor = true;
            this.btn_Close.Click += new System.EventHandler(this.btn_Close_Click);
            // 
            // dOutputLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Close;
            this.ClientSize = new System.Drawing.Size(684, 435);
            this.Controls.Add(this.btn_Close);
            this.Controls.Add(this.lv_OutputLog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dOutputLog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Output Log";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lv_OutputLog;
        private System.Windows.Forms.ColumnHeader col_Time;
        private System.Windows.Forms.ColumnHeader col_Device;
        private System.Windows.Forms.ColumnHeader col_Description;
        private System.Windows.Forms.ColumnHeader col_Status;
        private System.Windows.Forms.Button btn_Close;
    }
}
