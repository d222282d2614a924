using System.Data;
using System.IO;
using QuabeLix.Category;
using QuabeLix.Database.Events;

namespace QuabeLix.Database
{
	/// <summary>
	/// The DataSet of the bank, kept in the category file
	/// </summary>
	public class QuabeLixDB
	{
		static DataSet pDataSet;
		static int pLastID;

		/// <summary>
		/// Fired when the DataSet is dropped, to be read again from the file
		/// </summary>
		public static event ResetHandler onDBReset;

		/// <summary>
		/// The DataSet, read from the category file when it exists
		/// </summary>
		public static DataSet curDataSet
		{
			get
			{
				if(pDataSet == null)
				{
					// The schema is built before ReadXml so rows read from the file get typed
					// columns and the primary key. New CD_ID values count up from 1.
					pDataSet = new DataSet("QuabeLixDB");
					DataTable tbl = pDataSet.Tables.Add("tblDrillCategories");
					DataColumn id = tbl.Columns.Add("CD_ID",typeof(int));
					id.AutoIncrement = true;
					id.AutoIncrementSeed = 1;
					tbl.PrimaryKey = new DataColumn[]{id};
					tbl.Columns.Add("CD_IDParent",typeof(int));
					tbl.Columns.Add("CD_Title_En",typeof(string));
					tbl.Columns.Add("CD_Title_Fr",typeof(string));
					string path = CategoryPrefs.CategoryDBPath;
					if(File.Exists(path))
						pDataSet.ReadXml(path);
					// Marks the loaded rows Unchanged, so updateTables treats only rows added
					// later as Added.
					pDataSet.AcceptChanges();
				}
				return pDataSet;
			}
		}

		/// <summary>
		/// ID of the last new row saved
		/// </summary>
		public static int LastID
		{get {return pLastID;}}

		/// <summary>
		/// Save the changes of these tables in the category file
		/// </summary>
		/// <param name="tables">names of the tables</param>
		public static void updateTables(string[] tables)
		{
			foreach(string name in tables)
			{
				DataTable tbl = curDataSet.Tables[name];
				foreach(DataRow row in tbl.Rows)
				{
					// LastID ends as the key of the last Added row in the last table named. It
					// keeps its old value when no row was added.
					if(row.RowState == DataRowState.Added)
						pLastID = (int)row[tbl.PrimaryKey[0]];
				}
				// Must come after the scan, because it turns Added rows into Unchanged ones and
				// removes Deleted ones.
				tbl.AcceptChanges();
			}
			// The whole DataSet is written, not only the named tables.
			curDataSet.WriteXml(CategoryPrefs.CategoryDBPath);
		}

		public static void ClearTable(string table)
		{
			ClearTable(table,"");
		}

		/// <summary>
		/// Delete the rows of a table that match the filter, and save
		/// </summary>
		public static void ClearTable(string table, string filter)
		{
			foreach(DataRow row in curDataSet.Tables[table].Select(filter))
				row.Delete();
			updateTables(new string[]{table});
		}

		/// <summary>
		/// Drop the DataSet, the next curDataSet reads the file again
		/// </summary>
		public static void Reset()
		{
			// Handlers run after the DataSet is dropped, so reading curDataSet inside one reloads
			// the file.
			pDataSet = null;
			if(onDBReset != null)
				onDBReset();
		}
	}
}
