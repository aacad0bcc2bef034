/*
 * Modal dialog that asks for a manual replacement text and stores it in ReplaceText on the
 * StandardPunctuation object. DialogResult is OK only for accepted text; Cancel or a rejected
 * entry leaves ReplaceText empty.
 */
using System;
using System.Windows.Forms;
using Symenex.EditingMistakes.Properties;

namespace Symenex.EditingMistakes
{
	public class FrmReplaceManually : Form
	{
		private StandardPunctuation _standardPunctuation;
		private System.ComponentModel.IContainer components;
		private Button btnReplace;
		private Button btnCancel;
		private Label lblTextboxText;
		private TextBox tbReplaceText;
		private Label lblErrorText;

		public FrmReplaceManually(StandardPunctuation standardPunctuation)
		{
			InitializeComponent();
			_standardPunctuation = standardPunctuation;
		}

		private void FrmReplaceManually_Load(object sender, EventArgs e)
		{
			tbReplaceText.Text = String.Empty;
			tbReplaceText.Focus();
			btnReplace.Enabled = true;
			lblTextboxText.Text = Resources.TextboxLabel;
			lblErrorText.Text = Resources.ErrorTextLabel;
			lblErrorText.ForeColor = System.Drawing.Color.Red;
			lblErrorText.Visible = false;
		}

		private void btnReplace_Click(object sender, EventArgs e)
		{
			// Accepted text is non-empty, has no period and is at most 15 characters, a length the
			// textbox MaxLength already caps. For example "eg" passes, while "e.g" fails, which
			// clears the box and shows the error while the dialog stays open.
			if(!tbReplaceText.Text.Contains(".") && tbReplaceText.Text != String.Empty && tbReplaceText.Text.Length <= 15)
			{
				_standardPunctuation.ReplaceText = tbReplaceText.Text;
				DialogResult = DialogResult.OK;
				Close();
			}
			else
			{
				_standardPunctuation.ReplaceText = String.Empty;
				tbReplaceText.Text = string.Empty;
				lblErrorText.Visible = true;
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			_standardPunctuation.ReplaceText = String.Empty;
			DialogResult = DialogResult.Cancel;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnReplace = new Button();
			this.btnCancel = new Button();
			this.lblTextboxText = new Label();
			this.tbReplaceText = new TextBox();
			this.lblErrorText = new Label();
			this.SuspendLayout();
			// 
			// btnReplace
			// 
			this.btnReplace.Location = new System.Drawing.Point(80, 80);
			this.btnReplace.Name = "btnReplace";
			this.btnReplace.Size = new System.Drawing.Size(75, 23);
			this.btnReplace.TabIndex = 0;
			this.btnReplace.Text = "Replace";
			this.btnReplace.UseVisualStyleBackColor = true;
			this.btnReplace.Click += new EventHandler(this.btnReplace_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(187, 80);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// lblTextboxText
			// 
			this.lblTextboxText.AutoSize = true;
			this.lblTextboxText.Location = new System.Drawing.Point(12, 30);
			this.lblTextboxText.Name = "lblTextboxText";
			this.lblTextboxText.Size = new System.Drawing.Size(76, 13);
			this.lblTextboxText.TabIndex = 2;
			this.lblTextboxText.Text = "lblTextboxText";
			this.lblTextboxText.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tbReplaceText
			// 
			this.tbReplaceText.Location = new System.Drawing.Point(152, 27);
			this.tbReplaceText.MaxLength = 15;
			this.tbReplaceText.Name = "tbReplaceText";
			this.tbReplaceText.Size = new System.Drawing.Size(174, 20);
			this.tbReplaceText.TabIndex = 3;
			// 
			// lblErrorText
			// 
			this.lblErrorText.AutoSize = true;
			this.lblErrorText.Location = new System.Drawing.Point(149, 50);
			this.lblErrorText.Name = "lblErrorText";
			this.lblErrorText.Size = new System.Drawing.Size(60, 13);
			this.lblErrorText.TabIndex = 4;
			this.lblErrorText.Text = "lblErrorText";
			this.lblErrorText.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// FrmReplaceManually
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(341, 125);
			this.Controls.Add(this.lblErrorText);
			this.Controls.Add(this.tbReplaceText);
			this.Controls.Add(this.lblTextboxText);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnReplace);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "FrmReplaceManually";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Replace Manually";
			this.Load += new EventHandler(this.FrmReplaceManually_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
