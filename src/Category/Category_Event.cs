/*
 * Callback CategoriesDB calls before deleting a level 2 category; a nonzero result blocks the
 * deletion.
 */
using QuabeLix.Category;


namespace QuabeLix.Category.Events
{
	public delegate int CategoriesDBDependHandler(int id);
}
