/*
 * Declares object-keyed lookup, insertion, membership test and key collection.
 */
using System.Collections;

namespace ValteNex.Collections{
	public interface IKeyValueList{
		object this[object key] {get; set;}
		void Add(object key, object value);
		bool ContainsKey(object key);
		ICollection Keys{get;}
	}
}
