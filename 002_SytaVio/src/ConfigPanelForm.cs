using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Configuration;
using TransactionVerification;

namespace SytaVio
{
    public partial class ConfigPanelForm : Form
    {
        private SytaVio sytaVio;
        private string incrementbyPreviousValue;
        private string incrementTipbyPreviousValue;

        public ConfigPanelForm(SytaVio sytaVio)
        {
            InitializeComponent();
            this.sytaVio = sytaVio;
            cbIncrementDecrement.SelectedIndex = cbTipIncDec.SelectedIndex = cbTransactionOption.SelectedIndex = 0;
            SetToolTip();
            EnableAutomationControls();
        }

        #region *** Control event actions ***
        /// <summary>
        /// To restrict user from entering "0" base amount
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBaseAmount_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyDown runs before the character is removed, so value is the amount before this
            // backspace. When it is already zero, the text becomes "0", which TextChanged turns
            // into "0.00", so the field cannot be cleared.
            if (e.KeyCode == Keys.Back)
            {
                decimal value;
                decimal.TryParse(txtBaseAmount.Text.Replace("$", "").Replace(".", "").Replace(",", ""), out value);

                if (!string.IsNullOrWhiteSpace((sender as TextBox).Text) && value == 0)
                {
                    txtBaseAmount.Text = "0";
                }
            }
        }

        /// <summary>
        /// To handle the decimal number by replacing unnecessary characters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBaseAmount_TextChanged(object sender, EventArgs e)
        {
            decimal result;
            // Separators and "$" are removed, so the digits are read as whole cents whatever the
            // current culture: "1.234" becomes "1234", which is 12.34 after the division. Blank
            // text fails the parse and is left as it is.
            string sample = txtBaseAmount.Text.Replace(",", "").Replace("$", "").Replace(".", "");
            if (decimal.TryParse(sample, out result))
            {
                result = result / 100;
                // Setting Text raises TextChanged again, so the handler is detached for the write
                // to avoid reformatting its own output.
                this.txtBaseAmount.TextChanged -= new System.EventHandler(this.txtBaseAmount_TextChanged);
                System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                System.Globalization.NumberFormatInfo numberFormatInfo = (System.Globalization.NumberFormatInfo)cultureInfo.NumberFormat.Clone();
                numberFormatInfo.CurrencyNegativePattern = 2;
                txtBaseAmount.Text = String.Format(numberFormatInfo, "{0:N2}", result);
                this.txtBaseAmount.TextChanged += new System.EventHandler(this.txtBaseAmount_TextChanged);
                // Writing Text moves the caret to the start, so it is put back at the end to let
                // the next digit append.
                txtBaseAmount.Select(txtBaseAmount.Text.Length, 0);
            }
        }

        /// <summary>
        /// To handle the decimal number by replacing unnecessary characters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtIncrementValue_TextChanged(object sender, EventArgs e)
        {
            decimal result;
            string sample = txtIncrementValue.Text.Replace(",", "").Replace("$", "").Replace(".", "");
            if (decimal.TryParse(sample, out result))
            {
                result = result / 100;
                this.txtIncrementValue.TextChanged -= new System.EventHandler(this.txtIncrementValue_TextChanged);
                System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                System.Globalization.NumberFormatInfo numberFormatInfo = (System.Globalization.NumberFormatInfo)cultureInfo.NumberFormat.Clone();
                numberFormatInfo.CurrencyNegativePattern = 2;
                txtIncrementValue.Text = String.Format(numberFormatInfo, "{0:N2}", result);
                this.txtIncrementValue.TextChanged += new System.EventHandler(this.txtIncrementValue_TextChanged);
                txtIncrementValue.Select(txtIncrementValue.Text.Length, 0);
            }
        }

        private void txtIncrementValue_Validated(object sender, EventArgs e)
        {
            // Writing "0" raises TextChanged, so the field shows "0.00" after leaving it blank.
            if (((TextBox)sender).Text == "")
            {
                ((TextBox)sender).Text = "0";
            }
        }

