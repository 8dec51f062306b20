/*
 * Wraps a late-bound Excel.Application COM object that is shared through the static Instance. The
 * first construction starts Excel with CreateObject. After that has succeeded once, later
 * constructions first try to attach to a running Excel before starting another. Workbooks is built
 * lazily from the same COM target and cached. Finish releases it before the application itself and
 * clears Instance, so the next read of Instance builds a fresh wrapper.
 */
#region Using Directives

using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

#endregion

namespace ValteNex.LateBoundOffice.MsExcel
{
	public class Application : LateBoundObject
	{
        /// <summary>
        /// Set after the first successful CreateObject and never cleared, so every later
        /// construction in the process tries GetActiveObject first.
        /// </summary>
        private static bool onceCreatedAppInstance = false;
        private static Application instance = null;

        public static Application Instance
        {
            get
            {
                // The instance is created on first read and again after Finish has nulled it. The
                // constructor is public, so other wrappers can exist beside this one.
                if (instance == null)
                    instance = new Application();
                return instance;
            }
        }

        /// <summary>
        /// Missing.Value marks an omitted optional argument in late-bound calls, and the boxed
        /// booleans are passed where a COM argument must be an object.
        /// </summary>
        public static object MissingValue = System.Reflection.Missing.Value;
        public static object TrueValue = true;
        public static object FalseValue = false;

        public Application()
        {
            CreateApplication();
        }

        private void CreateApplication()
        {
            if (onceCreatedAppInstance)
            {
                // Up to four attempts, with a 500 ms pause after each failure, so attaching waits
                // about 2 seconds at most before falling back to CreateObject.
                for (int i = 0; Target == null && i < 4; i++)
                {
                    try
                    {
                        Target = Marshal.GetActiveObject("Excel.Application");
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                        Target = null;
                        Thread.Sleep(500);
                    }
                    if (Target != null)
                    {
                        return;
                    }
                }
            }
            // CreateObject fails when no Excel is registered on this machine.
            try
            {
                Target = Microsoft.VisualBasic.Interaction.CreateObject("Excel.Application");
            }
            catch (Exception)
            {
                // Any failure to create Excel surfaces as this single message.
                throw new Exception("Cant find a Microsoft Excel Installation.\r\n(Failed to load Type 'Excel.Application')");
            }
            onceCreatedAppInstance = true;
        }

        #region Properties

        public bool Visible
        {
            get
            {
                return Boolean.Parse(GetProperty("Visible"));
            }
            set
            {
                SetProperty("Visible", value);
            }
        }

        private Workbooks workbooks;
        public Workbooks Workbooks
        {
            get
            {
                if (workbooks == null)
                    workbooks = new Workbooks(Target);
                return workbooks;
            }
        }

        #endregion

        public void Quit()
        {
            Call("Quit");
            Finish();
        }

        /// <summary>
        /// Workbooks is released before the application target, and clearing instance makes the
        /// next Application.Instance attach or create again.
        /// </summary>
        public void Finish()
        {
            if (workbooks != null)
            {
                workbooks.Release();
                workbooks = null;
            }
            instance = null;
            Release();
        }
	}
}
