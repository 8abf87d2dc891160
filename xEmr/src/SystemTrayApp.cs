using System;
using System.Drawing;
using System.Windows.Forms;

namespace SystemTrayApp
{
    /// <summary>
    /// The program's icon in the notification area. Common sets its balloon tips through ni.
    /// </summary>
    public class ProcessIcon : IDisposable
    {
        public NotifyIcon ni;

        public ProcessIcon()
        {
            ni = new NotifyIcon();
        }

        /// <summary>
        /// Shows the icon with its text and attaches the menu. click_ (may be null) handles a click
        /// on the icon itself.
        /// </summary>
        public void Display(ContextMenus menu_, EventHandler click_, string text_, Icon icon_)
        {
            if (click_ != null)
                ni.Click += click_;
            ni.Text = text_;
            ni.Icon = icon_;
            menu_.BuildMenu();
            ni.Visible = true;
        }

        public void Dispose()
        {
            // Hiding first takes the icon off the tray at once rather than when it is collected.
            ni.Visible = false;
            ni.Dispose();
        }
    }

    /// <summary>
    /// Builds the tray icon's context menu item by item; BuildMenu puts the built menu on the icon,
    /// replacing the previous one.
    /// </summary>
    public class ContextMenus
    {
        private NotifyIcon ni;
        private ContextMenuStrip menu = new ContextMenuStrip();

        public ContextMenus(NotifyIcon ni_)
        {
            ni = ni_;
        }

        public void addMenuItem(string text_, EventHandler click_, Image image_, bool separatorBefore_)
        {
            if (separatorBefore_)
                menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(new ToolStripMenuItem(text_, image_, click_));
        }

        public void BuildMenu()
        {
            ni.ContextMenuStrip = menu;
        }
    }
}
