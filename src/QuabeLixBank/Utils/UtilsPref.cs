using Microsoft.Win32;

namespace QuabeLix.Utils
{
	/// <summary>
	/// Preferences kept in the registry for all the users of the machine
	/// </summary>
	public class UtilsPref
	{
		private const string KeyPath = @"SOFTWARE\QuabeLix";

		/// <summary>
		/// Gets a machine preference
		/// </summary>
		/// <param name="name">name of the preference</param>
		/// <param name="defaultValue">value returned when the preference is not set</param>
		/// <returns>the stored value, otherwise defaultValue</returns>
		public static object getMachinePref(string name, object defaultValue)
		{
			// Opened read-only. A missing key yields defaultValue rather than null.
			RegistryKey key = Registry.LocalMachine.OpenSubKey(KeyPath);
			if(key == null)
				return defaultValue;
			// defaultValue is also returned when the key exists but the name is not set.
			object value = key.GetValue(name,defaultValue);
			key.Close();
			return value;
		}

		/// <summary>
		/// Sets a machine preference
		/// </summary>
		/// <param name="name">name of the preference</param>
		/// <param name="value">value to store</param>
		public static void setMachinePref(string name, object value)
		{
			// Opens the key writable, creating it when absent. Writing under LocalMachine normally
			// needs administrator rights.
			RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyPath);
			key.SetValue(name,value);
			key.Close();
		}
	}
}
