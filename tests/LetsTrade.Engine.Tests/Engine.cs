using System;
using System.IO;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.LetsTradeDB;
using Rendazo.LetsTrade.Types;
using Rendazo.LetsTrade.Types.Events;

namespace LetsTrade.Engine.Tests
{
    /// <summary>
    /// The engine as its caller (the proxy) starts it: a LetsTradeAdapter over a fresh technical DB,
    /// answering PIN questions with the given PIN.
    /// </summary>
    public static class Engine
    {
        public static string Pin;

        public static LetsTradeAdapter Start()
        {
            LTTechDB.Instance.Filename = Path.Combine(Path.GetTempPath(), "lt-engine-" + Guid.NewGuid().ToString("N") + ".tdb");
            LetsTradeAdapter adapter = LetsTradeAdapter.LetsTradeAdapterFactory();
            adapter.TechDBFile = LTTechDB.Instance.Filename;
            adapter.OnQueryPin = (sender, e) =>
            {
                e.Konto.PIN = Pin;
                e.Result = Pin == null ? LTDialogResults.Cancel : LTDialogResults.Success;
            };
            return adapter;
        }

        public static string Data(string file)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(Engine).Assembly.Location), file);
        }
    }
}
