/*
 * Collects a money amount in a small dialog and keeps the text box formatted as US dollars.
 * KeyPress filters characters, KeyDown empties a zero value on Backspace, and TextChanged reads
 * all typed digits as cents, so the amount fills in from the right. Enter or OK closes the dialog
 * with DialogResult.OK.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace SytaVio
{
	public class GiftAddValueForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lbEAV;
		public System.Windows.Forms.TextBox tbEnterPrice;
        private System.Windows.Forms.Button bOK;
		private System.Windows.Forms.Label lblAddCard;
		private System.ComponentModel.IContainer components = null;

		public GiftAddValueForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Enter activates bOK, whose DialogResult is OK, so pressing Enter closes the dialog
			// with OK.
			AcceptButton = bOK;
		}

        private void tbEnterPrice_TextChanged(object sender, EventArgs e)
        {
            var txtBox = sender as TextBox;
            decimal number;
            // Removing '$', ',' and '.' turns the text back into cents. For example, typing 5
            // after "$0.12" gives "$0.125", which becomes "0125", then 125, then 1.25, and finally
            // "$1.25".
            var s = txtBox.Text.Replace(",", "").Replace("$", "").Replace(".", "");
            var parsed = decimal.TryParse(s, out number);
            if (parsed)
            {
                number = number / 100;
                // Detached so that assigning Text below does not re-enter this handler.
                txtBox.TextChanged -= tbEnterPrice_TextChanged;
                System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                // A writable copy of the en-US format fixes '$', ',' and '.' whatever the machine
                // culture is, and pattern 2 shows negatives as "$-1.23".
                System.Globalization.NumberFormatInfo numberFormat = (System.Globalization.NumberFormatInfo)ci.NumberFormat.Clone();
                numberFormat.CurrencyNegativePattern = 2;
                txtBox.Text = string.Format(numberFormat, "{0:C2}", number);
                txtBox.TextChanged += tbEnterPrice_TextChanged;
                txtBox.Select(txtBox.Text.Length, 0);
            }
        }

        private void GiftAddValueForm_Load(object sender, EventArgs e)
        {
            tbEnterPrice.Text =  "";
            tbEnterPrice.SelectionStart = tbEnterPrice.Text.Length;
        }

        private void txtEnterPrice_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyDown runs before Backspace deletes anything, so on "$0.00" the value parses as 0
            // and the box is emptied. The empty text then fails to parse in TextChanged and stays
            // empty.
            if (e.KeyCode == Keys.Back)
            {
                decimal number;
                decimal.TryParse(this.tbEnterPrice.Text.Replace("$", "")
                  .Replace(".", "").Replace(",", ""), out number);
                if (!string.IsNullOrWhiteSpace((sender as TextBox).Text) && number == 0)
                {
                    this.tbEnterPrice.Text = string.Empty;
                }
            }
        }

        private void txtEnterPrice_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Allows digits, Backspace, '.' and '-', and accepts '.' or '-' only if it is not
            // already in the text. Formatted text always holds '.', so a typed '.' is refused once
            // a value has been formatted.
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
            this.lbEAV = new System.Windows.Forms.Label();
            this.tbEnterPrice = new System.Windows.Forms.TextBox();
            this.bOK = new System.Windows.Forms.Button();
            this.lblAddCard = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbEAV
            // 
            this.lbEAV.AutoSize = true;
            this.lbEAV.Location = new System.Drawing.Point(12, 24);
            this.lbEAV.Name = "lbEAV";
            this.lbEAV.Size = new System.Drawing.Size(145, 13);
            this.lbEAV.TabIndex = 2;
            this.lbEAV.Text = "Enter Amount to Add to Card:";
            // 
            // tbEnterPrice
            // 
            this.tbEnterPrice.AcceptsReturn = true;
            this.tbEnterPrice.Location = new System.Drawing.Point(15, 50);
            this.tbEnterPrice.MaxLength = 11;
            this.tbEnterPrice.Name = "tbEnterPrice";
            this.tbEnterPrice.Size = new System.Drawing.Size(199, 20);
            this.tbEnterPrice.TabIndex = 3;
            this.tbEnterPrice.TextChanged += new System.EventHandler(this.tbEnterPrice_TextChanged);
            this.tbEnterPrice.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEnterPrice_KeyDown);
            this.tbEnterPrice.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtEnterPrice_KeyPress);
            // 
            // bOK
            // 
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Location = new System.Drawing.Point(237, 50);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(75, 23);
            this.bOK.TabIndex = 4;
            this.bOK.Text = "OK";
            this.bOK.UseVisualStyleBackColor = true;
            // 
            // lblAddCard
            // 
            this.lblAddCard.AutoSize = true;
            this.lblAddCard.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddCard.ForeColor = System.Drawing.Color.Red;
            this.lblAddCard.Location = new System.Drawing.Point(150, 22);
            this.lblAddCard.Name = "lblAddCard";
            this.lblAddCard.Size = new System.Drawing.Size(23, 29);
            this.lblAddCard.TabIndex = 9;
            this.lblAddCard.Text = "*";
            // 
            // GiftAddValueForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 82);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.tbEnterPrice);
            this.Controls.Add(this.lbEAV);
            this.Controls.Add(this.lblAddCard);
            this.Name = "GiftAddValueForm";
            this.Text = "Gift Add Value";
            this.Load += new System.EventHandler(this.GiftAddValueForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
