using System;
using System.Windows.Forms;

namespace xEmr
{
    /// <summary>
    /// The menu docked on the right of MainScreen: one button per screen and Log Out. Every
    /// navigation builds a new instance of the screen, because adding a control to MainScreen runs
    /// its InitControl again.
    /// </summary>
    public partial class xMainMenu : UserControl
    {
        private MainScreen owner;

        /// <summary>
        /// Raised only for Log Out; MainScreen closes on any menu event, which returns to the login.
        /// </summary>
        public event EventHandler<MenuEventArgs> menuevent;

        public xMainMenu(MainScreen owner_)
        {
            InitializeComponent();
            // MainScreen tells the menu from the screens by this name when it is added.
            Name = "xMainMenu";
            owner = owner_;
        }

        /// <summary>
        /// A new instance of the named screen, or null for an unknown name.
        /// </summary>
        public Control getControl(string name_)
        {
            switch (name_)
            {
                case "Dashboard":
                    return new Dashboard();
                case "ResultLog":
                    return new ResultLog();
                case "PatientImport":
                    return new PatientImport();
                case "Physicians":
                    return new Physicians();
                case "SystemSettings":
                    return new SystemSettings();
            }
            return null;
        }

        /// <summary>
        /// Lets the current screen finish before it is left: Dashboard stops its refresh thread
        /// and Physicians offers to save. Returns true when the screen is to stay: System Settings
        /// returns true for No. Physicians returns true once it tried to save; asked again, it
        /// asks only when that save was refused, and Yes again (refused again) stays.
        /// </summary>
        private bool leaveCurrent()
        {
            IControlInit screen = owner.returnControl() as IControlInit;
            return screen != null && screen.isDirty() && (screen is SystemSettings || screen.isDirty());
        }

        /// <summary>
        /// Each screen button carries the getControl name of its screen in Tag.
        /// </summary>
        private void btn_Screen_Click(object sender, EventArgs e)
        {
            if (leaveCurrent()) return;
            owner.addControl(getControl((string)((Control)sender).Tag));
        }

        private void btn_LogOut_Click(object sender, EventArgs e)
        {
            if (leaveCurrent()) return;
            menuevent?.Invoke(this, new MenuEventArgs());
        }
    }
}
