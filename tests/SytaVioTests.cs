/*
 * Tests the SytaVio dialogs and configuration panel by building forms in memory and driving their
 * controls through the Ui helpers, then checking text, enabled state and visibility.
 * PorticoGateway launches a Python gateway script on port 8085; xUnit creates one instance for all
 * ConfigPanelTests and disposes it after the last one runs, so those tests share its state. One
 * test deletes the key the gateway holds, and PorticoVerifier.sessionPK is static, so values set
 * by one test remain visible to others.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using SytaVio;
using TransactionVerification;
using Xunit;

namespace Tests
{
    public class DialogTests
    {
        private static void AssertOkAccepts(Form form)
        {
            // Each dialog must have an AcceptButton captioned OK whose click closes the form with
            // DialogResult.OK.
            Button ok = Assert.IsType<Button>(form.AcceptButton);
            Assert.Equal("OK", ok.Text);
            Assert.Equal(DialogResult.OK, ok.DialogResult);
        }

        [Fact]
        public void TipAdjustTakesACaptionAndTypesTheTipAsDollars()
        {
            using (TipAdjustForm form = new TipAdjustForm("Tip for table 4"))
            {
                Assert.Equal("Tip for table 4", form.Text);
                Assert.Equal("Tip for table 4", Ui.Find<Label>(form, "lblTipAmount").Text);
                // The letter and the dot are refused and the digits fill from the cents end: 1
                // gives $0.01, 12 gives $0.12 and 123 gives $1.23.
                Ui.Type(form.tbTipAmount, "1a23.");
                Assert.Equal("$1.23", form.tbTipAmount.Text);
                AssertOkAccepts(form);
            }
            // Without a caption the title falls back to the default text.
            using (TipAdjustForm form = new TipAdjustForm())
            {
                Assert.Equal("Tip Adjust", form.Text);
            }
        }

        [Fact]
        public void GiftAddValueTypesTheAmountAsDollars()
        {
            using (GiftAddValueForm form = new GiftAddValueForm())
            {
                // Digits 2, 5, 0, 0 make 2500 cents, shown as $25.00; the x is dropped.
                Ui.Type(form.tbEnterPrice, "2x500");
                Assert.Equal("$25.00", form.tbEnterPrice.Text);
                AssertOkAccepts(form);
            }
        }

        [Fact]
        public void TransactAdjustTypesTotalAndTipAsDollars()
        {
            using (TransactAdjustForm form = new TransactAdjustForm())
            {
                Ui.Type(form.tbTransactionID, "T100");
                Ui.Type(form.tbTotalAmount, "12345");
                // The b is dropped, leaving 75 cents, shown as $0.75; the transaction ID box above
                // takes letters unchanged.
                Ui.Type(form.tbTipAmount, "7b5");
                Assert.Equal("T100", form.tbTransactionID.Text);
                Assert.Equal("$123.45", form.tbTotalAmount.Text);
                Assert.Equal("$0.75", form.tbTipAmount.Text);
                AssertOkAccepts(form);
            }
        }

        [Fact]
        public void RefundTakesTheOriginalTransactionId()
        {
            using (RefundForm form = new RefundForm())
            {
                Ui.Type(form.tbReferenceNumber, "TX-0001");
                Assert.Equal("TX-0001", form.tbReferenceNumber.Text);
                AssertOkAccepts(form);
            }
        }
    }

    /// <summary>The Portico gateway stand-in on this machine's port 8085, holding the key SK-HELD.</summary>
    public sealed class PorticoGateway : IDisposable
    {
        public const string Url = "http://localhost:8085/portico";
        /// <summary>
        /// The field initializer starts the script before the constructor body runs, passing the
        /// port and the session key it holds as arguments.
        /// </summary>
        private readonly Process gateway = Process.Start(new ProcessStartInfo("/usr/bin/python3",
            Paths.Quote(Path.Combine(Paths.Repo, "stubs", "portico_gateway.py")) + " 8085 SK-HELD") { UseShellExecute = false });

        public PorticoGateway()
        {
            // Blocks until the script listens, or about ten seconds, so tests do not call the
            // gateway before it is up.
            Paths.WaitForPort(8085);
        }

        /// <summary>An automation config file naming the gateway at url and a session key.</summary>
        public static string ConfigFile(string url, string sessionKey)
        {
            string file = Path.Combine(Paths.NewTempDir(), "Test1_Config.txt");
            // Lines are CRLF-separated key=value pairs, written to a fresh temporary folder on
            // every call.
            File.WriteAllText(file, "PorticoURL=" + url + "\r\nPorticoSessionKey=" + sessionKey + "\r\n");
            return file;
        }

        public void Dispose()
        {
            // Waiting for exit after the kill ensures the process has ended before Dispose
            // returns.
            gateway.Kill();
            gateway.WaitForExit();
        }
    }

    public class ConfigPanelTests : IClassFixture<PorticoGateway>
    {
        /// <summary>
        /// These two boxes stay disabled when automation is switched on, until the
        /// increment/decrement choice enables one of them.
        /// </summary>
        private static readonly string[] IncrementBoxes = { "txtIncrementValue", "txtTipIncrementValue" };

        [Fact]
        public void EnablingAutomationSwitchesThePanelButLeavesIncrementsOffOnSelect()
        {
            using (ConfigPanelForm form = new ConfigPanelForm(new SytaVio.SytaVio()))
            {
                Control[] panel = Ui.Find<Panel>(form, "pnlAutomation").Controls.Cast<Control>().ToArray();
                CheckBox enable = Ui.Find<CheckBox>(form, "chkEnableAutomation");
                Assert.All(panel, c => Assert.False(c.Enabled));

                enable.Checked = true;
                Assert.All(panel, c => Assert.Equal(!IncrementBoxes.Contains(c.Name), c.Enabled));
                // Choosing Increment enables only the amount increment box; the tip increment box
                // stays disabled.
                Ui.Find<ComboBox>(form, "cbIncrementDecrement").SelectedItem = "Increment";
                Assert.True(Ui.Find<TextBox>(form, "txtIncrementValue").Enabled);
                Assert.False(Ui.Find<TextBox>(form, "txtTipIncrementValue").Enabled);

                enable.Checked = false;
                Assert.All(panel, c => Assert.False(c.Enabled));
            }
        }

        [Fact]
        public void AmountsTypeAsMoneyAllHidesTheRangeAndSslSwitchesTheHostName()
        {
            using (ConfigPanelForm form = new ConfigPanelForm(new SytaVio.SytaVio()))
            {
                // Visible reports false for controls on a form that is not shown, so the
                // visibility checks below only mean something after Show.
                form.Show();
                TextBox amount = Ui.Find<TextBox>(form, "txtBaseAmount");
                // The panel's money boxes drop letters and format as 123.45, without the dollar
                // sign the dialogs add.
                Ui.Type(amount, "12a345");
                Assert.Equal("123.45", amount.Text);

                ComboBox option = Ui.Find<ComboBox>(form, "cbTransactionOption");
                TextBox start = Ui.Find<TextBox>(form, "txtStartValue"), end = Ui.Find<TextBox>(form, "txtEndValue");
                Assert.False(start.Visible);
                option.SelectedItem = "Range";
                Assert.True(start.Visible && end.Visible && Ui.Find<Label>(form, "lblTo").Visible);
                start.Text = "3";
                end.Text = "9";
                // Switching back to All hides the range boxes and resets both of them to 1,
                // discarding 3 and 9.
                option.SelectedItem = "All";
                Assert.False(start.Visible || end.Visible);
                Assert.Equal("1", start.Text);
                Assert.Equal("1", end.Text);

                TextBox host = Ui.Find<TextBox>(form, "txtHostName");
                Assert.False(host.Enabled);
                Ui.Find<CheckBox>(form, "chkUseSSL").Checked = true;
                Assert.True(host.Enabled);
            }
        }

        [Fact]
        public void ATaxPercentageOver100IsRefusedAndReset()
        {
            using (ConfigPanelForm form = new ConfigPanelForm(new SytaVio.SytaVio()))
            {
                TextBox tax = Ui.Find<TextBox>(form, "txtTaxPercentage");
                // 10000 cents is 100.00, which is exactly at the limit; because validation runs
                // synchronously inside the action, a done check that is always true still catches
                // any box it shows.
                Ui.Type(tax, "10000");
                Assert.Equal("100.00", tax.Text);
                Assert.Empty(Ui.AnswerMessageBoxes(DialogResult.OK, () => Ui.Raise(tax, "OnValidating", new CancelEventArgs()), s => true));
                Assert.Equal("100.00", tax.Text);

                // One more digit shifts the value left: 10000 cents becomes 100001, shown as
                // 1,000.01.
                Ui.Type(tax, "1");
                Assert.Equal("1,000.01", tax.Text);
                // Over the limit, validation shows one message and clears the box to 0.00.
                var shown = Ui.AnswerMessageBoxes(DialogResult.OK, () => Ui.Raise(tax, "OnValidating", new CancelEventArgs()), s => s.Count > 0);
                Assert.Equal("The tax percentage cannot be more than 100.", Assert.Single(shown));
                Assert.Equal("0.00", tax.Text);
            }
        }

        [Fact]
        public void TheHelpButtonsTooltipIsTheHelpText()
        {
            using (ConfigPanelForm form = new ConfigPanelForm(new SytaVio.SytaVio()))
            {
                Button help = Ui.Find<Button>(form, "btnHelp");
                // The tooltip is reached by reflection: the static MouseEnterEvent key indexes the
                // button's private Events list, and Single requires exactly one handler whose
                // target is a ToolTip.
                object key = typeof(Control).GetField("MouseEnterEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                EventHandlerList events = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(help);
                ToolTip tip = events[key].GetInvocationList().Select(d => d.Target).OfType<ToolTip>().Single();
                // Joining the file's lines with Environment.NewLine makes the comparison
                // independent of the file's own line endings.
                string expected = string.Join(Environment.NewLine, File.ReadAllLines(Path.Combine(Paths.Repo, "002_SytaVio", "Automation", "Automation_help", "HelpText.txt")));
                Assert.Equal(expected, tip.GetToolTip(help));
            }
        }

        [Fact]
        public void RestorePorticoTimeoutDeletesTheHeldSessionKey()
        {
            // The configuration names the running gateway and the key it holds, and
            // ConfigParameters is loaded from that same file.
            SytaVio.SytaVio owner = new SytaVio.SytaVio { AutomationConfigFile = PorticoGateway.ConfigFile(PorticoGateway.Url, "SK-HELD") };
            owner.configParameters = new ConfigParameters(owner.AutomationConfigFile);
            using (ConfigPanelForm form = new ConfigPanelForm(owner))
            {
                form.Show();
                // Yes confirms the deletion; the loop waits for the second box, the result
                // message, or gives up after ten seconds.
                var shown = Ui.AnswerMessageBoxes(DialogResult.Yes, Ui.Find<Button>(form, "btnRestorePorticoTimeout").PerformClick, s => s.Count == 2);
                Assert.Contains("delete the session key (SK-HELD) from Portico Gateway", shown[0]);
                Assert.Equal("The operation succeeded.", shown[1]);
            }
            // The key is gone: deleting it again is refused.
            Assert.False(Task.Run(() => new PorticoVerifier(owner.AutomationConfigFile).DisablePorticoResponseAsync(false)).Result);
        }

        [Fact]
        public void PorticoVerifierIsTrueOnlyWhenTheGatewayConfirms()
        {
            // The configuration holds an empty key, and the static sessionPK is then set directly
            // to a key the gateway does not hold.
            PorticoVerifier verifier = new PorticoVerifier(PorticoGateway.ConfigFile(PorticoGateway.Url, ""));
            PorticoVerifier.sessionPK = "SK-UNKNOWN";
            // Per the test, an unknown key with false is refused, a call with true is accepted,
            // and a call with false that follows it is then accepted too.
            Assert.False(verifier.DisablePorticoResponseAsync(false).Result);
            Assert.True(verifier.DisablePorticoResponseAsync(true).Result);
            Assert.True(verifier.DisablePorticoResponseAsync(false).Result);

            // Nothing listens on port 8086, so the verifier must return false instead of throwing.
            PorticoVerifier down = new PorticoVerifier(PorticoGateway.ConfigFile("http://localhost:8086/portico", ""));
            Assert.False(down.DisablePorticoResponseAsync(true).Result);
        }
    }
}
