/*
 * Exposes the category data file path as a machine preference, defaulting to bankcategorie.xml in
 * the application's startup directory.
 */
using QuabeLix.Utils;
using System.Windows.Forms;

namespace QuabeLix.Category
{
	/// <summary>
	/// Summary description for CategoryPrefs.
	/// </summary>
	public class CategoryPrefs : UtilsPref
	{
		public static string CategoryDBPath
		{
			get {return getMachinePref("CategoryDBPath",System.IO.Path.Combine(Application.StartupPath,"bankcategorie.xml")).ToString();}
			set {setMachinePref("CategoryDBPath",value);}
		}
	}
}
