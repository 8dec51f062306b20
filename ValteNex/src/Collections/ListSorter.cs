/*
 * Moves one IList element a single position up or down, either on a list passed to the static
 * methods or on the List property.
 */
using System;
using System.Collections;

namespace ValteNex.Collections{
	public class ListSorter{
		private IList list = null;
		public IList List{
			set{list = value;}
			get{return list;}
		}
		public void MoveUp(Object value){
			MoveUp(list, value);
		}
		public static void MoveUp(IList list, Object value){
			if(list == null) throw new Exception("List cant be null");
			int pos = list.IndexOf(value);
			// A pos of -1 (absent) or 0 (already first) changes nothing; [a, b, c] with c gives
			// [a, c, b].
			if(pos < 1) return;
			list.Remove(value);
			list.Insert(pos - 1, value);
		}
		public void MoveDown(Object value){
			MoveDown(list, value);
		}
		public static void MoveDown(IList list, Object value){
			if(list == null) throw new Exception("List cant be null");
			int pos = list.IndexOf(value);
			if(pos > list.Count-2) return;
			MoveUp(list, list[pos + 1]);
		}
	}
}
