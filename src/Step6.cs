/*
 * Output page for the C# files. It takes a required folder name and two options: whether to delete
 * existing files and whether the connection string belongs in a config file. All three are stored
 * in Global.Settings.CodeSettings. Next goes to Step7; Previous goes back to Step5.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace CodeGenerator
{
	public class Step6 : Form
	{
		private IContainer components;
		private Button button3;
		private Button button2;
		private Button button1;
		private Label label1;
		private TextBox txtFolderName;
		private CheckBox chkDeleteFiles;
		private CheckBox chkConnectionStringInConfig;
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
			this.txtFolderName = new TextBox();
			this.chkDeleteFiles = new CheckBox();
			this.chkConnectionStringInConfig = new CheckBox();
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
			this.label1.Size = new Size(120, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "Output Folder :";
			this.txtFolderName.Location = new Point(4, 32);
			this.txtFolderName.Name = "txtFolderName";
			this.txtFolderName.Size = new Size(363, 23);
			this.txtFolderName.TabIndex = 1;
			this.chkDeleteFiles.AutoSize = true;
			this.chkDeleteFiles.Location = new Point(4, 64);
			this.chkDeleteFiles.Name = "chkDeleteFiles";
			this.chkDeleteFiles.Size = new Size(192, 21);
			this.chkDeleteFiles.TabIndex = 2;
			this.chkDeleteFiles.Text = "Delete existing files";
			this.chkDeleteFiles.UseVisualStyleBackColor = true;
			this.chkConnectionStringInConfig.AutoSize = true;
			this.chkConnectionStringInConfig.Location = new Point(4, 88);
			this.chkConnectionStringInConfig.Name = "chkConnectionStringInConfig";
			this.chkConnectionStringInConfig.Size = new Size(280, 21);
			this.chkConnectionStringInConfig.TabIndex = 3;
			this.chkConnectionStringInConfig.Text = "Connection string in config file";
			this.chkConnectionStringInConfig.UseVisualStyleBackColor = true;
			base.AutoScaleDimensions = new SizeF(8f, 16f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(379, 325);
			base.ControlBox = false;
			base.Controls.Add(this.button3);
			base.Controls.Add(this.button2);
			base.Controls.Add(this.button1);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.txtFolderName);
			base.Controls.Add(this.chkDeleteFiles);
			base.Controls.Add(this.chkConnectionStringInConfig);
			base.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.Margin = new System.Windows.Forms.Padding(4);
			base.Name = "Step6";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "C# Files";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		public Step6()
		{
			this.InitializeComponent();
		}
		private void button3_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}
		private void button2_Click(object sender, EventArgs e)
		{
			// Only an empty box is refused; this page does not check that the folder exists.
			if (this.txtFolderName.Text == "")
			{
				MessageBox.Show("Please enter the output folder.");
				return;
			}
			Global.Settings.CodeSettings.FolderName = this.txtFolderName.Text;
			Global.Settings.CodeSettings.DeleteExistingFiles = this.chkDeleteFiles.Checked;
			Global.Settings.CodeSettings.ConnectionStringInConfig = this.chkConnectionStringInConfig.Checked;
			Global.Step6.Hide();
			Global.Step7.Show();
		}
		private void button1_Click(object sender, EventArgs e)
		{
			Global.Step6.Hide();
			Global.Step5.Show();
		}
	}
}
