namespace xEmr
{
    partial class AddRemoveItems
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
            this.lb_From = new System.Windows.Forms.ListBox();
            this.lb_To = new System.Windows.Forms.ListBox();
            this.btn_Add = new System.Windows.Forms.Button();
            this.Btn_Remove = new System.Windows.Forms.Button();
            this.btn_RemoveAll = new System.Windows.Forms.Button();
            this.btn_AddAll = new System.Windows.Forms.Button();
            this.lbl_FromHeader = new System.Windows.Forms.Label();
            this.lbl_ToHeader = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lb_From
            // 
            this.lb_From.FormattingEnabled = true;
            this.lb_From.Location = new System.Drawing.Point(9, 24);
            this.lb_From.Name = "lb_From";
            this.lb_From.Size = new System.Drawing.Size(218, 264);
            this.lb_From.TabIndex = 0;
            // 
            // lb_To
            // 
            this.lb_To.FormattingEnabled = true;
            this.lb_To.Location = new System.Drawing.Point(395, 24);
            this.lb_To.Name = "lb_To";
            this.lb_To.Size = new System.Drawing.Size(218, 264);
            this.lb_To.TabIndex = 1;
            // 
            // btn_Add
            // 
            this.btn_Add.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_Add.Location = new System.Drawing.Point(242, 53);
            this.btn_Add.Name = "btn_Add";
            this.btn_Add.Size = new System.Drawing.Size(65, 28);
            this.btn_Add.TabIndex = 2;
            this.btn_Add.Text = ">";
            this.btn_Add.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btn_Add.UseVisualStyleBackColor = true;
            this.btn_Add.Click += new System.EventHandler(this.btn_Add_Click);
            // 
            // Btn_Remove
            // 
            this.Btn_Remove.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Btn_Remove.Location = new System.Drawing.Point(313, 179);
            this.Btn_Remove.Name = "Btn_Remove";
            this.Btn_Remove.Size = new System.Drawing.Size(65, 28);
            this.Btn_Remove.TabIndex = 3;
            this.Btn_Remove.Text = "<";
            this.Btn_Remove.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.Btn_Remove.UseVisualStyleBackColor = true;
            this.Btn_Remove.Click += new System.EventHandler(this.Btn_Remove_Click);
            // 
            // btn_RemoveAll
            // 
            this.btn_RemoveAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_RemoveAll.Location = new System.Drawing.Point(313, 230);
            this.btn_RemoveAll.Name = "btn_RemoveAll";
            this.btn_RemoveAll.Size = new System.Drawing.Size(65, 28);
            this.btn_RemoveAll.TabIndex = 4;
            this.btn_RemoveAll.Text = "<<";
            this.btn_RemoveAll.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btn_RemoveAll.UseVisualStyleBackColor = true;
            this.btn_RemoveAll.Click += new System.EventHandler(this.btn_RemoveAll_Click);
            // 
            // btn_AddAll
            // 
            this.btn_AddAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_AddAll.Location = new System.Drawing.Point(242, 105);
            this.btn_AddAll.Name = "btn_AddAll";
            this.btn_AddAll.Size = new System.Drawing.Size(65, 28);
            this.btn_AddAll.TabIndex = 5;
            this.btn_AddAll.Text = ">>";
            this.btn_AddAll.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btn_AddAll.UseVisualStyleBackColor = true;
            this.btn_AddAll.Click += new System.EventHandler(this.btn_AddAll_Click);
            // 
            // lbl_FromHeader
            // 
            this.lbl_FromHeader.AutoSize = true;
            this.lbl_FromHeader.Location = new System.Drawing.Point(12, 8);
            this.lbl_FromHeader.Name = "lbl_FromHeader";
            this.lbl_FromHeader.Size = new System.Drawing.Size(35, 13);
            this.lbl_FromHeader.TabIndex = 6;
            this.lbl_FromHeader.Text = "label1";
            // 
            // lbl_ToHeader
            // 
            this.lbl_ToHeader.AutoSize = true;
            this.lbl_ToHeader.Location = new System.Drawing.Point(392, 8);
            this.lbl_ToHeader.Name = "lbl_ToHeader";
            this.lbl_ToHeader.Size = new System.Drawing.Size(35, 13);
            this.lbl_ToHeader.TabIndex = 7;
            this.lbl_ToHeader.Text = "label1";
            // 
            // AddRemoveItems
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbl_ToHeader);
            this.Controls.Add(this.lbl_FromHeader);
            this.Controls.Add(this.btn_AddAll);
            this.Controls.Add(this.btn_RemoveAll);
            this.Controls.Add(this.Btn_Remove);
            this.Controls.Add(this.btn_Add);
            this.Controls.Add(this.lb_To);
            this.Controls.Add(this.lb_From);
            this.Name = "AddRemoveItems";
            this.Size = new System.Drawing.Size(625, 340);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListBox lb_From;
        private System.Windows.Forms.ListBox lb_To;
        private System.Windows.Forms.Button btn_Add;
        private System.Windows.Forms.Button Btn_Remove;
        private System.Windows.Forms.Button btn_RemoveAll;
        private System.Windows.Forms.Button btn_AddAll;
        private System.Windows.Forms.Label lbl_FromHeader;
        private System.Windows.Forms.Label lbl_ToHeader;
    }
}
