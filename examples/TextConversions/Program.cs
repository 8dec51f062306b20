using System;
using System.IO;
using ValteNex.Text;
using ValteNex.Text.Converter;

namespace TextConversions
{
	/// <summary>
	/// Example for the ValteNex.Text calls no program reaches.
	/// An RTF file is turned into text (Rtf2Text) and into OutputDir/name.html with its pictures (Converter.Rtf2Html).
	/// An HTML file is turned into text (Html2Text), HtmlPath is looked up (HtmlPathReader), its image paths are
	/// shown absolute (TranslateToAbsolute), and it is written with relative paths into OutputDir together with
	/// the images it references (CopyReferencedImages, TranslateToRelative).
	/// </summary>
	public class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length < 2 || args.Length > 3)
			{
				Console.WriteLine("Usage: TextConversions <InputFile.rtf|.html> <OutputDir> [<HtmlPath, e.g. body/p:2>]");
				return 1;
			}
			try
			{
				string input = File.ReadAllText(args[0], System.Text.Encoding.Default);
				string inputDir = Path.GetDirectoryName(Path.GetFullPath(args[0]));
				string outputDir = Path.GetFullPath(args[1]);
				string outputFile = Path.Combine(outputDir, Path.GetFileNameWithoutExtension(args[0]) + ".html");
				Directory.CreateDirectory(outputDir);

				if (args[0].ToLower().EndsWith(".rtf"))
				{
					IConverter text = new Rtf2Text();
					text.InputString = input;
					Console.WriteLine("--- Rtf2Text ---\n" + text.OutputString);

					ValteNex.Text.Converter.Rtf2Html html = new ValteNex.Text.Converter.Rtf2Html();
					html.ImageBaseDir = outputDir;
					html.InputString = input;
					Console.WriteLine("--- Rtf2Html -> " + outputFile + " ---");
					File.WriteAllText(outputFile, html.OutputString);
				}
				else
				{
					IConverter text = new Html2Text();
					text.InputString = input;
					Console.WriteLine("--- Html2Text ---\n" + text.OutputString);

					if (args.Length == 3)
						Console.WriteLine("--- HtmlPathReader " + args[2] + " ---\n" + new HtmlPathReader(input).GetText(args[2]));

					string absolute = HtmlImagePathTranslator.TranslateToAbsolute(inputDir, input);
					Console.WriteLine("--- TranslateToAbsolute ---\n" + absolute);

					HtmlImagePathTranslator.CopyReferencedImages(inputDir, outputDir, input);
					File.WriteAllText(outputFile, HtmlImagePathTranslator.TranslateToRelative(inputDir, absolute));
					Console.WriteLine("--- TranslateToRelative -> " + outputFile + " ---\n" + File.ReadAllText(outputFile));
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("Error: " + e.Message);
				return 2;
			}
			return 0;
		}
	}
}
