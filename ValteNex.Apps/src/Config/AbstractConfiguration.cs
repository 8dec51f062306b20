/*
 * Keeps a configuration as an in-memory XML tree addressed by slash-separated paths and writes it
 * back to a file named by the subclass. The document stays null until LoadFromFile finds the file
 * or a setter first creates a node, so getters return null on an empty configuration instead of
 * throwing. Setters go through CreateNode, which builds missing elements, and raise the changed
 * flag. SaveToFile without arguments writes only when that flag is set. Subclasses supply the file
 * name and the root element name.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;

using ValteNex.IO;
using ValteNex.Xml;

namespace ValteNex.Apps.Config {
	/// <summary> Provides access to a configuration file. </summary>
	public abstract class AbstractConfiguration {
		/// <summary>
		/// Set by every setter and by NotifyChanged, cleared only by LoadFromFile, and checked by
		/// SaveToFile() before writing.
		/// </summary>
		private bool changed = false;
		/// <summary>
		/// Null until loaded or first written; every read path checks it before touching Root.
		/// </summary>
		private ValteNex.Xml.XmlDocument file;

		/// <summary> Returns the name of the configuration file including all directories. </summary>
		protected abstract string GetConfigFilename();

		/// <summary> Returns the name of the root node in the configuration file. </summary>
		protected abstract string GetRootName();

		/// <summary> Notifies that the configuration has changed. </summary>
		protected virtual void NotifyChanged() {
			this.changed = true;
		}

		#region Accessors

		public virtual bool GetBool(string path, bool defaultValue) {
			return ValteNex.Boolean.Parse(this.GetString(path), defaultValue, defaultValue);
		}
		public virtual void SetBool(string path, bool value) {
			this.SetString(path, value.ToString());
		}
		public virtual int GetInt(string path, int defaultValue) {
			return ValteNex.Int.Parse(this.GetString(path), defaultValue);
		}
		public virtual void SetInt(string path, int value) {
			this.SetString(path, value.ToString());
		}
		/// <summary>
		/// Null both when the path is absent and when no document exists yet.
		/// </summary>
		public virtual string GetString(string path) {
			ValteNex.Xml.Node node = this.GetNode(path);
			if (node == null) return null;

			return node.TextData;
		}
		public virtual void SetString(string path, string value) {
			CreateNode(path, value);
			this.changed = true;
		}
		
		/// <summary>
		/// Starting at the first element on the path, walks all following siblings and keeps those
		/// with the same name, skipping differently named ones between them; e.g. siblings Conn,
		/// Other, Conn yield two values. Returns null, not an empty array, when the path finds
		/// nothing.
		/// </summary>
		public virtual string[] GetStrings(string pathOfFirstElement) {
			ValteNex.Xml.Node node = GetNode(pathOfFirstElement);
			if (node == null) return null;
			string rootName = node.Name;
			ArrayList values = new ArrayList();
			while (node != null) {
				if (node.Name == rootName) values.Add(node.TextData);
				node = node.Next;
			}
			return (string[])values.ToArray(typeof(string));
		}

		/// <summary>
		/// Looks the path up again after each removal, so the loop ends only when the lookup finds
		/// nothing. The first value then goes in through CreateNode, and each further value is
		/// chained as the Next of the previous node under the same name.
		/// </summary>
		public virtual void SetStrings(string pathOfFirstElement, string[] value) {
			ValteNex.Xml.Node node = GetNode(pathOfFirstElement);
			while (node != null) {
				node.Parent.RemoveChild(node);
				node = GetNode(pathOfFirstElement);
			}

			// Marked changed even when the array is null or empty, since removing the old elements
			// is itself a change to save.
			this.changed = true;
			if (value == null || value.Length == 0) return;
			node = CreateNode(pathOfFirstElement, value[0]);

			for (int i = 1; i < value.Length; ++i) {
				ValteNex.Xml.Node newNode = new ValteNex.Xml.Node(node.Name);
				newNode.TextData = value[i];
				node.Next = newNode;
				node = newNode;
			}
		}

		#endregion

		/// <summary> Returns the node specified. </summary>
		/// <param name="path">The absolute path, e.g. <c>/ApplicationConfiguration/Data/DefaultDatabaseConnectionString</c></param>
		/// <returns>The node or <c>null</c> if not found.</returns>
		protected ValteNex.Xml.Node GetNode(string path) {
			if (this.file == null) return null;
			return this.file.Root.GetElement(path);
		}

		/// <summary> Creates a node with a given path </summary>
		/// <param name="path">The absolute path, e.g. <c>/ApplicationConfiguration/Data/DefaultDatabaseConnectionString</c></param>
		protected ValteNex.Xml.Node CreateNode(string path, string textData) {
			if (this.file == null) {
				this.file = new XmlDocument();
				CreateRootNode();
			}

			// A leading slash makes the first part empty and the second the root name, e.g.
			// "/ApplicationConfiguration/Data/X" splits to "", "ApplicationConfiguration", "Data",
			// "X", so only Data and X are walked or created. The root segment is not compared with
			// the actual root name.
			string[] pathParts = path.Split('/');
			ValteNex.Xml.Node node = this.file.Root;

			// skip first element being empty and second being root
			for (int i = 2; i < pathParts.Length; ++i) {
				ValteNex.Xml.Node childNode = node.GetChild(pathParts[i]);
				if (childNode == null) {
					childNode = new ValteNex.Xml.Node();
					childNode.Name = pathParts[i];
					node.AddChild(childNode);
				}
				node = childNode;
			}

			// Does not set the changed flag itself; SetString and SetStrings do that after calling
			// here.
			node.TextData = textData;
			return node;
		}

		private void CreateRootNode() {
			ValteNex.Xml.Node root = new ValteNex.Xml.Node();
			root.Name = GetRootName();
			this.file.Root = root;
		}

		protected void RemoveNode(string path) {
			if (this.file == null) return;
			ValteNex.Xml.Node node = GetNode(path);
			if (node == null) return;
			if (node.Parent == null) return;

			node.Parent.RemoveChild(node);
		}
		protected void RemoveNode(string path, int index) {
			if (this.file == null) return;
			ValteNex.Xml.Node node = GetNode(path);
			if (node == null) return;
			if (node.Parent == null) return;
			// Counts every following sibling, whatever its name; index 0 removes the node the path
			// found.
			for (int i = 0; i < index; ++i) node = node.Next;
			node.Parent.RemoveChild(node);
		}

		#region Load, Save, Parse

		protected void LoadFromFile() {
			string fileName = GetConfigFilename();
			Console.WriteLine("AbstractConfiguration::LoadFromFile(): " + fileName);
			// A missing file leaves the current document and changed flag untouched.
			if (!System.IO.File.Exists(fileName)) return;
			this.changed = false;
			this.file = new XmlDocument();
			// Exceptions from Read are not caught here and reach the caller.
			this.file.Read(fileName);
		}

		protected void SaveToFile() {
			if (!this.changed) return;
			if (this.file == null) return;
			XmlDocumentWriter writer = new XmlDocumentWriter();
			writer.Write(GetConfigFilename(), this.file);
		}

		/// <summary>
		/// Writes regardless of the changed flag, creating a document with only the root element
		/// when nothing was loaded or set, so the target always gets a file.
		/// </summary>
		protected void SaveToFile(string filename) {
			if (this.file == null) {
				this.file = new XmlDocument();
				CreateRootNode();
			}
			XmlDocumentWriter writer = new XmlDocumentWriter();
			writer.Write(filename, this.file);
		}

		#endregion
	}
}
