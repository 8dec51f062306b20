/*
 * Wraps a data reader, copying each row into an object array on Read and mapping column names to
 * ordinals once, on the first row or when ColumnNames is asked for. Typed getters go from GetX to
 * SetValue(out) to GetValue(name) to GetValue(index). DB nulls become null and then 0, false, null
 * or DateTime.MinValue. With autoClose, the default, the first Read that returns false closes the
 * source and clears names and data, after which lookups by name fail.
 */
using System.Collections;
using System.Data;
using System;

namespace ValteNex.Data
{
	using DateTime = System.DateTime;
	public class DataReader
	{
		IDataReader source;
		protected object[] data										= null;
		/// <summary>
		/// Maps column name to ordinal; Add throws on duplicate names, such as two id columns from
		/// a join.
		/// </summary>
		protected Hashtable names									= null;
		private bool autoClose                                      = true;
		public DataReader( IDataReader source ) : this(source, true) { }

		public DataReader( IDataReader source, bool autoClose )
		{
            this.autoClose                                          = autoClose;
			this.source												= source;
		}

		public virtual void Close()
		{
			if ( source == null )	return;
			source.Close();
			source													= null;
			data													= null;
			names													= null;
		}

		public virtual ICollection ColumnNames
		{
			get 													{
																		if ( names == null ) ReadNames();
																		return names.Keys;
																	}
		}

		public IDataReader Reader		{ get { return source; } }

        /// <summary>
        /// Linear scan; names must already have been built by Read or ColumnNames.
        /// </summary>
        public string GetName(int idx)
        {
            foreach (string key in names.Keys)
                if ((int)names[key] == idx) return key;
            return null;
        }

		private void ReadNames() {
			names													= new Hashtable();
			for ( int i=0; i<source.FieldCount; i++ ) {
				names.Add(source.GetName(i), i);
			}
		}

		public virtual bool Read() {
			if ( source.Read() ) {
				data												= new object[source.FieldCount];
				source.GetValues(data);

				if ( names == null ) ReadNames();
				return true;
			}
			else {
                if (autoClose) Close();
				return false;
			}
		}

		/// <summary>
		/// Only the upper bound is checked here; a negative index throws from the array itself.
		/// </summary>
		public object GetValue(int idx) {
			if ( data == null ) throw new Exception("No data read");
			if ( idx >= data.Length ) throw new Exception("Array-Index out of Bounds");

			object result											= data[idx];
			return result == System.DBNull.Value ? null : result;
		}

		/// <summary>
		/// An unknown name makes the Hashtable return null, and unboxing that null throws. That
		/// error, and any error from GetValue(int) such as No data read, is caught and rethrown
		/// with the column named.
		/// </summary>
		public object GetValue(string column) {
			try {
				return GetValue( (int)names[column] );
			}
			catch (Exception ex){
				if ( column == null ) throw new Exception("Column-Name can be null");
				if ( names == null )  throw new Exception("This reader is closed (names not available)");
				throw new Exception("Failed to get index for: "+column, ex);
			}
		}

		public void SetValue(string column, out string val)
		{
			val										= (string)GetValue(column);
		}

		public string GetString(string column)
		{
			string val;
			SetValue(column, out val);
			return val;
		}

		
		/// <summary>
		/// Non-bool values count as false only when their text is 0, so 0 gives false while 2 or N
		/// give true.
		/// </summary>
		public void SetValue(string column, out bool val)
		{
			object source											= GetValue(column);
			if ( source == null )		val = false;
			else if ( source is bool )	val = (bool)source;
			else						val	= source.ToString() == "0" ? false : true;
		}

		
		public bool GetBool(string column)
		{
			bool val;
			SetValue(column, out val);
			return val;
		}

		/// <summary>
		/// A short goes through its text, so 300 or -1 throw OverflowException.
		/// </summary>
		public void SetValue(string column, out byte val)
		{
			object source											= GetValue(column);
			if ( source == null )			val = 0;
			else if ( source is byte )		val = (byte)source;
			else if ( source is short )		val = byte.Parse(source.ToString());
			else throw new Exception("Source is "+source.GetType()+" and cant be converted to byte");
		}
		
		public byte GetByte(string column)
		{
			byte val;
			SetValue(column, out val);
			return val;
		}

		/// <summary>
		/// This getter and the int, float, double and DateTime versions unbox directly, so the
		/// stored type must match exactly. For example, an Int64 column read with GetInt throws
		/// InvalidCastException.
		/// </summary>
		public void SetValue(string column, out short val)
		{
			object source											= GetValue(column);
			val														= source == null ? (short)0 : (short)source;
		}

		public short GetShort(string column)
		{
			short val;
			SetValue(column, out val);
			return val;
		}

		public void SetValue(string column, out int val)
		{
			object source											= GetValue(column);
			val														= source == null ? 0 : (int)source;
		}

		public int GetInt(string column)
		{
			int val;
			SetValue(column, out val);
			return val;
		}

		/// <summary>
		/// Widens an int; anything else must be a boxed long. Null falls to the second branch and
		/// gives 0.
		/// </summary>
		public void SetValue(string column, out long val)
		{
			object source											= GetValue(column);
			
			if ( source is int )									val = source == null ? 0 : (int)source;
			else													val = source == null ? 0 : (long)source;
		}

		public long GetLong(string column)
		{
			long val;
			SetValue(column, out val);
			return val;
		}

		public void SetValue(string column, out float val)
		{
			object source											= GetValue(column);
			val														= source == null ? (float)0.0 : (float)source;
		}

		public float GetFloat(string column)
		{
			float val;
			SetValue(column, out val);
			return val;
		}

		public void SetValue(string column, out double val)
		{
			object source											= GetValue(column);
			val														= source == null ? 0.0 : (double)source;
		}

		public double GetDouble(string column)
		{
			double val;
			SetValue(column, out val);
			return val;
		}

		public void SetValue(string column, out DateTime val)
		{
			object source											= GetValue(column);
			// Null becomes DateTime.MinValue, which Command.AddParameter and SetParameterValue
			// turn back into DBNull.
			val														= source == null ? DateTime.MinValue : (DateTime)source;
		}

		public DateTime GetDateTime(string column)
		{
			DateTime val;
			SetValue(column, out val);
			return val;
		}

	}
}
