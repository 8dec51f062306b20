using System;
using System.Text;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using ValteNex;
using ValteNex.IO;

namespace ValteNex.Text.Converter {
	/// <summary>Holds image information such as width and height</summary>
	public class ImageAttributes {
		public int Width=0;
		public int Height=0;
	}

	#region Helper classes

	public class GroupStack : Stack {
		/// <summary>Return the current group/paragraph type.</summary>
		public ParagraphType CurrentType {
			get {
				return (ParagraphType) Peek();
			}
			set {
				Pop();
				Push(value);
			}
		}

		/// <summary>Manage the ParentType manuelly instead of relying on the Text parameter of the command/text entry.</summary>
		public ParagraphType ParentType {
			get {
				ParagraphType currentType = (ParagraphType) Pop();
				ParagraphType result = (ParagraphType) Peek();
				Push(currentType);
				return result;
			}
			set {
				ParagraphType currentType = (ParagraphType) Pop();
				Pop();
				Push(value);
				Push(currentType);
			}
		}
	}

	public class Paragraph {
		public StringBuilder Text = new StringBuilder();
		public string Alignment = "";

		public void Copy(Paragraph copyTo) {
			copyTo.Text = new StringBuilder(this.Text.ToString());
			copyTo.Alignment = Alignment;
		}
	}

	public class FontTable : Hashtable {
		public int CurrentFontNumber = -1;

		public void Add(string name) {
			if (Contains(CurrentFontNumber)) {
				name = this[CurrentFontNumber].ToString() + name;
				Remove(CurrentFontNumber);
			}
			name = name.Replace(";", "");
			name = name.Replace(" ", "");
			Add(CurrentFontNumber, name);
		}

		public string Get(int number) {
			if (number == 0)
				return null;
			else if (Contains(number))
				return this[number].ToString();
			else
				return null;
		}
	}

	#endregion

	public enum DocumentSection {
		Header,
		Body
	}

	public enum ParagraphType {
		Unknown, Ignored, FontTable, Font, Text, ListItem, Picture
	}

	public abstract class AbstractRtfConverter : AbstractConverter {
		protected DocumentSection currentSection = DocumentSection.Header;
		protected GroupStack groupStack=null;
		protected Paragraph currentParagraph=null;
		protected TextAttributes currentTextAttributes=null;
		protected ParagraphType lastParagraphType = ParagraphType.Ignored;

		protected FontTable fontTable=null;
		protected ImageAttributes currentImage=null;

		private bool abort = false;

		protected AbstractRtfConverter() {

		}

		/// <summary>Main convert algorithm. Use the first RtfReader token to switch to a proper parse* method.</summary>
		protected override void Convert() {
			//input is a valid string (not null)
			RtfReader r = new RtfReader(new StringReader(InputString));
			string controlWord, param;

			InitConversionObjects();

			while (r.Read()) {
				switch (r.RtfNodeType) {
					case RtfNodeType.BeginGroup:
						ParseBeginGroup();
						break;
					case RtfNodeType.EndGroup:
						ParseEndGroup();
						break;
					case RtfNodeType.Text:
						ParseData(r.Value);
						break;
					case RtfNodeType.ImageData:
						ParseImageData(r.Value);
						break;
					case RtfNodeType.ControlWord:
						SplitControlWord(r.Value.Trim(), out controlWord, out param);
						ParseControlWord(controlWord, param);
						break;
				}
				//when Abort() is called break the loop
				if (abort) {
					break;
				}
			}
			r.Close();
		}

		/// <summary>Call this method to stop the conversion</summary>
		protected void Abort() {
			abort = true;
		}

		/// <summary>Called prior to starting the conversion. Use this to initialize your conversion members that will first be used in the conversion process/here</summary>
		protected virtual void InitConversionObjects() {
			output = new StringBuilder();

			groupStack = new GroupStack();
			currentParagraph = new Paragraph();
			currentTextAttributes = new TextAttributes();

			fontTable = new FontTable();
			currentImage = new ImageAttributes();

			currentSection = DocumentSection.Header;
			lastParagraphType = ParagraphType.Ignored;
			abort = false;
		}

		/// <summary>Splits a RtfReader token into the control word and parameter portion</summary>
		/// <param name="source">RtfReader token, example: "b1", "f12", "par"</param>
		/// <param name="controlWord">Output controlWord portion: "b","f" or "par"</param>
		/// <param name="param">output parameter portion: "1","12" or ""</param>
		protected virtual void SplitControlWord(string source, out string controlWord, out string param) {
			string numbers = "0123456789";
			bool isControlWord = true;

			param="";
			controlWord="";

			char currentChar;
			for (int i=0; i<source.Length; i++) {
				currentChar = source[i];

				if (numbers.IndexOf(currentChar)>-1) isControlWord = false;

				if (isControlWord) controlWord += currentChar;
				else param += currentChar;
			}

		}
		#region Parse*: Group begin, end, text and control words

		/// <summary>Called when a group begins. Use this to set the ParagraphType for the next commands</summary>
		protected virtual void ParseBeginGroup() {
			//in document header use unknown... in document body use same parent type as before
			if (currentSection == DocumentSection.Header)
				groupStack.Push(ParagraphType.Unknown);
			else //default to same type as parent... at text start the ParagraphType max change to text and the
				groupStack.Push(groupStack.CurrentType); //write the remaining attributes like alignment to the textattributes object
		}

