/*
 * Value holders for categories: Category_Level1 has an id and title, and Category_Level2 adds its
 * parent level 1 id. CategoriesDB's add methods overwrite a clock-derived id with the table's last
 * inserted id.
 */
using System;

namespace QuabeLix.Category
{
	//*************************************************
	public class Category_Level1
	{
		private int pID;
		private string pTitle;
		public Category_Level1(int id , string title)
		{
			pID = id;
			pTitle = title;
		}
		/// <summary>
		/// generate ID from the current time
		/// </summary>
		/// <param name="title"></param>
		public Category_Level1(string title)
		{
			pTitle = title;
			// Format Mdhmm drops leading zeros except on minutes and uses a 12-hour clock, so 5
			// March at 14:07 gives 3,5,2,07, parsed as 35207.
			pID = int.Parse(DateTime.Now.ToString("Mdhmm"));
		}
		#region Property
		public int ID
		{get {return pID;}set{pID=value;}}
		public string Title
		{get {return pTitle;}set{pTitle = value;}}
		#endregion
	}

	//*************************************************
	public class Category_Level2
	{
		private int pID;
		private string pTitle;
		private int pIdParent;
		public Category_Level2(int id , string title, int idParent)
		{
			pID = id;
			pTitle = title;
			pIdParent = idParent;
		}
		/// <summary>
		/// generate ID from the current time
		/// </summary>
		/// <param name="title"></param>
		/// <param name="idParent"></param>
		public Category_Level2(string title, int idParent)
		{
			pTitle = title;
			// Adds seconds: 31 December at 23:59:59 gives 12,31,11,59,59, parsed as 1231115959,
			// which is still within int range.
			pID = int.Parse(DateTime.Now.ToString("Mdhmmss"));
			pIdParent = idParent;
		}
		#region Property
		public int ID
		{get {return pID;}set{pID=value;}}
		public string Title
		{get {return pTitle;}set{pTitle = value;}}
		public int IDParent
		{get {return pIdParent;}set{pIdParent = value;}}
		#endregion
	}
}
