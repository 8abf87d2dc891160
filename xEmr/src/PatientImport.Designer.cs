namespace xEmr
{
    partial class PatientImport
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
            this.label1 = new System.Windows.Forms.Label();
            this.tb_ImportFile = new System.Windows.Forms.TextBox();
            this.btn_Browse = new System.Windows.Forms.Button();
            this.btn_Import = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbl_ImportComplete = new System.Windows.Forms.Label();
            this.pb_import = new System.Windows.Forms.ProgressBar();
            this.cb_DOB = new System.Windows.Forms.ComboBox();
            this.cb_Sex = new System.Windows.Forms.ComboBox();
            this.cb_Initial = new System.Windows.Forms.ComboBox();
            this.cb_LastName = new System.Windows.Forms.ComboBox();
            this.cb_FirstName = new System.Windows.Forms.ComboBox();
            this.cb_MRN = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(45, 119);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Select Import File";
            // 
            // tb_ImportFile
            // 
            this.tb_ImportFile.Location = new System.Drawing.Point(139, 116);
            this.tb_ImportFile.Name = "tb_ImportFile";
            this.tb_ImportFile.Size = new System.Drawing.Size(446, 20);
            this.tb_ImportFile.TabIndex = 4;
            // 
            // btn_Browse
            // 
            this.btn_Browse.Location = new System.Drawing.Point(618, 114);
            this.btn_Browse.Name = "btn_Browse";
            this.btn_Browse.Size = new System.Drawing.Size(75, 23);
            this.btn_Browse.TabIndex = 5;
            this.btn_Browse.Text = "Browse";
            this.btn_Browse.UseVisualStyleBackColor = true;
            this.btn_Browse.Click += new System.EventHandler(this.btn_Browse_Click);
            // 
            // btn_Import
            // 
            this.btn_Import.Location = new System.Drawing.Point(796, 188);
            this.btn_Import.Name = "btn_Import";
            this.btn_Import.Size = new System.Drawing.Size(75, 23);
            this.btn_Import.TabIndex = 6;
            this.btn_Import.Text = "Import";
            this.btn_Import.UseVisualStyleBackColor = true;
            this.btn_Import.Click += new System.EventHandler(this.btn_Import_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lbl_ImportComplete);
            this.groupBox1.Controls.Add(this.pb_import);
            this.groupBox1.Controls.Add(this.cb_DOB);
            this.groupBox1.Controls.Add(this.btn_Import);
            this.groupBox1.Controls.Add(this.cb_Sex);
            this.groupBox1.Controls.Add(this.cb_Initial);
            this.groupBox1.Controls.Add(this.cb_LastName);
            this.groupBox1.Controls.Add(this.cb_FirstName);
            this.groupBox1.Controls.Add(this.cb_MRN);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(48, 195);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(877, 344);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Field Mapping Patient";
            // 
            // lbl_ImportComplete
            // 
            this.lbl_ImportComplete.AutoSize = true;
            this.lbl_ImportComplete.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ImportComplete.Location = new System.Drawing.Point(677, 239);
            this.lbl_ImportComplete.Name = "lbl_ImportComplete";
            this.lbl_ImportComplete.Size = new System.Drawing.Size(125, 17);
            this.lbl_ImportComplete.TabIndex = 16;
            this.lbl_ImportComplete.Text = "Import Complete";
            this.lbl_ImportComplete.Visible = false;
            // 
            // pb_import
            // 
            this.pb_import.Location = new System.Drawing.Point(6, 233);
            this.pb_import.Name = "pb_import";
            this.pb_import.Size = new System.Drawing.Size(654, 23);
            this.pb_import.TabIndex = 8;
            this.pb_import.Visible = false;
            // 
            // cb_DOB
            // 
            this.cb_DOB.FormattingEnabled = true;
            this.cb_DOB.Location = new System.Drawing.Point(83, 169);
            this.cb_DOB.Name = "cb_DOB";
            this.cb_DOB.Size = new System.Drawing.Size(121, 21);
            this.cb_DOB.TabIndex = 15;
            // 
            // cb_Sex
            // 
            this.cb_Sex.FormattingEnabled = true;
            this.cb_Sex.Location = new System.Drawing.Point(83, 142);
            this.cb_Sex.Name = "cb_Sex";
            this.cb_Sex.Size = new System.Drawing.Size(121, 21);
            this.cb_Sex.TabIndex = 14;
            // 
            // cb_Initial
            // 
            this.cb_Initial.FormattingEnabled = true;
            this.cb_Initial.Location = new System.Drawing.Point(83, 115);
            this.cb_Initial.Name = "cb_Initial";
            this.cb_Initial.Size = new System.Drawing.Size(121, 21);
            this.cb_Initial.TabIndex = 13;
            // 
            // cb_LastName
            // 
            this.cb_LastName.FormattingEnabled = true;
            this.cb_LastName.Location = new System.Drawing.Point(83, 88);
            this.cb_LastName.Name = "cb_LastName";
            this.cb_LastName.Size = new System.Drawing.Size(121, 21);
            this.cb_LastName.TabIndex = 12;
            // 
            // cb_FirstName
            // 
            this.cb_FirstName.FormattingEnabled = true;
            this.cb_FirstName.Location = new System.Drawing.Point(83, 61);
            this.cb_FirstName.Name = "cb_FirstName";
            this.cb_FirstName.Size = new System.Drawing.Size(121, 21);
            this.cb_FirstName.TabIndex = 11;
            // 
            // cb_MRN
            // 
            this.cb_MRN.FormattingEnabled = true;
            this.cb_MRN.Location = new System.Drawing.Point(83, 34);
            this.cb_MRN.Name = "cb_MRN";
            this.cb_MRN.Size = new System.Drawing.Size(121, 21);
            this.cb_MRN.TabIndex = 10;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(47, 172);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(30, 13);
            this.label7.TabIndex = 9;
            this.label7.Text = "DOB";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(52, 145);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(25, 13);
            this.label6.TabIndex = 8;
            this.label6.Text = "Sex";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(46, 118);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(31, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "Initial";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(19, 91);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Last Name";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 64);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "First Name";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(45, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "MRN";
            // 
            // PatientImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_Browse);
            this.Controls.Add(this.tb_ImportFile);
            this.Controls.Add(this.label1);
            this.Name = "PatientImport";
            this.Size = new System.Drawing.Size(1024, 710);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tb_ImportFile;
        private System.Windows.Forms.Button btn_Browse;
        private System.Windows.Forms.Button btn_Import;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cb_DOB;
        private System.Windows.Forms.ComboBox cb_Sex;
        private System.Windows.Forms.ComboBox cb_Initial;
        private System.Windows.Forms.ComboBox cb_LastName;
        private System.Windows.Forms.ComboBox cb_FirstName;
        private System.Windows.Forms.ComboBox cb_MRN;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ProgressBar pb_import;
        private System.Windows.Forms.Label lbl_ImportComplete;
    }
}
