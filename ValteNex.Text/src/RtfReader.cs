using System;
using System.Collections;
using System.IO;
using ValteNex.IO;

namespace ValteNex.Text
{
	/// <summary>
	/// Parser for RTF source.
	/// Only suits to be embedded by USED classes: several Read() steps could be needed to perform
	/// efficientlty an RTF source parsing.
	/// </summary>
	public class RtfReader
	{
		private RtfNodeType type;
		private RtfDocStack stack = new RtfDocStack();
		private BufferedTextReader input = null;
		private string value = null;

		/// <param name="input">
		/// Takes a <see cref="System.IO.TextReader"></see> much more than a <see cref="System.IO.StringReader"></see>,
		/// to improve reading access.
		/// </param>
		public RtfReader(TextReader input)
		{
			this.input = new BufferedTextReader(input, 80);
		}

		/// <summary>
		/// The type of node read.
		/// </summary>
		public RtfNodeType RtfNodeType
		{
			get { return type; }
		}

		/// <summary>
		/// The value of node read.
		/// </summary>
		/// <remarks>Could be null, if RtfNodeType is BeginGroup or EndGroup.</remarks>
		public string Value
		{
			get { return value; }
		}

		/// <summary>
		/// Reads node by node a RTF source.
		/// </summary>
		/// <remarks>
		/// The reading bessed on default on the RtfReader's stack, which offers a convenient way
		/// to parse the stream of nodes. If it is empty then another chunk of RTF source is read,
		/// memorized into it, and the reading restarts with the fresh items in its.
		///
		/// To free memory consumption, the stack is flushed item by item.
		/// </remarks>
		/// <returns>false if end of document has been reached.</returns>
		public bool Read()
		{
			bool res = false;
			// A new chunk is read only when every queued node has been returned. One chunk can
			// queue several nodes, such as pending text followed by a group marker.
			if (stack.Count == 0) res = ReadChunk();

			if (stack.Count > 0)
			{
				value = stack.CurrentValue;
				type = stack.CurrentType;
				stack.RemoveCurrent();
				return true;
			}
			else
			{
				if (!res) Close();
				return res;
			}
		}

		/// <summary>
		/// Frees the reader.
		/// </summary>
		/// <remarks>
		/// When done by an implemenetation, the reader cannot be used anymore.
		/// Even Read() will no more work.
		/// </remarks>
		public void Close()
		{
			if (input != null) input.Close();
			input = null;
		}

		private bool ReadChunk()
		{
			RtfNodeType currentType = RtfNodeType.Text;
			string currentValue = "";
			char[] hexCodes;
			string hexString;

			while (true)
			{
				int currentInt = input.Read();
				// At end of input, any value still being built is not queued.
				if (currentInt == -1) return false;

				switch ((ushort) currentInt)
				{
					// 92 is the backslash character.
					case 92:	// caractère \
						int nextInt = input.Read();
						if (nextInt == -1) return false;

						switch ((char) nextInt)
						{
							case '\\':
							case '{':
							case '}':
								// \\, \{ and \} are literal characters. They extend the current
								// text, or they end a pending control word and start a new text
								// node.
								if (currentType == RtfNodeType.Text)
								{
									currentValue += (char) nextInt;
								}
								else
								{
									if (currentValue != null && currentValue.Length > 0) stack.Add(currentType, currentValue);
									currentType = RtfNodeType.Text;
									currentValue = "" + (char) nextInt;
								}
								break;

							// \'hh gives one character from two hex digits, so \'41 becomes 'A'.
							// Convert.ToInt32 throws FormatException on non-hex digits.
							case '\'':
								hexCodes = new char[2];
								input.Read(hexCodes, 0, 2);
								hexString = "" + hexCodes[0] + hexCodes[1];
								nextInt = System.Convert.ToInt32(hexString, 16);

								if (currentType == RtfNodeType.Text)
								{
									currentValue += (char) nextInt;
								}
								else
								{
									if (currentValue != null && currentValue.Length > 0) stack.Add(currentType, currentValue);
									currentType = RtfNodeType.Text;
									currentValue = "" + (char) nextInt;
								}
								break;

							// Any other character starts a control word. Everything up to the next
							// delimiter is added to it, so "\fs24 " gives the control word "fs24".
							default:
								if (currentValue != null && currentValue.Length > 0) stack.Add(currentType, currentValue);
								currentType = RtfNodeType.ControlWord;
								currentValue = "" + (char) nextInt;
								break;
						}
						break;

					case '\r':
					case '\n':
					case '{':
					case '}':
					case '|':
					case ' ':
						switch ((char) currentInt)
						{
							case '\n':
							case '\r':
							case ' ':
								if (currentType == RtfNodeType.Text)
								{
									// Inside text only the space is kept; CR and LF add nothing.
									if (((ushort) currentInt) == 32) currentValue += (char) currentInt;
								}
								else
								{
									// A space or line end ends a control word and is consumed with
									// it.
									if (currentValue != null && currentValue.Length > 0) stack.Add(currentType, currentValue);
									// Read empties the queue before calling ReadChunk, so index 0
									// is the control word just queued. After \pict, the raw
									// picture data is read as one ImageData node.
									if (FollowingType() == RtfNodeType.ImageData)
									{
										ReadFullImageDataBlock();
									}								
									return true;
								}
								break;

							case '{':
								if (currentValue != null && currentValue.Length > 0) stack.Add(currentType, currentValue);
								stack.Add(RtfNodeType.BeginGroup, null);
								return true;

							case '}':
								if (currentValue != null && currentValue.Length > 0) stack.Add(currentType, currentValue);
								stack.Add(RtfNodeType.EndGroup, null);
								return true;

							default:
								currentValue += (char) currentInt;
								break;
						}
						break;

					default:
						currentValue += (char) currentInt;
						break;
				}
			}
		}

		private void ReadFullImageDataBlock()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			string preview;
			int endGroup;
			while (true)
			{
				preview = input.PreviewBuffer();
				// An empty preview means input has ended; whatever was gathered is still queued.
				if (preview.Length == 0)
				{
					break;
				}

				if ((endGroup = preview.IndexOf('}')) > -1)
				{
					// The closing brace is left unread, so the next chunk returns the picture
					// group's EndGroup.
					builder.Append(preview.Substring(0, endGroup));
					input.Read(new char[endGroup], 0, endGroup);
					break;
				}
				else
				{
					builder.Append(preview);
					input.Read(new char[preview.Length], 0, preview.Length);
				}
			}

			stack.Add(RtfNodeType.ImageData, builder.ToString());
		}

		private RtfNodeType FollowingType()
		{
			if (stack.CurrentType == RtfNodeType.ControlWord)
			{
				if (stack.CurrentValue == "pict") return RtfNodeType.ImageData;
			}
			return RtfNodeType.Text;
		}

		/// <summary>
		/// Items are added at the end and read and removed at index 0, which makes this a first-in,
		/// first-out queue.
		/// </summary>
		private class RtfDocStack : ArrayList
		{
			public RtfDocStack() : base() {}
			public void Add(RtfNodeType type, string value)
			{
				RtfDocStackItem item = new RtfDocStackItem();
				item.Type = type;
				item.Value = value;
				this.Add(item);
			}
			public RtfNodeType CurrentType
			{
				get { return ((RtfDocStackItem) this[0]).Type; }
			}
			public string CurrentValue
			{
				get { return ((RtfDocStackItem) this[0]).Value; }
			}
			public void RemoveCurrent()
			{
				this.RemoveAt(0);
			}
		}

		private class RtfDocStackItem
		{
			public RtfNodeType Type;
			public string Value;
		}
	}
}
