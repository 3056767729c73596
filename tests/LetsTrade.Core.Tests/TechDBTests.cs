using System;
using System.IO;
using System.Xml;
using Rendazo.LetsTrade.LetsTradeDB;
using Rendazo.LetsTrade.LTSecurity;
using Xunit;

namespace LetsTrade.Core.Tests
{
    // The technical DB is saved and loaded, plain and encrypted, and portable paths are resolved.
    [Collection("TechDB")]
    public class TechDBTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "lttechdb-" + Guid.NewGuid().ToString("N"), "Letstrade.tdb");

        private static XmlDocument Db(string contactId)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?><LTContactFile><LTContacts><C id=\"" + contactId + "\" /></LTContacts><VELSAFENContacts /></LTContactFile>");
            return doc;
        }

        public void Dispose()
        {
            ServerSession.Instance.SessionPersistantSecurity.Enabled = false;
            LTTechDB.Instance.IsStickEdition = false;
            LTTechDB.Instance.StickDirectory = "";
            if (Directory.Exists(Path.GetDirectoryName(file)))
                Directory.Delete(Path.GetDirectoryName(file), true);
        }

        [Fact]
        public void SavesAndLoadsPlainAndEncrypted()
        {
            LTTechDB db = LTTechDB.Instance;
            db.Filename = file;
            db.XML = Db("plain-1");
            Assert.Contains("plain-1", File.ReadAllText(file));
            db.Refresh();
            Assert.Equal("plain-1", db.XML.SelectSingleNode("//C/@id").Value);

            ServerSession.Instance.SessionPersistantSecurity.SetKey(new byte[32]);
            ServerSession.Instance.SessionPersistantSecurity.SetIV(new byte[16]);
            ServerSession.Instance.SessionPersistantSecurity.Enabled = true;
            db.XML = Db(new string('x', 500));
            db.XML = Db("secret-2");
            Assert.DoesNotContain("secret-2", File.ReadAllText(file));
            db.Refresh();
            Assert.Equal("secret-2", db.XML.SelectSingleNode("//C/@id").Value);

            // A file the session key cannot read gives the empty contact file.
            ServerSession.Instance.SessionPersistantSecurity.SetKey(new byte[32] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32 });
            db.Refresh();
            Assert.Null(db.XML.SelectSingleNode("//C"));
            Assert.NotNull(db.XML.SelectSingleNode("/LTContactFile/LTContacts"));
        }

        [Fact]
        public void ResolvesPortablePaths()
        {
            Assert.False(Utils.IsStick);
            Assert.Equal(".\\data\\bank.txt", Utils.GetAbsolutePathToStickRoot(".\\data\\bank.txt"));

            LTTechDB.Instance.IsStickEdition = true;
            LTTechDB.Instance.StickDirectory = Path.GetDirectoryName(file);
            Assert.True(Utils.IsStick);
            Assert.True(Utils.IsRelativ("data/bank.txt"));
            Assert.Equal("/", Utils.GetStickRoot());
            Assert.Equal("/data\\bank.txt?v=2", Utils.GetAbsolutePathToStickRoot(".\\data\\bank.txt?v=2"));
            Assert.True(Utils.ExistsKeyFile(typeof(Utils).Assembly.Location + "?x"));
        }
    }
}
