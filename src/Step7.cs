/*
 * Final page. Generate reads the settings gathered by earlier pages, and for each chosen table it
 * reads the columns and writes the T-SQL and the C# class. It then writes the helper class once
 * and shows the table count. An exception stops the run and shows its message, and anything
 * already written stays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace CodeGenerator
{
	public class Step7 : Form
	{
		private IContainer components;
		private Button button3;
		private Button button1;
		private Button button4;
		private Label lblResult;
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
			this.button1 = new Button();
			this.button4 = new Button();
			this.lblResult = new Label();
			base.SuspendLayout();
			this.button3.Location = new Point(292, 288);
			this.button3.Name = "button3";
			this.button3.Size = new Size(75, 25);
			this.button3.TabIndex = 8;
			this.button3.Text = "Close";
			this.button3.UseVisualStyleBackColor = true;
			this.button3.Click += new EventHandler(this.button3_Click);
			this.button1.Location = new Point(130, 288);
			this.button1.Name = "button1";
			this.button1.Size = new Size(75, 25);
			this.button1.TabIndex = 6;
			this.button1.Text = "Previous";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new EventHandler(this.button1_Click);
			this.button4.Location = new Point(4, 8);
			this.button4.Name = "button4";
			this.button4.Size = new Size(100, 25);
			this.button4.TabIndex = 0;
			this.button4.Text = "Generate";
			this.button4.UseVisualStyleBackColor = true;
			this.button4.Click += new EventHandler(this.button4_Click);
			this.lblResult.Location = new Point(4, 48);
			this.lblResult.Name = "lblResult";
			this.lblResult.Size = new Size(363, 228);
			this.lblResult.TabIndex = 1;
			base.AutoScaleDimensions = new SizeF(8f, 16f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(379, 325);
			base.ControlBox = false;
			base.Controls.Add(this.button3);
			base.Controls.Add(this.button1);
			base.Controls.Add(this.button4);
			base.Controls.Add(this.lblResult);
			base.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.Margin = new System.Windows.Forms.Padding(4);
			base.Name = "Step7";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Generate";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		public Step7()
		{
			this.InitializeComponent();
		}
		private void button3_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}
		private void button1_Click(object sender, EventArgs e)
		{
			Global.Step7.Hide();
			Global.Step6.Show();
		}
		private void button4_Click(object sender, EventArgs e)
		{
			CodeGeneratorSettings settings = Global.Settings;
			try
			{
				// SqlHelper appends to the script file, so an existing one is deleted here, once.
				if (settings.SqlSettings.DeleteExistingFile)
				{
					File.Delete(settings.SqlSettings.FileName);
				}
				SchemaHelper schema = new SchemaHelper(settings.ConnectionString);
				// After the loop, code holds the last table's CodeHelper, and WriteSqlHelper runs
				// through it once. Step2 refuses Next when no table is checked, so the loop sets
				// code at least once.
				CodeHelper code = null;
				foreach (string table in settings.TableNames)
				{
					List<Column> columns = schema.GetColumns(table);
					new SqlHelper(table, columns, settings).WriteTSQL();
					code = new CodeHelper(table, columns, settings);
					code.WriteCode();
				}
				code.WriteSqlHelper();
				this.lblResult.Text = "Generated code for " + settings.TableNames.Length + " table(s).";
			}
			catch (Exception ex)
			{
				this.lblResult.Text = ex.Message;
			}
		}
	}
}
