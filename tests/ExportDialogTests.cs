/*
 * Drives the HTML and Word export dialogs through their private OkClick handler. A WinForms timer
 * answers each message box the handler raises, and the box's text is compared with the expected
 * message. CheckInputs walks a dialog through the same run of validation failures on a freshly
 * written map and leaves an existing output file behind. Each test then supplies the missing style
 * or template file and checks what the export wrote. Dir and the map inside it are shared by both
 * tests and rebuilt by CheckInputs.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ValteNex.Apps.MindMapEditor.Dialogs;
using Xunit;

namespace ValteNex.Tests
{
	public class ExportDialogTests
	{
		/// <summary>
		/// Scratch folder for the map, the output, the picture file and the browser script;
		/// CheckInputs deletes it at the start of each test.
		/// </summary>
		static readonly string Dir = Path.Combine(Path.GetTempPath(), "ExportDialogTests");
		/// <summary>
		/// Resolved relative to the test assembly's folder; it holds the CSS and template files the
		/// tests point the static defaults at.
		/// </summary>
		static readonly string Res = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../res/apps/MindMapEditor");

		/// <summary>Clicks OK; a timer answers the message box it shows (Mono's MessageBoxForm) and returns its text, null when none.</summary>
		static string Ok(Form dialog, DialogResult answer = DialogResult.OK)
		{
			// Stays null when no box appears during the OkClick call, so callers can tell a silent
			// OK from a shown message.
			string shown = null;
			// The tick has to fire while OkClick is still blocked in the modal message box; the
			// box's own message loop dispatches the timer's ticks.
			var timer = new Timer { Interval = 50 };
			timer.Tick += delegate {
				foreach (Form box in System.Windows.Forms.Application.OpenForms)
					if (box.GetType().Name == "MessageBoxForm") {
						// The text is read by reflection from a non-public field named
						// msgbox_text; Trim drops surrounding whitespace so asserts compare just
						// the message.
						shown = ((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box)).Trim();
						// Setting DialogResult closes the modal box, and OkClick continues with
						// this answer; No or Yes decides the overwrite prompt.
						box.DialogResult = answer;
						// Only the first matching box is answered per tick.
						break;
					}
			};
			timer.Start();
			// OkClick is private, so it is invoked by reflection with a null sender; an exception
			// it throws arrives wrapped in a TargetInvocationException.
			dialog.GetType().GetMethod("OkClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });
			// Stopping here keeps a late tick from answering a box shown by the next Ok call.
			timer.Stop();
			return shown;
		}

		static void Set(Form dialog, string property, string value)
		{
			// Sets a public property by name, so one helper serves both dialog types.
			dialog.GetType().GetProperty(property).SetValue(dialog, value);
		}

		/// <summary>The checks both dialogs make, in order, up to the missing style/template file; returns the output path.</summary>
		static string CheckInputs(Form dialog, string missingFileError)
		{
			// Starting from an empty folder makes the overwrite prompt below come only from the
			// file this method writes.
			if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
			string map = HtmlExportTests.WriteMap(Dir), output = Path.Combine(Dir, "export.out");
			// Each Ok call fixes the previous complaint and expects the next one, so the order of
			// these asserts is the order of the dialog's checks.
			Assert.Equal("You must select a Source-Document", Ok(dialog));
			Set(dialog, "SourceFile", map + ".none");
			Assert.Equal("Source-Document not found", Ok(dialog));
			Set(dialog, "SourceFile", map);
			Assert.Equal("You must define a Output-Filename", Ok(dialog));
			Set(dialog, "OutputFile", map);
			Assert.Equal("Output-Filename cant be same as Source-Document", Ok(dialog));
			Set(dialog, "OutputFile", output);
			// An existing output makes the dialog ask before overwriting; answering No must stop
			// without writing.
			File.WriteAllText(output, "old");
			Assert.Equal("Output-Filename already exists. Overwrite?", Ok(dialog, DialogResult.No));
			// Yes moves on to the style or template check, which fails, so the file still holds
			// "old" afterwards.
			Assert.Equal(missingFileError, Ok(dialog, DialogResult.Yes));
			Assert.Equal("old", File.ReadAllText(output));
			return output;
		}

		[Fact]
		public void ExportHtmlChecksThenWritesPage()
		{
			// under the test runner the default stylesheet path is the runner's, so it is missing
			string output = CheckInputs(new ExportHtml(), "CSS-Style-File not found");

			// DefaultCssStyleFile is static, so this value also applies to any ExportHtml created
			// later in the process.
			ExportHtml.DefaultCssStyleFile = Path.Combine(Res, "ExportHtml.css");
			var dialog = new ExportHtml { SourceFile = Path.Combine(Dir, "map.mmdoc"), OutputFile = output };
			// the output is opened through xdg-open, which hands it to $BROWSER here
			string opened = Path.Combine(Dir, "opened.txt");
			// The script writes its first argument to opened.txt, which lets the test see which
			// path the dialog asked to open.
			File.WriteAllText(Path.Combine(Dir, "browser.sh"), "echo \"$1\" > " + opened);
			Environment.SetEnvironmentVariable("BROWSER", "sh " + Path.Combine(Dir, "browser.sh"));
			// The output left by CheckInputs still exists, so the overwrite prompt comes first;
			// Yes lets the export run.
			Assert.Equal("Output-Filename already exists. Overwrite?", Ok(dialog, DialogResult.Yes));
			Assert.Equal(DialogResult.OK, dialog.DialogResult);
			string page = File.ReadAllText(output);
			Assert.Contains(File.ReadAllText(ExportHtml.DefaultCssStyleFile), page);
			Assert.Contains("<span class=\"boldText\">bold</span>", page);
			// The picture in the map's hint paragraph ends up as exactly one .jpg in Dir.
			Assert.Single(Directory.GetFiles(Dir, "*.jpg"));
			// The browser runs in another process, so the test polls up to 100 times at 100 ms,
			// about 10 seconds in all, for its file.
			for (int i = 0; i < 100 && !File.Exists(opened); i++) System.Threading.Thread.Sleep(100);
			Assert.Equal(output, File.ReadAllText(opened).Trim());
		}

		[Fact]
		public void ExportMsWordChecksThenTypesDocument()
		{
			// Same validation sequence; this time the last check is for the template file.
			string output = CheckInputs(new ExportMsWord(), "Template-File not found");

			// Word is the stand-in in bin/OfficeStandIns.dll; its SaveAs writes a paragraph a line
			ExportMsWord.DefaultTemplateFile = Path.Combine(Res, "ExportMsWord.dot");
			var dialog = new ExportMsWord { SourceFile = Path.Combine(Dir, "map.mmdoc"), OutputFile = output };
			Assert.Equal("Output-Filename already exists. Overwrite?", Ok(dialog, DialogResult.Yes));
			Assert.Equal(DialogResult.OK, dialog.DialogResult);
			string document = File.ReadAllText(output);
			// Each line of the saved file carries the paragraph's style in brackets before its
			// text; Child, one level below Root, comes out as Heading2.
			Assert.Contains("[Heading2] Child", document);
			Assert.Contains("[Text] Plain and <b>bold</b> text.", document);
		}
	}
}
