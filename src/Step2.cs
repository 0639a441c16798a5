/*
 * Wizard page two shows the tables found by Step1 as a checklist. On Next it copies the checked
 * names, in list order, into Global.Settings.TableNames and moves on to Step3. Previous returns to
 * Step1, whose Next reloads the list through SetTables and drops any earlier checks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace CodeGenerator
{
	public class Step2 : Form
	{
		private IContainer components;
		private Button button3;
		private Button button2;
		private Button button1;
		private Label label1;
		private CheckedListBox clbTables;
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
			this.clbTables = new CheckedListBox();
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
			this.label1.Size = new Size(64, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "Tables :";
			this.clbTables.CheckOnClick = true;
			this.clbTables.Location = new Point(4, 32);
			this.clbTables.Name = "clbTables";
			this.clbTables.Size = new Size(363, 244);
			this.clbTables.TabIndex = 1;
			base.AutoScaleDimensions = new SizeF(8f, 16f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(379, 325);
			base.ControlBox = false;
			base.Controls.Add(this.button3);
			base.Controls.Add(this.button2);
			base.Controls.Add(this.button1);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.clbTables);
			base.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.Margin = new System.Windows.Forms.Padding(4);
			base.Name = "Step2";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Tables";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		public Step2()
		{
			this.InitializeComponent();
		}
		private void button3_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}
		private void button2_Click(object sender, EventArgs e)
		{
			if (this.clbTables.CheckedItems.Count == 0)
			{
				MessageBox.Show("Please select at least one table.");
				return;
			}
			// A new array sized to the checked count replaces any earlier selection rather than
			// adding to it.
			Global.Settings.TableNames = new string[this.clbTables.CheckedItems.Count];
			this.clbTables.CheckedItems.CopyTo(Global.Settings.TableNames, 0);
			Global.Step2.Hide();
			Global.Step3.Show();
		}
		private void button1_Click(object sender, EventArgs e)
		{
			Global.Step2.Hide();
			Global.Step1.Show();
		}
		/// <summary>
		/// Lists the tables that Step1 read, none checked.
		/// </summary>
		public void SetTables(string[] tables)
		{
			this.clbTables.Items.Clear();
			this.clbTables.Items.AddRange(tables);
		}
	}
}
