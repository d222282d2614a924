using System;
using System.Data;
using System.Windows.Forms;
using QuabeLix.Exceptions;
using QuabeLix.Database;
using QuabeLix.Category.Events;

namespace QuabeLix.Category
{
	/// <summary>
	/// Description résumée de Categories.
	/// </summary>
	public class CategoriesDB
	{
		/// <summary>
		/// All state is static and shared. tblDrillCategories holds both levels: level-1 rows have
		/// a null CD_IDParent, and level-2 rows hold their parent's CD_ID.
		/// </summary>
		static DataSet dtDB;
		/// <summary>
		/// While false, save() writes nothing. The flag is static, so one instance's
		/// OpenTransaction defers saves for every caller until CloseTransaction.
		/// </summary>
		static bool TransactionDone;

		static CategoriesDB()
		{
			TransactionDone = true;
			initDB();
			// scan reset
			QuabeLixDB.onDBReset +=new QuabeLix.Database.Events.ResetHandler(QuabeLixDB_onDBReset);
		}
		public CategoriesDB()
		{
		}
		public void OpenTransaction()
		{
			TransactionDone = false;
		}
		public void CloseTransaction()
		{
			TransactionDone = true;
			save();
		}

		//**********************************************************
		public static void initDB()
		{
			if(dtDB == null)
			{
				dtDB = QuabeLixDB.curDataSet;
				// Makes title comparisons in Select and RowFilter ignore case; this applies only
				// when the DataSet is first taken.
				dtDB.Tables["tblDrillCategories"].CaseSensitive = false;
			}
		}
		public static void ClearAll()
		{
			// Level-2 rows (non-null parent) are cleared first, so no child is left naming a
			// removed parent.
			QuabeLixDB.ClearTable("tblDrillCategories","CD_IDParent IS NOT NULL");
			QuabeLixDB.ClearTable("tblDrillCategories");

			QuabeLixDB.Reset();
		}

		public static void ResetDB()
		{
			// Drops the shared DataSet and takes QuabeLixDB.curDataSet again.
			dtDB.Dispose();
			dtDB = null;
			initDB();
		}
		private static void save()
		{
			if(TransactionDone)
				QuabeLixDB.updateTables( new string[]{"tblDrillCategories"});
		}

		private static void QuabeLixDB_onDBReset()
		{
			ResetDB();
		}

		//**********************************************
		public static event EventHandler CategoryUpdateWarning;
		public static event EventHandler CategoryUpdateComplete;
		public static event CategoriesDBDependHandler CategoriesDBDepend;

		/// <summary>
		/// Add a category level 1
		/// </summary>
		/// <param name="category">category to add</param>
		public static void addCategory_Level1(ref Category_Level1 category)
		{
			// The category must not yet exist; its real ID is read from QuabeLixDB.LastID after
			// saving and handed back through ref.
			if(validateCategory_Level1(category.ID) == false)
			{
				try
				{
					// Warning comes before the title check, so a clash throws after listeners saw
					// Warning but before Complete.
					if(CategoryUpdateWarning != null)
						CategoryUpdateWarning(null,new EventArgs());

					if(validateCategory_Level1_Title(category.Title))
						throw new ConstraintException("Title Already exists");

					DataRow row = dtDB.Tables["tblDrillCategories"].NewRow();
					// Both language columns get the same title; TitleField decides which one is
					// shown and searched.
					row["CD_Title_En"] = category.Title;
					row["CD_Title_Fr"] = category.Title;
					dtDB.Tables["tblDrillCategories"].Rows.Add(row);
					save();
					category.ID = QuabeLixDB.LastID;
					if(CategoryUpdateComplete != null)
						CategoryUpdateComplete(null,new EventArgs());
				}
				catch(ConstraintException e)
				{
					throw e;
				}

			}
			else
				throw new InvalidIDException("Invalid Id, already exists");
		}
		
		/// <summary>
		/// Update the database to reflect changes in this category
		/// </summary>
		/// <param name="category">Category to update</param>
		public static void updateCategory_Level1(Category_Level1 category)
		{
			if(validateCategory_Level1(category.ID))
			{
				try
				{
					if(CategoryUpdateWarning != null)
						CategoryUpdateWarning(null,new EventArgs());

					// A matching title is allowed only when it already belongs to this same
					// category.
					if(validateCategory_Level1_Title(category.Title) && getCategory_Level1_ID(category.Title)!=category.ID)
						throw new ConstraintException("Title Already exists");

					DataRow row = dtDB.Tables["tblDrillCategories"].Rows.Find(category.ID);
					row.BeginEdit();
					// Only the TitleField column is written; the other language column keeps its
					// old text.
					row[TitleField] = category.Title;
					row.EndEdit();
					save();
					if(CategoryUpdateComplete != null)
						CategoryUpdateComplete(null,new EventArgs());
				}
				catch (ConstraintException e)
				{
					throw e;
				}
			}
			else
				throw new InvalidIDException();
		}

