/*
 * Parses a command-line string array into a table that maps each dash-prefixed name to the plain
 * tokens that follow it, and answers lookups by name. ReadValues fills the table at construction
 * through AddValue, and the copy constructors rebuild it from another instance, optionally
 * skipping names. Lookups go through GetValues, which scans every key, so a case-insensitive query
 * merges values from keys that differ only in case. The public overloads without a flag ignore
 * case.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace ValteNex.Apps.Commandline
{
    public class CommandLineArguments
    {
        public const string ArgumentNamePrefix = "-";

        #region Private members

        /// <summary>
        /// Keys are names without the prefix; each value is an ArrayList of strings, empty for a
        /// flag given without values.
        /// </summary>
        private Hashtable args = new Hashtable();

        #endregion

        #region Constructors

        public CommandLineArguments()
            : this((string[])null)
        { }

        public CommandLineArguments(string[] args) 
        {
            if (args != null)
                ReadValues(args);
        }

        public CommandLineArguments(CommandLineArguments copyFromArgs)
            : this(copyFromArgs, null, true)
        { }

        public CommandLineArguments(CommandLineArguments copyFromArgs, IList ignoreNames)
            : this(copyFromArgs, ignoreNames, true)
        { }

        /// <summary>
        /// Every value is re-added through AddValue, so the copy builds its own lists; a name whose
        /// list is empty is still added as a valueless entry.
        /// </summary>
        public CommandLineArguments(CommandLineArguments copyFromArgs, IList ignoreNames, bool ignoreCase)
        {
            if (copyFromArgs != null)
            {
                foreach (string name in copyFromArgs.args.Keys) 
                {
                    if (IgnoreName(name, ignoreNames, ignoreCase)) continue;
                    ArrayList values = (ArrayList)copyFromArgs.args[name];

                    if (values != null && values.Count > 0)
                    {
                        foreach (string val in values) 
                        {
                            AddValue(name, val);
                        }
                    }
                    else
                        AddValue(name, null);
                }
            }
        }

        private bool IgnoreName(string name, IList ignoreNames, bool ignoreCase)
        {
            if (ignoreNames == null) return false;

            foreach (string ignoreName in ignoreNames)
            {
                if (ignoreCase)
                {
                    if (ignoreName.ToLower() == name.ToLower()) return true;
                }
                else
                {
                    if (ignoreName == name) return true;
                }
            }
            return false;
        }
        #endregion

        #region PrivateMethods

        private void ReadValues(string[] args) 
        {
            // Tokens before any named argument are filed under "noname", e.g. "a -x b c" gives
            // noname=[a] and x=[b,c].
            string prevName = "noname";

            foreach (string s in args)
            {
                if (s.StartsWith(ArgumentNamePrefix))
                {
                    // Only the single prefix character is removed, so "--v" is stored as "-v".
                    prevName = s.Substring(1);
                    // Registers the name at once, so a flag followed by another flag or by nothing
                    // still exists with an empty list.
                    this.AddValue(prevName, null);
                }
                else
                {   
                    this.AddValue(prevName, s);
                }
            }
        }

        #endregion

        #region internalCode

        /// <summary>
        /// Keys match case-sensitively here; a null value only makes sure the name exists, and any
        /// other value is appended to that name's list.
        /// </summary>
        public void AddValue(string name, string value)
        {
            ArrayList arr = null;
            if (args.ContainsKey(name))
            {
                arr = (ArrayList)args[name];
                args.Remove(name);
            }
            else
                arr = new ArrayList();

            if (value != null)
                arr.Add(value);

            args.Add(name, arr);
        }

        private string[] GetValues(string name, bool ignoreCase)
        {
            ArrayList arr = null;
            if (ignoreCase) name = name.ToLower();

            // Strips one leading dash, so "-x" and "x" find the same key.
            if (name.StartsWith("-")) name = name.Substring(1);

            foreach (string argName in args.Keys)
            {
                string currName = argName;
                if(ignoreCase) currName = currName.ToLower();

                if (currName.Equals(name))
                {
                    // The list is created on the first matching key even if it has no values, so a
                    // valueless flag yields an empty array rather than null.
                    if (arr == null) arr = new ArrayList();
                    ArrayList argValues = (ArrayList)args[argName];
                    if (argValues != null)
                    {
                        foreach (string val in argValues) arr.Add(val);
                    }
                }
            }

            // Null means no key matched, which ContainsArgument treats as absent.
            if (arr == null) return null;
            
            return (string[])arr.ToArray(typeof(string));
        }
        #endregion

        public bool ContainsArgument(string name, bool ignoreCase)
        {
            string[] vals = this.GetValues(name, ignoreCase);

            if (vals == null) return false;
            else return true;
        }

        public bool ContainsArgument(string name)
        {
            return this.ContainsArgument(name, true);
        }

        public string[] GetArgumentValues(string name, bool ignoreCase)
        {
            string[] vals = this.GetValues(name, ignoreCase);
            // Callers always get an array, never null.
            if (vals == null) return new string[0];
            else return vals;
        }

        public string[] GetArgumentValues(string name)
        {
            return this.GetArgumentValues(name, true);
        }

        public string GetArgumentValue(string name, bool ignoreCase) 
        {
            string[] vals = this.GetArgumentValues(name, ignoreCase);

            // Null both when the name is absent and when it was given without values; otherwise
            // the first value.
            if (vals.Length == 0) return null;
            else return vals[0];
        }

        public string GetArgumentValue(string name)
        {
            return this.GetArgumentValue(name, true);
        }

        #region ToString

        public override string ToString()
        {
            string returnString = "";
            
            // Names appear in Hashtable enumeration order, not command-line order.
            foreach(string name in args.Keys)
            {
                returnString = returnString + name + "\r\n";
                ArrayList oVals = (ArrayList)args[name];
                if (oVals != null)
                {
                    foreach (string val in oVals)
                    {
                        returnString = returnString + "    '" + val + "'" + "\r\n";
                    }
                }
            }
            
            return returnString;
        }

        #endregion
    }
}
