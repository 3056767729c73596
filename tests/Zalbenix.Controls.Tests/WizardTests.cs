using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rendazo.Windows.Controls;
using Xunit;

namespace Zalbenix.Controls.Tests
{
    public class WizardTests
    {
        private static void Click(RendazoRegistrationControl wizard, RendazoWizardControlPanel.ControlButtonType button)
        {
            wizard.ControlPanel[button].PerformClick();
        }

        [Fact]
        public void RegistrationWizardHandsActivationToTheHostAndStaysOnRefusal()
        {
            using (Form form = new Form())
            {
                RendazoRegistrationControl wizard = new RendazoRegistrationControl();
                List<string> requests = new List<string>();
                bool grant = false;
                wizard.OnExternalAction += (s, e) =>
                {
                    requests.Add(e.ActionType + ":" + e.ActionParamIn);
                    if (e.ActionType == RendazoRegistrationControl.ExternActionType.ExternActionDrmGarantieActivate)
                    {
                        e.Success = grant;
                        e.ActionParamOut = grant ? "KEY-1" : "Bitte geben Sie eine gültige Garantie-Nummer ein.";
                    }
                };
                form.Controls.Add(wizard);
                form.Show();
                wizard.IsForcedMode = true;
                wizard.Serial = "AB-123";
                wizard.Activate();
                Assert.True(wizard.IsFirstPage);

                Click(wizard, RendazoWizardControlPanel.ControlButtonType.Next);
                Assert.Equal((int)RendazoRegistrationControl.PageType.PageSerial, wizard.SelectedIndex);
                Assert.Equal("", wizard.ActivationKey);

                grant = true;
                Click(wizard, RendazoWizardControlPanel.ControlButtonType.Next);
                Assert.True(wizard.IsLastPage);
                Assert.Equal("KEY-1", wizard.ActivationKey);

                Click(wizard, RendazoWizardControlPanel.ControlButtonType.Cancel);
                Assert.Equal(new[] { "ExternActionDrmGarantieActivate:AB-123", "ExternActionDrmGarantieActivate:AB-123", "ExternActionClose:" }, requests);
            }
        }
    
        [Fact]
        public void PhoneActivationSendsSerialAndKeyAndFinishesAtTheStartPage()
        {
            using (Form form = new Form())
            {
                RendazoRegistrationControl wizard = new RendazoRegistrationControl();
                List<string> requests = new List<string>();
                wizard.OnExternalAction += (s, e) =>
                {
                    requests.Add(e.ActionType + ":" + e.ActionParamIn);
                    e.ActionParamOut = "K-9";
                };
                form.Controls.Add(wizard);
                form.Show();
                wizard.Serial = "AB-123";
                wizard.Activate();
                wizard.TabPages[0].Controls.OfType<RadioButton>().Last().Checked = true;

                Click(wizard, RendazoWizardControlPanel.ControlButtonType.Next);
                Assert.Equal((int)RendazoRegistrationControl.PageType.PageActivationKey, wizard.SelectedIndex);
                Assert.Empty(requests);
                wizard.TabPages[1].Controls.OfType<TextBox>().First().Text = "K-9";
                Click(wizard, RendazoWizardControlPanel.ControlButtonType.Next);
                Assert.True(wizard.IsLastPage);
                Click(wizard, RendazoWizardControlPanel.ControlButtonType.Cancel);
                Assert.Equal(new[] { "ExternActionDrmPreActivate:AB-123;K-9", "ExternActionStartPage:" }, requests);
            }
        }

        [Fact]
        public void WizardWithASinglePageShowsItAsFirstAndLastPage()
        {
            using (Form form = new Form())
            {
                RendazoWizardControl wizard = new RendazoWizardControl();
                wizard.TabPages.Add(new TabPage("Start"));
                form.Controls.Add(wizard);
                form.Show();

                Assert.True(wizard.IsFirstPage);
                Assert.True(wizard.IsLastPage);
                Assert.False(wizard.ControlPanel[RendazoWizardControlPanel.ControlButtonType.Next].Enabled);
            }
        }
    }
}
