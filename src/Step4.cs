/*
 * Wizard page for stored procedure naming and script options. Next copies the prefix, the seven
 * suffixes and three flags into Global.Settings.SqlSettings, then swaps to Step5. Previous swaps
 * back to Step3, and Close exits the application.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace CodeGenerator
{
	public class Step4 : Form
	{
		private IContainer components;
		private Button button3;
		private Button button2;
		private Button button1;
		private TextBox txtSuffix7;
		private Label label30;
		private TextBox txtSuffix6;
		private Label label28;
		private CheckBox chkPKInInsert;
		private CheckBox chkDrop;
		private TextBox txtSuffix5;
		private TextBox txtSuffix4;
		private TextBox txtSuffix3;
		private TextBox txtSuffix2;
		private TextBox txtSuffix1;
		private TextBox txtStProcPrefix;
		private Label label12;
		private Label label13;
		private Label label14;
		private Label label15;
		private Label label16;
		private Label label17;
		private Label label18;
		private CheckBox checkBox1;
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
			this.txtSuffix7 = new TextBox();
			this.label30 = new Label();
			this.txtSuffix6 = new TextBox();
			this.label28 = new Label();
			this.chkPKInInsert = new CheckBox();
			this.chkDrop = new CheckBox();
			this.txtSuffix5 = new TextBox();
			this.txtSuffix4 = new TextBox();
			this.txtSuffix3 = new TextBox();
			this.txtSuffix2 = new TextBox();
			this.txtSuffix1 = new TextBox();
			this.txtStProcPrefix = new TextBox();
			this.label12 = new Label();
			this.label13 = new Label();
			this.label14 = new Label();
			this.label15 = new Label();
			this.label16 = new Label();
			this.label17 = new Label();
			this.label18 = new Label();
			this.checkBox1 = new CheckBox();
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
			this.txtSuffix7.Enabled = false;
			this.txtSuffix7.Location = new Point(211, 197);
			this.txtSuffix7.Name = "txtSuffix7";
			this.txtSuffix7.Size = new Size(136, 23);
			this.txtSuffix7.TabIndex = 50;
			this.txtSuffix7.Text = "RemoveByFK";
			this.label30.AutoSize = true;
			this.label30.Location = new Point(28, 197);
			this.label30.Name = "label30";
			this.label30.Size = new Size(183, 17);
			this.label30.TabIndex = 49;
			this.label30.Text = "DELETE BY FK Procedure :";
			this.txtSuffix6.Enabled = false;
			this.txtSuffix6.Location = new Point(211, 173);
			this.txtSuffix6.Name = "txtSuffix6";
			this.txtSuffix6.Size = new Size(136, 23);
			this.txtSuffix6.TabIndex = 48;
			this.txtSuffix6.Text = "GetByFK";
			this.label28.AutoSize = true;
			this.label28.Location = new Point(29, 173);
			this.label28.Name = "label28";
			this.label28.Size = new Size(182, 17);
			this.label28.TabIndex = 47;
			this.label28.Text = "SELECT BY FK Procedure :";
			this.chkPKInInsert.AutoSize = true;
			this.chkPKInInsert.Location = new Point(29, 250);
			this.chkPKInInsert.Name = "chkPKInInsert";
			this.chkPKInInsert.Size = new Size(291, 21);
			this.chkPKInInsert.TabIndex = 46;
			this.chkPKInInsert.Text = "Include Primary Key in INSERT Procedure";
			this.chkPKInInsert.UseVisualStyleBackColor = true;
			this.chkDrop.AutoSize = true;
			this.chkDrop.Location = new Point(29, 229);
			this.chkDrop.Name = "chkDrop";
			this.chkDrop.Size = new Size(204, 21);
			this.chkDrop.TabIndex = 45;
			this.chkDrop.Text = "Generate DROP statements";
			this.chkDrop.UseVisualStyleBackColor = true;
			this.txtSuffix5.Location = new Point(211, 149);
			this.txtSuffix5.Name = "txtSuffix5";
			this.txtSuffix5.Size = new Size(136, 23);
			this.txtSuffix5.TabIndex = 44;
			this.txtSuffix5.Text = "GetByPK";
			this.txtSuffix4.Location = new Point(211, 125);
			this.txtSuffix4.Name = "txtSuffix4";
			this.txtSuffix4.Size = new Size(136, 23);
			this.txtSuffix4.TabIndex = 43;
			this.txtSuffix4.Text = "GetAll";
			this.txtSuffix3.Location = new Point(211, 101);
			this.txtSuffix3.Name = "txtSuffix3";
			this.txtSuffix3.Size = new Size(136, 23);
			this.txtSuffix3.TabIndex = 42;
			this.txtSuffix3.Text = "RemoveByPK";
			this.txtSuffix2.Location = new Point(211, 77);
			this.txtSuffix2.Name = "txtSuffix2";
			this.txtSuffix2.Size = new Size(136, 23);
			this.txtSuffix2.TabIndex = 41;
			this.txtSuffix2.Text = "Modify";
			this.txtSuffix1.Location = new Point(211, 53);
			this.txtSuffix1.Name = "txtSuffix1";
			this.txtSuffix1.Size = new Size(136, 23);
			this.txtSuffix1.TabIndex = 40;
			this.txtSuffix1.Text = "Add";
			this.txtStProcPrefix.Location = new Point(211, 8);
			this.txtStProcPrefix.Name = "txtStProcPrefix";
			this.txtStProcPrefix.Size = new Size(136, 23);
			this.txtStProcPrefix.TabIndex = 39;
			this.label12.AutoSize = true;
			this.label12.Location = new Point(28, 149);
			this.label12.Name = "label12";
			this.label12.Size = new Size(183, 17);
			this.label12.TabIndex = 38;
			this.label12.Text = "SELECT BY PK Procedure :";
			this.label13.AutoSize = true;
			this.label13.Location = new Point(43, 125);
			this.label13.Name = "label13";
			this.label13.Size = new Size(168, 17);
			this.label13.TabIndex = 37;
			this.label13.Text = "SELECT ALL Procedure :";
			this.label14.AutoSize = true;
			this.label14.Location = new Point(71, 101);
			this.label14.Name = "label14";
			this.label14.Size = new Size(140, 17);
			this.label14.TabIndex = 36;
			this.label14.Text = "DELETE Procedure :";
			this.label15.AutoSize = true;
			this.label15.Location = new Point(69, 77);
			this.label15.Name = "label15";
			this.label15.Size = new Size(142, 17);
			this.label15.TabIndex = 35;
			this.label15.Text = "UPDATE Procedure :";
			this.label16.AutoSize = true;
			this.label16.Location = new Point(75, 53);
			this.label16.Name = "label16";
			this.label16.Size = new Size(136, 17);
			this.label16.TabIndex = 34;
			this.label16.Text = "INSERT Procedure :";
			this.label17.AutoSize = true;
			this.label17.Location = new Point(4, 32);
			this.label17.Name = "label17";
			this.label17.Size = new Size(71, 17);
			this.label17.TabIndex = 33;
			this.label17.Text = "Suffix for :";
			this.label18.AutoSize = true;
			this.label18.Location = new Point(4, 8);
			this.label18.Name = "label18";
			this.label18.Size = new Size(167, 17);
			this.label18.TabIndex = 32;
			this.label18.Text = "Stored Procedure Prefix :";
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new Point(12, 175);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new Size(15, 14);
			this.checkBox1.TabIndex = 71;
			this.checkBox1.UseVisualStyleBackColor = true;
			this.checkBox1.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
			base.AutoScaleDimensions = new SizeF(8f, 16f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(379, 325);
			base.ControlBox = false;
			base.Controls.Add(this.checkBox1);
			base.Controls.Add(this.txtSuffix7);
			base.Controls.Add(this.label30);
			base.Controls.Add(this.txtSuffix6);
			base.Controls.Add(this.label28);
			base.Controls.Add(this.chkPKInInsert);
			base.Controls.Add(this.chkDrop);
			base.Controls.Add(this.txtSuffix5);
			base.Controls.Add(this.txtSuffix4);
			base.Controls.Add(this.txtSuffix3);
			base.Controls.Add(this.txtSuffix2);
			base.Controls.Add(this.txtSuffix1);
			base.Controls.Add(this.txtStProcPrefix);
			base.Controls.Add(this.label12);
			base.Controls.Add(this.label13);
			base.Controls.Add(this.label14);
			base.Controls.Add(this.label15);
			base.Controls.Add(this.label16);
			base.Controls.Add(this.label17);
			base.Controls.Add(this.label18);
			base.Controls.Add(this.button3);
			base.Controls.Add(this.button2);
			base.Controls.Add(this.button1);
			base.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.Margin = new System.Windows.Forms.Padding(4);
			base.Name = "Step4";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "T-SQL Options";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		public Step4()
		{
			this.InitializeComponent();
		}
		private void button3_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}
		private void button2_Click(object sender, EventArgs e)
		{
			Global.Settings.SqlSettings.Prefix = this.txtStProcPrefix.Text;
			// Order matters, because each suffix is identified by its position: insert, update,
			// delete, select all, select by PK, select by FK, delete by FK. The FK suffixes are
			// copied even while their boxes are disabled.
			Global.Settings.SqlSettings.Suffixes = new string[]
			{
				this.txtSuffix1.Text,
				this.txtSuffix2.Text,
				this.txtSuffix3.Text,
				this.txtSuffix4.Text,
				this.txtSuffix5.Text,
				this.txtSuffix6.Text,
				this.txtSuffix7.Text
			};
			Global.Settings.SqlSettings.GenerateDropStatements = this.chkDrop.Checked;
			Global.Settings.SqlSettings.IncludePrimaryKeyInInsert = this.chkPKInInsert.Checked;
			// checkBox1 has no caption and sits beside the SELECT BY FK label.
			Global.Settings.SqlSettings.GenerateScriptForFKProcedures = this.checkBox1.Checked;
			Global.Step4.Hide();
			Global.Step5.Show();
		}
		private void button1_Click(object sender, EventArgs e)
		{
			Global.Step4.Hide();
			Global.Step3.Show();
		}
		private void checkBox1_CheckedChanged(object sender, EventArgs e)
		{
			// Flips the current state rather than reading Checked. It stays in step with the box
			// because both text boxes start disabled and the box starts unchecked.
			this.txtSuffix6.Enabled = !this.txtSuffix6.Enabled;
			this.txtSuffix7.Enabled = !this.txtSuffix7.Enabled;
		}
	}
}
