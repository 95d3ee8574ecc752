/*
 * Builds the tray icon's context menu. It holds an MKConnect item that opens the main window
 * through the given MKIcon, a separator, and an Exit item that ends the application's message
 * loop.
 */
using System;
using System.Windows.Forms;

namespace MKConnect.UI
{
    public class ContextMenus
    {
        private MKIcon mkicon;

        public ContextMenuStrip Create(MKIcon mkicon)
        {
            // The icon is stored so the click handlers, which run later on the UI thread, can
            // reach it.
            this.mkicon = mkicon;

            ContextMenuStrip menu = new ContextMenuStrip();
            ToolStripMenuItem item;
            ToolStripSeparator sep;

            // Access Single Entity
            item = new ToolStripMenuItem();
            item.Text = "MKConnect";
            item.Click += new System.EventHandler(MKConnect_Click);
            item.Image = global::MKConnect.Properties.Resources.icon_1024x1024;
            menu.Items.Add(item);

            // Separator.
            sep = new ToolStripSeparator();
            menu.Items.Add(sep);
            
            // Exit
            item = new ToolStripMenuItem();
            item.Text = "Exit";
            item.Click += new System.EventHandler(Exit_Click);
            item.Image = global::MKConnect.Properties.Resources.Exit;
            menu.Items.Add(item);

            return menu;
        }

        private void MKConnect_Click(object sender, EventArgs e)
        {
            mkicon.ShowMKConnect();
        }

        private void Exit_Click(object sender, EventArgs e)
        {
            mkicon = null;
            // Application.Exit makes Application.Run in Main return, and the using block there
            // then disposes the MKIcon.
            Application.Exit();
        }
    }
}
