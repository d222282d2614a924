/*
 * Checks the CategoriesDB store against a temporary category file. The checks cover adding,
 * reading, renaming, moving and deleting level-1 and level-2 categories. They also cover the
 * refusals for a taken title, a taken or unknown ID and dependent items. Further checks show that
 * changes reach the file and survive QuabeLixDB.Reset, and that a transaction holds back saving.
 * The last checks cover where the file path is kept and the title column name from the resources.
 * The static helpers return the ID that the add call writes back through its ref argument, and
 * DropDownTests reuses them.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using QuabeLix.Category;
using QuabeLix.Category.Events;
using QuabeLix.Database;
using QuabeLix.Exceptions;

namespace QuabeLix.Category.Tests
{
	/// <summary>
	/// Sharing the CategoryFile collection gives these tests the fixture's temporary file and keeps
	/// them from running in parallel with DropDownTests, which use the same static store.
	/// </summary>
	[Collection("CategoryFile")]
	public class CategoriesDBTests
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so the store is emptied before every test.
		/// </summary>
		public CategoriesDBTests()
		{
			CategoriesDB.ClearAll();
		}

		public static int addLevel1(string title)
		{
			Category_Level1 category = new Category_Level1(title);
			CategoriesDB.addCategory_Level1(ref category);
			return category.ID;
		}

		public static int addLevel2(string title, int parent)
		{
			Category_Level2 category = new Category_Level2(title, parent);
			CategoriesDB.addCategory_Level2(ref category);
			return category.ID;
		}

		[Fact]
		public void Level1AddGetCountAndListByTitle()
		{
			int rifle = addLevel1("Rifle");
			int bow = addLevel1("Bow");
			Assert.Equal("Rifle", CategoriesDB.getCategory_Level1(rifle).Title);
			Assert.Equal(bow, CategoriesDB.getCategory_Level1_ID("Bow"));
			Assert.Equal(-1, CategoriesDB.getCategory_Level1_ID("Sword"));
			Assert.True(CategoriesDB.validateCategory_Level1_Title("BOW"));
			Assert.True(CategoriesDB.validateCategory_Level1(rifle));
			Assert.Equal(2, CategoriesDB.countCategory_Level1());
			DataView list = CategoriesDB.getCategory_Level1List();
			// The list is sorted by title: Bow comes first although Rifle was added first.
			Assert.Equal("Bow", list[0]["CD_Title_En"]);
			Assert.Equal("Rifle", list[1]["CD_Title_En"]);
		}

		[Fact]
		public void Level1AddRefusesTakenTitleAnyCaseTakenIDAndGetUnknownID()
		{
			int rifle = addLevel1("Rifle");
			Category_Level1 sameTitle = new Category_Level1("rIFLE");
			Assert.Throws<ConstraintException>(delegate { CategoriesDB.addCategory_Level1(ref sameTitle); });
			Category_Level1 sameID = new Category_Level1(rifle, "Bow");
			// A category built with an ID that already exists is refused with InvalidIDException
			// rather than ConstraintException.
			Assert.Throws<InvalidIDException>(delegate { CategoriesDB.addCategory_Level1(ref sameID); });
			// With one category stored, rifle + 1 names no row.
			Assert.Throws<InvalidIDException>(delegate { CategoriesDB.getCategory_Level1(rifle + 1); });
			// The count is still 1, so neither refused add left a row behind.
			Assert.Equal(1, CategoriesDB.countCategory_Level1());
		}

		[Fact]
		public void Level1RenameAndDelete()
		{
			int rifle = addLevel1("Rifle");
			int bow = addLevel1("Bow");
			CategoriesDB.updateCategory_Level1(new Category_Level1(rifle, "Carbine"));
			Assert.Equal("Carbine", CategoriesDB.getCategory_Level1(rifle).Title);
			Assert.Throws<ConstraintException>(delegate { CategoriesDB.updateCategory_Level1(new Category_Level1(rifle, "bow")); });
			CategoriesDB.delCategory_Level1(bow);
			Assert.False(CategoriesDB.validateCategory_Level1(bow));
		}

		[Fact]
		public void Level1DeleteRefusedWithChildrenOrUnknownID()
		{
			int rifle = addLevel1("Rifle");
			addLevel2("Prone", rifle);
			// A level-1 category with a level-2 child can't be deleted, and the check below shows
			// it was kept.
			Assert.Throws<DependException>(delegate { CategoriesDB.delCategory_Level1(rifle); });
			Assert.Throws<InvalidIDException>(delegate { CategoriesDB.delCategory_Level1(rifle + 10); });
			Assert.True(CategoriesDB.validateCategory_Level1(rifle));
		}

		[Fact]
		public void Level2AddGetAndListUnderTheirParent()
		{
			int rifle = addLevel1("Rifle");
			int bow = addLevel1("Bow");
			int prone = addLevel2("Prone", rifle);
			int proneBow = addLevel2("Prone", bow);
			Category_Level2 got = CategoriesDB.getCategory_Level2(prone);
			Assert.Equal("Prone", got.Title);
			Assert.Equal(rifle, got.IDParent);
			Assert.Equal(proneBow, CategoriesDB.getCategory_Level2_ID("Prone", bow));
			Assert.True(CategoriesDB.Category_Level2_TitleExist("prone", rifle));
			Assert.True(CategoriesDB.validateCategory_Level2(prone));
			Assert.Single(CategoriesDB.getCategory_Level2List(rifle));
			Assert.Equal(2, CategoriesDB.getCategory_Level2List().Count);
			Category_Level2 again = new Category_Level2("PRONE", rifle);
			Assert.Throws<ConstraintException>(delegate { CategoriesDB.addCategory_Level2(ref again); });
		}

		[Fact]
		public void Level2RenameMoveAndDelete()
		{
			int rifle = addLevel1("Rifle");
			int bow = addLevel1("Bow");
			int prone = addLevel2("Prone", rifle);
			addLevel2("Standing", bow);
			CategoriesDB.updateCategory_Level2(new Category_Level2(prone, "Kneeling", bow));
			Assert.Equal(prone, CategoriesDB.getCategory_Level2_ID("Kneeling", bow));
			// The title clash is checked under the new parent: Standing already sits under Bow.
			Assert.Throws<ConstraintException>(delegate { CategoriesDB.updateCategory_Level2(new Category_Level2(prone, "standing", bow)); });
			CategoriesDB.delCategory_Level2(prone);
			Assert.False(CategoriesDB.validateCategory_Level2(prone));
			Assert.Throws<InvalidIDException>(delegate { CategoriesDB.delCategory_Level2(prone); });
		}

		/// <summary>
		/// This dependency handler reports item 42 for any ID, and the test expects that number
		/// back as the exception's ID.
		/// </summary>
		private static int drillUsingIt(int id)
		{
			return 42;
		}

		[Fact]
		public void Level2DeleteRefusedWithTheDrillThatUsesIt()
		{
			int prone = addLevel2("Prone", addLevel1("Rifle"));
			CategoriesDBDependHandler drills = new CategoriesDBDependHandler(drillUsingIt);
			CategoriesDB.CategoriesDBDepend += drills;
			try
			{
				DependException e = Assert.Throws<DependException>(delegate { CategoriesDB.delCategory_Level2(prone); });
				Assert.Equal(42, e.ID);
			}
			finally
			{
				// Detaching in finally keeps the static event from holding this handler into later
				// tests.
				CategoriesDB.CategoriesDBDepend -= drills;
			}
			Assert.True(CategoriesDB.validateCategory_Level2(prone));
		}

		[Fact]
		public void StoreKeepsChangesInTheCategoryFileAcrossReset()
		{
			int rifle = addLevel1("Rifle");
			addLevel2("Prone", rifle);
			Assert.Contains("Rifle", File.ReadAllText(CategoryPrefs.CategoryDBPath));
			QuabeLixDB.Reset();
			Assert.Equal("Rifle", CategoriesDB.getCategory_Level1(rifle).Title);
			Assert.NotEqual(rifle, addLevel1("Bow"));
			CategoriesDB.ClearAll();
			Assert.Equal(0, CategoriesDB.countCategory_Level2());
			Assert.DoesNotContain("Rifle", File.ReadAllText(CategoryPrefs.CategoryDBPath));
		}

		[Fact]
		public void TransactionHoldsSavingUntilClosed()
		{
			CategoriesDB db = new CategoriesDB();
			db.OpenTransaction();
			try
			{
				addLevel1("Rifle");
				Assert.DoesNotContain("Rifle", File.ReadAllText(CategoryPrefs.CategoryDBPath));
			}
			finally
			{
				// Closing in finally ends the transaction even when the assertion fails, so later
				// tests save normally.
				db.CloseTransaction();
			}
			Assert.Contains("Rifle", File.ReadAllText(CategoryPrefs.CategoryDBPath));
		}

		[Fact]
		public void CategoryDBPathIsAMachinePreferenceBesideTheProgramByDefault()
		{
			string path = CategoryPrefs.CategoryDBPath;
			RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\QuabeLix", true);
			// This relies on the fixture having stored the path as a machine preference under this
			// key. Once the value is deleted, the path falls back to bankcategorie.xml in the
			// program folder, and finally writes the path back.
			Assert.Equal(path, key.GetValue("CategoryDBPath"));
			key.DeleteValue("CategoryDBPath");
			try
			{
				Assert.Equal(Path.Combine(Application.StartupPath, "bankcategorie.xml"), CategoryPrefs.CategoryDBPath);
			}
			finally
			{
				CategoryPrefs.CategoryDBPath = path;
			}
		}

		[Fact]
		public void TitleFieldComesFromTheResources()
		{
			Assert.Equal("CD_Title_En", Category_Ressource.getStringValue("CategoriesDB.TitleField"));
		}
	}
}
