using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using InternetmarkeGUI;
using Xunit;

namespace Postage.Tests
{
    public class InternetmarkeGuiTests
    {
        [Fact]
        public void StartLoginAndBuyThroughTheDialog()
        {
            using (PostageRun postage = new PostageRun())
            {
                // kunde2 has no stored wallet: the automatic wallet login fails, the Login form is used.
                int result = -1;
                Thread dialog = new Thread(() => result = IMarke.start("kunde2", "geheim2", postage.Dir, "gui"));
                dialog.SetApartmentState(ApartmentState.STA);
                dialog.Start();

                Info info = Wait(() => Application.OpenForms.OfType<Info>().FirstOrDefault());
                Wait(() => On(info, () => info.Enabled && info.cbProduct.Items.Count > 1));
                Assert.Equal(" Guthaben: Nicht angemeldet", On(info, () => info.Text));
                Assert.Equal(new object[] { "Standardbrief", "Kompaktbrief", "Großbrief", "Maxibrief", "Postkarte",
                    "- INTERNATIONALER VERSAND -", "Standardbrief International", "Postkarte International" },
                    On(info, () => info.cbProduct.Items.Cast<object>().ToArray()));

                info.BeginInvoke(new MethodInvoker(() => info.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Login").PerformClick()));
                Login login = Wait(() => Application.OpenForms.OfType<Login>().FirstOrDefault());
                login.BeginInvoke(new MethodInvoker(() =>
                {
                    login.Controls["tbEmail"].Text = "porto@beispiel.example";
                    login.Controls["tbPassword"].Text = "kasse2";
                    ((CheckBox)login.Controls["cbStore"]).Checked = true;
                    ((Button)login.Controls["bLogin"]).PerformClick();
                }));
                Wait(() => On(info, () => info.Controls["bCheckout"].Enabled));
                Assert.Equal(" Guthaben: " + string.Format("{0:C}", 5d), On(info, () => info.Text));

                // Two postcards at 0.58: 116 cents.
                info.BeginInvoke(new MethodInvoker(() =>
                {
                    info.cbProduct.SelectedItem = "Postkarte";
                    ((NumericUpDown)info.Controls["amount"]).Value = 2;
                    ((Button)info.Controls["bCheckout"]).PerformClick();
                }));
                Assert.True(dialog.Join(30000));

                Assert.Equal(1, result);
                XElement wallet = postage.Record("internetmarke", "wallet", "email", "porto@beispiel.example");
                Assert.Equal("384", (string)wallet.Attribute("balance"));
                Assert.Equal("kunde2", (string)wallet.Attribute("account"));
                XElement stamps = XElement.Load(postage.Dir + "gui.xml");
                Assert.Equal("2", (string)stamps.Element("length"));
                Assert.All(stamps.Elements("stamp"), s => Assert.Equal("Postkarte", (string)s.Element("name")));
                Assert.Equal(2, postage.Stamps().Length);
            }
        }

        private static T On<T>(Control control, Func<T> read)
        {
            return (T)control.Invoke(read);
        }

        private static T Wait<T>(Func<T> probe)
        {
            for (int i = 0; i < 300; i++)
            {
                T value = probe();
                if (!Equals(value, default(T)))
                    return value;
                Thread.Sleep(100);
            }
            throw new TimeoutException();
        }
    }
}
