#region Using Directives

using System.Runtime.InteropServices;
using System.Reflection;

#endregion

namespace ValteNex.LateBoundOffice {
   /// <summary>
   /// Eine abstrakte Klasse, mit deren Hilfe späte Bindungen zu ActiveX-Komponenten möglich sind.
   /// </summary>
   public abstract class LateBoundObject {
      #region Instance Variables (5)

      /// <summary>
      /// The COM object every call is dispatched to; null after Release, so any later call throws.
      /// </summary>
      private object target = null;

      #endregion Instance Variables

      #region Constructors (2)

      internal LateBoundObject() { }
      internal LateBoundObject( object target ) { this.target = target; }

      #endregion Constructors

      #region Methods (9)

      /// <summary>
      /// Releases the runtime callable wrapper once (only a COM object has one) and clears the
      /// reference; calling a member afterwards fails on the null target.
      /// </summary>
      internal void Release() { if( Marshal.IsComObject( target ) ) Marshal.ReleaseComObject( target ); target = null; }


      internal object Target {
         get { return target; }
         set { target = value; }
      }

      internal object Call( string name ) { return InvokeMember( name, BindingFlags.InvokeMethod, null ); }

      internal object Call( string name, object arg ) { return InvokeMember( name, BindingFlags.InvokeMethod, new object[1] { arg } ); }

      internal object Call( string name, params object[] args ) { return InvokeMember( name, BindingFlags.InvokeMethod, args ); }

      internal object GetProperty( string name ) { return InvokeMember( name, BindingFlags.GetProperty, null ); }

      internal object GetProperty( string name, object index ) { return InvokeMember( name, BindingFlags.GetProperty, new object[1] { index } ); }

      internal void SetProperty( string name, object value ) { InvokeMember( name, BindingFlags.SetProperty, new object[1] { value } ); }


      /// <summary>
      /// All wrappers dispatch through reflection on the COM object's type, so member names are
      /// checked only at run time and misspellings surface as exceptions.
      /// </summary>
      internal object InvokeMember( string name, BindingFlags invokeAttr, object[] args ) { return target.GetType().InvokeMember( name, invokeAttr, null, target, args ); }


      /// <summary>
      /// Same dispatch for a COM object not held as Target, used for child objects that get no
      /// wrapper of their own.
      /// </summary>
      internal static object InvokeMember( object target, string name, BindingFlags invokeAttr, object[] args ) { return target.GetType().InvokeMember( name, invokeAttr, null, target, args ); }

      #endregion Methods
   }
}
