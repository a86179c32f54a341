using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

namespace InputMod
{
    /// <summary>
    /// Each helper gets a native window handle by making the control capture the mouse, reading
    /// GetCapture, then releasing capture straight away. Releasing keeps the control from holding
    /// mouse input afterwards.
    /// </summary>
    public class InputMod
    {
        public enum InputMode { Spell = 0, T9 = 1, Numbers = 2, Text = 3 }
        const uint EM_SETINPUTMODE = 0x00DE;
        const int GW_CHILD = 5;
        [DllImport("coredll.dll")]
        public static extern IntPtr SetActiveWindow(IntPtr hWnd);
        [DllImport("coredll.dll")]
        static extern IntPtr SetForegroundWindow(IntPtr hWnd);
        [DllImport("coredll.dll")]
        static extern IntPtr GetCapture();
        [DllImport("coredll.dll")]
        static extern IntPtr GetWindow(IntPtr hWnd, int uCmd);
        [DllImport("coredll.dll")]
        static extern uint SendMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);
        /// <summary>
        /// Retreve le handle du control
        /// </summary>
        /// <param name="ctrl">Control dont il faut centir le handle</param>
        /// <returns>retourne un Intptr</returns>
        public static IntPtr GetHandle(Control ctrl)
        {
            ctrl.Capture = true;
            IntPtr cap = GetCapture();
            ctrl.Capture = false;
            return cap;
        }
        /// <summary>
        /// Défini le l'inputmode d'un champ texte
        /// </summary>
        /// <param name="ctrl"> Champ texte à définir</param>
        /// <param name="mode"> Mode d'emission</param>
        public static void SetInputMode(Control ctrl, InputMode mode)
        {
            ctrl.Capture = true;
            IntPtr wnd = GetCapture();
            ctrl.Capture = false;
            // The message goes to the control's first child window, not to the window that was
            // captured.
            IntPtr wnd_child = GetWindow(wnd, GW_CHILD);
            // The enum's numeric value is sent as lParam, so the InputMode values must stay equal
            // to the codes the edit window expects.
            SendMessage(wnd_child, EM_SETINPUTMODE, 0, (uint)mode);
        }
        const uint WM_VSCROLL = 0x0115;
        /// <summary>
        /// These values travel as wParam of WM_VSCROLL and must match the Win32 SB_ codes.
        /// </summary>
        public enum ScrollMode { SB_LINEUP = 0, SB_LINEDOWN = 1, SB_PAGEUP = 2, SB_PAGEDOWN = 3, SB_TOP = 6, SB_BOTTOM = 7, SB_ENDSCROLL = 8 }
        /// <summary>
        /// Simulation de saisie par PAD
        /// </summary>
        /// <param name="tv">Control TreeView</param>
        /// <param name="mode">Mode de scrollbar pour le treeView</param>
        public static void ScrollTreeView(TreeView tv, ScrollMode mode)
        {
            tv.Capture = true;
            IntPtr wnd = GetCapture();
            tv.Capture = false;
            // The scroll code goes in wParam and lParam is 0. The TreeView therefore scrolls as if
            // its own scroll bar had been used.
            SendMessage(wnd, WM_VSCROLL, (uint)mode, 0);
        }
        const uint WM_SYSCOMMAND = 0X0112;
        public enum WindowsState { SC_RESTORE = 0xF120, SC_MINIMIZE = 0xF020, SC_MAXIMIZE = 0xF030 }
        /// <summary>
        /// Défini le state de la fenetre
        /// </summary>
        /// <param name="f"></param>
        /// <param name="ws"></param>
        public static void SetWindowsState(Form f, WindowsState ws)
        {
            f.Capture = true;
            IntPtr hWnd = GetCapture();
            f.Capture = false;
            SendMessage(hWnd, WM_SYSCOMMAND, (uint)ws, 0);
        }
        /// <summary>
        /// Défini la fenetre en foreground depuis la dll
        /// </summary>
        /// <param name="f"></param>
        public static void SetForground(Form f)
        {
            f.Capture = true;
            IntPtr hwnd = GetCapture();
            f.Capture = false;
            SetForegroundWindow(hwnd);
        }
        /// <summary>
        /// Methode retournant le repertoire de l'assembly (contient les ressources)
        /// </summary>
        /// <returns></returns>
        public static string GetDirectory()
        {
            Assembly a = Assembly.GetExecutingAssembly();
            // CodeBase is a URI string. Uri.LocalPath turns it into a plain path, and
            // GetDirectoryName then drops the file name, leaving no trailing separator, which is
            // why callers add "\\" themselves.
            Uri u = new Uri(a.GetName().CodeBase);
            return Path.GetDirectoryName(u.LocalPath);
        }
    }
}
