// STAND-IN for Microsoft Word ("Word.Application"), which cannot run here. It is not Word: it holds
// only the members that ValteNex.LateBoundOffice.MsWord calls by late binding (exact names and
// argument counts; Missing.Value arguments land on parameters with defaults), and keeps the typed
// document as a list of paragraphs (style, list mark, runs of bold/italic/underlined text, pictures).
// Typing always goes to the end of the active document. Setting a paragraph style drops a list
// format set on that paragraph; a new paragraph takes style and list format of the one before.
// Document.SaveAs writes a readable form, one paragraph a line:
//     # Word stand-in document
//     [Style, bullet] text with <b>bold</b>, <i>italic</i>, <u>underlined</u> parts, <br> and <picture name>
// ('<' and '&' in text as &lt; and &amp;); SaveAs in a text format (wdFormatText etc.) writes the
// plain text. Documents.Open reads such a file, or a plain text file (a line a paragraph).
// MailMerge.OpenDataSource records the data source (name, query, field names) and SaveAs lists it.
// Microsoft.VisualBasic.Interaction.CreateObject("Word.Application") finds this class under Mono
// by its [ProgId] in bin/.

using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace OfficeStandIns.Word {
	[ProgId("Word.Application")]
	public class Application {
		internal List<Document> documents = new List<Document>();
		internal int created = 0;

		public bool Visible { get; set; }
		public Documents Documents { get { return new Documents(this); } }
		public Selection Selection { get { return new Selection(ActiveDocument()); } }
		public ListGalleries ListGalleries { get { return new ListGalleries(); } }

		public void Quit(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null) { documents.Clear(); }

		internal Document ActiveDocument() {
			if (documents.Count == 0) throw new COMException("This command is not available because no document is open.");
			return documents[documents.Count - 1];
		}
	}

	public class Documents {
		private Application app;
		internal Documents(Application app) { this.app = app; }

		public int Count { get { return app.documents.Count; } }

		public Document Item(object Index) { return app.documents[Convert.ToInt32(Index) - 1]; }

		public Document Add(object Template = null) {
			if (Template != null && !File.Exists(Template.ToString())) throw new COMException("Template not found: " + Template);
			Document doc = new Document(app, "Document" + (++app.created));
			app.documents.Add(doc);
			return doc;
		}

		public Document Open(object FileName) {
			string path = FileName.ToString();
			if (!File.Exists(path)) throw new COMException("Word could not find the file " + path);
			Document doc = new Document(app, Path.GetFileName(path));
			doc.Read(File.ReadAllLines(path));
			app.documents.Add(doc);
			return doc;
		}
	}

	internal class Run {
		public string Text = "", Picture = null;
		public bool Bold, Italic, Underline;
	}

	internal class Paragraph {
		public string Style = "Normal", List = null;
		public List<Run> Runs = new List<Run>();

		public string PlainText() {
			StringBuilder sb = new StringBuilder();
			foreach (Run r in Runs) sb.Append(r.Text.Replace("\v", Environment.NewLine));
			return sb.ToString();
		}

		public string Markup() {
			StringBuilder sb = new StringBuilder("[" + Style + (List != null ? ", " + List : "") + "] ");
			foreach (Run r in Runs) {
				if (r.Picture != null) { sb.Append("<picture " + r.Picture + ">"); continue; }
				string t = r.Text.Replace("&", "&amp;").Replace("<", "&lt;").Replace("\v", "<br>");
				if (r.Underline) t = "<u>" + t + "</u>";
				if (r.Italic) t = "<i>" + t + "</i>";
				if (r.Bold) t = "<b>" + t + "</b>";
				sb.Append(t);
			}
			return sb.ToString();
		}
	}

	public class Document {
		internal const string Header = "# Word stand-in document";
		private static readonly Regex Line = new Regex(@"^\[([^\],]*)(?:, ([^\]]*))?\] (.*)$");
		private static readonly Regex Part = new Regex(@"<(/?)(b|i|u)>|<br>|<picture ([^>]*)>|([^<]+)");

		private Application app;
		internal List<Paragraph> paragraphs = new List<Paragraph>();
		// selection state: whole story selected or insertion point at the end, and its font
		internal bool wholeStory, bold, italic;
		internal int underline;
		internal string dataSource = null;

		internal Document(Application app, string name) { this.app = app; Name = name; paragraphs.Add(new Paragraph()); }

		public string Name { get; private set; }
		public Styles Styles { get { return new Styles(); } }
		public MailMerge MailMerge { get { return new MailMerge(this); } }

		public void SaveAs(object FileName) { SaveAs(FileName, 0); }

		public void SaveAs(object FileName, object FileFormat) {
			int format = Convert.ToInt32(FileFormat);
			bool text = format >= 2 && format <= 5 || format == 7;	// wdFormatText, ..., wdFormatEncodedText
			List<string> lines = new List<string>();
			if (!text) lines.Add(Header);
			if (!text && dataSource != null) lines.Add(dataSource);
			for (int i = 0; i < paragraphs.Count; i++) {
				Paragraph p = paragraphs[i];
				if (i == paragraphs.Count - 1 && p.Runs.Count == 0) break;	// the empty last paragraph mark
				lines.Add(text ? p.PlainText() : p.Markup());
			}
			File.WriteAllLines(FileName.ToString(), lines.ToArray(), new UTF8Encoding(false));
			Name = Path.GetFileName(FileName.ToString());
		}

		public void Close() { app.documents.Remove(this); }

		internal void Read(string[] lines) {
			paragraphs.Clear();
			bool standIn = lines.Length > 0 && lines[0] == Header;
			foreach (string line in lines) {
				if (standIn && line.StartsWith("#")) continue;
				Paragraph p = new Paragraph();
				paragraphs.Add(p);
				Match m = standIn ? Line.Match(line) : Match.Empty;
				if (!m.Success) { p.Runs.Add(new Run { Text = line }); continue; }
				p.Style = m.Groups[1].Value;
				if (m.Groups[2].Success) p.List = m.Groups[2].Value;
				bool b = false, it = false, u = false;
				foreach (Match part in Part.Matches(m.Groups[3].Value)) {
					if (part.Groups[2].Success) {
						bool on = part.Groups[1].Value == "";
						if (part.Groups[2].Value == "b") b = on; else if (part.Groups[2].Value == "i") it = on; else u = on;
					}
					else if (part.Groups[3].Success) p.Runs.Add(new Run { Picture = part.Groups[3].Value });
					else {
						string t = part.Value == "<br>" ? "\v" : part.Value.Replace("&lt;", "<").Replace("&amp;", "&");
						p.Runs.Add(new Run { Text = t, Bold = b, Italic = it, Underline = u });
					}
				}
			}
			paragraphs.Add(new Paragraph());
		}

		internal Paragraph Current { get { return paragraphs[paragraphs.Count - 1]; } }

		internal List<Paragraph> Selected() { return wholeStory ? new List<Paragraph>(paragraphs) : new List<Paragraph> { Current }; }

		internal void Type(string text) {
			wholeStory = false;
			Run last = Current.Runs.Count > 0 ? Current.Runs[Current.Runs.Count - 1] : null;
			if (last == null || last.Picture != null || last.Bold != bold || last.Italic != italic || last.Underline != (underline != 0)) {
				last = new Run { Bold = bold, Italic = italic, Underline = underline != 0 };
				Current.Runs.Add(last);
			}
			last.Text += text;
		}

		internal void NewParagraph() {
			wholeStory = false;
			paragraphs.Add(new Paragraph { Style = Current.Style, List = Current.List });
		}
	}

	public class Selection {
		private Document doc;
		internal Selection(Document doc) { this.doc = doc; }

		public Document Document { get { return doc; } }
		public Range Range { get { return new Range(doc.Selected()); } }
		public Font Font { get { return new Font(doc); } }
		public InlineShapes InlineShapes { get { return new InlineShapes(doc); } }

		public object Style {
			set { foreach (Paragraph p in doc.Selected()) { p.Style = ((Style)value).NameLocal; p.List = null; } }
		}

		// "\r" in typed text ends a paragraph, as in Word
		public void TypeText(string Text) {
			string[] parts = Text.Replace("\n", "").Split('\r');
			for (int i = 0; i < parts.Length; i++) {
				if (i > 0) doc.NewParagraph();
				if (parts[i].Length > 0) doc.Type(parts[i]);
			}
		}

		public void TypeParagraph() { doc.NewParagraph(); }

		public void WholeStory() { doc.wholeStory = true; }

		// Collapses the selection to its end; the insertion point is on the last line, so no line
		// is moved over.
		public int MoveDown(object Unit) { doc.wholeStory = false; return 0; }
	}

	public class Font {
		private Document doc;
		internal Font(Document doc) { this.doc = doc; }

		public bool Bold { get { return doc.bold; } set { doc.bold = value; } }
		public bool Italic { get { return doc.italic; } set { doc.italic = value; } }
		public int Underline { get { return doc.underline; } set { doc.underline = value; } }
	}

	public class InlineShapes {
		private Document doc;
		internal InlineShapes(Document doc) { this.doc = doc; }

		public object AddPicture(string FileName, object LinkToFile = null, object SaveWithDocument = null, object Range = null) {
			if (!File.Exists(FileName)) throw new COMException("Picture not found: " + FileName);
			doc.wholeStory = false;
			Run r = new Run { Picture = Path.GetFileName(FileName) + ", " + new FileInfo(FileName).Length + " bytes" };
			doc.Current.Runs.Add(r);
			return r;
		}
	}

	public class Range {
		private List<Paragraph> paragraphs;
		internal Range(List<Paragraph> paragraphs) { this.paragraphs = paragraphs; }

		public ListFormat ListFormat { get { return new ListFormat(paragraphs); } }
	}

	public class ListFormat {
		private List<Paragraph> paragraphs;
		internal ListFormat(List<Paragraph> paragraphs) { this.paragraphs = paragraphs; }

		public void ApplyListTemplate(object ListTemplate, object ContinuePreviousList = null, object ApplyTo = null, object DefaultListBehavior = null) {
			foreach (Paragraph p in paragraphs) p.List = ((ListTemplate)ListTemplate).Mark;
		}

		public void RemoveNumbers(object NumberType = null) { foreach (Paragraph p in paragraphs) p.List = null; }
	}

	public class Style {
		internal Style(string name) { NameLocal = name; }
		public string NameLocal { get; private set; }
	}

	// Word's built-in and template styles are not known here: any named style is there.
	public class Styles {
		public Style Item(object Index) {
			if (Index == null || Index.ToString().Length == 0) throw new COMException("The requested member of the collection does not exist.");
			return new Style(Index.ToString());
		}
	}

	public class ListGalleries {
		// wdBulletGallery 1, wdNumberGallery 2, wdOutlineNumberGallery 3
		public ListGallery Item(object Index) {
			int i = Convert.ToInt32(Index);
			if (i < 1 || i > 3) throw new COMException("The requested member of the collection does not exist.");
			return new ListGallery(new string[] { "bullet", "numbered", "outline" }[i - 1]);
		}
	}

	public class ListGallery {
		private string mark;
		internal ListGallery(string mark) { this.mark = mark; }
		public ListTemplates ListTemplates { get { return new ListTemplates(mark); } }
	}

	public class ListTemplates {
		private string mark;
		internal ListTemplates(string mark) { this.mark = mark; }
		public ListTemplate Item(object Index) { return new ListTemplate(mark); }
	}

	public class ListTemplate {
		internal string Mark;
		internal ListTemplate(string mark) { Mark = mark; }
		public ListLevels ListLevels { get { return new ListLevels(); } }
	}

	public class ListLevels {
		public ListLevel Item(object Index) { return new ListLevel(); }
	}

	public class ListLevel {
		public int TrailingCharacter { get; set; }
		public int ResetOnHigher { get; set; }
		public int StartAt { get; set; }
		public int Alignment { get; set; }
	}

	public class MailMerge {
		private Document doc;
		internal MailMerge(Document doc) { this.doc = doc; }

		// Records name, query (both parts) and the field names (the first paragraph of a Word or text
		// data source; none for a database).
		public void OpenDataSource(object Name, object Format = null, object ConfirmConversions = null, object ReadOnly = null,
			object LinkToSource = null, object AddToRecentFiles = null, object PasswordDocument = null, object PasswordTemplate = null,
			object Revert = null, object WritePasswordDocument = null, object WritePasswordTemplate = null, object Connection = null,
			object SQLStatement = null, object SQLStatement1 = null) {
			string path = Name.ToString();
			if (!File.Exists(path)) throw new COMException("Word could not open the data source " + path);
			string fields = "";
			if (!Regex.IsMatch(Path.GetExtension(path), @"^\.(mdb|accdb)$", RegexOptions.IgnoreCase)) {
				Document source = new Document(null, path);
				source.Read(File.ReadAllLines(path));
				fields = source.paragraphs[0].PlainText();
			}
			doc.dataSource = "# mail merge data source: " + path + "; query: " + SQLStatement + SQLStatement1 + "; fields: " + fields;
		}
	}
}
