using mshtml;

namespace Rendazo.MetaPlugin
{
    /// <summary>
    /// Callback from a plug-in to the plug-in manager and on to the application.
    /// </summary>
    public delegate void PlugInManagerCallBack(object aObject, string Message);

    /// <summary>
    /// What the plug-in manager (CalvaLor) sees of a plug-in loaded in its AppDomain.
    /// </summary>
    public interface IRendazoMetaSystem
    {
        event PlugInManagerCallBack CallBack;

        string UniqueGuid { get; }

        string ModulVersion { get; }

        string ModulName { get; }

        string LastError { get; }

        bool Busy { get; }

        bool Invoke(IHTMLDocument doc, string funcName, string param, int flag, out object retVal);

        bool Invoke(IHTMLDocument doc, string funcName, params object[] input);

        bool Invoke(string funcName, params object[] input);
    }
}
