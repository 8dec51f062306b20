/*
 * Converter contract: set input as bytes or a string, set options, then read OutputString for the
 * result.
 */
using System;
using System.Text;

namespace ValteNex.Text.Converter {
	public interface IConverter {
		bool ConvertToSingleLineText {
			get;
			set;
		}

		int MaxOutputLength {
			get;
			set;
		}

		Encoding Encoding {
			get;
			set;
		}

		byte[] InputData {
			set;
		}

		string InputString {
			set;
		}

		string OutputString {
			get;
		}
	}
}
