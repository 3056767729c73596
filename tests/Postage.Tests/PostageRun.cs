using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PostageServices;
using Xunit;

// The facades are process-wide singletons and the stand-in's redirection is process-wide too.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Postage.Tests
{
    /// <summary>A fresh stand-in with the data file's accounts, and an empty target directory.</summary>
    public class PostageRun : IDisposable
    {
        public readonly PostageServer Server = new PostageServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "postage-data.xml"));
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "postage-tests-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public PostageRun()
        {
            Directory.CreateDirectory(Dir);
            Server.Redirect();
        }

        public XElement Record(string part, string kind, string key, string value)
        {
            return Server.Data.Root.Element(part).Elements(kind).Single(e => (string)e.Attribute(key) == value);
        }

        public string[] Stamps()
        {
            return Directory.Exists(Dir + "stamps") ? Directory.GetFiles(Dir + "stamps", "*.png") : new string[0];
        }

        public void Dispose()
        {
            Server.Dispose();
            Directory.Delete(Dir, true);
        }
    }
}
