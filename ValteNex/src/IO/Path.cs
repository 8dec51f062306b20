/*
 * Works out application folders from the entry assembly's location. A static constructor turns its
 * code-base URL into a plain path. The properties derive the startup folder, the exe name and the
 * resource, icon and document folders from it, computing each derived folder once and caching it.
 * Combine joins paths segment by segment and resolves '.' and '..'. IsAbsolute and
 * ConvertToLocalNotation adapt separators to the running system, and Parse fills folder
 * placeholders in a template from these properties.
 */
using System;
using System.IO;
using System.Reflection;

namespace ValteNex.IO {
    public static class Path {
        #region private members

        private static string assemblyLocation = null;
        private static string resourcesPath = null;
        private static string ownResourcesPath = null;
        private static string iconsPath = null;
        private static string documentsPath = null;
        private static string userAppDataPath = null;

        #endregion

        #region ctor

        static Path() {
            Path.assemblyLocation = Assembly.GetEntryAssembly().CodeBase;
            if (Path.assemblyLocation.ToLower().StartsWith("file://")) {
                Path.assemblyLocation = Path.assemblyLocation.Substring(7);
            }
            if (Path.assemblyLocation[0] == '/' && Path.assemblyLocation[2] == ':') Path.assemblyLocation = Path.assemblyLocation.Substring(1);
        }

        #endregion

        #region properties

        /// <summary>
        /// Returns the name of the exe (filename.exe)
        /// </summary>
        public static string ExeName {
            get {
                // Prefers the last '/' and falls back to '\' only when no '/' exists. A path with
                // no separator at all is returned whole.
                int s = assemblyLocation.LastIndexOf('/');
                if (s == -1) s = assemblyLocation.LastIndexOf('\\');
                if (s == -1) return assemblyLocation;
                return assemblyLocation.Substring(s + 1);
            }
        }
        /// <summary>
        /// Return the path of the exe (without the exe name).
        /// </summary>
        public static string StartupPath {
            get {
                int s = Path.assemblyLocation.LastIndexOf('/');
                if (s == -1) s = Path.assemblyLocation.LastIndexOf('\\');
                if (s == -1) return Path.assemblyLocation;
                return Path.assemblyLocation.Substring(0, s);
            }
        }

        /// <summary>
        /// Returns the name of the exe (without extension)
        /// </summary>
        public static string ExeNameNoExtension {
            // Cuts at the last dot, so tool.exe gives tool and my.tool.exe gives my.tool. ExeName
            // must contain a dot, or Substring throws.
            get { return Path.ExeName.Substring(0, Path.ExeName.LastIndexOf('.')); }
        }

        public static string ResourcesPath {
            get {
                if (resourcesPath == null) {
                    resourcesPath = Path.StartupPath;
                    // Combine resolves the '..' against StartupPath. On Windows, C:/app/bin splits
                    // into C:, app and bin; bin is dropped and res is added, giving C:\app\res.
                    resourcesPath = Path.Combine(resourcesPath, "../res");
                }
                return resourcesPath;
            }
        }

        public static string OwnResourcesPath {
            get {
                if (ownResourcesPath == null) {
                    ownResourcesPath = Path.ResourcesPath;
                    ownResourcesPath = Path.Combine(ownResourcesPath, "apps");
                    // Builds on the cached ResourcesPath, for example C:\app\res\apps\tool for
                    // tool.exe.
                    ownResourcesPath = Path.Combine(ownResourcesPath, Path.ExeNameNoExtension);
                }
                return ownResourcesPath;
            }
        }

        public static string IconsPath {
            get {
                if (iconsPath == null) {
                    iconsPath = Path.ResourcesPath;
                    // Reading Path.ResourcesPath first fills the resourcesPath field that the next
                    // line combines.
                    iconsPath = Path.Combine(resourcesPath, "icons");
                }
                return iconsPath;
            }
        }

        public static string DocumentsPath {
            get {
                if (documentsPath == null) {
                    documentsPath = Path.StartupPath;
                    documentsPath = Path.Combine(documentsPath, "../doc");
                    // Sibling of the bin folder, for example C:\app\doc\tool for tool.exe in
                    // C:\app\bin.
                    documentsPath = Path.Combine(documentsPath, Path.ExeNameNoExtension);
                }
                return documentsPath;
            }
        }

        public static string UserAppDataPath {
            get {
                if (userAppDataPath == null) {
                    userAppDataPath = System.Windows.Forms.Application.UserAppDataPath;
                    // Combining with '..' drops the last segment, giving the parent of the Windows
                    // Forms per-user application data folder.
                    userAppDataPath = Path.Combine(userAppDataPath, "..");
                }
                return userAppDataPath;
            }
        }

        #endregion

        #region public methods

