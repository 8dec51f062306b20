using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace ValteNex.Windows.Forms
{
	public class RichTextBox : System.Windows.Forms.RichTextBox
	{
		//RTF Image
		private const int MM_TEXT = 1;
		private const int MM_LOMETRIC = 2;
		private const int MM_HIMETRIC = 3;
		private const int MM_LOENGLISH = 4;
		private const int MM_HIENGLISH = 5;
		private const int MM_TWIPS = 6;
		private const int MM_ISOTROPIC = 7;
		private const int MM_ANISOTROPIC = 8;

		//EMF types
		private const int EMF2WMFBITS_FLAGS_DEFAULT           =0;
		private const int EMF2WMFBITS_FLAGS_EMBEDEMF          =1;
		private const int EMF2WMFBITS_FLAGS_INCPLACEABLE      =2;
		private const int EMF2WMFBITS_FLAGS_NOXORCLIP         =4;
		
		[ DllImport("gdiplus.dll") ]
		private static extern uint GdipEmfToWmfBits(
			IntPtr hEmf,
			uint bufferSite,
			byte[] buffer,
			int mappingMode,
			int flags
			);

		[ DllImport("gdi32.dll") ]
		private static extern bool DeleteEnhMetaFile(IntPtr hEmf);


		public RichTextBox()
		{
			BulletIndent = 20;
		}

		public System.Drawing.FontStyle SelectionStyle
		{
			// SelectionFont is null when the selection mixes fonts: it then reads as Regular and
			// a set gives the whole selection the control's font in the given style.
			get{ return SelectionFont != null ? SelectionFont.Style : FontStyle.Regular; }
			set{ SelectionFont = new Font(SelectionFont != null ? SelectionFont : Font, value); }
		}

		public string Html
		{
			get{
				ValteNex.Text.Rtf2Html rtf = new ValteNex.Text.Rtf2Html();
				rtf.Rtf = Rtf;
				return rtf.Html;
			}
		}

		public void InsertImage(Image image)
		{
			//Get rtf image string
			string rtf = RtfImage(image);
			if(rtf == null)
				throw new System.Exception("Failed to insert Image");

			//Add RTF header and footer and insert
			rtf = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033" + rtf + "}";
			SelectedRtf = rtf;
		}

		private string RtfImage(Image source)
		{
			MemoryStream stream = null;
			System.Drawing.Graphics graphics = null;
			Metafile metaFile = null;
			byte[] buffer = null;
			float xDpi = 0;
			float yDpi = 0;

			try
			{
				//get a stream
				stream = new MemoryStream();

				//get graphics context, for current dpi level
				graphics = this.CreateGraphics();
				xDpi = graphics.DpiX;
				yDpi = graphics.DpiY;

				//get device context
				IntPtr hdc = graphics.GetHdc();
				//create metafile
				metaFile = new Metafile(stream, hdc);
				//release device context
				graphics.ReleaseHdc(hdc);
				//release graphics context
				graphics.Dispose();
				//get new graphics context for metafile
				graphics = System.Drawing.Graphics.FromImage(metaFile);
				//draw image unscaled
				graphics.DrawImage(source, new Rectangle(0,0,source.Width, source.Height));
				graphics.Dispose(); //finish drawing before we get the handle

				//get handle and rtf data
				IntPtr henhmetafile = metaFile.GetHenhmetafile();
				// The first call, with no buffer, returns the size needed; the second fills the
				// buffer with WMF bits in mapping mode 8, matching \wmetafile8.
				uint bufferSize = GdipEmfToWmfBits(henhmetafile, 0, null, MM_ANISOTROPIC, EMF2WMFBITS_FLAGS_DEFAULT);
				buffer = new byte[(long)bufferSize];
				GdipEmfToWmfBits(henhmetafile, bufferSize, buffer, MM_ANISOTROPIC, EMF2WMFBITS_FLAGS_DEFAULT);
				// GetHenhmetafile hands the handle to the caller, which must delete it.
				DeleteEnhMetaFile(henhmetafile);
			}
			finally 
			{
				//clean up
				if(graphics != null)
					graphics.Dispose();
				if(metaFile != null)
				metaFile.Dispose();
				if(stream != null)
					stream.Close();
			}

			//finish up
			if(buffer == null)
				return null;
			StringBuilder rtf = new StringBuilder();
			rtf.Append(GetImageHeader(source, xDpi, yDpi));
			// Each byte becomes two hex digits, so the picture text is twice the WMF size.
			for(int i=0; i < buffer.Length; ++i)
				rtf.Append(string.Format("{0:X2}", buffer[i]));
			rtf.Append("}");
			return rtf.ToString();
		}

		private string GetImageHeader(Image image, float xDpi, float yDpi)
		{
			string rtf = @"{\pict\wmetafile8";
			rtf += @"\picw";
			// picw/pich are in hundredths of a millimetre, the goal sizes in twips; e.g. 96 pixels
			// at 96 DPI give 2540 and 1440.
			rtf += (int)System.Math.Round(image.Width * 2540 / xDpi);
			rtf += @"\pich";
			rtf += (int)System.Math.Round(image.Height * 2540 / yDpi);
			rtf += @"\picwgoal";
			rtf += (int)System.Math.Round(image.Width * 1440 / xDpi);
			rtf += @"\pichgoal";
			rtf += (int)System.Math.Round(image.Height * 1440 / yDpi);
			rtf += " ";
			return rtf;
		}
	}
}
