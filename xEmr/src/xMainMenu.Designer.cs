namespace xEmr
{
    partial class xMainMenu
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_Dashboard = new System.Windows.Forms.Button();
            this.btn_ResultLog = new System.Windows.Forms.Button();
            this.btn_PatientImport = new System.Windows.Forms.Button();
            this.btn_Physicians = new System.Windows.Forms.Button();
            this.btn_SystemSettings = new System.Windows.Forms.Button();
            this.btn_LogOut = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btn_Dashboard
            // 
            this.btn_Dashboard.Location = new System.Drawing.Point(5, 40);
            this.btn_Dashboard.Name = "btn_Dashboard";
            this.btn_Dashboard.Size = new System.Drawing.Size(76, 40);
            this.btn_Dashboard.TabIndex = 0;
            this.btn_Dashboard.Tag = "Dashboard";
            this.btn_Dashboard.Text = "Dashboard";
            this.btn_Dashboard.UseVisualStyleBackColor = true;
            this.btn_Dashboard.Click += new System.EventHandler(this.btn_Screen_Click);
            // 
            // btn_ResultLog
            // 
            this.btn_ResultLog.Location = new System.Drawing.Point(5, 90);
            this.btn_ResultLog.Name = "btn_ResultLog";
            this.btn_ResultLog.Size = new System.Drawing.Size(76, 40);
            this.btn_ResultLog.TabIndex = 1;
            this.btn_ResultLog.Tag = "ResultLog";
            this.btn_ResultLog.Text = "Result Log";
            this.btn_ResultLog.UseVisualStyleBackColor = true;
            this.btn_ResultLog.Click += new System.EventHandler(this.btn_Screen_Click);
            // 
            // btn_PatientImport
            // 
            this.btn_PatientImport.Location = new System.Drawing.Point(5, 140);
            this.btn_PatientImport.Name = "btn_PatientImport";
            this.btn_PatientImport.Size = new System.Drawing.Size(76, 40);
            this.btn_PatientImport.TabIndex = 2;
            this.btn_PatientImport.Tag = "PatientImport";
            this.btn_PatientImport.Text = "Patient Import";
            this.btn_PatientImport.UseVisualStyleBackColor = true;
            this.btn_PatientImport.Click += new System.EventHandler(this.btn_Screen_Click);
            // 
            // btn_Physicians
            // 
            this.btn_Physicians.Location = new System.Drawing.Point(5, 190);
            this.btn_Physicians.Name = "btn_Physicians";
            this.btn_Physicians.Size = new System.Drawing.Size(76, 40);
            this.btn_Physicians.TabIndex = 3;
            this.btn_Physicians.Tag = "Physicians";
            this.btn_Physicians.Text = "Physicians";
            this.btn_Physicians.UseVisualStyleBackColor = true;
            this.btn_Physicians.Click += new System.EventHandler(this.btn_Screen_Click);
            // 
            // btn_SystemSettings
            // 
            this.btn_SystemSettings.Location = new System.Drawing.Point(5, 240);
            this.btn_SystemSettings.Name = "btn_SystemSettings";
            this.btn_SystemSettings.Size = new System.Drawing.Size(76, 40);
            this.btn_SystemSettings.TabIndex = 4;
            this.btn_SystemSettings.Tag = "SystemSettings";
            this.btn_SystemSettings.Text = "System Settings";
            this.btn_SystemSettings.UseVisualStyleBackColor = true;
            this.btn_SystemSettings.Click += new System.EventHandler(this.btn_Screen_Click);
            // 
            // btn_LogOut
            // 
            this.btn_LogOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_LogOut.Location = new System.Drawing.Point(5, 680);
            this.btn_LogOut.Name = "btn_LogOut";
            this.btn_LogOut.Size = new System.Drawing.Size(76, 30);
            this.btn_LogOut.TabIndex = 5;
            this.btn_LogOut.Text = "Log Out";
            this.btn_LogOut.UseVisualStyleBackColor = true;
            this.btn_LogOut.Click += new System.EventHandler(this.btn_LogOut_Click);
            // 
            // xMainMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.Controls.Add(this.btn_LogOut);
            this.Controls.Add(this.btn_SystemSettings);
            this.Controls.Add(this.btn_Physicians);
            this.Controls.Add(this.btn_PatientImport);
            this.Controls.Add(this.btn_ResultLog);
            this.Controls.Add(this.btn_Dashboard);
            this.Name = "xMainMenu";
            this.Size = new System.Drawing.Size(86, 730);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btn_Dashboard;
        private System.Windows.Forms.Button btn_ResultLog;
        private System.Windows.Forms.Button btn_PatientImport;
        private System.Windows.Forms.Button btn_Physicians;
        private System.Windows.Forms.Button btn_SystemSettings;
        private System.Windows.Forms.Button btn_LogOut;
    }
}
