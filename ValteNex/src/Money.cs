using System;
using System.Globalization;
namespace ValteNex{
	/// <summary>
	/// Enthält Funktionen für den Umgang mit Geldbeträgen
	/// </summary>
	public class Money{
		/// <summary>
		/// Parses an amount of money, with or without the currency symbol of the current culture.
		/// </summary>
		public static decimal ToNumber(string s){
			return decimal.Parse(s, NumberStyles.Currency);
		}
	}
}
