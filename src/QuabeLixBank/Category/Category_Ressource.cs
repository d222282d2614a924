/*
 * Gives static access to strings from a single shared RessourceMng instance; CategoriesDB reads
 * its title column name this way.
 */
using QuabeLix.Utils;

namespace QuabeLix.Category
{
	/// <summary>
	/// Ressources wrapper
	/// </summary>
	public class Category_Ressource : QuabeLix.Utils.RessourceMng
	{
		// singleton
		private static Category_Ressource instance;
		static Category_Ressource()
		{
			instance = new Category_Ressource();
		}


		public static string getStringValue(string name)
		{return instance.getString(name);}
	}
}
