// Working replacement for Geis.Win32.SendInput, an outside helper library that no registry
// serves: moves the cursor and presses the left mouse button through user32's SendInput. Only
// the members that the slideshow windows call.
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Geis.Win32
{
    public static class SendInput
    {
        private const uint InputMouse = 0;
        private const uint MouseEventMove = 0x0001;
        private const uint MouseEventLeftDown = 0x0002;
        private const uint MouseEventLeftUp = 0x0004;
        private const uint MouseEventVirtualDesk = 0x4000;
        private const uint MouseEventAbsolute = 0x8000;

        [StructLayout(LayoutKind.Sequential)]
        private struct MouseInput
        {
            public int Dx;
            public int Dy;
            public uint MouseData;
            public uint Flags;
            public uint Time;
            public System.IntPtr ExtraInfo;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct Input
        {
            public uint Type;
            public MouseInput Mouse;
        }

        [DllImport("user32.dll", EntryPoint = "SendInput", SetLastError = true)]
        private static extern uint Send(uint count, Input[] inputs, int size);

        /// <summary>
        /// Puts the cursor at pixel (x, y) of the screen.
        /// </summary>
        public static void MouseMove(int x, int y, Screen screen)
        {
            // Absolute input runs from 0 to 65535 across the whole virtual desktop.
            System.Drawing.Rectangle desktop = SystemInformation.VirtualScreen;
            Mouse(MouseEventMove | MouseEventAbsolute | MouseEventVirtualDesk,
                (screen.Bounds.X + x - desktop.X) * 65535 / (desktop.Width - 1),
                (screen.Bounds.Y + y - desktop.Y) * 65535 / (desktop.Height - 1));
        }

        public static void MouseDown()
        {
            Mouse(MouseEventLeftDown, 0, 0);
        }

        public static void MouseUp()
        {
            Mouse(MouseEventLeftUp, 0, 0);
        }

        private static void Mouse(uint flags, int dx, int dy)
        {
            Input[] inputs = { new Input { Type = InputMouse, Mouse = new MouseInput { Dx = dx, Dy = dy, Flags = flags } } };
            Send(1, inputs, Marshal.SizeOf(typeof(Input)));
        }
    }
}
