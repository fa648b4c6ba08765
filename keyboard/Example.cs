/*
 * Opens a window whose title grows by each value that keyBoardInput.newKeyEvent reports, until the
 * window closes.
 */
using System;
using System.Windows.Forms;

namespace Terraria
{
    public static class Example
    {
        [STAThread]
        public static void Main()
        {
            var form = new Form { Text = "Type: " };
            keyBoardInput.newKeyEvent += c => form.Text += c;
            Application.Run(form);
        }
    }
}
