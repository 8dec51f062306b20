using System;
using System.Text;
using System.IO;
using System.Drawing;
using ValteNex.IO;

namespace ValteNex.Text
{
	/// <summary>
	/// Class for RTF documents convertors based on an abstract class, using RtfReader and
	/// specialized on RTF parsing.
	/// </summary>
	public abstract class AbstractRtfConverter
	{
		protected StringBuilder converted = null;
		protected DocumentSection currentSection = DocumentSection.Header;
		protected GroupStack groupStack = null;
		protected Paragraph currentParagraph = null;
		protected TextAttributes currentTextAttributes = null;
		protected ParagraphType lastParagraphType = ParagraphType.Ignored;
		protected FontTable fontTable = null;
		protected ImageAttributes currentImage = null;
		private bool abort = false;

		/// <summary>
		/// Runs RTF parsing then conversion on the source passed in argument.
		/// </summary>
		/// <remarks>
		/// Conversion objects are re-initialized, the previous conversion result is thus lost.
		///
		/// Overrides may abort the process saying.
		/// </remarks>
		/// <param name="rtf">The RTF code source.</param>
		protected virtual void Convert(string rtf)
		{
			RtfReader reader = new RtfReader(new StringReader(rtf));
			InitConversionObjects();

			while (reader.Read())
			{
				switch (reader.RtfNodeType)
				{
					case RtfNodeType.BeginGroup:
						ParseBeginGroup();
						break;
					case RtfNodeType.EndGroup:
						ParseEndGroup();
						break;
					case RtfNodeType.Text:
						ParseData(reader.Value);
						break;
					case RtfNodeType.ImageData:
						ParseImageData(reader.Value);
						break;

					case RtfNodeType.ControlWord:
						string controlWord;
						string param;
						SplitControlWord(reader.Value.Trim(), out controlWord, out param);
						ParseControlWord(controlWord, param);
						break;
				}
				if (abort) {
					break;
				}
			}

			reader.Close();
		}

		/// <summary>
		/// Stop conversion process.
		/// </summary>
		protected void Abort()
		{
			abort = true;
		}

		/// <summary>
		/// Initializes conversion result and parser's temporary objects.
		/// </summary>
		/// <remarks>Converters that override Convert method, should implements this way, to use the previous conversion result.</remarks>
		protected virtual void InitConversionObjects()
		{
			converted = new StringBuilder();
			groupStack = new GroupStack();
			currentParagraph = new Paragraph();
			currentTextAttributes = new TextAttributes();
			fontTable = new FontTable();
			currentImage = new ImageAttributes();
			currentSection = DocumentSection.Header;
			lastParagraphType = ParagraphType.Ignored;

			abort = false;
		}
		
		/// <summary>
		/// Splits a RTF control word (control word + param).
		/// </summary>
		/// <remarks>
		/// A control word is like \xx123
		///
		/// The caller should provide two string variables, which will contain the control
		/// word and its parameter upon return.
		/// </remarks>
		/// <param name="source">The control word.</param>
		/// <param name="controlWord">The control word.</param>
		/// <param name="param">Its param or an empty string, if no param.</param>
		protected virtual void SplitControlWord(string source, out string controlWord, out string param)
		{
			string digits = "0123456789";
			bool isControlWord = true;
			param = "";
			controlWord = "";

			foreach (char c in source)
			{
				if (digits.IndexOf(c) > -1) isControlWord = false;
				if (isControlWord) controlWord += c;
				else param += c;
			}
		}

		/// <summary>
		/// Called on the corresponding RTF node, when it is met.
		/// </summary>
		/// <remarks>
		/// Until a paragraph is introduced by opening a new group, the Header section is parsed,
		/// and {\pard trigger body parsing then.
		///
		/// Pushes into groupStack the current type of paragraph, by default. The method is
		/// overriden faster than creating a new group immediatelly after another group opening.
		/// </remarks>
		protected virtual void ParseBeginGroup()
		{
			if (currentSection == DocumentSection.Header) groupStack.Push(ParagraphType.Unknown);
			else groupStack.Push(groupStack.CurrentType);
		}

		/// <summary>
		/// Called on the corresponding RTF node, when it is met.
		/// </summary>
		/// <remarks>
		/// Pop newly parsed paragraph to stop upgrading its type.
		/// </remarks>
		protected virtual void ParseEndGroup()
		{
			groupStack.Pop();
		}

