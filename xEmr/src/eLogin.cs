using System;

namespace xEmr
{
    /// <summary>
    /// Outcome of the login screen. None is first, so a dialog closed without a choice (or a
    /// reused dialog before its next choice) never counts as a login.
    /// </summary>
    public enum eLogin
    {
        None = 0,
        Sucessful,
        Failed,
        NoLicense,
        Abort,
        ExitToWindows
    }

    /// <summary>
    /// A screen hosted by MainScreen. InitControl runs when the screen is added; the menu calls
    /// isDirty before it switches away from the screen.
    /// </summary>
    public interface IControlInit
    {
        void InitControl();
        bool isDirty();
    }

    /// <summary>
    /// Raised by the main menu for Log Out; MainScreen closes on any menu event.
    /// </summary>
    public class MenuEventArgs : EventArgs
    {
    }
}
