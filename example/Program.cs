/*
 * Shows a form whose black panel fills it and holds a red TransLabel. Moving or resizing the form
 * calls UpdateWindowPos, and each click on the panel toggles the label through UpdateWindowState.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VideoWatermark
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form form = new Form();
            Panel video = new Panel { Dock = DockStyle.Fill, BackColor = Color.Black };
            TransLabel watermark = new TransLabel { Text = "Watermark", Font = new Font(FontFamily.GenericSansSerif, 20), ForeColor = Color.Red, AutoSize = true };
            video.Controls.Add(watermark);
            form.Controls.Add(video);
            // The overlay follows only when told to.
            form.Move += delegate { watermark.UpdateWindowPos(); };
            form.Resize += delegate { watermark.UpdateWindowPos(); };
            bool shown = true;
            // Since shown starts true, the first click flips it to false and passes 0, the second
            // passes 1, and so on.
            video.Click += delegate { watermark.UpdateWindowState((IntPtr)((shown = !shown) ? 1 : 0)); };
            Application.Run(form);
        }
    }
}