		/// <summary>
		/// Remove a category from the database
		/// </summary>
		/// <param name="id">id of the category</param>
		public static void delCategory_Level1(int id)
		{
			if(validateCategory_Level1(id))
			{
				// A level-1 category that still has any level-2 child cannot be deleted.
				if(dependCategoryL1(id) == false)
				{
					if(CategoryUpdateWarning != null)
						CategoryUpdateWarning(null,new EventArgs());
					dtDB.Tables["tblDrillCategories"].Rows.Find(id).Delete();
					save();
					if(CategoryUpdateComplete != null)
						CategoryUpdateComplete(null,new EventArgs());
				}
				else
					throw new DependException("delCategory_Level1: This category depend from drills");
			}
			else
				throw new InvalidIDException();
		}

		public static bool dependCategoryL1(int id)
		{
			string filter = "(CD_IDParent = '"+id.ToString()+"')";
			// True when any row names id as its parent.
			return (dtDB.Tables["tblDrillCategories"].Select(filter).Length>0);
		}

		/// <summary>
		/// Gets the List of all categories level 1
		/// </summary>
		/// <returns>the list of all categories level 1</returns>
		public static DataView getCategory_Level1List()
		{
			DataView dv = new DataView(dtDB.Tables["tblDrillCategories"]);
			dv.Sort = TitleField;
			// Level-1 rows are those with no parent, sorted by the displayed title.
			dv.RowFilter = "CD_IDParent is null";
			return dv;
		}
		
		/// <summary>
		/// Gets a category by id
		/// </summary>
		/// <param name="id">id of the wanted category</param>
		/// <returns>the wanted category</returns>
		public static Category_Level1 getCategory_Level1(int id)
		{
			if(validateCategory_Level1(id))
			{
				DataRow row = dtDB.Tables["tblDrillCategories"].Rows.Find(id);
				return new Category_Level1(id,row[TitleField].ToString());
			}
			else
				throw new InvalidIDException();
		}

		/// <summary>
		/// Gets the amount of categories level 1 in the database
		/// </summary>
		/// <returns>the amount of categories level 1</returns>
		public static int countCategory_Level1()
		{
			DataView dv = new DataView(dtDB.Tables["tblDrillCategories"]);
			dv.RowFilter = "CD_IDParent is null";
			return dv.Count;
		}

		/// <summary>
		/// Verify if a Category Level 1 exist
		/// </summary>
		/// <param name="id">id of the category</param>
		/// <returns>true is exist, otherwise false</returns>
		public static bool validateCategory_Level1(int id)
		{
			// Looks the id up by primary key across the whole table, whatever the level.
			return dtDB.Tables["tblDrillCategories"].Rows.Contains(id);
		}

		public static bool validateCategory_Level1_Title(string title)
		{
			// Single quotes are doubled so the title stays one literal in the Select expression:
			// it's becomes 'it''s'.
			DataRow[] rows = dtDB.Tables["tblDrillCategories"].Select(TitleField+" ='"+title.Replace("'","''")+"' and CD_IDParent IS NULL");
			return (rows.Length>0);
		}

		public static int getCategory_Level1_ID(string title)
		{
			DataRow[] rows = dtDB.Tables["tblDrillCategories"].Select(TitleField+" ='"+title.Replace("'","''")+"' and CD_IDParent IS NULL");
			// Returns -1 when no level-1 title matches; otherwise the first match wins.
			if(rows.Length>0)
				return int.Parse(rows[0]["CD_ID"].ToString());
			else
				return -1;

		}

		/// <summary>
		/// Add a category level 2
		/// </summary>
		/// <param name="category">category to add</param>
		public static void addCategory_Level2(ref Category_Level2 category)
		{
			if(validateCategory_Level2(category.ID) == false)
			{
				// A title must be unique among the children of the same parent.
				if(Category_Level2_TitleExist(category.Title,category.IDParent) == false)
				{
					try
					{
						if(CategoryUpdateWarning != null)
							CategoryUpdateWarning(null,new EventArgs());
						DataRow row = dtDB.Tables["tblDrillCategories"].NewRow();
						row["CD_Title_En"] = category.Title;
						row["CD_Title_Fr"] = category.Title;
						row["CD_IDParent"] = category.IDParent;
						dtDB.Tables["tblDrillCategories"].Rows.Add(row);
						save();
						category.ID = QuabeLixDB.LastID;
						if(CategoryUpdateComplete != null)
							CategoryUpdateComplete(null,new EventArgs());
					}
					catch (ConstraintException e)
					{
						throw e;
					}
				}
				else
					throw new ConstraintException("addCategory_Level2: Title already exist");
			}
			else
				throw new InvalidIDException("Invalid Id, already exists");
		}
		
