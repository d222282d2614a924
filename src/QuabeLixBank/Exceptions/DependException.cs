using System;

namespace QuabeLix.Exceptions
{
	/// <summary>
	/// Thrown when an item can't be removed while others depend from it
	/// </summary>
	public class DependException : ApplicationException
	{
		/// <summary>
		/// Stays 0 when only a message is given.
		/// </summary>
		private int pID;
		public DependException(string message):base(message)
		{
		}
		/// <param name="message"></param>
		/// <param name="id">id of the item that depends</param>
		public DependException(string message, int id):base(message)
		{
			pID = id;
		}
		public int ID
		{get {return pID;}}
	}
}
