/*
 * Asks for the id of an earlier transaction in a fixed dialog. The id is typed into
 * tbReferenceNumber with no filtering or formatting, and Enter or OK closes the dialog with
 * DialogResult.OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SytaVio
{
	public class RefundForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button bOK;
		/// <summary>
		/// Public so the typed id can be read once the dialog has closed.
		/// </summary>
		public System.Windows.Forms.TextBox tbReferenceNumber;
		private System.Windows.Forms.Label lblERN;
		private System.ComponentModel.IContainer components = null;

		public RefundForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			AcceptButton = bOK;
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
            this.tbReferenceNumber = new System.Windows.Forms.TextBox();
            this.lblERN = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // bOK
            // 
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Location = new System.Drawing.Point(255, 42);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(75, 23);
            this.bOK.TabIndex = 1;
            this.bOK.Text = "OK";
            this.bOK.UseVisualStyleBackColor = true;
            // 
            // tbReferenceNumber
            // 
            this.tbReferenceNumber.Location = new System.Drawing.Point(128, 15);
            this.tbReferenceNumber.Name = "tbReferenceNumber";
            this.tbReferenceNumber.Size = new System.Drawing.Size(192, 20);
            this.tbReferenceNumber.TabIndex = 0;
            // 
            // lblERN
            // 
            this.lblERN.AutoSize = true;
            this.lblERN.Location = new System.Drawing.Point(12, 19);
            this.lblERN.Name = "lblERN";
            this.lblERN.Size = new System.Drawing.Size(114, 13);
            this.lblERN.TabIndex = 7;
            this.lblERN.Text = "Orginal Transaction Id:";
            // 
            // RefundForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(338, 76);
            this.Controls.Add(this.tbReferenceNumber);
            this.Controls.Add(this.lblERN);
            this.Controls.Add(this.bOK);
            this.Name = "RefundForm";
            this.Text = "Refund";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