		/// <summary>
		/// Update the database to reflect changes in this category
		/// </summary>
		/// <param name="category">Category to update</param>
		public static void updateCategory_Level2(Category_Level2 category)
		{
			if(validateCategory_Level2(category.ID))
			{
				DataRow row = dtDB.Tables["tblDrillCategories"].Rows.Find(category.ID);
				// Keeping the same title, ignoring case, skips the uniqueness check, so a change
				// of case alone is allowed.
				if((row[TitleField].ToString().ToLower() == category.Title.ToLower()) ||
					(Category_Level2_TitleExist(category.Title,category.IDParent) == false))
				{
					try
					{
						if(CategoryUpdateWarning != null)
							CategoryUpdateWarning(null,new EventArgs());
						row.BeginEdit();
						row[TitleField] = category.Title;
						row["CD_IDParent"] = category.IDParent;
						row.EndEdit();
						save();
						if(CategoryUpdateComplete != null)
							CategoryUpdateComplete(null,new EventArgs());
					}
					catch (ConstraintException e)
					{
						throw e;
					}
				}
				else
					throw new ConstraintException("addCategory_Level2: Title already exist");
			}
		}
		/// <summary>
		/// Remove a category from the database
		/// </summary>
		/// <param name="id">id of the category</param>
		public static void delCategory_Level2(int id)
		{
			if(validateCategory_Level2(id))
			{
				// find depend update function reference
				int DependID = 0;
				// The handler returns the id of a dependent item, or 0 for none; a nonzero id is
				// carried in DependException.
				if(CategoriesDBDepend != null)
					DependID = CategoriesDBDepend(id);
							
				if(DependID == 0)
				{
					if(CategoryUpdateWarning != null)
						CategoryUpdateWarning(null,new EventArgs());
					dtDB.Tables["tblDrillCategories"].Rows.Find(id).Delete();
					save();
					if(CategoryUpdateComplete != null)
						CategoryUpdateComplete(null,new EventArgs());
				}
				else
					throw new DependException("delCategory_Level2: This category depend from drills",DependID);
			}
			else
				throw new QuabeLix.Exceptions.InvalidIDException();
		}

		/// <summary>
		/// Gets the List of all categories level 2
		/// </summary>
		/// <returns>the list of all categories level 2</returns>
		public static DataView getCategory_Level2List()
		{
			DataView dv = new DataView(dtDB.Tables["tblDrillCategories"]);
			dv.RowFilter = "CD_IDParent is not null";
			return dv;
		}

		public static DataView getCategory_Level2List(int id)
		{
			DataView dv;
			try
			{
				dv = new DataView(dtDB.Tables["tblDrillCategories"]);
				// Unquoted numeric comparison selects the children of id.
				dv.RowFilter = "CD_IDParent="+id.ToString();
				return dv;
			}
			catch(NullReferenceException)
			{
				throw new InvalidIDException();
			}
		}
		
		/// <summary>
		/// Gets a category by id
		/// </summary>
		/// <param name="id">id of the wanted category</param>
		/// <returns>the wanted category</returns>
		public static Category_Level2 getCategory_Level2(int id)
		{
			if(validateCategory_Level2(id))
			{
				DataRow row = dtDB.Tables["tblDrillCategories"].Rows.Find(id);
				return new Category_Level2(id,row[TitleField].ToString(),int.Parse(row["CD_IDParent"].ToString()));
			}
			else
				throw new QuabeLix.Exceptions.InvalidIDException();
		}

		/// <summary>
		/// Gets the amount of rows in the categories table
		/// </summary>
		/// <returns>the amount of rows in the categories table</returns>
		public static int countCategory_Level2()
		{
			return dtDB.Tables["tblDrillCategories"].Rows.Count;
		}

		/// <summary>
		/// Verify if a Category Level 2 exist
		/// </summary>
		/// <param name="id">id of the category</param>
		/// <returns>true is exist, otherwise false</returns>
		public static bool validateCategory_Level2(int id)
		{
			return dtDB.Tables["tblDrillCategories"].Rows.Contains(id);
		}

		public static bool Category_Level2_TitleExist(string title, int Cat1_ID)
		{
			// An unknown parent returns false rather than throwing.
			if(validateCategory_Level1(Cat1_ID))
			{
				DataRow[] rows = dtDB.Tables["tblDrillCategories"].Select("CD_IDParent="+Cat1_ID.ToString()+
					" and "+TitleField+" ='"+title.Replace("'","''")+"'");
				return (rows.Length>0);
			}
			return false;
		}

		public static int getCategory_Level2_ID(string title, int Cat1_ID)
		{
			DataRow[] rows = dtDB.Tables["tblDrillCategories"].Select("CD_IDParent="+Cat1_ID.ToString()+
				" and "+TitleField+" ='"+title.Replace("'","''")+"'");
			if(rows.Length>0)
				return int.Parse(rows[0]["CD_ID"].ToString());
			else
				return -1;

		}

		public static string TitleField
		{
			// The column name is read from the resources on every access, so display and search
			// follow the resource language.
			get{return Category_Ressource.getStringValue("CategoriesDB.TitleField");}
		}
	}
}
