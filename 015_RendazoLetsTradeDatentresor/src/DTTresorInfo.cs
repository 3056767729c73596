/*
 * Holds a name, path, username and password as plain string properties with no checks, and values
 * that are never set stay null.
 */
namespace Rendazo.LetsTrade.Datentresor
{
	public class DTTresorInfo
	{
		private string name;
		private string path;
		private string username;
		/// <summary>
		/// The password is returned exactly as it was set, with no transformation.
		/// </summary>
		private string password;
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
		public string Path
		{
			get
			{
				return this.path;
			}
			set
			{
				this.path = value;
			}
		}
		public string Username
		{
			get
			{
				return this.username;
			}
			set
			{
				this.username = value;
			}
		}
		public string Password
		{
			get
			{
				return this.password;
			}
			set
			{
				this.password = value;
			}
		}
	}
}