        /// <summary>
        /// To restrict user from entering "0" increment value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtIncrementValue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Back)
            {
                decimal value;
                decimal.TryParse(txtIncrementValue.Text.Replace("$", "").Replace(".", "").Replace(",", ""), out value);

                if (!string.IsNullOrWhiteSpace((sender as TextBox).Text) && value == 0)
                {
                    // Unlike the base amount, a zero increment is cleared to empty. An empty
                    // string fails the parse in TextChanged, so it stays blank until Validated
                    // puts "0" back.
                    txtIncrementValue.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// To handle the numbers only
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtIteration_KeyPress(object sender, KeyPressEventArgs e)
        {
            char ch = e.KeyChar;
            // Only digits and backspace get through. Separators and "$" are
            // added by the TextChanged formatting.
            if (!Char.IsDigit(ch) && ch != (char)Keys.Back)   
                e.Handled = true;
        }

        /// <summary>
        /// This function is used to enable the text box while an iteration other than "Select" is selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbIncrementDecrement_SelectedValueChanged(object sender, EventArgs e)
        {
            // The compare is case-insensitive here, but EnableAutomationControls matches "Select"
            // exactly.
            txtIncrementValue.Enabled = (sender as ComboBox).Text.ToLower() != "select" && chkEnableAutomation.Checked;
            // incrementbyPreviousValue is set only once the combo has been entered, so selections
            // made before any user focus keep the current increment. After that, every change
            // resets it to zero.
            if (!string.IsNullOrWhiteSpace(incrementbyPreviousValue))
            {
                txtIncrementValue.Text = "0";
            }
        }

        /// <summary>
        /// To handle the numbers only
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBaseAmount_KeyPress(object sender, KeyPressEventArgs e)
        {
            char ch = e.KeyChar;
            if (!Char.IsDigit(ch) && ch != (char)Keys.Back)
                e.Handled = true;
        }

        /// <summary>
        /// To handle the numbers only
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtIncrementValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            char ch = e.KeyChar;
            if (!Char.IsDigit(ch) && ch != (char)Keys.Back)
                e.Handled = true;
        }

        /// <summary>
        /// To get the previous increment value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbIncrementDecrement_Enter(object sender, EventArgs e)
        {
            // Records the text on focus so the next selection change knows the user has touched
            // the combo.
            incrementbyPreviousValue = (sender as ComboBox).Text.ToLower();
        }

        /// <summary>
        /// To open a folder browser for selecting the automation result path
        /// </summary> 
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAutomationResultPath_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    txtAutomationResultPath.Text = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// This function is used to check whether the value is entered or not before leaving the respective control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtAutomationResultPath_Validating(object sender, CancelEventArgs e)
        {
            // Only blankness is checked, and whitespace counts as blank. Cancelling keeps focus in
            // the box until a value is given.
            if (string.IsNullOrWhiteSpace(txtAutomationResultPath.Text))
            {
                MessageBox.Show("Please enter the folder path to save the automation results");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// This function is used to show or hide the range text boxes based on the selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbTransactionOption_SelectedValueChanged(object sender, EventArgs e)
        {
            string selectedItem = (sender as ComboBox).Text.ToLower();
            if (selectedItem == "all")
            {
                // With "all" the range is hidden but set to 1 to 1, so both boxes still hold
                // numbers.
                lblTo.Visible = txtEndValue.Visible = txtStartValue.Visible = false;
                txtStartValue.Text = "1";
                txtEndValue.Text = "1";
            }
            else
            {
                lblTo.Visible = txtEndValue.Visible = txtStartValue.Visible = true;
            }
        }

        /// <summary>
        /// To handle the start value should be a number only
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtStartValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            char ch = e.KeyChar;
            if (!Char.IsDigit(ch) && ch != (char)Keys.Back)
                e.Handled = true;
        }

        /// <summary>
        /// To handle the end value should be a number only
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtEndValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            char ch = e.KeyChar;
            if (!Char.IsDigit(ch) && ch != (char)Keys.Back)
                e.Handled = true;
        }

        /// <summary>
        /// This function is used to enable or disable the controls related to automation panel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkEnableAutomation_CheckedChanged(object sender, EventArgs e)
        {
            EnableAutomationControls();
        }

        #endregion

        #region *** Control Methods ***
        /// <summary>
        /// This function is used to enable or disable the controls related to automation panel
        /// </summary>
        private void EnableAutomationControls()
        {
            // Only direct children of pnlAutomation are switched; controls nested deeper keep
            // their own state.
            foreach (Control control in pnlAutomation.Controls)
            {
                control.Enabled = chkEnableAutomation.Checked;
            }
            // This runs after the blanket enable above, which would otherwise turn the increment
            // boxes on while their combo shows "Select".
            if (chkEnableAutomation.Checked)
            {
                if (cbIncrementDecrement.SelectedItem != null && cbIncrementDecrement.SelectedItem.ToString() == "Select")
                {
                    txtIncrementValue.Enabled = false;
                }
                if (cbTipIncDec.SelectedItem != null && cbTipIncDec.SelectedItem.ToString() == "Select")
                {
                    txtTipIncrementValue.Enabled = false;
                }
            }
        }

        /// <summary>
        /// To handle the decimal number by replacing unnecessary characters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtTaxAmount_TextChanged(object sender, EventArgs e)
        {
            decimal result;
            // The tax box is formatted like the amounts, so typed digits fill two decimal places:
            // "725" shows as 7.25.
            string sample = txtTaxPercentage.Text.Replace(",", "").Replace("$", "").Replace(".", "");
            if (decimal.TryParse(sample, out result))
            {
                result = result / 100;
                this.txtTaxPercentage.TextChanged -= new System.EventHandler(this.txtTaxAmount_TextChanged);
                System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                System.Globalization.NumberFormatInfo numberFormatInfo = (System.Globalization.NumberFormatInfo)cultureInfo.NumberFormat.Clone();
                numberFormatInfo.CurrencyNegativePattern = 2;
                txtTaxPercentage.Text = String.Format(numberFormatInfo, "{0:N2}", result);
                this.txtTaxPercentage.TextChanged += new System.EventHandler(this.txtTaxAmount_TextChanged);
                txtTaxPercentage.Select(txtTaxPercentage.Text.Length, 0);
            }
        }

        private void txtTaxPercentage_Validating(object sender, CancelEventArgs e)
        {
            PercentageValidation(sender);
        }

        /// <summary>
        /// A percentage over 100 is refused with a message and the box reset.
        /// </summary>
        private void PercentageValidation(object sender)
        {
            TextBox textBox = (TextBox)sender;
            decimal percentage;
            if (decimal.TryParse(textBox.Text, NumberStyles.Number, CultureInfo.CreateSpecificCulture("en-US"), out percentage) && percentage > 100)
            {
                MessageBox.Show("The tax percentage cannot be more than 100.");
                textBox.Text = "0";
            }
        }

        /// <summary>
        /// To handle the decimal number by replacing unnecessary characters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtAutomationTipAmount_TextChanged(object sender, EventArgs e)
        {
            decimal result;
            string sample = txtAutomationTipAmount.Text.Replace(",", "").Replace("$", "").Replace(".", "");
            if (decimal.TryParse(sample, out result))
            {
                result = result / 100;
                this.txtAutomationTipAmount.TextChanged -= new System.EventHandler(this.txtAutomationTipAmount_TextChanged);
                System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                System.Globalization.NumberFormatInfo numberFormatInfo = (System.Globalization.NumberFormatInfo)cultureInfo.NumberFormat.Clone();
                numberFormatInfo.CurrencyNegativePattern = 2;
                txtAutomationTipAmount.Text = String.Format(numberFormatInfo, "{0:N2}", result);
                this.txtAutomationTipAmount.TextChanged += new System.EventHandler(this.txtAutomationTipAmount_TextChanged);
                txtAutomationTipAmount.Select(txtAutomationTipAmount.Text.Length, 0);
            }
        }

        private void txtAutomationTipAmount_Validating(object sender, CancelEventArgs e)
        {
            // Filling in "0" here raises TextChanged, so the field ends up as "0.00".
            if (((TextBox)sender).Text == "")
            {
                ((TextBox)sender).Text = "0";
            }
        }

        /// <summary>
        /// To restrict user from entering "0" tip amount
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtAutomationTipAmount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Back)
            {
                decimal value;
                decimal.TryParse(txtAutomationTipAmount.Text.Replace("$", "").Replace(".", "").Replace(",", ""), out value);

                if (!string.IsNullOrWhiteSpace((sender as TextBox).Text) && value == 0)
                {
                    txtAutomationTipAmount.Text = "0";
                }
            }
        }

        /// <summary>
        /// To handle the numbers only
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtAutomationTipAmount_KeyPress(object sender, KeyPressEventArgs e)
        {
            char ch = e.KeyChar;
            if (!Char.IsDigit(ch) && ch != (char)Keys.Back)
                e.Handled = true;
        }

        /// <summary>
        /// This function is used to enable the text box while an iteration other than "Select" is selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbTipIncDec_SelectedValueChanged(object sender, EventArgs e)
        {
            // The tip box is enabled only when automation is on and the combo is off "Select",
            // ignoring case.
            txtTipIncrementValue.Enabled = (sender as ComboBox).Text.ToLower() != "select" && chkEnableAutomation.Checked;
            // Same rule as the base increment: after the combo has been entered once, every change
            // resets the tip increment to zero.
            if (!string.IsNullOrWhiteSpace(incrementTipbyPreviousValue))
            {
                txtTipIncrementValue.Text = "0";
            }
        }

        /// <summary>
        /// To get the previous increment value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbTipIncDec_Enter(object sender, EventArgs e)
        {
            incrementTipbyPreviousValue = (sender as ComboBox).Text.ToLower();
        }

        /// <summary>
        /// To handle the decimal number by replacing unnecessary characters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtTipIncrementValue_TextChanged(object sender, EventArgs e)
        {
            decimal result;
            string sample = txtTipIncrementValue.Text.Replace(",", "").Replace("$", "").Replace(".", "");
            if (decimal.TryParse(sample, out result))
            {
                result = result / 100;
                this.txtTipIncrementValue.TextChanged -= new System.EventHandler(this.txtTipIncrementValue_TextChanged);
                System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                System.Globalization.NumberFormatInfo numberFormatInfo = (System.Globalization.NumberFormatInfo)cultureInfo.NumberFormat.Clone();
                numberFormatInfo.CurrencyNegativePattern = 2;
                txtTipIncrementValue.Text = String.Format(numberFormatInfo, "{0:N2}", result);
                this.txtTipIncrementValue.TextChanged += new System.EventHandler(this.txtTipIncrementValue_TextChanged);
                txtTipIncrementValue.Select(txtTipIncrementValue.Text.Length, 0);
            }
        }

        private void txtTipIncrementValue_Validated(object sender, EventArgs e)
        {
            if (((TextBox)sender).Text == "")
            {
                ((TextBox)sender).Text = "0";
            }
        }

        /// <summary>
        /// Set the help text to tooltip
        /// </summary>
        public void SetToolTip()
        {
            ToolTip tp = new ToolTip();
            // AutoPopDelay at Int32.MaxValue keeps the help shown as long as the setting allows.
            tp.AutoPopDelay = Int32.MaxValue;
            tp.InitialDelay = 1000;
            tp.ReshowDelay = 500;
            tp.ShowAlways = true;
            // ReadAllLines throws if the file or folder does not exist. A missing ItemsPath
            // setting joins as an empty string, leaving a path that starts at "\Automation".
            string[] lines = File.ReadAllLines(ConfigurationManager.AppSettings["ItemsPath"] + @"\Automation\Automation_help\HelpText.txt");
            string toolTipText = string.Join(Environment.NewLine, lines);
            tp.SetToolTip(btnHelp, toolTipText);
        }
        #endregion


        private void chkUseSSL_CheckedChanged(object sender, EventArgs e)
        {
            // The host name can be edited only while SSL is checked.
            txtHostName.Enabled = chkUseSSL.Checked;
        }

        /// <summary>
        /// Only Yes continues; No and Cancel both leave the gateway untouched. The awaited call
        /// resumes on the UI thread, so the result box can use this form as its owner.
        /// </summary>
        private async void btnRestorePorticoTimeout_Click(object sender, EventArgs e)
        {
            string sKey = sytaVio.configParameters.PorticoSessionKey;
            string sMsg = string.Format("This action will attempt to delete the session key ({0}) from Portico Gateway.\n\nContinue?", sKey);
            if (MessageBox.Show(this, sMsg, "Confirm Portico Timeout Restore",
                                 MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                PorticoVerifier pv = new PorticoVerifier(sytaVio.AutomationConfigFile);
                // The session key is set on the PorticoVerifier type, not on pv, and must be set
                // before the call below.
                PorticoVerifier.sessionPK = sKey;
                bool bSuccess = await pv.DisablePorticoResponseAsync(false);

                sMsg = bSuccess ? "succeeded." : "failed.";
                sMsg = string.Format("The operation {0}", sMsg);
                MessageBox.Show(this, sMsg);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components holds designer-created items and is null when the designer added none.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
