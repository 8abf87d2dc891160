namespace xEmr
{
    partial class Physicians
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.lbl_Warning = new System.Windows.Forms.Label();
            this.fg_Physicians = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.gb_Detail = new System.Windows.Forms.GroupBox();
            this.ckb_Enabled = new System.Windows.Forms.CheckBox();
            this.tb_MiddleName = new System.Windows.Forms.TextBox();
            this.tb_FirstName = new System.Windows.Forms.TextBox();
            this.tb_LastName = new System.Windows.Forms.TextBox();
            this.tb_UPIN = new System.Windows.Forms.TextBox();
            this.tb_code = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btn_AddNew = new System.Windows.Forms.Button();
            this.err = new System.Windows.Forms.ErrorProvider(this.components);
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fg_Physicians)).BeginInit();
            this.gb_Detail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.err)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(51, 24);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.BackColor = System.Drawing.SystemColors.ControlDark;
            this.saveToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(43, 20);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Tomato;
            this.label1.Location = new System.Drawing.Point(41, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(187, 20);
            this.label1.TabIndex = 5;
            this.label1.Text = "Add Modify Physicians";
            // 
            // lbl_Warning
            // 
            this.lbl_Warning.AutoSize = true;
            this.lbl_Warning.Location = new System.Drawing.Point(42, 68);
            this.lbl_Warning.Name = "lbl_Warning";
            this.lbl_Warning.Size = new System.Drawing.Size(35, 13);
            this.lbl_Warning.TabIndex = 7;
            this.lbl_Warning.Text = "label1";
            this.lbl_Warning.Visible = false;
            // 
            // fg_Physicians
            // 
            this.fg_Physicians.AllowEditing = false;
            this.fg_Physicians.ColumnInfo = "10,1,0,0,0,95,Columns:0{Visible:False;}\t";
            this.fg_Physicians.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.fg_Physicians.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.fg_Physicians.Location = new System.Drawing.Point(45, 102);
            this.fg_Physicians.Name = "fg_Physicians";
            this.fg_Physicians.Rows.DefaultSize = 19;
            this.fg_Physicians.Size = new System.Drawing.Size(482, 514);
            this.fg_Physicians.TabIndex = 6;
            // 
            // gb_Detail
            // 
            this.gb_Detail.Controls.Add(this.ckb_Enabled);
            this.gb_Detail.Controls.Add(this.tb_MiddleName);
            this.gb_Detail.Controls.Add(this.tb_FirstName);
            this.gb_Detail.Controls.Add(this.tb_LastName);
            this.gb_Detail.Controls.Add(this.tb_UPIN);
            this.gb_Detail.Controls.Add(this.tb_code);
            this.gb_Detail.Controls.Add(this.label6);
            this.gb_Detail.Controls.Add(this.label5);
            this.gb_Detail.Controls.Add(this.label4);
            this.gb_Detail.Controls.Add(this.label3);
            this.gb_Detail.Controls.Add(this.label2);
            this.gb_Detail.Location = new System.Drawing.Point(591, 103);
            this.gb_Detail.Name = "gb_Detail";
            this.gb_Detail.Size = new System.Drawing.Size(380, 309);
            this.gb_Detail.TabIndex = 8;
            this.gb_Detail.TabStop = false;
            // 
            // ckb_Enabled
            // 
            this.ckb_Enabled.AutoSize = true;
            this.ckb_Enabled.Checked = true;
            this.ckb_Enabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckb_Enabled.Location = new System.Drawing.Point(113, 203);
            this.ckb_Enabled.Name = "ckb_Enabled";
            this.ckb_Enabled.Size = new System.Drawing.Size(113, 17);
            this.ckb_Enabled.TabIndex = 10;
            this.ckb_Enabled.Text = "Physician Enabled";
            this.ckb_Enabled.UseVisualStyleBackColor = true;
            this.ckb_Enabled.Click += new System.EventHandler(this.itemChanged);
            // 
            // tb_MiddleName
            // 
            this.tb_MiddleName.Location = new System.Drawing.Point(113, 150);
            this.tb_MiddleName.Name = "tb_MiddleName";
            this.tb_MiddleName.Size = new System.Drawing.Size(146, 20);
            this.tb_MiddleName.TabIndex = 9;
            this.tb_MiddleName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.itemChanged);
            // 
            // tb_FirstName
            // 
            this.tb_FirstName.Location = new System.Drawing.Point(113, 124);
            this.tb_FirstName.Name = "tb_FirstName";
            this.tb_FirstName.Size = new System.Drawing.Size(146, 20);
            this.tb_FirstName.TabIndex = 8;
            this.tb_FirstName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.itemChanged);
            // 
            // tb_LastName
            // 
            this.tb_LastName.Location = new System.Drawing.Point(113, 98);
            this.tb_LastName.Name = "tb_LastName";
            this.tb_LastName.Size = new System.Drawing.Size(146, 20);
            this.tb_LastName.TabIndex = 7;
            this.tb_LastName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.itemChanged);
            // 
            // tb_UPIN
            // 
            this.tb_UPIN.Location = new System.Drawing.Point(113, 72);
            this.tb_UPIN.Name = "tb_UPIN";
            this.tb_UPIN.Size = new System.Drawing.Size(146, 20);
            this.tb_UPIN.TabIndex = 6;
            this.tb_UPIN.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.itemChanged);
            // 
            // tb_code
            // 
            this.tb_code.Location = new System.Drawing.Point(113, 46);
            this.tb_code.Name = "tb_code";
            this.tb_code.Size = new System.Drawing.Size(68, 20);
            this.tb_code.TabIndex = 5;
            this.tb_code.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.itemChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(31, 153);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(69, 13);
            this.label6.TabIndex = 4;
            this.label6.Text = "Middle Name";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(43, 127);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(57, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "First Name";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(42, 101);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Last Name";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(81, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Physician UPIN";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Physician Code";
            // 
            // btn_AddNew
            // 
            this.btn_AddNew.Location = new System.Drawing.Point(45, 651);
            this.btn_AddNew.Name = "btn_AddNew";
            this.btn_AddNew.Size = new System.Drawing.Size(159, 23);
            this.btn_AddNew.TabIndex = 9;
            this.btn_AddNew.Text = "Add New Physician";
            this.btn_AddNew.UseVisualStyleBackColor = true;
            this.btn_AddNew.Click += new System.EventHandler(this.btn_AddNew_Click);
            // 
            // err
            // 
            this.err.ContainerControl = this;
            // 
            // Physicians
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.btn_AddNew);
            this.Controls.Add(this.gb_Detail);
            this.Controls.Add(this.lbl_Warning);
            this.Controls.Add(this.fg_Physicians);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.menuStrip1);
            this.Name = "Physicians";
            this.Size = new System.Drawing.Size(1024, 710);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fg_Physicians)).EndInit();
            this.gb_Detail.ResumeLayout(false);
            this.gb_Detail.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.err)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.Label label1;
        private C1.Win.C1FlexGrid.C1FlexGrid fg_Physicians;
        private System.Windows.Forms.Label lbl_Warning;
        private System.Windows.Forms.GroupBox gb_Detail;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tb_MiddleName;
        private System.Windows.Forms.TextBox tb_FirstName;
        private System.Windows.Forms.TextBox tb_LastName;
        private System.Windows.Forms.TextBox tb_UPIN;
        private System.Windows.Forms.TextBox tb_code;
        private System.Windows.Forms.Button btn_AddNew;
        private System.Windows.Forms.ErrorProvider err;
        private System.Windows.Forms.CheckBox ckb_Enabled;
    }
}
