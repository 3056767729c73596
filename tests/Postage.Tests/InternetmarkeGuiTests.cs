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
                Assert.Equal(1, Run(postage, "kunde2", "geheim2", info =>
                {
                    Assert.Equal(" Guthaben: Nicht angemeldet", On(info, () => info.Text));
                    Assert.Equal(new object[] { "Standardbrief", "Kompaktbrief", "Großbrief", "Maxibrief", "Postkarte",
                        "- INTERNATIONALER VERSAND -", "Standardbrief International", "Postkarte International" },
                        On(info, () => info.cbProduct.Items.Cast<object>().ToArray()));
                    LoginWallet(info, "porto@beispiel.example", "kasse2", true);
                    Wait(() => On(info, () => info.Controls["bCheckout"].Enabled));
                    Assert.Equal(" Guthaben: " + string.Format("{0:C}", 5d), On(info, () => info.Text));
                    // Two postcards at 0.58: 116 cents.
                    Buy(info, "Postkarte", 2);
                }));

                XElement wallet = postage.Record("internetmarke", "wallet", "email", "porto@beispiel.example");
                Assert.Equal("384", (string)wallet.Attribute("balance"));
                Assert.Equal("kunde2", (string)wallet.Attribute("account"));
                XElement stamps = XElement.Load(postage.Dir + "gui.xml");
                Assert.Equal("2", (string)stamps.Element("length"));
                Assert.All(stamps.Elements("stamp"), s => Assert.Equal("Postkarte", (string)s.Element("name")));
                Assert.Equal(2, postage.Stamps().Length);
            }
        }

        [Fact]
        public void LogoutEndsTheWalletSessionOnlyAndTheWalletLogsInAgain()
        {
            using (PostageRun postage = new PostageRun())
            {
                // kunde1's stored wallet logs in by itself: one postcard, 58 cents of 1000.
                Assert.Equal(1, Run(postage, "kunde1", "geheim1", info => Buy(info, "Postkarte", 1)));
                XElement wallet = postage.Record("internetmarke", "wallet", "email", "porto@musterfirma.example");
                Assert.Equal("942", (string)wallet.Attribute("balance"));

                Assert.Equal(1, Run(postage, "kunde1", "geheim1", info =>
                {
                    info.BeginInvoke(new MethodInvoker(() => Menu(info, "Logout").PerformClick()));
                    Wait(() => On(info, () => Menu(info, "Login").Enabled && !info.Controls["bCheckout"].Enabled));
                    Assert.Equal(" Guthaben: Nicht angemeldet", On(info, () => info.Text));

                    // A wrong wallet password is refused with the dialog's message box.
                    LoginWallet(info, "porto@musterfirma.example", "falsch", false);
                    Form refusal = Wait(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is Info) && !(f is Login)));
                    refusal.BeginInvoke(new MethodInvoker(refusal.Close));
                    Wait(() => Application.OpenForms.OfType<Login>().FirstOrDefault() == null);
                    Assert.Equal(" Guthaben: Nicht angemeldet", On(info, () => info.Text));

                    LoginWallet(info, "porto@musterfirma.example", "kasse1", false);
                    Wait(() => On(info, () => info.Controls["bCheckout"].Enabled));
                    Assert.Equal(" Guthaben: " + string.Format("{0:C}", 9.42d), On(info, () => info.Text));
                    Buy(info, "Postkarte", 1);
                }));
                Assert.Equal("884", (string)wallet.Attribute("balance"));
                Assert.Equal(2, postage.Stamps().Length);
            }
        }

        private static int Run(PostageRun postage, string account, string password, Action<Info> drive)
        {
            int result = -1;
            Thread dialog = new Thread(() => result = IMarke.start(account, password, postage.Dir, "gui"));
            dialog.SetApartmentState(ApartmentState.STA);
            dialog.Start();
            Info info = Wait(() => Application.OpenForms.OfType<Info>().FirstOrDefault());
            Wait(() => On(info, () => info.Enabled && info.cbProduct.Items.Count > 1));
            drive(info);
            Assert.True(dialog.Join(30000));
            return result;
        }

        private static void LoginWallet(Info info, string email, string password, bool store)
        {
            info.BeginInvoke(new MethodInvoker(() => Menu(info, "Login").PerformClick()));
            Login login = Wait(() => Application.OpenForms.OfType<Login>().FirstOrDefault());
            login.BeginInvoke(new MethodInvoker(() =>
            {
                login.Controls["tbEmail"].Text = email;
                login.Controls["tbPassword"].Text = password;
                ((CheckBox)login.Controls["cbStore"]).Checked = store;
                ((Button)login.Controls["bLogin"]).PerformClick();
            }));
        }

        private static void Buy(Info info, string product, int amount)
        {
            Wait(() => On(info, () => info.Controls["bCheckout"].Enabled));
            info.BeginInvoke(new MethodInvoker(() =>
            {
                info.cbProduct.SelectedItem = product;
                ((NumericUpDown)info.Controls["amount"]).Value = amount;
                ((Button)info.Controls["bCheckout"]).PerformClick();
            }));
        }

        private static ToolStripItem Menu(Info info, string text)
        {
            return info.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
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
