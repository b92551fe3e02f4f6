namespace SytaVio
{
    partial class ConfigPanelForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkEnableAutomation = new System.Windows.Forms.CheckBox();
            this.pnlAutomation = new System.Windows.Forms.Panel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.lblBaseAmount = new System.Windows.Forms.Label();
            this.txtBaseAmount = new System.Windows.Forms.TextBox();
            this.lblIncrementDecrement = new System.Windows.Forms.Label();
            this.cbIncrementDecrement = new System.Windows.Forms.ComboBox();
            this.txtIncrementValue = new System.Windows.Forms.TextBox();
            this.lblIteration = new System.Windows.Forms.Label();
            this.txtIteration = new System.Windows.Forms.TextBox();
            this.lblAutomationTipAmount = new System.Windows.Forms.Label();
            this.txtAutomationTipAmount = new System.Windows.Forms.TextBox();
            this.lblTipIncDec = new System.Windows.Forms.Label();
            this.cbTipIncDec = new System.Windows.Forms.ComboBox();
            this.txtTipIncrementValue = new System.Windows.Forms.TextBox();
            this.lblTaxPercentage = new System.Windows.Forms.Label();
            this.txtTaxPercentage = new System.Windows.Forms.TextBox();
            this.lblTransactionOption = new System.Windows.Forms.Label();
            this.cbTransactionOption = new System.Windows.Forms.ComboBox();
            this.txtStartValue = new System.Windows.Forms.TextBox();
            this.lblTo = new System.Windows.Forms.Label();
            this.txtEndValue = new System.Windows.Forms.TextBox();
            this.lblAutomationResultPath = new System.Windows.Forms.Label();
            this.txtAutomationResultPath = new System.Windows.Forms.TextBox();
            this.btnAutomationResultPath = new System.Windows.Forms.Button();
            this.chkUseSSL = new System.Windows.Forms.CheckBox();
            this.lblHostName = new System.Windows.Forms.Label();
            this.txtHostName = new System.Windows.Forms.TextBox();
            this.btnRestorePorticoTimeout = new System.Windows.Forms.Button();
            this.pnlAutomation.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkEnableAutomation
            // 
            this.chkEnableAutomation.AutoSize = true;
            this.chkEnableAutomation.Location = new System.Drawing.Point(12, 12);
            this.chkEnableAutomation.Name = "chkEnableAutomation";
            this.chkEnableAutomation.Size = new System.Drawing.Size(120, 17);
            this.chkEnableAutomation.TabIndex = 0;
            this.chkEnableAutomation.Text = "Enable Automation";
            this.chkEnableAutomation.CheckedChanged += new System.EventHandler(this.chkEnableAutomation_CheckedChanged);
            // 
            // pnlAutomation
            // 
            this.pnlAutomation.Controls.Add(this.lblBaseAmount);
            this.pnlAutomation.Controls.Add(this.txtBaseAmount);
            this.pnlAutomation.Controls.Add(this.lblIncrementDecrement);
            this.pnlAutomation.Controls.Add(this.cbIncrementDecrement);
            this.pnlAutomation.Controls.Add(this.txtIncrementValue);
            this.pnlAutomation.Controls.Add(this.lblIteration);
            this.pnlAutomation.Controls.Add(this.txtIteration);
            this.pnlAutomation.Controls.Add(this.lblAutomationTipAmount);
            this.pnlAutomation.Controls.Add(this.txtAutomationTipAmount);
            this.pnlAutomation.Controls.Add(this.lblTipIncDec);
            this.pnlAutomation.Controls.Add(this.cbTipIncDec);
            this.pnlAutomation.Controls.Add(this.txtTipIncrementValue);
            this.pnlAutomation.Controls.Add(this.lblTaxPercentage);
            this.pnlAutomation.Controls.Add(this.txtTaxPercentage);
            this.pnlAutomation.Controls.Add(this.lblTransactionOption);
            this.pnlAutomation.Controls.Add(this.cbTransactionOption);
            this.pnlAutomation.Controls.Add(this.txtStartValue);
            this.pnlAutomation.Controls.Add(this.lblTo);
            this.pnlAutomation.Controls.Add(this.txtEndValue);
            this.pnlAutomation.Controls.Add(this.lblAutomationResultPath);
            this.pnlAutomation.Controls.Add(this.txtAutomationResultPath);
            this.pnlAutomation.Controls.Add(this.btnAutomationResultPath);
            this.pnlAutomation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAutomation.Location = new System.Drawing.Point(12, 35);
            this.pnlAutomation.Name = "pnlAutomation";
            this.pnlAutomation.Size = new System.Drawing.Size(490, 245);
            this.pnlAutomation.TabIndex = 1;
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(474, 8);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(28, 23);
            this.btnHelp.TabIndex = 2;
            this.btnHelp.Text = "?";
            this.btnHelp.UseVisualStyleBackColor = true;
            // 
            // lblBaseAmount
            // 
            this.lblBaseAmount.AutoSize = true;
            this.lblBaseAmount.Location = new System.Drawing.Point(10, 13);
            this.lblBaseAmount.Name = "lblBaseAmount";
            this.lblBaseAmount.Size = new System.Drawing.Size(70, 13);
            this.lblBaseAmount.TabIndex = 0;
            this.lblBaseAmount.Text = "Base Amount:";
            // 
            // txtBaseAmount
            // 
            this.txtBaseAmount.Location = new System.Drawing.Point(130, 10);
            this.txtBaseAmount.MaxLength = 11;
            this.txtBaseAmount.Name = "txtBaseAmount";
            this.txtBaseAmount.Size = new System.Drawing.Size(100, 20);
            this.txtBaseAmount.TabIndex = 1;
            this.txtBaseAmount.TextChanged += new System.EventHandler(this.txtBaseAmount_TextChanged);
            this.txtBaseAmount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBaseAmount_KeyDown);
            this.txtBaseAmount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBaseAmount_KeyPress);
            // 
            // lblIncrementDecrement
            // 
            this.lblIncrementDecrement.AutoSize = true;
            this.lblIncrementDecrement.Location = new System.Drawing.Point(10, 41);
            this.lblIncrementDecrement.Name = "lblIncrementDecrement";
            this.lblIncrementDecrement.Size = new System.Drawing.Size(84, 13);
            this.lblIncrementDecrement.TabIndex = 2;
            this.lblIncrementDecrement.Text = "Amount Change:";
            // 
            // cbIncrementDecrement
            // 
            this.cbIncrementDecrement.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbIncrementDecrement.Items.AddRange(new object[] {
            "Select",
            "Increment",
            "Decrement"});
            this.cbIncrementDecrement.Location = new System.Drawing.Point(130, 38);
            this.cbIncrementDecrement.Name = "cbIncrementDecrement";
            this.cbIncrementDecrement.Size = new System.Drawing.Size(100, 21);
            this.cbIncrementDecrement.TabIndex = 3;
            this.cbIncrementDecrement.SelectedValueChanged += new System.EventHandler(this.cbIncrementDecrement_SelectedValueChanged);
            this.cbIncrementDecrement.Enter += new System.EventHandler(this.cbIncrementDecrement_Enter);
            // 
            // txtIncrementValue
            // 
            this.txtIncrementValue.Location = new System.Drawing.Point(240, 38);
            this.txtIncrementValue.MaxLength = 11;
            this.txtIncrementValue.Name = "txtIncrementValue";
            this.txtIncrementValue.Size = new System.Drawing.Size(100, 20);
            this.txtIncrementValue.TabIndex = 4;
            this.txtIncrementValue.TextChanged += new System.EventHandler(this.txtIncrementValue_TextChanged);
            this.txtIncrementValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtIncrementValue_KeyDown);
            this.txtIncrementValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtIncrementValue_KeyPress);
            this.txtIncrementValue.Validated += new System.EventHandler(this.txtIncrementValue_Validated);
            // 
            // lblIteration
            // 
            this.lblIteration.AutoSize = true;
            this.lblIteration.Location = new System.Drawing.Point(10, 69);
            this.lblIteration.Name = "lblIteration";
            this.lblIteration.Size = new System.Drawing.Size(53, 13);
            this.lblIteration.TabIndex = 5;
            this.lblIteration.Text = "Iterations:";
            // 
            // txtIteration
            // 
            this.txtIteration.Location = new System.Drawing.Point(130, 66);
            this.txtIteration.MaxLength = 5;
            this.txtIteration.Name = "txtIteration";
            this.txtIteration.Size = new System.Drawing.Size(100, 20);
            this.txtIteration.TabIndex = 6;
            this.txtIteration.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtIteration_KeyPress);
            // 
            // lblAutomationTipAmount
            // 
            this.lblAutomationTipAmount.AutoSize = true;
            this.lblAutomationTipAmount.Location = new System.Drawing.Point(10, 97);
            this.lblAutomationTipAmount.Name = "lblAutomationTipAmount";
            this.lblAutomationTipAmount.Size = new System.Drawing.Size(64, 13);
            this.lblAutomationTipAmount.TabIndex = 7;
            this.lblAutomationTipAmount.Text = "Tip Amount:";
            // 
            // txtAutomationTipAmount
            // 
            this.txtAutomationTipAmount.Location = new System.Drawing.Point(130, 94);
            this.txtAutomationTipAmount.MaxLength = 11;
            this.txtAutomationTipAmount.Name = "txtAutomationTipAmount";
            this.txtAutomationTipAmount.Size = new System.Drawing.Size(100, 20);
            this.txtAutomationTipAmount.TabIndex = 8;
            this.txtAutomationTipAmount.TextChanged += new System.EventHandler(this.txtAutomationTipAmount_TextChanged);
            this.txtAutomationTipAmount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtAutomationTipAmount_KeyDown);
            this.txtAutomationTipAmount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAutomationTipAmount_KeyPress);
            this.txtAutomationTipAmount.Validating += new System.ComponentModel.CancelEventHandler(this.txtAutomationTipAmount_Validating);
            // 
            // lblTipIncDec
            // 
            this.lblTipIncDec.AutoSize = true;
            this.lblTipIncDec.Location = new System.Drawing.Point(10, 125);
            this.lblTipIncDec.Name = "lblTipIncDec";
            this.lblTipIncDec.Size = new System.Drawing.Size(65, 13);
            this.lblTipIncDec.TabIndex = 9;
            this.lblTipIncDec.Text = "Tip Change:";
            // 
            // cbTipIncDec
            // 
            this.cbTipIncDec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTipIncDec.Items.AddRange(new object[] {
            "Select",
            "Increment",
            "Decrement"});
            this.cbTipIncDec.Location = new System.Drawing.Point(130, 122);
            this.cbTipIncDec.Name = "cbTipIncDec";
            this.cbTipIncDec.Size = new System.Drawing.Size(100, 21);
            this.cbTipIncDec.TabIndex = 10;
            this.cbTipIncDec.SelectedValueChanged += new System.EventHandler(this.cbTipIncDec_SelectedValueChanged);
            this.cbTipIncDec.Enter += new System.EventHandler(this.cbTipIncDec_Enter);
            // 
            // txtTipIncrementValue
            // 
            this.txtTipIncrementValue.Location = new System.Drawing.Point(240, 122);
            this.txtTipIncrementValue.MaxLength = 11;
            this.txtTipIncrementValue.Name = "txtTipIncrementValue";
            this.txtTipIncrementValue.Size = new System.Drawing.Size(100, 20);
            this.txtTipIncrementValue.TabIndex = 11;
            this.txtTipIncrementValue.TextChanged += new System.EventHandler(this.txtTipIncrementValue_TextChanged);
            this.txtTipIncrementValue.Validated += new System.EventHandler(this.txtTipIncrementValue_Validated);
            // 
            // lblTaxPercentage
            // 
            this.lblTaxPercentage.AutoSize = true;
            this.lblTaxPercentage.Location = new System.Drawing.Point(10, 153);
            this.lblTaxPercentage.Name = "lblTaxPercentage";
            this.lblTaxPercentage.Size = new System.Drawing.Size(85, 13);
            this.lblTaxPercentage.TabIndex = 12;
            this.lblTaxPercentage.Text = "Tax Percentage:";
            // 
            // txtTaxPercentage
            // 
            this.txtTaxPercentage.Location = new System.Drawing.Point(130, 150);
            this.txtTaxPercentage.MaxLength = 6;
            this.txtTaxPercentage.Name = "txtTaxPercentage";
            this.txtTaxPercentage.Size = new System.Drawing.Size(100, 20);
            this.txtTaxPercentage.TabIndex = 13;
            this.txtTaxPercentage.TextChanged += new System.EventHandler(this.txtTaxAmount_TextChanged);
            this.txtTaxPercentage.Validating += new System.ComponentModel.CancelEventHandler(this.txtTaxPercentage_Validating);
            // 
            // lblTransactionOption
            // 
            this.lblTransactionOption.AutoSize = true;
            this.lblTransactionOption.Location = new System.Drawing.Point(10, 181);
            this.lblTransactionOption.Name = "lblTransactionOption";
            this.lblTransactionOption.Size = new System.Drawing.Size(71, 13);
            this.lblTransactionOption.TabIndex = 14;
            this.lblTransactionOption.Text = "Transactions:";
            // 
            // cbTransactionOption
            // 
            this.cbTransactionOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTransactionOption.Items.AddRange(new object[] {
            "All",
            "Range"});
            this.cbTransactionOption.Location = new System.Drawing.Point(130, 178);
            this.cbTransactionOption.Name = "cbTransactionOption";
            this.cbTransactionOption.Size = new System.Drawing.Size(100, 21);
            this.cbTransactionOption.TabIndex = 15;
            this.cbTransactionOption.SelectedValueChanged += new System.EventHandler(this.cbTransactionOption_SelectedValueChanged);
            // 
            // txtStartValue
            // 
            this.txtStartValue.Location = new System.Drawing.Point(240, 178);
            this.txtStartValue.MaxLength = 5;
            this.txtStartValue.Name = "txtStartValue";
            this.txtStartValue.Size = new System.Drawing.Size(50, 20);
            this.txtStartValue.TabIndex = 16;
            this.txtStartValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtStartValue_KeyPress);
            // 
            // lblTo
            // 
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new System.Drawing.Point(296, 181);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(16, 13);
            this.lblTo.TabIndex = 17;
            this.lblTo.Text = "to";
            // 
            // txtEndValue
            // 
            this.txtEndValue.Location = new System.Drawing.Point(318, 178);
            this.txtEndValue.MaxLength = 5;
            this.txtEndValue.Name = "txtEndValue";
            this.txtEndValue.Size = new System.Drawing.Size(50, 20);
            this.txtEndValue.TabIndex = 18;
            this.txtEndValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtEndValue_KeyPress);
            // 
            // lblAutomationResultPath
            // 
            this.lblAutomationResultPath.AutoSize = true;
            this.lblAutomationResultPath.Location = new System.Drawing.Point(10, 209);
            this.lblAutomationResultPath.Name = "lblAutomationResultPath";
            this.lblAutomationResultPath.Size = new System.Drawing.Size(65, 13);
            this.lblAutomationResultPath.TabIndex = 19;
            this.lblAutomationResultPath.Text = "Result Path:";
            // 
            // txtAutomationResultPath
            // 
            this.txtAutomationResultPath.Location = new System.Drawing.Point(130, 206);
            this.txtAutomationResultPath.Name = "txtAutomationResultPath";
            this.txtAutomationResultPath.Size = new System.Drawing.Size(300, 20);
            this.txtAutomationResultPath.TabIndex = 20;
            this.txtAutomationResultPath.Validating += new System.ComponentModel.CancelEventHandler(this.txtAutomationResultPath_Validating);
            // 
            // btnAutomationResultPath
            // 
            this.btnAutomationResultPath.Location = new System.Drawing.Point(436, 205);
            this.btnAutomationResultPath.Name = "btnAutomationResultPath";
            this.btnAutomationResultPath.Size = new System.Drawing.Size(44, 23);
            this.btnAutomationResultPath.TabIndex = 21;
            this.btnAutomationResultPath.Text = "...";
            this.btnAutomationResultPath.UseVisualStyleBackColor = true;
            this.btnAutomationResultPath.Click += new System.EventHandler(this.btnAutomationResultPath_Click);
            // 
            // chkUseSSL
            // 
            this.chkUseSSL.AutoSize = true;
            this.chkUseSSL.Location = new System.Drawing.Point(12, 297);
            this.chkUseSSL.Name = "chkUseSSL";
            this.chkUseSSL.Size = new System.Drawing.Size(68, 17);
            this.chkUseSSL.TabIndex = 3;
            this.chkUseSSL.Text = "Use SSL";
            this.chkUseSSL.CheckedChanged += new System.EventHandler(this.chkUseSSL_CheckedChanged);
            // 
            // lblHostName
            // 
            this.lblHostName.AutoSize = true;
            this.lblHostName.Location = new System.Drawing.Point(100, 298);
            this.lblHostName.Name = "lblHostName";
            this.lblHostName.Size = new System.Drawing.Size(63, 13);
            this.lblHostName.TabIndex = 4;
            this.lblHostName.Text = "Host Name:";
            // 
            // txtHostName
            // 
            this.txtHostName.Enabled = false;
            this.txtHostName.Location = new System.Drawing.Point(170, 295);
            this.txtHostName.Name = "txtHostName";
            this.txtHostName.Size = new System.Drawing.Size(200, 20);
            this.txtHostName.TabIndex = 5;
            // 
            // btnRestorePorticoTimeout
            // 
            this.btnRestorePorticoTimeout.Location = new System.Drawing.Point(12, 330);
            this.btnRestorePorticoTimeout.Name = "btnRestorePorticoTimeout";
            this.btnRestorePorticoTimeout.Size = new System.Drawing.Size(180, 23);
            this.btnRestorePorticoTimeout.TabIndex = 6;
            this.btnRestorePorticoTimeout.Text = "Restore Portico Timeout";
            this.btnRestorePorticoTimeout.UseVisualStyleBackColor = true;
            this.btnRestorePorticoTimeout.Click += new System.EventHandler(this.btnRestorePorticoTimeout_Click);
            // 
            // ConfigPanelForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(514, 365);
            this.Controls.Add(this.btnRestorePorticoTimeout);
            this.Controls.Add(this.txtHostName);
            this.Controls.Add(this.lblHostName);
            this.Controls.Add(this.chkUseSSL);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.pnlAutomation);
            this.Controls.Add(this.chkEnableAutomation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigPanelForm";
            this.Text = "Automation Settings";
            this.pnlAutomation.ResumeLayout(false);
            this.pnlAutomation.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkEnableAutomation;
        private System.Windows.Forms.Panel pnlAutomation;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Label lblBaseAmount;
        private System.Windows.Forms.TextBox txtBaseAmount;
        private System.Windows.Forms.Label lblIncrementDecrement;
        private System.Windows.Forms.ComboBox cbIncrementDecrement;
        private System.Windows.Forms.TextBox txtIncrementValue;
        private System.Windows.Forms.Label lblIteration;
        private System.Windows.Forms.TextBox txtIteration;
        private System.Windows.Forms.Label lblAutomationTipAmount;
        private System.Windows.Forms.TextBox txtAutomationTipAmount;
        private System.Windows.Forms.Label lblTipIncDec;
        private System.Windows.Forms.ComboBox cbTipIncDec;
        private System.Windows.Forms.TextBox txtTipIncrementValue;
        private System.Windows.Forms.Label lblTaxPercentage;
        private System.Windows.Forms.TextBox txtTaxPercentage;
        private System.Windows.Forms.Label lblTransactionOption;
        private System.Windows.Forms.ComboBox cbTransactionOption;
        private System.Windows.Forms.TextBox txtStartValue;
        private System.Windows.Forms.Label lblTo;
        private System.Windows.Forms.TextBox txtEndValue;
        private System.Windows.Forms.Label lblAutomationResultPath;
        private System.Windows.Forms.TextBox txtAutomationResultPath;
        private System.Windows.Forms.Button btnAutomationResultPath;
        private System.Windows.Forms.CheckBox chkUseSSL;
        private System.Windows.Forms.Label lblHostName;
        private System.Windows.Forms.TextBox txtHostName;
        private System.Windows.Forms.Button btnRestorePorticoTimeout;
    }
}
