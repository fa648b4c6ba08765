/*
 * Turns Windows key presses into characters for newKeyEvent subscribers. A message filter,
 * installed by the static constructor, calls TranslateMessage on each key-down so Windows posts
 * character messages, then raises the event with each one's char.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Terraria;


namespace Terraria
{
    public class keyBoardInput
    {
        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = false)]
        public static extern bool TranslateMessage(IntPtr message);

        public class inKey:IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                // 0x102 is WM_CHAR, whose WParam holds the character code.
                if (m.Msg == 0x102)
                {
                    var c = (char)(int)m.WParam;
                    Console.WriteLine(c);
                    if (newKeyEvent != null)
                    {
                        newKeyEvent(c);
                    }
                }
                else if (m.Msg == 0x0100)
                {
                    // TranslateMessage needs an unmanaged pointer, so the message is copied into a
                    // fresh buffer that the finally block frees.
                    var ptrmsg = Marshal.AllocHGlobal(Marshal.SizeOf(m));
                    try
                    {
                        Marshal.StructureToPtr(m, ptrmsg, true);
                        TranslateMessage(ptrmsg);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(ptrmsg);
                    }

                }
                // Returning false lets every message continue to its normal handler.
                return false;
            }
        }

        public static event Action<char> newKeyEvent;

        /// <summary>
        /// Runs once, on first use of keyBoardInput, such as subscribing to newKeyEvent; no keys
        /// are filtered before then.
        /// </summary>
        static keyBoardInput()
        {
            Application.AddMessageFilter(new inKey());
        }
    }
}
