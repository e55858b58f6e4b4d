/*
 * Declares user32 and gdi32 entry points with the Win32 constants they take, plus helpers built on
 * them. GetText reads a window caption. ModifyStyle and ModifyStyleEx do a read-modify-write of
 * the style or extended style through GetWindowLong and SetWindowLong. The class holds no state:
 * every method is static, and the rest are nested types.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ApiDeclarations
{
    public class API
    {
        /// <summary>
        /// It is passed by out and ref to native calls, so its four ints must keep this order,
        /// which matches the native RECT layout.
        /// </summary>
        public struct RECT
        {
            public int Left, Top, Right, Bottom;
        }

        public enum Msgs { WM_PAINT = 0x000F }
        public enum GWL { GWL_HINSTANCE = -6, GWL_STYLE = -16, GWL_EXSTYLE = -20 }
        public enum ShowState { SW_HIDE = 0, SW_SHOW = 5 }
        /// <summary>
        /// GetSysColor returns a COLORREF with red in the low byte, the same form that crKey of
        /// SetLayeredWindowAttributes takes.
        /// </summary>
        public enum COLOR { BTNFACE = 15 }
        /// <summary>
        /// With this flag, SetLayeredWindowAttributes makes pixels equal to crKey transparent and
        /// ignores bAlpha.
        /// </summary>
        public enum LWA { LWA_COLORKEY = 0x1 }
        /// <summary>
        /// These flags are OR'ed into the uFlags argument of SetWindowPos; NOSIZE and NOMOVE make
        /// it ignore cx, cy and X, Y respectively.
        /// </summary>
        public enum SWP { SWP_NOSIZE = 0x1, SWP_NOMOVE = 0x2, SWP_NOZORDER = 0x4, SWP_NOACTIVATE = 0x10, SWP_SHOWWINDOW = 0x40, SWP_HIDEWINDOW = 0x80 }
        public enum WindowStyles : uint { WS_POPUP = 0x80000000, WS_DISABLED = 0x08000000, WS_CAPTION = 0x00C00000 }
        public enum WindowStylesEx : uint { WS_EX_LEFT = 0x0, WS_EX_TOPMOST = 0x8, WS_EX_TOOLWINDOW = 0x80, WS_EX_LAYERED = 0x80000 }

        [DllImport("user32.dll")] public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);
        [DllImport("user32.dll")] public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);
        [DllImport("user32.dll")] public static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);
        [DllImport("user32.dll")] public static extern int GetWindowLong(IntPtr hWnd, GWL nIndex);
        [DllImport("user32.dll")] public static extern int SetWindowLong(IntPtr hWnd, GWL nIndex, int dwNewLong);
        [DllImport("user32.dll")] public static extern IntPtr CreateWindowEx(WindowStylesEx dwExStyle, string lpClassName, string lpWindowName, WindowStyles dwStyle,
            int X, int Y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);
        [DllImport("user32.dll")] public static extern bool ShowWindow(IntPtr hWnd, ShowState nCmdShow);
        [DllImport("user32.dll")] public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        [DllImport("user32.dll")] public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);
        [DllImport("user32.dll")] public static extern bool SetLayeredWindowAttributes(IntPtr hwnd, uint crKey, byte bAlpha, uint dwFlags);
        [DllImport("user32.dll")] public static extern uint GetSysColor(COLOR nIndex);
        [DllImport("user32.dll")] public static extern bool OffsetRect(ref RECT lprc, int dx, int dy);
        [DllImport("user32.dll")] public static extern bool InflateRect(ref RECT lprc, int dx, int dy);
        [DllImport("user32.dll")] public static extern int SetWindowRgn(IntPtr hWnd, IntPtr hRgn, bool bRedraw);
        [DllImport("gdi32.dll")] public static extern IntPtr CreateRectRgn(int x1, int y1, int x2, int y2);

        public static string GetText(IntPtr hWnd)
        {
            // A capacity of 256 lets GetWindowText copy at most 255 characters plus the
            // terminating null, so longer captions come back cut off.
            StringBuilder text = new StringBuilder(256);
            GetWindowText(hWnd, text, text.Capacity);
            return text.ToString();
        }

        // Clear the remove bits of the style, then set the add bits.
        public static void ModifyStyle(IntPtr hWnd, WindowStyles remove, WindowStyles add)
        {
            // For example, a style of 0x80C00000 with remove WS_CAPTION and add WS_DISABLED gives
            // 0x80000000 | 0x08000000 = 0x88000000. The casts between int and the uint enum keep
            // the bits, so styles above int.MaxValue travel as negative ints.
            SetWindowLong(hWnd, GWL.GWL_STYLE, (int)(((WindowStyles)GetWindowLong(hWnd, GWL.GWL_STYLE) & ~remove) | add));
        }

        public static void ModifyStyleEx(IntPtr hWnd, WindowStylesEx remove, WindowStylesEx add)
        {
            // The same masking applies to the extended style: adding WS_EX_LAYERED to 0x8 gives
            // 0x80008.
            SetWindowLong(hWnd, GWL.GWL_EXSTYLE, (int)(((WindowStylesEx)GetWindowLong(hWnd, GWL.GWL_EXSTYLE) & ~remove) | add));
        }
    }
}
