/*
 * Draws the label's text in a separate borderless, topmost, layered popup window instead of in the
 * label itself. On the first WM_PAINT, WndProc creates that popup at the label's screen rectangle,
 * hides the real label and puts a plain Label child inside it with the text, font and color. The
 * popup's button-face color is keyed out so mostly the text shows. After that, UpdateWindowPos
 * copies text and size and moves the popup after the label, and UpdateWindowState shows or hides
 * it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ApiDeclarations;
using System.Security.Permissions;

namespace VideoWatermark
{
    public class TransLabel : System.Windows.Forms.Label
    {
        /// <summary>
        /// Popup overlay handle; zero until the first WM_PAINT, and that zero check makes setup run
        /// once.
        /// </summary>
        private IntPtr m_hDialog = IntPtr.Zero;
        /// <summary>
        /// Handle of the child label inside the popup; UpdateWindowPos treats nonzero as "setup
        /// done".
        /// </summary>
        private IntPtr m_hFake = IntPtr.Zero;
        private System.Windows.Forms.Label m_clsLabel = null;
        public IntPtr m_hWMPContainer = IntPtr.Zero;
        private IntPtr m_hWMP = IntPtr.Zero;
        IntPtr hInstance = IntPtr.Zero;


        [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
        public void UpdateWindowState(IntPtr wParam)
        {
            API.RECT rct;
            API.GetWindowRect(this.Handle, out rct);
            // Nonzero wParam shows the popup and zero hides it; NOMOVE and NOSIZE make the size
            // arguments ignored, so only visibility changes.
            if (wParam != IntPtr.Zero)
            {
                API.SetWindowPos(m_hDialog, IntPtr.Zero, 0, 0, rct.Right - rct.Left, rct.Bottom - rct.Top, (uint)(API.SWP.SWP_NOZORDER | API.SWP.SWP_NOACTIVATE | API.SWP.SWP_NOMOVE | API.SWP.SWP_NOSIZE | API.SWP.SWP_SHOWWINDOW));
            }
            else
            {
                API.SetWindowPos(m_hDialog, IntPtr.Zero, 0, 0, 0, 0, (uint)(API.SWP.SWP_NOZORDER | API.SWP.SWP_NOACTIVATE | API.SWP.SWP_NOMOVE | API.SWP.SWP_NOSIZE | API.SWP.SWP_HIDEWINDOW));
            }
        }

        [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
        public void UpdateWindowPos()
        {
            if (m_hFake != IntPtr.Zero && m_hDialog != IntPtr.Zero)
            {
                // The overlay label is a separate control, so text and size must be copied across.
                m_clsLabel.Text = this.Text;
                m_clsLabel.Size = this.Size;
                API.RECT rct;
                API.GetWindowRect(this.Handle, out rct);
                // Height gets 200 extra pixels, e.g. a 100x20 label gives a 100x220 popup at the
                // same screen corner.
                API.MoveWindow(m_hDialog, rct.Left, rct.Top, (rct.Right - rct.Left), (rct.Bottom - rct.Top)+200, true);
            }
        }

        [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case (int)API.Msgs.WM_PAINT:
                    if (m_hDialog == IntPtr.Zero)
                    {
                        hInstance = (IntPtr)API.GetWindowLong(this.Handle, API.GWL.GWL_HINSTANCE);

                        API.RECT rct;
                        API.GetWindowRect(this.Handle, out rct);
                        // "#32770" is the system dialog class; with no parent the popup is
                        // top-level, and tool-window and topmost keep it off the taskbar and above
                        // other windows.
                        m_hDialog = API.CreateWindowEx(
                            API.WindowStylesEx.WS_EX_TOOLWINDOW
                            | API.WindowStylesEx.WS_EX_TOPMOST
                            ,
                            "#32770", "", API.WindowStyles.WS_DISABLED,
                            rct.Left, rct.Top, rct.Right - rct.Left, rct.Bottom - rct.Top,
                            IntPtr.Zero,
                            IntPtr.Zero,
                            hInstance,
                            IntPtr.Zero);

                        // Hiding the real label leaves only the overlay's copy of the text
                        // visible.
                        API.ShowWindow(this.Handle, API.ShowState.SW_HIDE);

                        string strTitle = API.GetText(this.Handle);

                        m_clsLabel = new Label();                        
                        // After reparenting, location (0,0) is the popup's top-left corner.
                        API.SetParent(m_clsLabel.Handle, m_hDialog);
                        m_clsLabel.Font = this.Font;
                        m_clsLabel.Text = strTitle;
                        m_clsLabel.ForeColor = this.ForeColor;
                        m_clsLabel.Location = new System.Drawing.Point(0, 0);
                        m_clsLabel.Size = new System.Drawing.Size(
                            rct.Right - rct.Left,
                            rct.Bottom - rct.Top);
                        // AutoSize lets the label fit its text, overriding the size just set.
                        m_clsLabel.AutoSize = true;
                        m_clsLabel.Visible = true;
                        API.ShowWindow(m_hDialog, API.ShowState.SW_SHOW);

                        m_hFake = m_clsLabel.Handle;


                        API.ModifyStyle(m_hDialog, API.WindowStyles.WS_CAPTION, API.WindowStyles.WS_POPUP);
                        API.MoveWindow(m_hDialog, rct.Left, rct.Top, rct.Right - rct.Left, rct.Bottom - rct.Top, true);
                        API.ModifyStyleEx(m_hDialog, API.WindowStylesEx.WS_EX_LEFT, API.WindowStylesEx.WS_EX_LAYERED);

                        // Every pixel in the system button-face color, the default label
                        // background, becomes fully transparent.
                        API.SetLayeredWindowAttributes(m_hDialog, API.GetSysColor(API.COLOR.BTNFACE), 0, (uint)API.LWA.LWA_COLORKEY);

                        // For a 100x20 label, rct becomes (0,0,100,20), then (2,4,98,16), so the
                        // region spans (2,4)-(298,116): a thin top-left margin is clipped while
                        // the right and bottom extend.
                        API.OffsetRect(ref rct, -rct.Left, -rct.Top);
                        API.InflateRect(ref rct, -2, -4);

                        IntPtr hrgn = API.CreateRectRgn(rct.Left, rct.Top, rct.Right+200,rct.Bottom+100);
                        API.SetWindowRgn(m_hDialog, hrgn, true);

                    }
                    break;
            }
            // Base handling runs for every message, including the paint that triggered setup.
            base.WndProc(ref m);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Before setup m_clsLabel is null; setup copies the font itself.
            if (m_clsLabel != null)
            {
                m_clsLabel.Font = this.Font;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
        }
    }
}
