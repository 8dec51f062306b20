/*
 * Command-line entry point that fills a FileWriter from two to four positional arguments and runs
 * it, returning 0 on success, 1 for a wrong argument count and 2 when writing throws.
 */
using System;

using ValteNex;
using ValteNex.Reflection;
using ValteNex.MindMapDocuments;

namespace MindMapDocument2Html
{
	public class MainClass
	{
		public static string Usage = 
			"Usage:\r\n" +
			"MindMapDocument2Html <InputFile> <OutputFile> [<StyleFile>] [<ImageBaseDir>]";
		
		public static int Main(string[] args)
		{
			var writer = new ValteNex.MindMapDocuments.Converter.Html.FileWriter();
		
			// Arguments are positional, so ImageBaseDir can only be given together with StyleFile;
			// omitted ones are left unset here.
			switch(args.Length)
			{
				case 2:
					writer.InputFile = args[0];
					writer.OutputFile = args[1];
					break;
				case 3:
					writer.InputFile = args[0];
					writer.OutputFile = args[1];
					writer.StyleFile = args[2];
					break;
				case 4:
					writer.InputFile = args[0];
					writer.OutputFile = args[1];
					writer.StyleFile = args[2];
					writer.ImageBaseDir = args[3];
					break;
				default:
					Console.WriteLine(Usage);
					return 1;
			}
			
			try
			{
				writer.Write();
			}
			catch(Exception e)
			{
				Console.WriteLine(e.Message);
				Console.WriteLine(e.StackTrace);
				
				// Waits for ENTER before returning exit code 2.
				Console.WriteLine("....Press ENTER....");
				Console.ReadLine();
				
				return 2;
			}
			
			return 0;
		}
	}
}
