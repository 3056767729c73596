using System.Windows.Forms;
using System.Threading;

namespace Rendazo.Zalbenix
{
	public static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[System.STAThread]
		public static void Main()
		{

			bool ok = true;
			// If creating the mutex fails, the exception is ignored so the main form still opens.
			try
			{
				// Create the named mutex that marks this application as running
				new Mutex (false, "Local\\bdmscK1EPN7PNHFYR1RRM3DJAAEHS2GLPL8XFK6YU1ZYJDE62", out ok);
			}
			catch (System.Exception)
			{
			}

			// Both calls must run before any window is created.
			Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new FormZalbenix());
		}
	}
}
