/*
 * Wizard page three asks for the T-SQL script file name and whether an existing file should be
 * deleted. Both are stored in Global.Settings.SqlSettings. Next requires a name and goes to Step4;
 * Previous goes back to Step2.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace CodeGenerator
{
	public class Step3 : Form
	{
		private IContainer components;
		private Button button3;
		private Button button2;
		private Button button1;
		private Label label1;
		private TextBox txtFileName;
		private CheckBox chkDeleteFile;
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.button3 = new Button();
			this.button2 = new Button();
			this.button1 = new Button();
			this.label1 = new Label();
			this.txtFileName = new TextBox();
			this.chkDeleteFile = new CheckBox();
			base.SuspendLayout();
			this.button3.Location = new Point(292, 288);
			this.button3.Name = "button3";
			this.button3.Size = new Size(75, 25);
			this.button3.TabIndex = 8;
			this.button3.Text = "Close";
			this.button3.UseVisualStyleBackColor = true;
			this.button3.Click += new EventHandler(this.button3_Click);
			this.button2.Location = new Point(211, 288);
			this.button2.Name = "button2";
			this.button2.Size = new Size(75, 25);
			this.button2.TabIndex = 7;
			this.button2.Text = "Next";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new EventHandler(this.button2_Click);
			this.button1.Location = new Point(130, 288);
			this.button1.Name = "button1";
			this.button1.Size = new Size(75, 25);
			this.button1.TabIndex = 6;
			this.button1.Text = "Previous";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new EventHandler(this.button1_Click);
			this.label1.AutoSize = true;
			this.label1.Location = new Point(4, 8);
			this.label1.Name = "label1";
			this.label1.Size = new Size(144, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "Script File Name :";
			this.txtFileName.Location = new Point(4, 32);
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.Size = new Size(363, 23);
			this.txtFileName.TabIndex = 1;
			this.chkDeleteFile.AutoSize = true;
			this.chkDeleteFile.Location = new Point(4, 64);
			this.chkDeleteFile.Name = "chkDeleteFile";
			this.chkDeleteFile.Size = new Size(184, 21);
			this.chkDeleteFile.TabIndex = 2;
			this.chkDeleteFile.Text = "Delete existing file";
			this.chkDeleteFile.UseVisualStyleBackColor = true;
			base.AutoScaleDimensions = new SizeF(8f, 16f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(379, 325);
			base.ControlBox = false;
			base.Controls.Add(this.button3);
			base.Controls.Add(this.button2);
			base.Controls.Add(this.button1);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.txtFileName);
			base.Controls.Add(this.chkDeleteFile);
			base.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.Margin = new System.Windows.Forms.Padding(4);
			base.Name = "Step3";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "T-SQL File";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		public Step3()
		{
			this.InitializeComponent();
		}
		private void button3_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}
		private void button2_Click(object sender, EventArgs e)
		{
			if (this.txtFileName.Text == "")
			{
				MessageBox.Show("Please enter the script file name.");
				return;
			}
			Global.Settings.SqlSettings.FileName = this.txtFileName.Text;
			// The flag is only stored here; Step7 deletes the file when Generate is pressed.
			Global.Settings.SqlSettings.DeleteExistingFile = this.chkDeleteFile.Checked;
			Global.Step3.Hide();
			Global.Step4.Show();
		}
		private void button1_Click(object sender, EventArgs e)
		{
			Global.Step3.Hide();
			Global.Step2.Show();
		}
	}
}
