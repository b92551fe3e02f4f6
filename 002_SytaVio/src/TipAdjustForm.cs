/*
 * Asks for a transaction id and a tip amount. The id box takes free text up to 17 characters. In
 * the amount box, KeyPress filters characters, KeyDown clears a zero value on Backspace, and
 * TextChanged rewrites the typed digits as a US-dollar value in cents.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SytaVio
{
	public class TipAdjustForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button bOK;
		public System.Windows.Forms.TextBox tbTransactionID;
		private System.Windows.Forms.Label lblTipAmount;
		private System.Windows.Forms.Label lblTranID;
		public System.Windows.Forms.TextBox tbTipAmount;
		private System.Windows.Forms.Label lblTrans;
		private System.Windows.Forms.Label lblAmount;
		private System.ComponentModel.IContainer components = null;

		public TipAdjustForm(string text = "")
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			AcceptButton = bOK;
			// A non-empty text replaces both the amount prompt and the window title. An empty one
			// keeps "Enter TIP Amount:" and "Tip Adjust".
			if(text!="")
				lblTipAmount.Text = this.Text = text;
		}

        /// <summary>
        /// Returns whether the text is a dollar amount: '$', then digits either grouped by commas
        /// in threes or ungrouped, then optionally '.' and exactly two digits. "$1,234.56" and
        /// "$12" match, while "$-1.00" and "$1.5" do not.
        /// </summary>
        private bool TextisValid(string text)
        {
            var _regex = new Regex(
                              @"^\$(\d{1,3}(\,\d{3})*|(\d+))(\.\d{2})?$");
            return _regex.IsMatch(text);
        }

        private void tbTipAmount_TextChanged(object sender, EventArgs e)
        {
            var txtBox = sender as TextBox;
            decimal number;
            // Stripping '$', ',' and '.' reads the text as cents, so "$0.125" becomes 125, then
            // 1.25, then "$1.25".
            var s = txtBox.Text.Replace(",", "").Replace("$", "").Replace(".", "");
            var parsed = decimal.TryParse(s, out number);
            if (parsed)
            {
                number = number / 100;
                // Detached so that assigning Text does not re-enter this handler.
                txtBox.TextChanged -= tbTipAmount_TextChanged;
                System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                System.Globalization.NumberFormatInfo numberFormat = (System.Globalization.NumberFormatInfo)ci.NumberFormat.Clone();
                // Pattern 2 places the minus sign after the currency symbol, as in "$-1.23".
                numberFormat.CurrencyNegativePattern = 2;
                txtBox.Text = string.Format(numberFormat, "{0:C2}", number);
                txtBox.TextChanged += tbTipAmount_TextChanged;
                txtBox.Select(txtBox.Text.Length, 0);
            }
        }

        private void TipAdjustForm_Load(object sender, EventArgs e)
        {
            tbTipAmount.Text = "";
            tbTipAmount.SelectionStart = tbTipAmount.Text.Length;
        }

        private void txtTipAmount_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyDown fires before Backspace removes a character, so a zero value such as "$0.00"
            // is cleared to empty rather than left at zero.
            if (e.KeyCode == Keys.Back)
            {
                decimal number;
                decimal.TryParse(this.tbTipAmount.Text.Replace("$", "")
                  .Replace(".", "").Replace(",", ""), out number);
                if (!string.IsNullOrWhiteSpace((sender as TextBox).Text) && number == 0)
                {
                    this.tbTipAmount.Text = string.Empty;
                }
            }
        }

        private void txtTipAmount_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Permits digits, Backspace, '.' and '-', but refuses a second '.' or '-'. Formatted
            // text contains '.', so a typed '.' is refused after formatting.
            if ((e.KeyChar < '0' || e.KeyChar > '9') && (e.KeyChar != (char)Keys.Back) && (e.KeyChar != '.') && (e.KeyChar != '-'))
            {
                e.Handled = true;
            }
            else if (e.KeyChar == '.' || e.KeyChar == '-')
            {
                if (!((sender as TextBox).Text.IndexOf(e.KeyChar) == -1)) e.Handled = true;
            }
        }

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.bOK = new System.Windows.Forms.Button();
            this.tbTransactionID = new System.Windows.Forms.TextBox();
            this.lblTipAmount = new System.Windows.Forms.Label();
            this.lblTranID = new System.Windows.Forms.Label();
            this.tbTipAmount = new System.Windows.Forms.TextBox();
            this.lblTrans = new System.Windows.Forms.Label();
            this.lblAmount = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // bOK
            // 
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Location = new System.Drawing.Point(280, 95);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(75, 23);
            this.bOK.TabIndex = 4;
            this.bOK.Text = "OK";
            this.bOK.UseVisualStyleBackColor = true;
            // 
            // tbTransactionID
            // 
            this.tbTransactionID.AcceptsReturn = true;
            this.tbTransactionID.Location = new System.Drawing.Point(177, 23);
            this.tbTransactionID.MaxLength = 17;
            this.tbTransactionID.Name = "tbTransactionID";
            this.tbTransactionID.Size = new System.Drawing.Size(199, 20);
            this.tbTransactionID.TabIndex = 2;
            // 
            // lblTipAmount
            // 
            this.lblTipAmount.AutoSize = true;
            this.lblTipAmount.Location = new System.Drawing.Point(56, 62);
            this.lblTipAmount.Name = "lblTipAmount";
            this.lblTipAmount.Size = new System.Drawing.Size(94, 13);
            this.lblTipAmount.TabIndex = 1;
            this.lblTipAmount.Text = "Enter TIP Amount:";
            // 
            // lblTranID
            // 
            this.lblTranID.AutoSize = true;
            this.lblTranID.Location = new System.Drawing.Point(42, 26);
            this.lblTranID.Name = "lblTranID";
            this.lblTranID.Size = new System.Drawing.Size(108, 13);
            this.lblTranID.TabIndex = 0;
            this.lblTranID.Text = "Enter Transaction ID:";
            // 
            // tbTipAmount
            // 
            this.tbTipAmount.AcceptsReturn = true;
            this.tbTipAmount.Location = new System.Drawing.Point(177, 59);
            this.tbTipAmount.MaxLength = 11;
            this.tbTipAmount.Name = "tbTipAmount";
            this.tbTipAmount.Size = new System.Drawing.Size(199, 20);
            this.tbTipAmount.TabIndex = 3;
            this.tbTipAmount.TextChanged += new System.EventHandler(this.tbTipAmount_TextChanged);
            this.tbTipAmount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTipAmount_KeyDown);
            this.tbTipAmount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtTipAmount_KeyPress);
            // 
            // lblTrans
            // 
            this.lblTrans.AutoSize = true;
            this.lblTrans.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTrans.ForeColor = System.Drawing.Color.Red;
            this.lblTrans.Location = new System.Drawing.Point(148, 24);
            this.lblTrans.Name = "lblTrans";
            this.lblTrans.Size = new System.Drawing.Size(23, 29);
            this.lblTrans.TabIndex = 5;
            this.lblTrans.Text = "*";
            // 
            // lblAmount
            // 
            this.lblAmount.AutoSize = true;
            this.lblAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAmount.ForeColor = System.Drawing.Color.Red;
            this.lblAmount.Location = new System.Drawing.Point(148, 60);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(23, 29);
            this.lblAmount.TabIndex = 6;
            this.lblAmount.Text = "*";
            // 
            // TipAdjustForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(393, 133);
            this.Controls.Add(this.lblAmount);
            this.Controls.Add(this.lblTrans);
            this.Controls.Add(this.tbTipAmount);
            this.Controls.Add(this.lblTranID);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.tbTransactionID);
            this.Controls.Add(this.lblTipAmount);
            this.Name = "TipAdjustForm";
            this.Text = "Tip Adjust";
            this.Load += new System.EventHandler(this.TipAdjustForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}
}
