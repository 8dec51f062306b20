/*
 * Fills brace-delimited placeholders in a template string. Each placeholder is split into an
 * optional format and a name. The name is looked up in an ObjectPropertyReader first and is
 * otherwise evaluated as an '=' expression. The value then passes through Format before replacing
 * the placeholder. Placeholders that resolve to nothing are emptied when the flag is set;
 * otherwise the reader gets no value for them.
 */
using System;
using System.IO;

namespace ValteNex{
	/// <summary>
	/// Enthält alle Funktionen, um einen Template zu verarbeiten.
	/// </summary>
	public class Template{
		public static string Parse(string template){
			return Parse(template, null, true);
		}
		public static string Parse(string template, bool removeUnrecognisedPlaceholders){
			return Parse(template, null, removeUnrecognisedPlaceholders);
		}
		public static string Parse(string template, ValteNex.Reflection.ObjectPropertyReader data){
			return Parse(template, data, true);
		}
		public static string Parse(string template, ValteNex.Reflection.ObjectPropertyReader data, bool removeUnsetPlaceholders){
			TemplateReader tplReader = new TemplateReader(template, "{", "}");
			while(tplReader.MoveNext()){
				string name = tplReader.CurrentName;
				string[] nameSplit = SplitParamDefinition(name);
				// ContainsKey has already resolved and cached the key, so the next indexer call is
				// answered from the reader's cache.
				if(data != null && data.ContainsKey(nameSplit[0])){
					tplReader.CurrentValue = Format(data[nameSplit[0]].ToString(), nameSplit[1]);
				}else{
					object o = Eval(nameSplit[0], nameSplit[1]);
					if(o != null){
						tplReader.CurrentValue = Format(o.ToString(), nameSplit[1]);
					}else if(removeUnsetPlaceholders){
						tplReader.CurrentValue = "";
					}
				}
			}
			return tplReader.Text;
		}
		
		#region Template-Functions
		/// <summary>
		/// Splits "format:name" at the last colon. "date:Birthday" gives name "Birthday" at index 0
		/// and format "date" at index 1; "a:b:c" gives name "c" and format "a:b". A definition
		/// starting with '=' is kept whole with a null format, so colons inside an expression are
		/// not split.
		/// </summary>
		public static string[] SplitParamDefinition(string param){
			string[] data = new string[2];
			if(param.Trim().StartsWith("=")){
				data[0] = param;
				data[1] = null;
				return data;
			}
			int sepIndex = param.LastIndexOf(":");
			if(sepIndex == -1){
				data[0] = param;
				data[1] = null;
			}else{
				data[0] = param.Substring(sepIndex + 1);
				data[1] = param.Substring(0, sepIndex);
			}
			
			return data;
		}
		
		/// <summary>
		/// E.g. Eval() gibt <code>"now"</code> das aktuelle Datum mit Uhrzeit zurück, <code>"now+60"</code> dito mit 60 Minuten drauf und <code>"now-60"</code> mit 60 Minuten weniger. Wird der String <code>"file(&lt;filename&gt;)"</code> zurückgegeben wird der Inhalt der <code>filename</code>-Datei zurückgegeben, falls diese existiert
		/// </summary>
		/// <param name="s">Der Wert, der ausgewertet werden soll</param>
		/// <param name="format">Das Format des Rückgabewertes</param>
		/// <returns>Der Rückgabewert der Auswertung</returns>
		public static object Eval(string s, string format){
			// Only strings beginning with '=' are expressions; anything else yields null, so the
			// caller treats the placeholder as unset.
			if(s == null) return null;
			if(s.Length == 0) return null;
			if(!s.StartsWith("=")) return null;
			string lower = s.Substring(1).ToLower();
			object eval = null;
			switch(lower){
				case "now":
					eval = System.DateTime.Now;
					break;
			}
			if(eval == null){
				// "=now+60" lowers to "now+60", and Substring(4) gives 60 minutes. A non-numeric
				// remainder makes Int.Parse throw out of Eval.
				if(lower.StartsWith("now+")){
					int minutes = Int.Parse(lower.Substring(4));
					eval = System.DateTime.Now.AddMinutes(minutes);
				}else if(lower.StartsWith("now-")){
					int minutes = Int.Parse(lower.Substring(4));
					eval = System.DateTime.Now.AddMinutes(minutes*-1);
				}else if(lower.StartsWith("file(")){
					// The file name is cut from the original string to keep its case:
					// "=file(a.txt)" has length 12, so Substring(6, 5) gives "a.txt". A read
					// failure puts the exception message into the output.
					string filename = s.Substring(6, s.Length-7).Trim();
					try{
						eval = File.ReadAllText(filename);
					}catch(Exception e){
						eval = e.Message;
					}
				}
			}
			return eval;
		}
		
		
		/// <summary>
		/// Formatiert einen Wert anhand eines angegebenen Typs.
		/// </summary>
		/// <param name="s">Der einzufügende Wert</param>
		/// <param name="format">Die Typüberprüfung des Wertes</param>
		/// <returns>Der umgewandelte String, wenn im 2. Parameter eine der angegebenen Werte steht</returns>
		public static string Format(string s, string format){
			// A null value renders as empty, and a null format passes the value through unchanged.
			if(s == null) return "";
			if(format == null) return s;
			
			string lFormat = format.ToLower();
			try{
				// Format names match case-insensitively, and "double" and "double2" give the same
				// result.
				switch(lFormat){
					case "date": return DateTime.ToString(s, string.Empty);
					case "time":return DateTime.ToTimeString(s, string.Empty);
					case "timeno0000":
						string time = DateTime.ToTimeString(s, string.Empty);
						if(time == "00:00")
							return "";
						return time;
					case "datetime":return DateTime.ToString(s, string.Empty) + " " + DateTime.ToTimeString(s, string.Empty);
					case "currency":return ValteNex.Money.ToNumber(s).ToString("C");
					case "percent":return Double.ToString(Double.Parse(s), 2)+"%";
					case "percentno0":
						if(Double.Parse(s, 0) == 0) return "";
						return Double.ToString(Double.Parse(s), 2)+"%";
					case "double":
					case "double2":return Double.ToString(Double.Parse(s), 2);
					case "double1":return Double.ToString(Double.Parse(s), 1);
					case "double3":return Double.ToString(Double.Parse(s), 3);
					case "round1":return System.Math.Round(Double.Parse(s), 1).ToString();
					case "round2":return System.Math.Round(Double.Parse(s), 2).ToString();
					case "round3":return System.Math.Round(Double.Parse(s), 3).ToString();
					case "val": return Double.Extract(s, 0).ToString();
					case "++val": return (Double.Extract(s, 0)+1).ToString();
					case "--val": return (Double.Extract(s, 0)-1).ToString();
				}
				// Any other format becomes a composite-format alignment: "10" right-aligns the
				// value in ten characters and "-10" left-aligns it.
				return string.Format("{0," + format + "}", s);
			}catch(Exception e){
				Console.WriteLine(e.Message + "\n" + e.StackTrace);
				return "[#ERROR: Param=\"" + s + "\" Format=\"" + format + "\" Error=\"" + e.Message + "\"]";
			}
		}
		#endregion
	}
}
