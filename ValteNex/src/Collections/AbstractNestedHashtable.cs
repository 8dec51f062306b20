using System;
using System.Collections;
namespace ValteNex.Collections{
	/// <summary>
	/// Tree node that is also a Hashtable. The entries hold this node's own attributes. Children
	/// form a singly linked list that starts at firstChildNode and follows nextNode. lastChildNode
	/// is kept so appends need no walk.
	/// </summary>
	public abstract class AbstractNestedHashtable : Hashtable{
		private AbstractNestedHashtable parentNode = null;
		private AbstractNestedHashtable nextNode = null;
		private AbstractNestedHashtable firstChildNode = null;
		private AbstractNestedHashtable lastChildNode = null;
		public AbstractNestedHashtable() : base(){
			// Each instance takes the next value of one shared counter, so ids differ between
			// nodes unless Id is assigned by hand.
			id = ++lastId;
		}
		private static int lastId = 0;

		private object id;
		/// <summary>
		/// Jeder Knoten benötigt eine eindeutige ID. Am besten ist Input=string, convert.toString(), aber auch das einfache Anlegen einer "Knoten"-Datenstruktur mit new...
		/// </summary>
		public object Id{
			set{id = value;}
			get{return id;}
		}
		
		private string name;
		public string Name{
			set{name = value;}
			get{return name;}
		}
		
		private string path = "";
		public string Path{
			get{return path;}
		}
		
		private int level = 0;
		public int Level{
			set{level = value;}
			get{return level;}
		}
		
		protected virtual AbstractNestedHashtable GetParent(){return parentNode;}
		protected virtual void SetParent(AbstractNestedHashtable value){
			// Passing null unlinks this node from its parent's child list before the link is
			// dropped.
			if(value == null){
				if(parentNode != null) parentNode.RemoveChild(this);
				parentNode = null;
			}else{
				if(value == this) throw new Exception("Cant be my own parentNode");
				if(value == nextNode) throw new Exception("Node is already my Neigbour");
				if(value == firstChildNode) throw new Exception("Node is already my first child");
				if(value == lastChildNode) throw new Exception("Node is already my last child");
				// A node keeps its first parent. Setting the same parent again is allowed, and
				// SetNeighbour relies on that for siblings.
				if(parentNode != null && parentNode != value) throw new Exception("Parent already set");
				parentNode = value;
				// Depth follows the parent, e.g. a parent at level 2 puts this node at level 3.
				level = value.level + 1;
				UpdatePath();
			}
		}
		
		protected virtual AbstractNestedHashtable GetNeighbour() {return nextNode;}
		protected virtual void SetNeighbour(AbstractNestedHashtable value){
			if(value == this) throw new Exception("Cant be my own Neighbour");
			if(value == parentNode) throw new Exception("Node is already my parentNode");
			nextNode = value;
			// Linking a node after the current last child moves the parent's lastChildNode to it.
			if(value != null && parentNode != null && parentNode.lastChildNode == this) parentNode.lastChildNode = value;
			if(value != null){
				// The new neighbour takes this node's parent. This throws if it already has a
				// different parent.
				value.SetParent(parentNode);
				value.UpdatePath();
			}
		}
		
		protected virtual AbstractNestedHashtable GetNextNode() {return GetNeighbour();}
		protected virtual void SetNextNode(AbstractNestedHashtable value) {SetNeighbour(value);}
		protected virtual AbstractNestedHashtable GetPreviousNode(){
			// Returns null for a root or first child. Otherwise it walks the siblings from the
			// first child, so the cost grows with the sibling count.
			if(parentNode == null || parentNode.firstChildNode == this) return null;
			AbstractNestedHashtable node = parentNode.firstChildNode;
			while(node != null && node.nextNode != this) node = node.nextNode;
			return node;
		}
		protected virtual void SetPreviousNode(AbstractNestedHashtable value){
			AbstractNestedHashtable previous = GetPreviousNode();
			if(previous != null) previous.SetNeighbour(value);
			else if(parentNode != null){ parentNode.firstChildNode = value; value.SetParent(parentNode); }
			value.SetNeighbour(this);
		}
		
