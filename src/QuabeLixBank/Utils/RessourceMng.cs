using System.Resources;

namespace QuabeLix.Utils
{
	/// <summary>
	/// Reads the strings embedded in the resources of the derived class
	/// </summary>
	public class RessourceMng
	{
		private ResourceManager pManager;

		public RessourceMng()
		{
			// GetType() gives the runtime type, so a derived class reads its own resources.
			pManager = new ResourceManager(this.GetType());
		}

		public string getString(string name)
		{return pManager.GetString(name);}
	}
}
