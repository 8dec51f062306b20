/*
 * Base for converters: input is held as bytes decoded with Encoding, and OutputString calls the
 * subclass's Convert to fill output, then caches the result until new input is set and truncates
 * it to MaxOutputLength.
 */
using System;
using System.Web;
using System.Text;

namespace ValteNex.Text.Converter {
	public abstract class AbstractConverter : IConverter {
		protected byte[] input = null;
		protected StringBuilder output = null;
		private bool singleLineText = false;
		/// <summary>
		/// A value of -1 means no length limit.
		/// </summary>
		private int maxLength = -1;
		private Encoding encoding = Encoding.Default;

		protected AbstractConverter() {

		}

		protected abstract void Convert();


		#region Properties
		public bool ConvertToSingleLineText {
			get { return singleLineText; }
			set { singleLineText = value; }
		}

		public int MaxOutputLength {
			get { return maxLength; }
			set { maxLength = value; }
		}

		public Encoding Encoding {
			get { return encoding; }
			set { encoding = value; }
		}

		public byte[] InputData {
			set {
				input = value;
				output = null;
			}
		}

		public string InputString {
			get {
				return encoding.GetString(input);
			}
			set {
				input = encoding.GetBytes(value);
				output = null;
			}
		}

		public string OutputString {
			get {
				if (input == null)
					return null;

				// Cached output is reused, so options changed later apply only after new input is
				// set. With a limit of 5 and an 8-char result, 3 chars are removed from index 5.
				if (output == null) {
					Convert();

					//cut output if max length was set
					if (maxLength > -1 && output != null && output.Length > maxLength)
						output.Remove(maxLength, output.Length - maxLength);
				}
				return output.ToString();
			}
		}

		#endregion
	}
}
