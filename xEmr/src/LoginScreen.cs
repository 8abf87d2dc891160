/*
 * Checks a user ID and password against the configuration database and reports the outcome through
 * m_LoginStatus, which the caller reads after the window closes. A successful check also sets
 * Common.m_loggedInUser to the matched user. Success, a database error or Exit to Windows closes
 * the window, while a wrong entry keeps it open for another try. Shown and Activated reset the
 * logged-in user and the typed fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using xEngine.Framework;

namespace xEmr
{
	public class LoginScreen : Form
	{
        private IContainer components;
        private Button btn_Login;
        private TextBox tb_UID;
        private TextBox tb_UPW;
        private Label lbl_Pass;
        private Label lbl_ID;
        private PictureBox pictureBox2;
        private LinkLabel lnk_weblabel;
        private Button btn_ExitToWindows;
        private PictureBox pb_Header;

        public eLogin m_LoginStatus { get; set; }

        public LoginScreen()
        {
            InitializeComponent();
            // Reparenting the labels onto the background picture lets their transparent
            // backgrounds show the image rather than the form.
            lnk_weblabel.Parent = pictureBox2;
            lbl_ID.Parent = pictureBox2;
            lbl_Pass.Parent = pictureBox2;
            // Without a configured header image, pb_Header keeps no image of its own.
            if (Common.LogOnHeader != null)
                pb_Header.BackgroundImage = Common.LogOnHeader;
            // Replaces the designer caption with the model name and stored version, using
            // "unknown" as the fallback for a missing version param.
            Text = Common.ModelName + " " + Common.m_db.Info.ParamString("xemr_version", "unknown");
        }

        private void LoginScreen_Shown(object sender, EventArgs e)
        {
            // Clears any earlier user when the window appears, so closing it without a successful
            // login leaves no user set.
            Common.m_loggedInUser = null;
        }

        private void btn_Login_Click(object sender, EventArgs e)
		{
            // Only exactly one matching user counts as success; zero or several matches stay None
            // and prompt a retry.
            m_LoginStatus = eLogin.None;

			try
			{
				// Both fields go to ReadUsers exactly as typed; the matching is done there.
				List<xuser> returnUsers = xEmrConfigDb.Instance.ReadUsers(tb_UID.Text, tb_UPW.Text);

				if (returnUsers.Count == 1)
				{
					m_LoginStatus = eLogin.Sucessful;
					Common.m_loggedInUser = returnUsers[0];
				}

			}
			catch (Exception dbError)
			{
				MessageBox.Show(dbError.Message, "Database Error-Login", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				// Failed skips the retry prompt and closes the window; the caller reads
				// m_LoginStatus.
				m_LoginStatus = eLogin.Failed;
            }

			if (m_LoginStatus == eLogin.None)
			{
				MessageBox.Show("User name or Password is not correct" + Environment.NewLine + "Try again");
				// After the message box closes, Activated has emptied both fields, so the retry
				// starts blank.
				tb_UID.Focus();
                return;
            }

            Close();
		}

        private void webLabel_Clicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                visitLink();
            }
            catch (Exception)
            {
                // Any failure to start the browser is reported instead of escaping the click
                // handler.
                MessageBox.Show("Unable to open " + lnk_weblabel.Text + " or your Web Browser is not functioning");
            }
        }

        private void visitLink()
        {
            lnk_weblabel.LinkVisited = true;
            // The link text must be a bare host, since the scheme is prefixed here.
            Process.Start("http://" + lnk_weblabel.Text);
        }

        private void LoginScreen_Activated(object sender, EventArgs e)
        {
            // Activated fires whenever the window regains focus, including after a message box
            // closes, so both fields are emptied then too.
            tb_UID.Text = "";
            tb_UPW.Text = "";
        }

        private void btn_ExitToWindows_Click(object sender, EventArgs e)
        {
            // Lets the caller tell leaving apart from a failed login.
            m_LoginStatus = eLogin.ExitToWindows;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Controls added earlier sit above later ones, so pb_Header lies over pictureBox2, which
        /// is added last as the backdrop. The Activated and Shown handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LoginScreen));
            btn_Login = new Button();
            tb_UID = new TextBox();
            tb_UPW = new TextBox();
            lbl_Pass = new Label();
            lbl_ID = new Label();
            lnk_weblabel = new LinkLabel();
            pictureBox2 = new PictureBox();
            btn_ExitToWindows = new Button();
            pb_Header = new PictureBox();
            ((ISupportInitialize)pictureBox2).BeginInit();
            ((ISupportInitialize)pb_Header).BeginInit();
            SuspendLayout();
            // btn_Login
            btn_Login.Location = new Point(629, 220);
            btn_Login.Name = "btn_Login";
            btn_Login.Size = new Size(75, 23);
            btn_Login.TabIndex = 14;
            btn_Login.Text = "Log In";
            btn_Login.UseVisualStyleBackColor = true;
            btn_Login.Click += btn_Login_Click;
            // tb_UID
            tb_UID.BackColor = SystemColors.Control;
            tb_UID.Location = new Point(619, 151);
            tb_UID.Name = "tb_UID";
            tb_UID.Size = new Size(100, 20);
            tb_UID.TabIndex = 1;
            // tb_UPW
            tb_UPW.BackColor = SystemColors.Control;
            tb_UPW.Location = new Point(619, 185);
            tb_UPW.Name = "tb_UPW";
            tb_UPW.PasswordChar = '*';
            tb_UPW.Size = new Size(100, 20);
            tb_UPW.TabIndex = 2;
            // lbl_Pass
            lbl_Pass.AutoSize = true;
            lbl_Pass.BackColor = Color.Transparent;
            lbl_Pass.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lbl_Pass.Location = new Point(532, 188);
            lbl_Pass.Name = "lbl_Pass";
            lbl_Pass.Size = new Size(61, 13);
            lbl_Pass.TabIndex = 11;
            lbl_Pass.Text = "Password";
            // lbl_ID
            lbl_ID.AutoSize = true;
            lbl_ID.BackColor = Color.Transparent;
            lbl_ID.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lbl_ID.Location = new Point(542, 154);
            lbl_ID.Name = "lbl_ID";
            lbl_ID.Size = new Size(50, 13);
            lbl_ID.TabIndex = 10;
            lbl_ID.Text = "User ID";
            // lnk_weblabel
            lnk_weblabel.AutoSize = true;
            lnk_weblabel.BackColor = Color.Transparent;
            lnk_weblabel.Cursor = Cursors.Hand;
            lnk_weblabel.Font = new Font("Microsoft Sans Serif", 9.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lnk_weblabel.LinkColor = Color.White;
            lnk_weblabel.Location = new Point(459, 517);
            lnk_weblabel.Name = "lnk_weblabel";
            lnk_weblabel.Size = new Size(129, 16);
            lnk_weblabel.TabIndex = 18;
            lnk_weblabel.TabStop = true;
            lnk_weblabel.Text = "www.contoso.example";
            lnk_weblabel.LinkClicked += webLabel_Clicked;
            // pictureBox2
            pictureBox2.BackColor = Color.Transparent;
            pictureBox2.BackgroundImage = (Image)resources.GetObject("pictureBox2.BackgroundImage");
            pictureBox2.BackgroundImageLayout = ImageLayout.Stretch;
            pictureBox2.Location = new Point(-1, -2);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(762, 553);
            pictureBox2.TabIndex = 17;
            pictureBox2.TabStop = false;
            // btn_ExitToWindows
            btn_ExitToWindows.Location = new Point(591, 362);
            btn_ExitToWindows.Name = "btn_ExitToWindows";
            btn_ExitToWindows.Size = new Size(113, 23);
            btn_ExitToWindows.TabIndex = 19;
            btn_ExitToWindows.Text = "Exit to Windows";
            btn_ExitToWindows.UseVisualStyleBackColor = true;
            btn_ExitToWindows.Click += btn_ExitToWindows_Click;
            // pb_Header
            pb_Header.BackColor = Color.Transparent;
            pb_Header.BackgroundImageLayout = ImageLayout.Stretch;
            pb_Header.InitialImage = null;
            pb_Header.Location = new Point(-1, -2);
            pb_Header.Name = "pb_Header";
            pb_Header.Size = new Size(751, 102);
            pb_Header.TabIndex = 20;
            pb_Header.TabStop = false;
            // LoginScreen
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new Size(746, 538);
            ControlBox = false;
            Controls.Add(pb_Header);
            Controls.Add(btn_ExitToWindows);
            Controls.Add(lnk_weblabel);
            Controls.Add(btn_Login);
            Controls.Add(tb_UID);
            Controls.Add(tb_UPW);
            Controls.Add(lbl_Pass);
            Controls.Add(lbl_ID);
            Controls.Add(pictureBox2);
            Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LoginScreen";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Log In Version 3.0";
            Activated += LoginScreen_Activated;
            Shown += LoginScreen_Shown;
            ((ISupportInitialize)pictureBox2).EndInit();
            ((ISupportInitialize)pb_Header).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
