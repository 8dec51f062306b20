/*
 * Exposes application-wide settings as static properties backed by one lazily loaded configuration
 * instance, whose XML file sits in the own-resources folder and is named from ExeNameNoExtension
 * plus ".Config.xml". Each property maps to a fixed path under the ApplicationConfiguration root.
 * String reads pass through ValteNex.IO.Path.Parse, and the SMTP password is stored encrypted with
 * StringCryptor. Setters change only memory until Save is called.
 */
using System;

using ValteNex.Security.Cryptography;

namespace ValteNex.Apps.Config {

	public class ApplicationConfiguration : AbstractConfiguration {
		private const string ApplicationNamePath = "/ApplicationConfiguration/Meta/Name";
		private const string DefaultDatabaseConnectionStringPath = "/ApplicationConfiguration/Data/DefaultDatabaseConnectionString";
		private const string DefaultSmtpServerPath = "/ApplicationConfiguration/Mail/DefaultSmtpServer/Host";
		private const string DefaultSmtpServerPortPath = "/ApplicationConfiguration/Mail/DefaultSmtpServer/Port";
		private const string DefaultSmtpServerAuthNamePath = "/ApplicationConfiguration/Mail/DefaultSmtpServer/AuthName";
		private const string DefaultSmtpServerAuthPasswordPath = "/ApplicationConfiguration/Mail/DefaultSmtpServer/AuthPwd";

		private static ApplicationConfiguration singleton = null;
		/// <summary>
		/// A subclass can assign its own type here before the first Instance access so the
		/// singleton is created as that type; it needs a non-public parameterless constructor,
		/// because CreateInstance binds with NonPublic only.
		/// </summary>
		protected static Type CurrentType = null;
		private static object lockObj = new object();

		protected ApplicationConfiguration() {
		}

		protected override string GetConfigFilename() {
			return System.IO.Path.Combine(ValteNex.IO.Path.OwnResourcesPath, ValteNex.IO.Path.ExeNameNoExtension + ".Config.xml");
		}

		protected override string GetRootName() {
			return "ApplicationConfiguration";
		}

		private static ApplicationConfiguration CreateInstance() {
			if (CurrentType == null) CurrentType = typeof(ApplicationConfiguration);
			return (ApplicationConfiguration)CurrentType.InvokeMember(CurrentType.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.CreateInstance, null, null, null);
		}

		protected static ApplicationConfiguration Instance {
			get {
				// The lock makes creation and the first load happen once; LoadFromFile runs inside
				// it, so no caller receives an instance before it is loaded.
				lock (lockObj) {
					if (singleton == null) {
						singleton = CreateInstance();
						singleton.LoadFromFile();
					}
				}
				return singleton;
			}
		}

		/// <summary> The name of the application </summary>
		public static string ApplicationName {
			get { return Instance.GetString(ApplicationNamePath, false); }
			set { Instance.SetString(ApplicationNamePath, value); }
		}

		public static string[] DefaultDatabaseConnectionStrings {
			get { return Instance.GetStrings(DefaultDatabaseConnectionStringPath); }
			set { Instance.SetStrings(DefaultDatabaseConnectionStringPath, value); }
		}

		#region Default SMTP Server

		public static string DefaultSmtpServer {
			get { return Instance.GetString(DefaultSmtpServerPath, false); }
			set { Instance.SetString(DefaultSmtpServerPath, value); }
		}

		public static int DefaultSmtpServerPort {
			// Falls back to port 25 when no value is stored.
			get { return Instance.GetInt(DefaultSmtpServerPortPath, 25); }
			set { Instance.SetInt(DefaultSmtpServerPortPath, value); }
		}

		public static string DefaultSmtpServerAuthName {
			get {
				string result = Instance.GetString(DefaultSmtpServerAuthNamePath, false);
				// Empty text is reported as null so callers can test for a missing login with one
				// check.
				if (result == null || result.Length == 0) return null;
				return result;
			}
			set { Instance.SetString(DefaultSmtpServerAuthNamePath, value); }
		}

		public static string DefaultSmtpServerAuthPassword {
			get {
				// Decrypts with the same StringCryptor class the setter uses to encrypt; both must
				// stay in step or stored passwords can no longer be read.
				string result = StringCryptor.Decrypt(Instance.GetString(DefaultSmtpServerAuthPasswordPath, false), StringCryptor.CryptClass.TwentyThreeCharsPerChar);
				if (result == null || result.Length == 0) return null;
				return result;
			}
			set { Instance.SetString(DefaultSmtpServerAuthPasswordPath, StringCryptor.Encrypt(value, StringCryptor.CryptClass.TwentyThreeCharsPerChar)); }
		}
		#endregion

		#region Accessors
		/// <param name="path">The path to the element.</param>
		/// <param name="removeUnsetPlaceholders">Specifies whether placeholders without a value should be removed.</param>
		public string GetString(string path, bool removeUnsetPlaceholders) {
			// Null means the element is absent; otherwise the text goes through
			// ValteNex.IO.Path.Parse, which with false keeps placeholders that have no value.
			string result = base.GetString(path);
			if (result == null) return null;

			result = ValteNex.IO.Path.Parse(result, removeUnsetPlaceholders);
			return result;
		}
		#endregion

		/// <summary>
		/// Writes only when something was set since loading; otherwise the file is left as it is.
		/// </summary>
		public static void Save() {
			Instance.SaveToFile();
		}
	}
}
