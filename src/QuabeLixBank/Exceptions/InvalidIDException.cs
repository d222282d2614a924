using System;

namespace QuabeLix.Exceptions
{
	/// <summary>
	/// Thrown when an ID is unknown, or already exists
	/// </summary>
	public class InvalidIDException : ApplicationException
	{
		/// <summary>
		/// The tests expect this when a taken ID is added or an unknown one is read or deleted.
		/// </summary>
		public InvalidIDException():base()
		{
		}
		public InvalidIDException(string message):base(message)
		{
		}
	}
}
