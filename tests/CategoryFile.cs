using System;
using System.IO;
using Xunit;
using QuabeLix.Category;

namespace QuabeLix.Category.Tests
{
	/// <summary>
	/// Points CategoryPrefs.CategoryDBPath at a fresh temporary file before the first CategoriesDB call
	/// </summary>
	public class CategoryFile : IDisposable
	{
		private string pOldPath;
		public CategoryFile()
		{
			pOldPath = CategoryPrefs.CategoryDBPath;
			string path = Path.GetTempFileName();
			File.Delete(path);
			CategoryPrefs.CategoryDBPath = path;
		}
		public void Dispose()
		{
			File.Delete(CategoryPrefs.CategoryDBPath);
			CategoryPrefs.CategoryDBPath = pOldPath;
		}
	}

	[CollectionDefinition("CategoryFile", DisableParallelization = true)]
	public class CategoryFileCollection : ICollectionFixture<CategoryFile>
	{
	}
}
