/*
 * Reads two or three command-line arguments into a FileWriter and runs the conversion. The exit
 * code gives the result: 0 on success, 1 with usage text for a wrong argument count, and 2 after
 * printing an exception.
 */
using System;
using System.Diagnostics;

namespace MindMapDocument2MsWord
{
	public class MainClass
	{
		public static string Usage = string.Concat(		
			"Usage:\r\n", 
			"MindMapDocument2MsWord <InputFile> <OutputFile> [<TemplateFile>]");

		public static int Main(string[] args)
		{
			FileWriter w = new FileWriter();
			switch(args.Length)
			{
				case 2:
					w.InputFile = args[0];
					w.OutputFile = args[1];
					break;

				case 3:
					w.InputFile = args[0];
					w.OutputFile = args[1];
					w.TemplateFile = args[2];
					break;

				default:
					Console.WriteLine(Usage);
					return 1;
			}
			try
			{
				w.Write();
			}
			catch(Exception e)
			{
				Console.WriteLine(e.Message);
				Console.WriteLine(e.StackTrace);
				// Blocks until Enter is pressed before returning 2, so a failed run waits here.
				Console.WriteLine("....Press ENTER....");
				Console.ReadLine();
				return 2;
			}
			return 0;
		}
	}
}
