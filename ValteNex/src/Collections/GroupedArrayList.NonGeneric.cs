/*
 * Groups several values under one key: each Hashtable entry holds an ArrayList. Add appends to the
 * key's list and creates the list on first use, while the two-argument Remove and Contains,
 * ContainsValue and GetKeys search inside those lists.
 */
using System;
using System.Collections;
namespace ValteNex.Collections{
	public class GroupedArrayList : Hashtable{
		public GroupedArrayList(){}
		
		public override object this[object key]{
			get{return (ArrayList)base[key];}
			set{base[key] = (ArrayList)value;}
		}
		/// <summary>
		/// Removing and re-adding the key keeps the same list, so earlier values stay: adding x
		/// twice under key k gives k → [x, x].
		/// </summary>
		public override void Add(object key, object value){
			ArrayList list = null;
			if(base.Contains(key)){
				list = (ArrayList)base[key];
				base.Remove(key);
			}else{
				list = new ArrayList();
			}
			list.Add(value);
			base.Add(key, list);
		}
		/// <summary>
		/// The key must already exist. Only the value's first occurrence is removed, and an emptied
		/// list stays in the table.
		/// </summary>
		public virtual void Remove(object key, object value){
			ArrayList list = (ArrayList)base[key];
			list.Remove(value);
		}
		public virtual bool Contains(object key, object value){
			if(!base.Contains(key)) return false;
			ArrayList list = (ArrayList)base[key];
			return list.Contains(value);
		}
		public override bool ContainsValue(object value){
			foreach(object key in base.Keys){
				ArrayList list = (ArrayList)base[key];
				if(list.Contains(value)) return true;
			}
			return false;
		}
		public virtual ArrayList GetKeys(object value){
			ArrayList keys = new ArrayList();
			foreach(object key in base.Keys){
				ArrayList list = (ArrayList)base[key];
				if(list.Contains(value)) keys.Add(key);
			}
			return keys;
		}
	}
}
