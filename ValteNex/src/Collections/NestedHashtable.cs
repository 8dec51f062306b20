/*
 * Gives the node accessors of AbstractNestedHashtable typed results. TNodeType is the derived node
 * class itself, so each property and lookup casts the base result to it. A returned node that is
 * not a TNodeType throws InvalidCastException.
 */
namespace ValteNex.Collections {
    public class NestedHashtable<TNodeType> : AbstractNestedHashtable where TNodeType : NestedHashtable<TNodeType> {

        #region public properties

        public TNodeType Next {
            get { return (TNodeType)this.GetNextNode(); }
            set {
                this.SetNextNode(value);
            }
        }

        public TNodeType Previous {
            get { return (TNodeType)this.GetPreviousNode(); }
            set {
                this.SetPreviousNode(value);
            }
        }

        /// <summary>
        /// Follows GetParent upward until a node has no parent. A node without a parent is its own
        /// root.
        /// </summary>
        public TNodeType Root {
            get {
                NestedHashtable<TNodeType> node = this;
                while (node.GetParent() != null) {
                    node = (NestedHashtable<TNodeType>)node.GetParent();
                }
                return (TNodeType)node;

            }
        }

        /// <summary>
        /// Null for the top node, since casting null succeeds.
        /// </summary>
        public TNodeType Parent {
            get {
                return (TNodeType)this.GetParent();
            }
        }

        public TNodeType FirstChild {
            get { return (TNodeType)this.GetFirstChild(); }
        }

        public TNodeType LastChild {
            get { return (TNodeType)this.GetLastChild(); }
        }

        #endregion

        #region public methods

        public virtual TNodeType GetChild(string name) {
            return (TNodeType)this.FindChildByName(name);
        }

        public virtual TNodeType GetChildById(object id) {
            return (TNodeType)this.FindChildById(id);
        }

        public virtual TNodeType GetElement(string path) {
            return (TNodeType)this.FindElement("path",path);
        }


        #endregion
    }
}
