using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ageTextBox
{
	public class ageTextBox : TextBox
	{
		private int _minValue;
		private int _maxValue;

		private bool _decKeyPressed;
		private bool _ModifierKeyPressed;

		public ageTextBox()
		{
		}

		[DefaultValue(HorizontalAlignment.Left)]
		public new HorizontalAlignment TextAlign { get => base.TextAlign; set => base.TextAlign = value; }

		[DefaultValue(0)]
		public int Minimum { get => _minValue; set => _minValue = value; }

		[DefaultValue(-120)]
		public int Maximum { get => _maxValue; set => _maxValue = value; }

		public void C1EditorInitialize(object value, System.Collections.IDictionary attributes)
		{
			this.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.AutoSize = false;

			this.Font = (Font)attributes["Font"];
			this.BackColor = (Color)attributes["BackColor"];
			this.ForeColor = (Color)attributes["ForeColor"];

			// Text is cleared first so a null value yields an empty editor.
			this.Text = string.Empty;
			if ((value != null))
			{
				this.Text = value.ToString();
			}

			_decKeyPressed = false;
			_ModifierKeyPressed = false;
		}

		public object C1EditorGetValue()
		{
			return this.Text;
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			// Both flags are read from Text on every change, so text set by code or cut by Backspace counts too.
			_decKeyPressed = this.Text.Any(char.IsDigit);
			_ModifierKeyPressed = this.Text.Any(char.IsLetter);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			int _txtLen = this.Text.Length;
			switch (e.KeyCode)
			{
				case Keys.Back:
				case Keys.Return:
				case Keys.Left:
				case Keys.Right:
					break;
				case Keys.Delete:
					// Deleting the whole text resets both flags, returning the box to its empty
					// state.
					if ((this.SelectionLength == _txtLen))
					{
						_decKeyPressed = false;
						_ModifierKeyPressed = false;
						return;
					}
					else if ((this.SelectionLength == 0))
					{
						// With the caret just before the last character, Delete removes the unit
						// letter, so a new unit may be typed.
						if (_ModifierKeyPressed && (this.SelectionStart == _txtLen - 1))
						{
							_ModifierKeyPressed = false;
							return;
						}
						// Deleting the only remaining character leaves no digits, so a unit letter
						// is refused again.
						if ((_txtLen == 1))
						{
							_decKeyPressed = false;
						}
					}

					// If the deleted selection contains a unit letter, a unit may be entered
					// again.
					if ((this.SelectedText.ToUpper().Contains("Y") | this.SelectedText.ToUpper().Contains("M") | this.SelectedText.ToUpper().Contains("D") | this.SelectedText.ToUpper().Contains("H")))
					{
						_ModifierKeyPressed = false;
					}

					break;
			}
        }

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			// The uppercased character is cast straight to Keys, so '0' to '9' land on D0 to D9
			// and a unit letter lands on the Keys member whose name is that letter, which IsLetter
			// compares by name. Only a digit character counts as a number: '`' also lands on NumPad0.
			Keys EnteredKey = (Keys)System.Convert.ToInt32(System.Char.ToUpper(e.KeyChar));
			if (char.IsDigit(e.KeyChar) && IsNumber(EnteredKey))
			{
				// Once a unit letter is present, further digits are blocked so nothing follows the
				// unit.
				if ((_ModifierKeyPressed == true))
				{
					e.Handled = true;
				}
				else
				{
					_decKeyPressed = true;
				}
			}
			else if (IsLetter(EnteredKey))
			{
				// A unit letter is refused until at least one digit has been typed.
				if ((_decKeyPressed == false ))
				{
					e.Handled = true;
					return;
				}
				else if ((_ModifierKeyPressed == true))
				{
					e.Handled = true;
				}
				else
				{
					var _keyValue = EnteredKey.ToString().ToUpper();
					if ((_keyValue == "Y" | _keyValue == "M" | _keyValue == "D" | _keyValue == "H"))
					{
						_ModifierKeyPressed = true;
					}
					else
					{
						e.Handled = true;
					}
				}
			}
			else if (!char.IsControl(e.KeyChar))
			{
				// Any other letter or symbol is refused; Backspace and the editing shortcuts pass.
				e.Handled = true;
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
		}

		private bool IsNumber(Keys key)
		{
			if ((key < Keys.D0 | key > Keys.D9))
			{
				if ((key < Keys.NumPad0 | key > Keys.NumPad9))
				{
					return false;
				}
			}
			return true;
		}

		private bool IsLetter(Keys key)
		{
			var _keyValue = key.ToString().ToUpper();
			if (_keyValue == "Y" || _keyValue == "M" || _keyValue == "D" || _keyValue == "H")
			{
				return true;
			}
			return false;
		}
	}
}
