/*
 * Makes the protected tree links of AbstractNestedHashtable public, typed as NestedHashtable. The
 * getters cast, so a linked node of another subclass makes them throw.
 */
namespace ValteNex.Collections{
	/// <summary>
	/// Summary description for NestedHashtable.
	/// </summary>
	public class NestedHashtable : AbstractNestedHashtable{
		// Funktionen, die gespiegelt werden müssen
		public NestedHashtable Parent{
			set{base.SetParent(value);}
			get{return (NestedHashtable)base.GetParent();}
		}
		public NestedHashtable Neighbour{
			set{base.SetNeighbour(value);}
			get{return (NestedHashtable)base.GetNeighbour();}
		}
		public NestedHashtable FirstChild{get{return (NestedHashtable)base.GetFirstChild();}}
		public NestedHashtable LastChild{get{return (NestedHashtable)base.GetLastChild();}}
		/// <summary>
		/// The new node is appended after the current last child.
		/// </summary>
		public virtual NestedHashtable CreateChild(){
			NestedHashtable n = new NestedHashtable();
			AddChild(n);
			return n;
		}
	}
}
