/*
 * Hosts one content control at a time on a background-image window. addControl removes the
 * previous control before adding the new one and tracks it in currentControl. Every control added
 * to the form, except one named "xMainMenu", gets InitControl called if it implements
 * IControlInit. On load the form subscribes to the menu's event and closes itself when that event
 * fires.
 */
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using xEmr.Properties;
using Timer = System.Windows.Forms.Timer;

namespace xEmr
{
	public class MainScreen : Form
	{
        /// <summary>
        /// Class-style flag OR-ed into CreateParams so the window class is created without the
        /// caption close button.
        /// </summary>
        private const int CP_NOCLOSE_BUTTON = 0x0200;
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams myCp = base.CreateParams;
                myCp.ClassStyle = myCp.ClassStyle | CP_NOCLOSE_BUTTON;
                return myCp;
            }
        }

        public xMainMenu mainMenu { get; set; }

        private Control currentControl;

        private IContainer components;

        public MainScreen()
        {
            InitializeComponent();
            ControlAdded += MainForm_ControlAdded;
        }

        private void MainScreen_Shown(object sender, EventArgs e)
        {
            Text = Common.ModelName;
        }

        private bool IsRunAsAdministrator()
        {
            var wi = System.Security.Principal.WindowsIdentity.GetCurrent();
            var wp = new System.Security.Principal.WindowsPrincipal(wi);

            // Returns true for members of the built-in Administrators role; otherwise it warns the
            // user and returns false.
            if (wp.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator))
            {
                return true;
            }
            else
            {
                MessageBox.Show("This application needs administrator privileges to run properly.");
                return false;
            }
        }

        /// <summary>
        /// The previous control is removed first, so at most one control placed through this method
        /// is on the form at a time.
        /// </summary>
        public void addControl(Control control_)
        {
            if (currentControl != null)
            {
                removeControl(currentControl);
            }
            Controls.Add(control_);
            currentControl = control_;
        }
        
        public void removeControl(Control control_)
        {
            // When the control is on the form, currentControl is cleared even if a different
            // control was current.
            if (Controls.Contains(control_))
            {
                Controls.Remove(control_);
                currentControl = null;
            }
        }
        
        public Control returnControl()
        {
            return currentControl;
        }

        /// <summary>
        /// Fires for every added control, including those from addControl.
        /// </summary>
        private void MainForm_ControlAdded(object sender, ControlEventArgs e)
        {
            // Check if the added control is your menu control
            if (e.Control.Name == "xMainMenu")
            {
                Refresh();
            }
            else
            {
                // Check if the control implements IControlInit
                var initControl = e.Control as IControlInit;
                initControl?.InitControl();
            }
        }

        private void mainMenu_menuevent(object sender, MenuEventArgs e)
        {
            Close();
        }

        private void MainScreen_Load(object sender, EventArgs e)
        {
            // mainMenu must be assigned before the form loads.
            mainMenu.menuevent += mainMenu_menuevent;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainScreen));
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = Resources.BackgroundImage;
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new Size(1008, 730);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "MainScreen";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Contoso xEMR";
            Load += MainScreen_Load;
            Shown += MainScreen_Shown;
            ResumeLayout(false);
        }
    }


}
