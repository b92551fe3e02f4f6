/*
 * Asks for a transaction id, a total amount and a tip amount. Both amount boxes share one set of
 * helpers: HandleTextChanged reads the digits as cents and rewrites them as US dollars,
 * AmountValidation empties a zero value on Backspace, and ValidateDecimalNumber filters
 * keystrokes. Each helper works on the sender, so the same code serves either box. Enter or OK
 * closes the dialog with DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace SytaVio
{
	public class TransactAdjustForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button bOK;
		public System.Windows.Forms.TextBox tbTransactionID;
		public System.Windows.Forms.TextBox tbTotalAmount;
		public System.Windows.Forms.TextBox tbTipAmount;
		private System.Windows.Forms.Label lblTranID;
		private System.Windows.Forms.Label lblTotalAmount;
		private System.Windows.Forms.Label lblTipAmount;
		private System.Windows.Forms.Label lblTrans;
		private System.Windows.Forms.Label lblAmount;
		private System.ComponentModel.IContainer components = null;

		public TransactAdjustForm(string text = "")
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			AcceptButton = bOK;
		}

		private void tbTipAmount_TextChanged(object sender, EventArgs e)
		{
			HandleTextChanged(sender, e, tbTipAmount_TextChanged);
		}

		/// <summary>
		/// The handler passed in is the one subscribed to this box. It is detached while Text is
		/// reassigned and reattached afterwards, because otherwise the assignment would re-enter
		/// the formatter.
		/// </summary>
		private void HandleTextChanged(object sender, EventArgs e, EventHandler textChangedEvent)
		{
			TextBox txtBox = sender as TextBox;
			decimal number;
			// Digits are taken as cents. For example, "$0.12" plus a typed 5 gives "0125", then
			// 125, then 1.25, then "$1.25".
			string s = txtBox.Text.Replace(",", "").Replace("$", "").Replace(".", "");
			bool parsed = decimal.TryParse(s, out number);
			if (parsed)
			{
				number = number / 100;
				txtBox.TextChanged -= textChangedEvent;
				System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
				System.Globalization.NumberFormatInfo numberFormat = (System.Globalization.NumberFormatInfo)ci.NumberFormat.Clone();
				// A writable en-US copy keeps the symbols fixed whatever the machine culture is,
				// and pattern 2 shows negatives as "$-1.23".
				numberFormat.CurrencyNegativePattern = 2;
				txtBox.Text = string.Format(numberFormat, "{0:C2}", number);
				txtBox.TextChanged += textChangedEvent;
				// Moves the caret to the end so the next digit extends the cents.
				txtBox.Select(txtBox.Text.Length, 0);
			}
		}

		private void tbTotalAmount_TextChanged(object sender, EventArgs e)
		{
            HandleTextChanged(sender, e, tbTotalAmount_TextChanged);
        }

        private void tbTipAmount_KeyDown(object sender, KeyEventArgs e)
        {
            AmountValidation(sender, e);
        }

        private void tbTotalAmount_KeyDown(object sender, KeyEventArgs e)
        {
            AmountValidation(sender, e);
        }

        /// <summary>
        /// Shared Backspace handling for both amount boxes. KeyDown runs before the character is
        /// removed, so "$0.00" parses to 0 and the box is emptied instead of staying at zero.
        /// </summary>
        private void AmountValidation(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Back)
            {
                decimal number;
                var t = sender as TextBox;
                decimal.TryParse(t.Text.Replace("$", "")
                  .Replace(".", "").Replace(",", ""), out number);
                if (!string.IsNullOrWhiteSpace(t.Text) && number == 0)
                {
                    t.Text = string.Empty;
                }
            }
        }

        private void tbTipAmount_KeyPress(object sender, KeyPressEventArgs e)
        {
            ValidateDecimalNumber(sender, e);
        }

        private void tbTotalAmount_KeyPress(object sender, KeyPressEventArgs e)
        {
            ValidateDecimalNumber(sender, e);
        }

        /// <summary>
        /// Accepts digits, Backspace, '.' and '-', but refuses a second '.' or '-'. Formatted text
        /// always contains '.', so a typed '.' is refused once a value has been formatted.
        /// </summary>
        private void ValidateDecimalNumber(object sender, KeyPressEventArgs e)
        {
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
            this.tbTransactionID = new System.Windows.Forms.TextBox();
            this.tbTotalAmount = new System.Windows.Forms.TextBox();
            this.tbTipAmount = new System.Windows.Forms.TextBox();
            this.lblTranID = new System.Windows.Forms.Label();
            this.lblTotalAmount = new System.Windows.Forms.Label();
            this.lblTipAmount = new System.Windows.Forms.Label();
            this.bOK = new System.Windows.Forms.Button();
            this.lblTrans = new System.Windows.Forms.Label();
            this.lblAmount = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // tbTransactionID
            // 
            this.tbTransactionID.Location = new System.Drawing.Point(134, 24);
            this.tbTransactionID.MaxLength = 17;
            this.tbTransactionID.Name = "tbTransactionID";
            this.tbTransactionID.Size = new System.Drawing.Size(212, 20);
            this.tbTransactionID.TabIndex = 0;
            // 
            // tbTotalAmount
            // 
            this.tbTotalAmount.Location = new System.Drawing.Point(134, 61);
            this.tbTotalAmount.MaxLength = 11;
            this.tbTotalAmount.Name = "tbTotalAmount";
            this.tbTotalAmount.Size = new System.Drawing.Size(212, 20);
            this.tbTotalAmount.TabIndex = 1;
            this.tbTotalAmount.TextChanged += new System.EventHandler(this.tbTotalAmount_TextChanged);
            this.tbTotalAmount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbTotalAmount_KeyDown);
            this.tbTotalAmount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbTotalAmount_KeyPress);
            // 
            // tbTipAmount
            // 
            this.tbTipAmount.Location = new System.Drawing.Point(134, 96);
            this.tbTipAmount.MaxLength = 10;
            this.tbTipAmount.Name = "tbTipAmount";
            this.tbTipAmount.Size = new System.Drawing.Size(212, 20);
            this.tbTipAmount.TabIndex = 2;
            this.tbTipAmount.TextChanged += new System.EventHandler(this.tbTipAmount_TextChanged);
            this.tbTipAmount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbTotalAmount_KeyDown);
            this.tbTipAmount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbTotalAmount_KeyPress);
            // 
            // lblTranID
            // 
            this.lblTranID.AutoSize = true;
            this.lblTranID.Location = new System.Drawing.Point(12, 24);
            this.lblTranID.Name = "lblTranID";
            this.lblTranID.Size = new System.Drawing.Size(103, 13);
            this.lblTranID.TabIndex = 0;
            this.lblTranID.Text = "Enter Transaction Id";
            // 
            // lblTotalAmount
            // 
            this.lblTotalAmount.AutoSize = true;
            this.lblTotalAmount.Location = new System.Drawing.Point(12, 61);
            this.lblTotalAmount.Name = "lblTotalAmount";
            this.lblTotalAmount.Size = new System.Drawing.Size(98, 13);
            this.lblTotalAmount.TabIndex = 5;
            this.lblTotalAmount.Text = "Enter Total Amount";
            // 
            // lblTipAmount
            // 
            this.lblTipAmount.AutoSize = true;
            this.lblTipAmount.Location = new System.Drawing.Point(12, 96);
            this.lblTipAmount.Name = "lblTipAmount";
            this.lblTipAmount.Size = new System.Drawing.Size(89, 13);
            this.lblTipAmount.TabIndex = 6;
            this.lblTipAmount.Text = "Enter Tip Amount";
            // 
            // bOK
            // 
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Location = new System.Drawing.Point(271, 138);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(75, 23);
            this.bOK.TabIndex = 3;
            this.bOK.Text = "OK";
            this.bOK.UseVisualStyleBackColor = true;
            // 
            // lblTrans
            // 
            this.lblTrans.AutoSize = true;
            this.lblTrans.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTrans.ForeColor = System.Drawing.Color.Red;
            this.lblTrans.Location = new System.Drawing.Point(110, 22);
            this.lblTrans.Name = "lblTrans";
            this.lblTrans.Size = new System.Drawing.Size(23, 29);
            this.lblTrans.TabIndex = 7;
            this.lblTrans.Text = "*";
            // 
            // lblAmount
            // 
            this.lblAmount.AutoSize = true;
            this.lblAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAmount.ForeColor = System.Drawing.Color.Red;
            this.lblAmount.Location = new System.Drawing.Point(110, 60);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(23, 29);
            this.lblAmount.TabIndex = 8;
            this.lblAmount.Text = "*";
            // 
            // TransactAdjustForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(363, 164);
            this.Controls.Add(this.lblAmount);
            this.Controls.Add(this.lblTrans);
            this.Controls.Add(this.lblTranID);
            this.Controls.Add(this.lblTotalAmount);
            this.Controls.Add(this.lblTipAmount);
            this.Controls.Add(this.tbTransactionID);
            this.Controls.Add(this.tbTotalAmount);
            this.Controls.Add(this.tbTipAmount);
            this.Controls.Add(this.bOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransactAdjustForm";
            this.Text = "Transaction Adjust";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
