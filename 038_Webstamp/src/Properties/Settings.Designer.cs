namespace Webstamp.Properties {
	/// <summary>
	/// Application settings of Webstamp.dll; the host's config file may override the service URL
	/// under applicationSettings/Webstamp.Properties.Settings.
	/// </summary>
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

		private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

		public static Settings Default {
			get {
				return defaultInstance;
			}
		}

		[global::System.Configuration.ApplicationScopedSettingAttribute()]
		[global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
		[global::System.Configuration.DefaultSettingValueAttribute("https://ws.sso.post.ch/business/soap_v4/literal/user/")]
		public string Webstamp_wsws_wsws_soap_api_v4Service {
			get {
				return ((string)(this["Webstamp_wsws_wsws_soap_api_v4Service"]));
			}
		}
	}
}
