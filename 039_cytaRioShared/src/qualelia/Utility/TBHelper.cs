using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace qualelia.Utility {
	/// <summary>
	/// Helper for writing values in the textboxes of cytaRio
	/// </summary>
	public static class TBHelper {
		/// <summary>
		/// Writes the text of a Textbox only if necessary, to prevent failure in thread safety.
		/// </summary>
		/// <param name="tb">TextBox to write in</param>
		/// <param name="newText">string to write in the textbox</param>
		public static void Update(this TextBox tb, string newText) {
			// Compares first, so repeated updates with an unchanged value leave the control
			// untouched.
			if(tb.Text != newText) {
				tb.Text = newText;
			}
		}

		/// <summary>
		/// Writes the text of a label only if necessary.
		/// </summary>
		/// <param name="lb">Label to write in</param>
		/// <param name="newText">string to write in the label</param>
		public static void Update(Label lb, string newText) {
			if(lb.Text != newText) {
				lb.Text = newText;
			}
		}

		/// <summary>
		/// Writes the text of a label only if necessary. Text is either 0 or 1, depending on the specified bit in val,
		/// and the backgorund color is either onColor or offColor.
		/// </summary>
		/// <param name="lb">Label to write in</param>
		/// <param name="val">integer in which only one bit describes if the label is 1 or 0</param>
		/// <param name="bitnr">number of the bit which describes if the label is 1 or 0</param>
		/// <param name="onColor">color of the label if value of val describes label to be 1</param>
		/// <param name="offColor">color of the label if value of val describes label to be 0</param>
		public static void Update(Label lb, uint val, int bitnr, Color onColor, Color offColor) {
			// Valid bit numbers are 0 to 31. C# masks a uint shift count to its low five bits, so
			// 32 acts like 0. Example: bitnr 3 gives mask 8, and val 0x0C shows "1".
			uint bitVal = 1U << bitnr;
			string text = ((val & bitVal) > 0)?"1":"0";
			Color bkgrd = ((val & bitVal) > 0)?onColor:offColor;
			if(lb.Text != text) {
				lb.Text = text;
			}
			// Text and BackColor are compared separately, so each is written only when it actually
			// differs.
			if(lb.BackColor != bkgrd) {
				lb.BackColor = bkgrd;
			}
		}

		/// <summary>
		/// Writes the text of a textbox only if necessary, converted from an integer only if necessary.
		/// </summary>
		/// <param name="tb">TextBox to write in</param>
		/// <param name="val">number to write in the textbox</param>
		public static void Update(TextBox tb, byte val) {
			Update(tb, val.ToString());
		}
		/// <summary>
		/// Writes the text of a textbox only if necessary, converted from an integer only if necessary.
		/// </summary>
		/// <param name="tb">TextBox to write in</param>
		/// <param name="val">number to write in the textbox</param>
		public static void Update(TextBox tb, sbyte val) {
			Update(tb, val.ToString());
		}
		/// <summary>
		/// Writes the text of a textbox only if necessary, converted from an integer only if necessary.
		/// </summary>
		/// <param name="tb">TextBox to write in</param>
		/// <param name="val">number to write in the textbox</param>
		public static void Update(TextBox tb, char val) {
			Update(tb, val.ToString());
		}
		/// <summary>
		/// Writes the text of a textbox only if necessary, converted from an integer only if necessary.
		/// </summary>
		/// <param name="tb">TextBox to write in</param>
		/// <param name="val">number to write in the textbox</param>
		public static void Update(TextBox tb, short val) {
			Update(tb, val.ToString());
		}
		/// <summary>
		/// Writes the text of a textbox only if necessary, converted from an integer only if necessary.
		/// </summary>
		/// <param name="tb">TextBox to write in</param>
		/// <param name="val">number to write in the textbox</param>
		public static void Update(this TextBox tb, ushort val) {
			Update(tb, val.ToString());
		}
		/// <summary>
		/// Writes the text of a textbox only if necessary, converted from an integer only if necessary.
		/// </summary>
		/// <param name="tb">TextBox to write in</param>
		/// <param name="val">number to write in the textbox</param>
		public static void Update(TextBox tb, int val) {
			Update(tb, val.ToString());
		}
		/// <summary>
		/// Writes the text of a textbox only if necessary, converted from an integer only if necessary.
		/// </summary>
		/// <param name="tb">TextBox to write in</param>
		/// <param name="val">number to write in the textbox</param>
		public static void Update(this TextBox tb, uint val) {
			Update(tb, val.ToString());
		}
		/// <summary>
		/// Writes the text of a textbox only if necessary, converted from an integer only if necessary.
		/// </summary>
		/// <param name="tb">TextBox to write in</param>
		/// <param name="val">number to write in the textbox</param>
		public static void Update(TextBox tb, float val) {
			// float and double use the current culture, so the decimal separator follows regional
			// settings, unlike the fixed "." the registry helper uses.
			Update(tb, val.ToString());
		}
		/// <summary>
		/// Writes the text of a textbox only if necessary, converted from an integer only if necessary.
		/// </summary>
		/// <param name="tb">TextBox to write in</param>
		/// <param name="val">number to write in the textbox</param>
		public static void Update(TextBox tb, double val) {
			Update(tb, val.ToString());
		}

		/// <summary>
		/// Writes the text of a textbox only if necessary, converted from an hexadecimal number only if necessary.
		/// </summary>
		/// <param name="tb">TextBox to write in</param>
		/// <param name="newValue">number to write in the textbox</param>
		/// <param name="digits">number of digits to be written in the textbox</param>
		public static void UpdateHex(TextBox tb, int newValue, int digits) {
			// digits is a minimum width. For example, 255 with 4 gives "0x00FF". A negative value
			// prints all eight hex digits, so -1 gives "0xFFFFFFFF".
			string text = "0x" + newValue.ToString("X" + digits.ToString());
			Update(tb, text);
		}
		/// <summary>
		/// Writes the text of a textbox only if necessary, converted from an hexadecimal number only if necessary.
		/// </summary>
		/// <param name="tb">TextBox to write in</param>
		/// <param name="newValue">number to write in the textbox</param>
		public static void UpdateHex(TextBox tb, byte newValue) {
			// A byte always shows exactly two hex digits, for example 10 gives "0x0A".
			string text = "0x" + newValue.ToString("X" + 2);
			Update(tb, text);
		}

		/// <summary>
		/// Writes the text of a textbox only if necessary, converted from an binary number (16 bit) only if necessary.
		/// </summary>
		/// <param name="tb">TextBox to write in</param>
		/// <param name="newValue">number to write in the textbox</param>
		public static void UpdateBinary(TextBox tb, short newValue) {
			// A negative short sign-extends when cast to uint. Only the low 16 bits are read, so
			// -1 gives "1111 1111 1111 1111 ".
			string text = FormatBinary((uint)newValue, 2);
			Update(tb, text);
		}

		/// <summary>
		/// Writes the text of a textbox only if necessary, converted from bytes only if necessary.
		/// </summary>
		/// <param name="tb">TextBox to write in</param>
		/// <param name="newValue">number to write in the textbox</param>
		public static void UpdateBytes(this TextBox tb, ulong newValue) {
			Update(tb, FormatBytes(newValue, 0));
		}

		/// <summary>
		/// Writes the text of a textbox only if necessary, converted from an integer only if necessary.
		/// </summary>
		/// <param name="tb">TextBox to write in</param>
		/// <param name="val">Integer in which only one bit describes if the text box is 1 or 0</param>
		/// <param name="bitnr">number of the bit which describes if the label is 1 or 0</param>
		/// <param name="onColor">color of the textbox if value of val describes label to be 1</param>
		/// <param name="offColor">color of the textbox if value of val describes label to be 0</param>
		public static void Update(TextBox tb, uint val, int bitnr, Color onColor, Color offColor) {
			uint bitVal = 1U << bitnr;
			string text = ((val & bitVal) > 0)?"1":"0";
			Color bkgrd = ((val & bitVal) > 0)?onColor:offColor;
			if(tb.Text != text) {
				tb.Text = text;
			}
			if(tb.BackColor != bkgrd) {
				tb.BackColor = bkgrd;
			}
		}

		private static string FormatBinary(uint val, int byteLen) {
			// Capacity is 10 characters per byte: 8 digits plus 2 group spaces. That is exactly 20
			// for two bytes.
			StringBuilder output = new StringBuilder(byteLen * 10);
			// Minus binds tighter than shift, so this is the top bit of the value: 1U << 15 for
			// two bytes. byteLen must stay between 1 and 4 to fit a uint.
			uint test = 1U << (byteLen * 8) - 1;
			for(int k = 0; k < byteLen * 2; k++) {
				for(int j = 0; j < 4; j++) {
					output.Append((test & val) != 0 ? '1' : '0');
					test >>= 1;
				}
				// A space follows every 4-bit group, including the last one.
				output.Append(' ');
			}
			return output.ToString();
		}

		/// <summary>
		/// Returns a more understandable representation of bytes, in case of a billion bytes using GB.
		/// </summary>
		/// <param name="val">Integer value that used to be the number of bytes.</param>
		/// <param name="dec">Decimals, usually set 0.</param>
		/// <returns>String with understandable representation of bytes.</returns>
		public static string FormatBytes(ulong val) { return FormatBytes(val, 0); }

		public static string FormatBytes(ulong val, int dec) {
			// Units are 1024-based, with TB at 2^40. Example: 1572864 with dec 1 gives "1.5 MB",
			// using the current culture's separator. Values below 1024 get no unit.
			if(val >= 1099511627776UL)
				return ((double)val / 1099511627776UL).ToString("f" + dec.ToString()) + " TB";
			else if(val >= 1073741824UL)
				return ((double)val / 1073741824UL).ToString("f" + dec.ToString()) + " GB";
			else if(val >= 1048576UL)
				return ((double)val / 1048576UL).ToString("f" + dec.ToString()) + " MB";
			else if(val >= 1024U)
				return ((double)val / 1024).ToString("f" + dec.ToString()) + " KB";
			else
				return val.ToString();
		}

		/// <summary>
		/// Updates the backcolor of the text box only if necessary.
		/// </summary>
		/// <param name="tb">TextBox of which backcolor is to be changed.</param>
		/// <param name="backColor">New backcolor of the tetxbox.</param>
		public static void UpdateBackColor(this TextBox tb, Color backColor) {
			// Same guard as for text, so an unchanged color causes no write.
			if(tb.BackColor == backColor) {
				return;
			}
			tb.BackColor = backColor;
		}

		/// <summary>
		/// Updates the backcolor of the label only if necessary.
		/// </summary>
		/// <param name="label">label of which backcolor is to be changed.</param>
		/// <param name="backColor">New backcolor of the label.</param>
		public static void UpdateBackColor(Label label, Color backColor) {
			if(label.BackColor == backColor) {
				return;
			}
			label.BackColor = backColor;
		}

        #region RichText funtions

        /// <summary>
        /// CharSet.Auto selects the Unicode SendMessage on current Windows.
        /// </summary>
        [DllImport("user32", EntryPoint="SendMessage",CharSet=CharSet.Auto)]
        static extern int SendMessageInt(IntPtr handle, int msg, int wParam, int lParam);

        /// <summary>
        /// These are the Win32 edit-control message numbers (0xBB, 0xD6, 0xD7) and must match the
        /// values Windows defines.
        /// </summary>
        const int EM_LINEINDEX = 187;
        const int EM_POSFROMCHAR = 214;
        const int EM_CHARFROMPOS = 215;


        /// <summary>
        /// Retrieves the client coordinates of the character at the specified index.
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="charIndex"></param>
        /// <returns></returns>
        public static System.Drawing.Point PosFromChar(TextBox txt, int charIndex)
        {
            // The result packs x in the low word and y in the high word. Point(int) splits it the
            // same way.
            int loc = SendMessageInt(txt.Handle, EM_POSFROMCHAR, charIndex, 0);
            Point point = new Point(loc);

            return point;
        }

        /// <summary>
        /// Retrieves the character index at the specified point.
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static int CharFromPos(TextBox txt, Point pt)
        {
            // Packs x into the low word and y into the high word, then passes the result as
            // lParam. For example, (10, 20) becomes 0x0014000A.
            int wParam = (pt.X & 0xFFFF) + ((pt.Y & 0xFFFF) << 16);
            int charLoc = SendMessageInt(txt.Handle, EM_CHARFROMPOS, 0, wParam);
            int line = (charLoc & 0xFFFF) >> 16;
            int col = charLoc & 0x0000FFFF;
            return (SendMessageInt(txt.Handle, EM_LINEINDEX, line, 0) + col);
        }

        #endregion
	}

	/// <summary>
	/// You can use this class to make the cursor in for example a Form to change into the wait cursor
	/// </summary>
	public class WaitCursor : IDisposable {
		/// <summary>
		/// Use in a using block. Dispose restores the cursor captured at construction, so nested
		/// instances unwind in reverse order.
		/// </summary>
		private Cursor savedCursor;

		/// <summary>
		/// Saves the current Cursor and then puts the wait cursor
		/// </summary>
		public WaitCursor() {
			savedCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
		}

		/// <summary>
		/// Calls this function when you are finished and reloads the saved cursor.
		/// </summary>
		public void Dispose() {
			Cursor.Current = savedCursor;
		}
	}
}