		/// <summary>
		/// Called on the corresponding RTF node, when it is met.
		/// </summary>
		/// <remarks>
		/// For some control words, "raw data" control words value or identifier
		/// (eg. font names list at header's end) is valuable (logged automatically
		/// by the ParseData method) at another time, more dependant on the architecture
		/// of the document.
		///
		/// This method should be overriden for word processing done by implementation for
		/// some RTF contexts :
		///  - fontTable paragraph type, which defines the specific paragraph containing the font name list,
		/// placed at the end of the header's section. Each word of data is registered as a font
		/// name with a sequential ID, logged for future use.
		///  - for "in-body" styles that embeds specific parameters as \f256 (setting the current font).
		/// </remarks>
		protected virtual void ParseControlWord(string controlWord, string param)
		{
			switch (controlWord)
			{
				case "fonttbl":
					groupStack.CurrentType = ParagraphType.FontTable;
					break;
				case "f":
					if (currentSection == DocumentSection.Header)
					{
						groupStack.CurrentType = ParagraphType.Font;
						fontTable.CurrentFontNumber = Int.Parse(param, 0);
					}
					else
					{
						if (groupStack.CurrentType != ParagraphType.Ignored)
							currentTextAttributes.Font = fontTable.Get(Int.Parse(param, 0));
					}
					break;
				case "*":
					groupStack.CurrentType = ParagraphType.Ignored;
					break;
				case "pard":
					if (currentSection == DocumentSection.Header) currentSection = DocumentSection.Body;
					if (groupStack.CurrentType != ParagraphType.Ignored)
					{
						groupStack.CurrentType = ParagraphType.Text;
						currentParagraph.Alignment = "";
					}
					break;
				case "pn":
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
					if (groupStack.CurrentType != ParagraphType.Ignored)
						NewLine();
					break;
				case "tab":
					if (groupStack.CurrentType != ParagraphType.Ignored)
						ParseText("\t");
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
				default:
					break;
			}

			OnControlWord(controlWord, param);
		}

		/// <summary>
		/// Method for controlWord specific processing, in descendant classes.
		/// </summary>
		/// <remarks>
		/// For a context-based processing in a subclass, this method should be overriden.
		/// </remarks>
		/// <param name="word">Curent control word in the parsing loop.</param>
		/// <param name="param">Param of the control word.</param>
		protected virtual void OnControlWord(string word, string param)
		{}

		/// <summary>
		/// Called on RTF text when met.
		/// </summary>
		/// <remarks>
		/// Dispatched raw data chunks to wait for their parsing at a more proper
		/// time, for example :
		///  - to be uses as font names list into a font type paragraph in header,
		///  - to wait an "\f123" control word, to atempt to find into registered
		///  font names one with this ID.
		/// </remarks>
		/// <param name="text">Raw string data.</param>
		private void ParseData(string text)
		{
			switch (groupStack.CurrentType)
			{
				case ParagraphType.Font:
					fontTable.Add(text.Trim());
					break;

				case ParagraphType.Unknown:
				case ParagraphType.Ignored:
					break;

				default:
					ParseText(text);
					break;
			}
		}

		/// <summary>
		/// To parse and fill converted text with a npw string.
		/// </summary>
		/// <remarks>
		/// When found in ParseData.
		///
		/// Should be implemented by subclasses.
		/// </remarks>
		/// <param name="text">The text to put in conversion</param>
		protected virtual void ParseText(string text)
		{
			Console.WriteLine(groupStack.CurrentType + "> " + text);
		}

		/// <summary>
		/// Called on newline character inside a paragraph.
		/// </summary>
		/// <remarks>
		/// Should be implemented by subclasses.
		/// </remarks>
		protected virtual void NewLine()
		{
			Console.WriteLine("<line>");
		}

		/// <summary>
		/// Called on end of current paragraph.
		/// </summary>
		/// <remarks>
		/// Should be implemented by subclasses.
		/// </remarks>
		protected virtual void NextParagraph()
		{
			Console.WriteLine("<par>");
		}

		/// <summary>
		/// Called when met an RTF image data, transformed from RTF to image.
		/// </summary>
		/// <remarks>
		/// The picture is drawn in the goal size (\picwgoal and \pichgoal) given previously in
		/// the picture header; without one it keeps its own size.
		/// </remarks>
		/// <param name="imageData">Chunk of RTF with image data.</param>
		/// <returns>Image builded from RTF source code chunk.</returns>
		protected virtual Image ParseImageData(string imageData)
		{
			BufferedTextReader reader = new BufferedTextReader(new StringReader(imageData.Replace("\r", "").Replace("\n", "")), 512);
			MemoryStream memInput = new MemoryStream();
			char[] hexCode = new char[2];
			while (reader.Read(hexCode, 0, 2) > 0)
			{
				if (hexCode[0] != '\n' && hexCode[0] != '\r') memInput.WriteByte(System.Convert.ToByte(new string(hexCode), 16));
			}
			reader.Close();
			memInput.Seek(0, SeekOrigin.Begin);
			Image image = Image.FromStream(memInput);

			int width = currentImage.Width > 0 ? System.Math.Max(1, (int) (currentImage.Width * image.HorizontalResolution) / 1440) : image.Width;
			int height = currentImage.Height > 0 ? System.Math.Max(1, (int) (currentImage.Height * image.VerticalResolution) / 1440) : image.Height;

			Image imageResized = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			using (Graphics g = Graphics.FromImage(imageResized))
			{
				g.DrawImage(image, 0, 0, width, height);
			}

			return imageResized;
		}

		/// <param name="text">Text to add to converted.</param>
		protected virtual void WriteConverted(string text)
		{
			converted.Append(text);
			Console.WriteLine(text);
		}
	}
}