		protected virtual AbstractNestedHashtable GetFirstChild() {return firstChildNode;}
		protected virtual AbstractNestedHashtable GetLastChild() {return lastChildNode;}
		
		
		protected virtual void Init(){
			UpdatePath();
		}
		
		public override void Clear(){
			// Avoid foreach-loop in Clear() due to recursion
			if(parentNode != null) parentNode.RemoveChild(this); // Ein Kind verlässt seinen Parent, seine Geschwister bleiben dort
			// Children are then detached one at a time from the front of the list.
			lastChildNode = null;
			while(firstChildNode != null){ // Jedes Kind wird vor dem Leeren entfernt, damit es seine Geschwister nicht leert
				AbstractNestedHashtable child = firstChildNode;
				RemoveChild(child);
				child.Clear();
			}
			firstChildNode = null;
			// Only a node without a parent still has nextNode here, because RemoveChild above
			// already cut a child's sibling link.
			if(nextNode != null) nextNode.Clear();
			nextNode = null;
			parentNode = null;
			path = "";
			level = 0;
			// The attribute entries are removed last, after all links are gone.
			base.Clear();
		}
		
		protected virtual AbstractNestedHashtable FindChildByName(string name){
			if(firstChildNode == null) return null;
			AbstractNestedHashtable currentNode = firstChildNode;
			for(;;){
				if(name == currentNode.Name) return currentNode;
				currentNode = currentNode.GetNeighbour();
				if(currentNode == null) return null;
			}
		}
		protected virtual AbstractNestedHashtable FindChildById(object id){
			if(firstChildNode == null) return null;
			AbstractNestedHashtable currentNode = firstChildNode;
			for(;;){
				// Ids are compared by ToString, so 5 and "5" match.
				if(id.ToString() == currentNode.Id.ToString()) return currentNode;
				currentNode = currentNode.GetNeighbour();
				if(currentNode == null) return null;
			}
		}
		protected virtual AbstractNestedHashtable FindChildByAttribute(string attribName, string attribValue){
			if(firstChildNode == null) return null;
			AbstractNestedHashtable currentNode = firstChildNode;
			for(;;){
				if(currentNode.ContainsKey(attribName)){
					// The cast throws if the stored attribute is not a string.
					if((string)currentNode[attribName] == attribValue) return currentNode;
				}
				currentNode = currentNode.GetNeighbour();
				if(currentNode == null) return null;
			}
		}
		
