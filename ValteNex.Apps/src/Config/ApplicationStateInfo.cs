/*
 * Keeps per-user window and setting values in an XML file named after the executable, under the
 * user's application data folder. A single instance is created lazily and loads that file on first
 * use, if the file exists. Static members then read and write nodes below an ApplicationState root
 * through GetNode and CreateNode. Nothing reaches disk until Save is called, and Save writes only
 * when a document exists, either loaded from disk or built by a first write.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

using ValteNex.Xml;
using ValteNex.Drawing;
using ValteNex.Windows.Forms;

namespace ValteNex.Apps.Config
{
    public class ApplicationStateInfo
    {
        private static string StateInfoFile = Path.Combine(System.Windows.Forms.Application.UserAppDataPath, ValteNex.Windows.Forms.Application.ExeNameNoExtension + ".State.xml");
        /// <summary>
        /// Stays null when no state file existed at load time and nothing has been written yet;
        /// every reader checks for null and falls back to a default.
        /// </summary>
        private XmlDocument file;
        static ApplicationStateInfo singleton = null;
        
        private ApplicationStateInfo()
        {
        }

        /// <summary>
        /// Builds the one instance on first access and calls Load on it, so the state file is read
        /// at most once per process.
        /// </summary>
        private static ApplicationStateInfo Instance
        {
            get
            {
                if (singleton != null)
                    return singleton;
                else
                {
                    singleton = new ApplicationStateInfo();
                    singleton.Load();

                    return singleton;
                }
            }
        }

        public static FormWindowState MainFormWindowState
        {
            set
            {
                Instance.CreateNode("/ApplicationState/MainForm/WindowState", value.ToString());
            }
            // Returns Normal when nothing is stored; otherwise it parses the enum name written by
            // the setter, such as "Maximized".
            get
            {
                Node node = Instance.GetNode("/ApplicationState/MainForm/WindowState");

                if (node == null)
                    return FormWindowState.Normal;
                else
                    return (FormWindowState)Enum.Parse(typeof(FormWindowState), node.TextData);

            }
        }

        public static System.Drawing.Rectangle MainFormStartPosition
        {
            set
            {
                Instance.CreateNode("/ApplicationState/MainForm/StartPosition", ValteNex.Drawing.Rectangle.ToString(value));
            }
            get
            {
                Node node = Instance.GetNode("/ApplicationState/MainForm/StartPosition");

                if (node == null)
                    return System.Drawing.Rectangle.Empty;
                else
                    return ValteNex.Drawing.Rectangle.Parse(node.TextData);

            }
        }

        /// <summary>
        /// The name becomes the last path segment under Settings, so GetSetting("Lang") reads
        /// /ApplicationState/Settings/Lang and returns null when that node is absent.
        /// </summary>
        public static string GetSetting(string name)
        {
            Node node = Instance.GetNode("/ApplicationState/Settings/" + name);

            if (node == null)
                return null;
            else
                return node.TextData;
        }

        /// <summary>
        /// Overwrites any existing value, and a name containing '/' creates nested nodes rather
        /// than one setting.
        /// </summary>
        public static void AddSetting(string name, string value)
        {
            Instance.CreateNode("/ApplicationState/Settings/" + name, value);
        }

        private Node GetNode(string path)
        {
            if (Instance.file == null)
                return null;
            else
                return Instance.file.Root.GetElement(path);
        }

        private void CreateNode(string path, string textData)
        {
            // A first write with no loaded file starts a fresh document whose root is named
            // ApplicationState, matching the root segment of every path used here.
            if (Instance.file == null)
            {
                Instance.file = new XmlDocument();
                Node nd = new Node();
                nd.Name = "ApplicationState";
                Instance.file.Root = nd;
            }

            // For "/ApplicationState/MainForm/WindowState" the split gives "", "ApplicationState",
            // "MainForm" and "WindowState". The loop starts at index 2 to skip the empty leading
            // part and the root, then creates MainForm and WindowState under the root if they are
            // missing.
            string[] names = path.Split('/');
            Node current = Instance.file.Root;

            for (int i = 2; i < names.Length; i++)
            {
                Node child = current.GetChild(names[i]);

                if (child == null)
                {
                    child = new Node();
                    child.Name = names[i];
                    current.AddChild(child);
                }

                current = child;
            }

            current.TextData = textData;
        }

        private void Load()
        {
            if (!File.Exists(StateInfoFile))
                return;

            file = new XmlDocument();
            file.Read(StateInfoFile);
        }

        public static void Save()
        {
            if (Instance.file == null)
                return;

            XmlDocumentWriter writer = new XmlDocumentWriter();
            writer.Write(StateInfoFile, Instance.file);
        }
    }
}
