/*
 * Checks that keyBoardInput.inKey's message filter raises newKeyEvent for a character message but
 * not a key-down, consuming neither. Filter subscribes a collecting handler, runs the filter once,
 * then unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Terraria;
using Xunit;

namespace Keyboard.Tests
{
    public class KeyBoardInputTests
    {
        private static List<char> Filter(int msg, int wParam, out bool consumed)
        {
            var got = new List<char>();
            Action<char> handler = c => got.Add(c);
            keyBoardInput.newKeyEvent += handler;
            try
            {
                var m = Message.Create(IntPtr.Zero, msg, (IntPtr)wParam, IntPtr.Zero);
                consumed = new keyBoardInput.inKey().PreFilterMessage(ref m);
            }
            finally
            {
                // The event is static, so removing the handler in finally stops it from collecting
                // in later tests, even if the filter throws.
                keyBoardInput.newKeyEvent -= handler;
            }
            return got;
        }

        [Fact]
        public void CharacterMessageRaisesNewKeyEventAndIsNotConsumed()
        {
            // 0x102 is WM_CHAR; wParam carries the character.
            var got = Filter(0x102, 'q', out var consumed);
            Assert.Equal(new[] { 'q' }, got);
            Assert.False(consumed);
        }

        [Fact]
        public void KeyDownGoesThroughTranslateMessageAndRaisesNothing()
        {
            // 0x100 is WM_KEYDOWN; 0x41 is the virtual-key code for A.
            var got = Filter(0x100, 0x41, out var consumed);
            Assert.Empty(got);
            Assert.False(consumed);
        }
    }
}
