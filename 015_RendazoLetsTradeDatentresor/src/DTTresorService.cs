/*
 * Holds an int ID with a name, username and password, each a plain stored property with no checks.
 * Unset strings stay null and ID stays 0.
 */
namespace Rendazo.LetsTrade.Datentresor
{
	public class DTTresorService
	{
		private int id;
		private string name;
		private string username;
		private string password;
		public int ID
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}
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