		/// <summary>Called when a group ends. Simply pop the last type from the GroupStack</summary>
		protected virtual void ParseEndGroup() {
			groupStack.Pop();
		}

		/// <summary>Called whenever a control word was read by the RtfReader. Use the controlWord and
		/// param value determine which group type the next text inside the next group is.</summary>
		/// <param name="controlWord">Rtf command: b1 => controlWord: 'b'</param>
		/// <param name="param">Rtf command: b1 => controlWord: '1'</param>
		protected virtual void ParseControlWord(string controlWord, string param) {

			switch (controlWord) {
				case "fonttbl":
					groupStack.CurrentType = ParagraphType.FontTable;
					break;
				case "f":
					if (currentSection==DocumentSection.Header) {
						groupStack.CurrentType = ParagraphType.Font;
						fontTable.CurrentFontNumber = Int.Parse(param, 0);
						break;
					}
					//else go on... maybe it's in the document body, same as a command like b(bold)
					if (groupStack.CurrentType!=ParagraphType.Ignored)
						currentTextAttributes.Font = fontTable.Get(Int.Parse(param, 0));
					break;
				case "*":
					groupStack.CurrentType = ParagraphType.Ignored;
					break;
				case "pard": //end of header
					if (currentSection==DocumentSection.Header)
						currentSection=DocumentSection.Body;

					if (groupStack.CurrentType!= ParagraphType.Ignored) {
						groupStack.CurrentType = ParagraphType.Text;
						currentParagraph.Alignment = "";
					}
					break;
				case "pn": //numbering
					groupStack.CurrentType = ParagraphType.Ignored;
					groupStack.ParentType = ParagraphType.ListItem;
					break;
				case "pntext":
					groupStack.CurrentType = ParagraphType.Ignored;
					break;
				case "par":
					NextParagraph();
					lastParagraphType = groupStack.CurrentType;
					currentParagraph.Text.Length = 0;
					break;
				case "line":
					if (groupStack.CurrentType!= ParagraphType.Ignored) NewLine();
					break;
				case "tab":
					if (groupStack.CurrentType!= ParagraphType.Ignored) ParseText("\t");
					break;
				case "b":
					currentTextAttributes.Bold = (param != "0");
					break;
				case "i":
					currentTextAttributes.Italic = (param != "0");
					break;
				case "ul":
					currentTextAttributes.Underline = true;
					break;
				case "ulnone":
					currentTextAttributes.Underline = false;
					break;
				case "qc":
					currentParagraph.Alignment = "Center";
					break;
				case "qr":
					currentParagraph.Alignment = "Right";
					break;
				case "picwgoal":
					currentImage.Width = Int.Parse(param);
					break;
				case "pichgoal":
					currentImage.Height = Int.Parse(param);
					break;
			}

			OnControlWord(controlWord, param);
		}

		/// <summary>Called inside ParseControlWord to give you the chance to handle all control words</summary>
		protected virtual void OnControlWord(string word, string param) {
		}



		/// <summary>Called when text was read by the RtfReader. Use this method to handle the text with respect to
		/// the current ParagraphType of the group the text is written in.</summary>
		private void ParseData(string text) {
			switch (groupStack.CurrentType) {
				case ParagraphType.Font:
					fontTable.Add(text.Trim());
					break;
				case ParagraphType.Unknown:
				case ParagraphType.Ignored:
					break;
				case ParagraphType.FontTable:
				default:
					ParseText(text);
					break;
			}
		}

		#endregion


		#region Conversion

		/// <summary>Called when text should be appended inside a paragraph.</summary>
		protected virtual void ParseText(string text) {
			Console.WriteLine(groupStack.CurrentType + "> " + text);
		}

		/// <summary>Called when a line break occured in the document. Most rtf documents only have line breaks inside of bulleted lists</summary>
		protected virtual void NewLine() {
			Console.WriteLine("<line>");
		}

		/// <summary>Called when the paragraph ended, with or without continue (e.g. next numbered list item without any break between)</summary>
		protected virtual void NextParagraph() {
			Console.WriteLine("<par>");
		}

		/// <summary>Called when image data occured. Not tested thorougly yet.</summary>
		protected virtual Image ParseImageData(string imageData) {

			//get image data encoded as hex-string
			BufferedTextReader r = new BufferedTextReader(new StringReader(imageData.Replace("\r", "").Replace("\n", "")), 512);
			MemoryStream stream = new MemoryStream();
			char[] digit = new char[2];
			while (r.Read(digit, 0, 2) > 0) {
				if (digit[0]== '\r' || digit[0]=='\n') continue;
				stream.WriteByte(System.Convert.ToByte(new string(digit), 16));
			}
			r.Close();

			//create stream from data and then create an image from stream
			stream.Seek(0, SeekOrigin.Begin);
			Image original = Image.FromStream(stream);

			//then create correct size bitmap (the original size when no goal size was given)
			int width = currentImage.Width > 0 ? System.Math.Max(1, (int)(currentImage.Width*original.HorizontalResolution)/1440) : original.Width;
			int height = currentImage.Height > 0 ? System.Math.Max(1, (int)(currentImage.Height*original.VerticalResolution)/1440) : original.Height;

			Image image = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			using (Graphics g = Graphics.FromImage(image)) {
				g.DrawImage(original, 0, 0, width, height);
			}

			return image;
		}

		protected virtual void WriteConverted(string text) {
			output.Append(text);
			Console.WriteLine(text);
		}
		#endregion
	}
}
