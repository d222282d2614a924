/*
 * Declares the parameterless delegate type for QuabeLixDB's onDBReset event.
 */
namespace QuabeLix.Database.Events
{
	public delegate void ResetHandler();
}
