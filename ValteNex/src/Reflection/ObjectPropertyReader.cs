/*
 * Reads values from an object graph by dotted key paths. The indexer splits the key on '.',
 * resolves each segment against the current object as an entry, a list index or a reflected
 * property, and uses the result as the next object. A null at any step ends the walk with null.
 * Non-null results are cached by the whole key until DataSource is set again.
 */
using System;
using System.Collections;
using System.Reflection;
using ValteNex.Collections;
namespace ValteNex.Reflection
{
	public class ObjectPropertyReader{
		private char[] separators = new char[]{'.'};
		private Object data = null;
		/// <summary>
		/// Covers instance properties of any visibility; static properties are not found. Setting
		/// BindingFlags does not clear the cache.
		/// </summary>
		private BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private Hashtable cache = null;
		
		public ObjectPropertyReader() : this(null){}
		public ObjectPropertyReader(object dataSource){
			cache = new Hashtable();
			DataSource = dataSource;
		}
		public Object DataSource{
			set{
				data = value;
				cache.Clear();
			}
			get{return data;}
		}
		public BindingFlags BindingFlags{
			set{flags = value;}
			get{return flags;}
		}

		
		/// <summary>
		/// Gibt true zurück, wenn für den Schlüssel ein Wert gelesen werden kann
		/// </summary>
		public virtual bool ContainsKey(object key){
			// A key whose value is null, such as a property holding null, counts as absent.
			if(this[key] != null)
				return true;
			return false;
		}
		public virtual object this[object key]{
			get{
				if(data == null){
					Console.WriteLine("No Object set to read from");
					return null;
				}else if(cache.ContainsKey(key)) return cache[key]; else {
					string[] keys = key.ToString().Split(separators);
					object cur = data;
					foreach(string currKey in keys){
						// The order of lookups depends on the type. Keyed lists try the entry,
						// then a numeric index if the object is also an IList, then a property.
						// Lists try a numeric index first and dictionaries their entry first.
						// Anything else is looked up only as a property.
						if(cur is ValteNex.Collections.IKeyValueList){
							object o = GetIKeyValueListEntry((ValteNex.Collections.IKeyValueList)cur, currKey, key);
							if(o == null){
								if(cur is IList && Int.IsInt(currKey))
									o = GetIListEntry((IList)cur, currKey, key);
							}
							if(o == null)
								o = GetPropertyValue(cur, currKey, key);
							cur = o;
							if(cur == null)
								return null;
						}else if(cur is IList && Int.IsInt(currKey)){
							object o = GetIListEntry((IList)cur, currKey, key);
							if(o == null)
								o = GetPropertyValue(cur, currKey, key);
							cur = o;
							if(cur == null)
								return null;
						}else if(cur is IDictionary){
							object o = GetIDictionaryEntry((IDictionary)cur, currKey, key);
							if(o == null)
								o = GetPropertyValue(cur, currKey, key);
							cur = o;
							if(cur == null)
								return null;
						}else{
							cur = GetPropertyValue(cur, currKey, key);
							if(cur == null)
								return null;
						}
					}
					// This line is reached only for keys that are not cached, so Add never meets a
					// duplicate. Null results return earlier and are never cached.
					cache.Add(key, cur);
					return cur;
				}
			}
		}
		
		private object GetIDictionaryEntry(IDictionary source, object index, object infoKey){
			// Because '.' separates segments, keys are also matched with dots and spaces removed:
			// a key "No. 1" is reached by the segment "No1", compared with exact case.
			if(!source.Contains(index)){
				string h;
				foreach(object key in source.Keys){
					h = key.ToString().Replace(".", "");
					h = h.Replace(" ", "");
					if(h == index.ToString())
						return source[key];
				}
				return null;
			}else
				return source[index];
		}
		private object GetIListEntry(IList source, object index, object infoKey){
			int i = Int.Parse(index);
			// An out-of-range index gives null instead of throwing, so the caller falls back to a
			// property lookup.
			if(i < 0 || i >= source.Count){
				return null;
			}else
				return source[i];
		}
		private object GetIKeyValueListEntry(ValteNex.Collections.IKeyValueList source, object index, object infoKey){
			if(!source.ContainsKey(index)){
				string h;
				foreach(object key in source.Keys){
					h = key.ToString().Replace(".", "");
					h = h.Replace(" ", "");
					if(h == index.ToString())
						return source[key];
				}
				return null;
			}else
				return source[index];
		}
		private object GetPropertyValue(object source, string name, object infoKey){
			PropertyInfo[] p = source.GetType().GetProperties(flags);
			PropertyInfo actProp = GetPropertyInfo(name, p);
			if(actProp == null){
				return null;
			}
			return actProp.GetValue(source, null);
		}
		
		
		private PropertyInfo GetPropertyInfo(string name, PropertyInfo[] properties){
			foreach(PropertyInfo p in properties){
				if(name == p.Name){
					// Only the first property with exactly this name counts; if it cannot be read
					// or needs index arguments, the segment resolves to null.
					if(!p.CanRead) return null; // Only readable Properties please ... ;) thnx
					if(p.GetIndexParameters().Length > 0) return null; // Only non-indexed Properties please
					return p;
				}
			}
			return null;
		}
	}
}
