/*
 * A collection fixture, built once before the CategoryFile collection. It keeps the old
 * CategoryDBPath preference and points the preference at a fresh temporary name. Dispose deletes
 * the file and restores the old value, or removes it when there was none.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;
using QuabeLix.Category;

namespace QuabeLix.Category.Tests
{
	/// <summary>
	/// Points CategoryPrefs.CategoryDBPath at a fresh temporary file before the first CategoriesDB call
	/// </summary>
	public class CategoryFile : IDisposable
	{
		private object pOldPath;
		public CategoryFile()
		{
			pOldPath = CategoryPrefs.getMachinePref("CategoryDBPath",null);
			string path = Path.GetTempFileName();
			// Deleting the reserved file makes File.Exists false, so the DataSet starts empty
			// instead of reading an empty file.
			File.Delete(path);
			CategoryPrefs.CategoryDBPath = path;
		}
		public void Dispose()
		{
			File.Delete(CategoryPrefs.CategoryDBPath);
			if(pOldPath != null)
				CategoryPrefs.setMachinePref("CategoryDBPath",pOldPath);
			else
				Registry.LocalMachine.OpenSubKey(@"SOFTWARE\QuabeLix",true).DeleteValue("CategoryDBPath");
		}
	}

	[CollectionDefinition("CategoryFile", DisableParallelization = true)]
	public class CategoryFileCollection : ICollectionFixture<CategoryFile>
	{
	}
}
