/*
 * Wizard page one asks for a connection string. On Next it stores the string in the shared
 * Global.Settings, reads the table names through SchemaHelper, passes them to Step2 and swaps the
 * two forms. An empty box or a failed read keeps the user on this page and shows a message.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace CodeGenerator
{
	public class Step1 : Form
	{
		private IContainer components;
		private Button button3;
		private Button button2;
		private Label label1;
		private TextBox txtConnectionString;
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
			this.label1 = new Label();
			this.txtConnectionString = new TextBox();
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
			this.label1.AutoSize = true;
			this.label1.Location = new Point(4, 8);
			this.label1.Name = "label1";
			this.label1.Size = new Size(152, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "Connection String :";
			this.txtConnectionString.Location = new Point(4, 32);
			this.txtConnectionString.Name = "txtConnectionString";
			this.txtConnectionString.Size = new Size(363, 23);
			this.txtConnectionString.TabIndex = 1;
			base.AutoScaleDimensions = new SizeF(8f, 16f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(379, 325);
			base.ControlBox = false;
			base.Controls.Add(this.button3);
			base.Controls.Add(this.button2);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.txtConnectionString);
			base.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.Margin = new System.Windows.Forms.Padding(4);
			base.Name = "Step1";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Connection";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		public Step1()
		{
			this.InitializeComponent();
		}
		private void button3_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}
		private void button2_Click(object sender, EventArgs e)
		{
			if (this.txtConnectionString.Text == "")
			{
				MessageBox.Show("Please enter the connection string.");
				return;
			}
			Global.Settings.ConnectionString = this.txtConnectionString.Text;
			string[] tables;
			try
			{
				// If the read fails, Settings.ConnectionString keeps the rejected text until a
				// later Next succeeds.
				tables = new SchemaHelper(Global.Settings.ConnectionString).GetTables();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}
			Global.Step2.SetTables(tables);
			Global.Step1.Hide();
			Global.Step2.Show();
		}
	}
}
