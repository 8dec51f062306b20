/*
 * Lets Add and the indexer setter replace the value of an existing key, where Hashtable.Add would
 * throw on a duplicate.
 */
using System;
using System.Collections;
namespace ValteNex.Collections{
	public class OverwriteableHashtable : Hashtable{
		public override object this[object key]{
			set{
				if(base.Contains(key)) base.Remove(key);
				base[key] = value;
			}
			get{return base[key];}
		}
		public override void Add(object key, object value){
			if(base.Contains(key)) base.Remove(key);
			base.Add(key, value);
		}
	}
}
