using System.Collections;

namespace ValteNex.Text
{
	/// <summary>
	/// Simple Stack specialized for RTF paragraph catching, using specific accessors.
	/// </summary>
	public class GroupStack : Stack
	{
		/// <summary>
		/// Peeks current paragraph type.
		///
		/// <p>Get pick the paragraph type that was in the last opened group.</p>
		/// <p>Set unstacks it and stacks the type passed. It is used to
		/// dynamically reflect the type of the current paragraph desired
		/// (set by control words). Understand this is the type of paragraph you
		/// currently read. The paragraph is determined after the group closing,
		/// but the paragrap type is not set until the required information has
		/// been found in its group : this is the main lock of this implementation
		/// who needed a way to communicate to the stack what is the kind of data
		/// which is in the current group. It was necessary to stack the current
		/// paragraph type at level N-1, since the data processing if relative
		/// to nodes in the level N group : specified in the control words.</p>
		/// </summary>
		public ParagraphType CurrentType
		{
			// Stack.Peek throws InvalidOperationException when no group has been pushed.
			get { return (ParagraphType)Peek(); }
			// This needs at least one element: the top is replaced and the depth is unchanged.
			set { Pop(); Push(value); }
		}

		/// <summary>
		/// Accesses directly to the last previous element.
		///
		/// <p>Get picks the paragraph type in the last but one opened group.
		/// This means that you can use this accessor only if CurrentType
		/// has been set in the current group, as it is some kind of optimization,
		/// but risky.</p>
		///
		/// <p>Set replaces by the type passed the value of the last but one
		/// element pushed into the class. As this accessor influence all the
		/// group levels following, a best practice is to push an "ignored"
		/// type in groups we arn't interested in. This saves for example
		/// some optimized accesses to this accessor while we are not directly
		/// into the desired paragraph in the source code.</p>
		/// </summary>
		/// <remarks>
		/// Usefull for avoiding wasting CurrentType in levels that contain
		/// nothing about our need for conversion.
		/// </remarks>
		public ParagraphType ParentType
		{
			get
			{
				// This needs at least two elements. The top is popped only to reach the one below
				// it, then pushed back, so the depth is unchanged.
				ParagraphType current = (ParagraphType) this.Pop();
				ParagraphType parent = (ParagraphType) this.Peek();
				this.Push(current);
				return parent;
			}
			set
			{
				// The order matters here. The current top is saved, the element below it is
				// replaced, and the saved top is pushed back so it stays topmost.
				ParagraphType current = (ParagraphType) this.Pop();
				Pop();
				Push(value);
				Push(current);
			}
		}
	}
}
