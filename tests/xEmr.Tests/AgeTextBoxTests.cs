/*
 * Feeds key strokes to ageTextBox through its own key handlers, the way a form would. The tests
 * check that it takes a number followed by one unit letter, that erased or code-set text changes
 * what it expects next, that the designer writes a right alignment, and that the editor interface
 * returns the value it was given.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace xEmr.Tests
{
    public class AgeTextBoxTests
    {
        /// <summary>
        /// Derived only to reach the protected OnKeyDown and OnKeyPress of the box.
        /// </summary>
        class Box : ageTextBox.ageTextBox
        {
            /// <summary>Delivers one character as a form does: KeyDown, then KeyPress unless KeyDown suppressed it.</summary>
            public bool Type(char c, Keys key)
            {
                var down = new KeyEventArgs(key);
                OnKeyDown(down);
                if (down.SuppressKeyPress) return false;
                var press = new KeyPressEventArgs(c);
                OnKeyPress(press);
                if (press.Handled) return false;
                // A backspace that got through erases the last character by selecting it and
                // replacing the selection with nothing. Any other character goes in at the caret,
                // so the text grows as it is typed.
                if (c == '\b') Select(TextLength - 1, 1);
                SelectedText = c == '\b' ? "" : c.ToString();
                return true;
            }
        }

        [Fact]
        public void AcceptsNumberThenOneUnit()
        {
            var box = new Box();
            // A unit with no number before it is refused. After 3, M is taken, but A and a minus
            // sign are refused, and so is D once a unit is present, which leaves 3M.
            Assert.False(box.Type('M', Keys.M));
            Assert.True(box.Type('3', Keys.D3));
            Assert.False(box.Type('A', Keys.A));
            Assert.False(box.Type('-', Keys.OemMinus));
            Assert.True(box.Type('M', Keys.M));
            Assert.False(box.Type('D', Keys.D));
            Assert.Equal("3M", box.Text);
        }

        [Fact]
        public void BackspaceOverUnitTakesAnotherUnit()
        {
            var box = new Box();
            // Erasing Y must let the box take a unit again, so what it accepts follows the current
            // text and not the keys pressed before.
            box.Type('2', Keys.D2); box.Type('Y', Keys.Y); box.Type('\b', Keys.Back);
            Assert.True(box.Type('M', Keys.M));
            Assert.Equal("2M", box.Text);
        }

        [Fact]
        public void TextSetByCodeIsTypedInto()
        {
            // Text assigned in code must count as typed: erasing the Y of 18Y leaves 18, which
            // takes D, and clearing the text lets a new number and unit start.
            var box = new Box { Text = "18Y" };
            box.Type('\b', Keys.Back);
            Assert.True(box.Type('D', Keys.D));
            box.Text = string.Empty;
            Assert.True(box.Type('5', Keys.D5));
            Assert.True(box.Type('Y', Keys.Y));
            Assert.Equal("5Y", box.Text);
        }

        /// <summary>The designer writes an alignment only when it differs from the declared default, which must be the real one.</summary>
        [Fact]
        public void RightAlignmentIsWrittenByTheDesigner()
        {
            var box = new Box();
            PropertyDescriptor align = TypeDescriptor.GetProperties(box)["TextAlign"];
            Assert.False(align.ShouldSerializeValue(box));
            box.TextAlign = HorizontalAlignment.Right;
            Assert.True(align.ShouldSerializeValue(box));
        }

        [Fact]
        public void EditorRoundTripsValue()
        {
            var box = new Box();
            // The hashtable carries the font and colours the editor hands over; only the value is
            // expected back unchanged.
            box.C1EditorInitialize("5D", new Hashtable { { "Font", SystemFonts.DefaultFont }, { "BackColor", Color.White }, { "ForeColor", Color.Black } });
            Assert.Equal("5D", box.C1EditorGetValue());
        }
    }
}
