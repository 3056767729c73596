/*
 * Decides whether a script call, identified by plugin name and function name, should also trigger
 * the page's default action, by looking it up in a fixed table of known calls. A missing name
 * gives false, and an unknown call gives true.
 */
namespace Rendazo.Zalbenix
{
	static class ScriptCallInfo
	{
		#region struct ScriptCall
		public struct ScriptCall
		{
			public bool DefaultPageAction;
			public string PluginName;
			public string FuncName;
			public ScriptCall(string pluginName, string funcname, bool defaultPageAction)
			{
				this.PluginName = pluginName;
				this.FuncName = funcname;
				this.DefaultPageAction = defaultPageAction;
			}
		}
		#endregion struct ScriptCall

		#region Variables
		/// <summary>
		/// Entries are compared against lower-cased input, and the first match in table order
		/// decides the result.
		/// </summary>
		public static readonly ScriptCall[] ScriptCalls = new ScriptCall[] 
		{
			new ScriptCall("internal", "close",					false),
			new ScriptCall("internal", "cancel",				false),
			new ScriptCall("internal", "autoforward",			false),
			new ScriptCall("internal", "askforcancel",			false),
			new ScriptCall("internal", "retry",					false),
			new ScriptCall("internal", "init",					true),
			new ScriptCall("internal", "initregistration",		false),
			new ScriptCall("internal", "updateInfo",			true),
			new ScriptCall("internal", "update",				true),
			new ScriptCall("internal", "updateavailable",		true),
			new ScriptCall("internal", "upgrade",				true),
			new ScriptCall("internal", "updateclose",			true),
			new ScriptCall("internal", "importregistration",	false),
			new ScriptCall("internal", "exportregistration",	false),
			new ScriptCall("internal", "auto",					true)
		};
		#endregion Variables

		#region Methods
		public static bool PerformDefaultAction(string pluginName, string funcname)
		{
			if (string.IsNullOrEmpty(pluginName) || string.IsNullOrEmpty(funcname))
				return false;
			for (int i=0; i<ScriptCalls.Length; i++)
			{
				// An entry with an empty PluginName matches any plugin. For example, ("Internal",
				// "Close") lowercases to "internal"/"close" and returns false.
				if (pluginName.ToLower() == ScriptCalls[i].PluginName ||
					ScriptCalls[i].PluginName == string.Empty)
				{
					if (funcname.ToLower() == ScriptCalls[i].FuncName)
					{
						return ScriptCalls[i].DefaultPageAction;
					}
				}
			}
			// A call not found in the table defaults to performing the default action.
			return true;
		}
		#endregion Methods
	}
}