		public virtual void AddChild(AbstractNestedHashtable child){ // Neuen Kind-Knoten hinzufügen
			if(child == this) throw new System.Exception("Cant be my own child");
			if(child == parentNode) throw new System.Exception("Node is already my parentNode");
			if(child == nextNode) throw new System.Exception("Node is already my Neigbour");
			if(child == firstChildNode) throw new System.Exception("Node already added as child");
			if(child == lastChildNode) throw new System.Exception("Node has just been added as child");
			// SetParent throws before any link changes if the child already has another parent.
			child.SetParent(this);
			if(firstChildNode == null) firstChildNode = child; // Wenn firstChildNode=null, dann muss firstChildNode=Kindknoten, wenn bereits ein Kindknoten (n-1) existiert, setze node(n-1) dessen nächster Knoten der neue Kindknoten und aktualisiere den letzten Kindknoten
			// SetNeighbour also moves lastChildNode and gives the child this parent.
			if(lastChildNode != null) lastChildNode.SetNeighbour(child);
			child.Level = level + 1;
			lastChildNode = child;
		}
		public virtual void RemoveChild(AbstractNestedHashtable child){ // Einen angegebenen Kind-Knoten löschen
			if(firstChildNode == null) throw new System.Exception("This node has no Childs");
			AbstractNestedHashtable prev = null;
			AbstractNestedHashtable curr = firstChildNode;
			while(curr != null){
				if(child == curr){ // Prev erhaelt curr.next
					if(curr == lastChildNode){
						if(prev == null){ // Wenn prev == null, dann ist next null
							firstChildNode = null;
							lastChildNode = null;
						}else{ // Wenn prev != null, dann zeigt prev auf den neuen Knoten
							prev.SetNeighbour(null);
							lastChildNode = prev;
						}
					}else{
						if(prev == null){ // wenn prev == null, dann ist curr = firstChild
							firstChildNode = curr.GetNeighbour();
						}else{
							prev.SetNeighbour(curr.GetNeighbour());
						}
					}
					// The fields are cleared directly, because SetParent(null) would call
					// RemoveChild again.
					child.parentNode = null; // Der entfernte Knoten behält keine Links
					child.nextNode = null;
					curr = null;
					return;
				}
				prev = curr;
				curr = curr.GetNeighbour();
			}
			throw new System.Exception("No such Child. ID: \"" + id + "\"");
		}
		/// <summary>
		/// Alle Kindknoten löschen
		/// </summary>
		public void RemoveChilds(){
			while(firstChildNode != null) RemoveChild(firstChildNode);
		}
		// Hier wird der Pfad der PathTable aktualisiert
		private void UpdatePath(){
			UpdatePath(true, false);
		}
		private void UpdatePath(bool updateParent, bool updateNeighbour){
			if(parentNode != null){
				// The whole ancestor chain is recomputed on each call, so cost grows with depth.
				// Example: name "b" under root "a" gives "/a/b".
				if(updateParent) parentNode.UpdatePath();
				path = parentNode.Path + "/" + Name;
			}else path = "/" + Name;
			// Following siblings are refreshed only when updateNeighbour is true.
			if(updateNeighbour && nextNode != null) nextNode.UpdatePath();
		}
		/// <summary>
		/// Findet rekursiv Einträge in diesem Knoten oder Kind-Knoten. Gibt den Knoten zurück oder null, falls kein passender Knoten gefunden wurde
		/// </summary>
		/// <param name="searchIn">Name, Path oder Id</param>
		/// <param name="searchFor">Suchwert an der Stelle</param>
		/// <returns>Der gefundene Knoten oder null</returns>
		protected virtual AbstractNestedHashtable FindElement(string searchIn, string searchFor){
			// searchIn=name|path|id
			string current = null;
			// searchIn is case-insensitive, but searchFor is compared exactly.
			searchIn = searchIn.ToLower();
			switch(searchIn){
				case "id":
					current = Id.ToString();
					break;
				case "name":
					current = Name;
					break;
				case "path":
					// A relative path like "x" or "./x" on a node at "/a" becomes "/a/x". Only the
					// children are searched, so this node and its siblings are skipped.
					if(!searchFor.StartsWith("/")){
						if(searchFor.StartsWith("./")) searchFor = searchFor.Substring(2);
						searchFor = Path + "/" + searchFor;
						if(firstChildNode == null) return null;
						return firstChildNode.FindElement("path", searchFor);
					}
					current = Path;
					break;
				default:
					throw new Exception("Unknown Search-Attribute: \"" + searchIn + "\"");
			}
			// Search is depth-first: this node, then its subtree, then the following siblings with
			// their subtrees.
			if(searchFor == current){ // Wenn der aktuelle Pfad mit searchFor übereinstimmt, wird der Knoten returned
				return this;
			}else{ // Wenn nicht wird first-child und next durchsucht
				AbstractNestedHashtable found = null;
				if(firstChildNode != null) found = firstChildNode.FindElement(searchIn, searchFor);
				if(found != null) return found;
				if (nextNode != null) found = nextNode.FindElement(searchIn, searchFor);
				return found;
			}
		}
	}
}
