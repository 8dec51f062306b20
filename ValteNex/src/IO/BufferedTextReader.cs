/*
 * Wraps a TextReader in a character buffer: reads take from buffer[offset..lenght) and FillBuffer
 * refills only when it is drained. PreviewBuffer shifts unread characters to the front and tops
 * up, showing what comes next without consuming it.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace ValteNex.IO{
	/// <summary>
	/// This class buffers a TextReader
	/// </summary>
	public class BufferedTextReader{
		private TextReader input;
		private char[] buffer;
		private int offset;
		private int lenght;
		/// <summary>
		/// Set false once a refill gets no characters and never reset, so every later read reports
		/// end of input.
		/// </summary>
		private bool hasMoreData;

		public BufferedTextReader(TextReader input, int bufferSize){
			this.input = input;
			this.buffer = new char[bufferSize];
			this.lenght = 0;
			this.offset = 0;
			this.hasMoreData = true;
		}
	
		public void Close(){
			if(input != null) input.Close();
		}
	
		public int Read(){
			if(offset == lenght){
				FillBuffer();
				if(!hasMoreData) return -1;
			}
			int ch = buffer[offset];
			offset++;
			return ch;
		}
	
		public int Read([In, Out] char[] buffer, int index, int count){
			return ReadBlock(buffer, index, count);
		}
	
		public int ReadBlock([In, Out] char[] buffer, int index, int count){
			int read = 0;
			for(; read < count; read++){
				if(offset == lenght){
					FillBuffer(); 
					if(!hasMoreData){
						break;
					}
				}
				buffer[read + index] = this.buffer[offset];
				offset++;
			}
			return read;
		}
	
		public string ReadString(){
			// Reads up to one buffer's worth and returns null rather than an empty string at end.
			char[] c = new char[buffer.Length];
			int l = ReadBlock(c, 0, buffer.Length); 
			if(l < 1) return null;
			return new string(c, 0, l);
		}
	
		public string PreviewBuffer(){
			EnsureFullBuffer();
			return new string(buffer, offset, lenght - offset);
		}
	
		private void FillBuffer(){
			if(offset == lenght){
				offset = 0; 
				lenght = input.ReadBlock(buffer, 0, buffer.Length);
				if(lenght < 1) hasMoreData = false;
			}
		}
	
		private void EnsureFullBuffer(){
			if(lenght - offset == buffer.Length || !hasMoreData) return; //buffer full or nothing to read
			// Example: size 8, offset 5, lenght 8: three unread characters move to 0..2, then up
			// to five more are read after them.
			int i = offset;
			//move remaining data
			for(; i < lenght; i++) buffer[i - offset] = buffer[i];
			lenght = (i - offset);
			//read new bunch into the free rest of the buffer
			int l = input.ReadBlock(buffer, lenght, buffer.Length - lenght);
			if(l > 0) lenght += l; else hasMoreData = false;
			offset = 0;
		}
	}
}