        public static string ConvertToLocalNotation(string path) {
            string localPath = path;

            if (System.IO.Path.DirectorySeparatorChar == '\\') {
                //on microsofts filesystem
                localPath = localPath.Replace('/', '\\');
                localPath = localPath.Replace(@"file:\\\", "");
                localPath = localPath.Replace(@"file:\\", "");
            }
            else {
                //on other filesystems
                localPath = localPath.Replace('\\', '/');
                localPath = localPath.Replace("file://", "");
            }
            return localPath;
        }

        /// <summary>
        /// Checks wether path is an absolute path or not.
        /// </summary>
        public static bool IsAbsolute(string path) {
            // A drive path such as C:\x (more than two characters) or a leading '/' counts as
            // absolute. On Windows the conversion has already turned a leading '/' into '\', so
            // there only drive-letter paths qualify.
            path = Path.ConvertToLocalNotation(path);
            if (path.Length > 2 && path[1] == ':') return true;
            else if (path.StartsWith("/")) return true;
            else return false;
        }

        public static string Combine(string path1, string path2) {
            return Path.Combine(path1, path2, System.IO.Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Joins path2 onto path1 with the given separator, returning path2 unchanged when it is
        /// absolute.
        /// </summary>
        public static string Combine(string path1, string path2, char directorySeparatorChar) {
            //
            // Make sure both paths use the same native notation
            //
            if (directorySeparatorChar == '/') {
                path1 = path1.Replace('\\', directorySeparatorChar);
                path2 = path2.Replace('\\', directorySeparatorChar);
            }
            else {
                path1 = path1.Replace('/', directorySeparatorChar);
                // Replacing '/' has also turned a file URL prefix into file:\\\ or file:\\, so
                // these lines restore its forward slashes.
                path1 = path1.Replace(@"file:\\\", "file:///");
                path1 = path1.Replace(@"file:\\", "file://");
                path2 = path2.Replace('/', directorySeparatorChar);
                path2 = path2.Replace(@"file:\\\", "file:///");
                path2 = path2.Replace(@"file:\\", "file://");
            }


            // IsAbsolute judges path2 by the running system's notation, not by
            // directorySeparatorChar.
            if (Path.IsAbsolute(path2)) {
                return path2;
            }
            else {
                // Only one trailing separator is dropped, so C:\app\ splits into C: and app with
                // no empty last part.
                if (path1.EndsWith(directorySeparatorChar.ToString())) path1 = path1.Substring(0, path1.Length - 1);
                string[] path1parts = path1.Split(directorySeparatorChar);
                string[] path2parts = path2.Split(directorySeparatorChar);
                foreach (string path2part in path2parts) {
                    if (path2part == "..") {
                        // A '..' removes the last part of path1 while more than one part remains.
                        // At the first part, path2 is returned as it stands: Combine("C:", "..\x")
                        // gives "..\x".
                        if (path1parts.Length > 1) Array.Resize(ref path1parts, path1parts.Length - 1);
                        else return path2;
                    }
                    else if (path2part == ".") continue;
                    else {
                        // Any other part, including an empty one from a doubled separator, is
                        // appended, while '.' parts are skipped.
                        Array.Resize(ref path1parts, path1parts.Length + 1);
                        path1parts[path1parts.Length - 1] = path2part;
                    }
                }
                string result = "";
                // A path1 starting with '/' splits into an empty first part, so this join restores
                // the leading '/'.
                for (int i = 0; i < path1parts.Length; i++) {
                    if (i == 0) result += path1parts[i];
                    else result += directorySeparatorChar + path1parts[i];
                }
                return result;
            }

        }

        /// <summary>
        /// Replaces the {Path.*} placeholders and the older ValteNex.Windows.Forms.Application.*
        /// placeholders. Unknown placeholders are kept unless removeUnsetPlaceholders is true.
        /// </summary>
        public static string Parse(string template, bool removeUnsetPlaceholders) {
            // Placeholders are delimited by braces, for example {Path.IconsPath}.
            TemplateReader reader = new TemplateReader(template, "{", "}");
            while (reader.MoveNext()) {
                switch (reader.CurrentName) {
                    // Each old ValteNex.Windows.Forms.Application name yields the same value as
                    // its Path counterpart, but also prints a warning every time it occurs.
                    case "ValteNex.Windows.Forms.Application.ResourcesPath":
                        Console.WriteLine("Warning: Use of placeholder {ValteNex.Windows.Forms.Application.ResourcesPath} is deprcated");
                        reader.CurrentValue = Path.ResourcesPath;
                        break;
                    case "Path.ResourcesPath":
                        reader.CurrentValue = Path.ResourcesPath;
                        break;
                    case "ValteNex.Windows.Forms.Application.OwnResourcesPath":
                        Console.WriteLine("Warning: Use of placeholder {ValteNex.Windows.Forms.Application.OwnResourcesPath} is deprcated");
                        reader.CurrentValue = Path.OwnResourcesPath;
                        break;
                    case "Path.OwnResourcesPath":
                        reader.CurrentValue = Path.OwnResourcesPath;
                        break;
                    case "ValteNex.Windows.Forms.Application.IconsPath":
                        Console.WriteLine("Warning: Use of placeholder {ValteNex.Windows.Forms.Application.IconsPath} is deprcated");
                        reader.CurrentValue = Path.IconsPath;
                        break;
                    case "Path.IconsPath":
                        reader.CurrentValue = Path.IconsPath;
                        break;
                    case "ValteNex.Windows.Forms.Application.DocumentsPath":
                        Console.WriteLine("Warning: Use of placeholder {ValteNex.Windows.Forms.Application.DocumentsPath} is deprcated");
                        reader.CurrentValue = Path.DocumentsPath;
                        break;
                    case "Path.DocumentsPath":
                        reader.CurrentValue = Path.DocumentsPath;
                        break;
                    default:
                        // Unknown names are not resolved, including Path.StartupPath and
                        // Path.UserAppDataPath. With removeUnsetPlaceholders set, they become
                        // empty.
                        if (removeUnsetPlaceholders) reader.CurrentValue = "";
                        break;
                }
            }
            return reader.Text;
        }

        #endregion
    }
}
