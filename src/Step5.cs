/*
 * C# options page. It copies the namespace, class prefix and suffix, the names of seven generated
 * data-access methods and the select methods' return type into the CodeSettings taken from
 * Global.Settings. The method boxes start with default names and the return type starts at
 * SqlDataReader. None of the boxes is checked, so empty text is stored as it is. Previous goes
 * back to Step4 and Next goes on to Step6.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace CodeGenerator
{
	public class Step5 : Form
	{
		private IContainer components;
		private Button button3;
		private Button button2;
		private Button button1;
		private Label label1;
		private TextBox txtNamespace;
		private Label label2;
		private TextBox txtClassPrefix;
		private Label label3;
		private TextBox txtClassSuffix;
		private Label label4;
		private TextBox txtInsert;
		private Label label5;
		private TextBox txtUpdate;
		private Label label6;
		private TextBox txtDelete;
		private Label label7;
		private TextBox txtDeleteByFK;
		private Label label8;
		private TextBox txtSelectAll;
		private Label label9;
		private TextBox txtSelectByPK;
		private Label label10;
		private TextBox txtSelectByFK;
		private Label label11;
		private ComboBox cboReturnType;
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
			this.txtNamespace = new TextBox();
			this.label2 = new Label();
			this.txtClassPrefix = new TextBox();
			this.label3 = new Label();
			this.txtClassSuffix = new TextBox();
			this.label4 = new Label();
			this.txtInsert = new TextBox();
			this.label5 = new Label();
			this.txtUpdate = new TextBox();
			this.label6 = new Label();
			this.txtDelete = new TextBox();
			this.label7 = new Label();
			this.txtDeleteByFK = new TextBox();
			this.label8 = new Label();
			this.txtSelectAll = new TextBox();
			this.label9 = new Label();
			this.txtSelectByPK = new TextBox();
			this.label10 = new Label();
			this.txtSelectByFK = new TextBox();
			this.label11 = new Label();
			this.cboReturnType = new ComboBox();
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
			this.label1.Size = new Size(88, 17);
			this.label1.TabIndex = 9;
			this.label1.Text = "Namespace :";
			this.txtNamespace.Location = new Point(211, 8);
			this.txtNamespace.Name = "txtNamespace";
			this.txtNamespace.Size = new Size(156, 23);
			this.txtNamespace.TabIndex = 10;
			this.label2.AutoSize = true;
			this.label2.Location = new Point(4, 32);
			this.label2.Name = "label2";
			this.label2.Size = new Size(112, 17);
			this.label2.TabIndex = 11;
			this.label2.Text = "Class Prefix :";
			this.txtClassPrefix.Location = new Point(211, 32);
			this.txtClassPrefix.Name = "txtClassPrefix";
			this.txtClassPrefix.Size = new Size(156, 23);
			this.txtClassPrefix.TabIndex = 12;
			this.label3.AutoSize = true;
			this.label3.Location = new Point(4, 56);
			this.label3.Name = "label3";
			this.label3.Size = new Size(112, 17);
			this.label3.TabIndex = 13;
			this.label3.Text = "Class Suffix :";
			this.txtClassSuffix.Location = new Point(211, 56);
			this.txtClassSuffix.Name = "txtClassSuffix";
			this.txtClassSuffix.Size = new Size(156, 23);
			this.txtClassSuffix.TabIndex = 14;
			this.label4.AutoSize = true;
			this.label4.Location = new Point(4, 80);
			this.label4.Name = "label4";
			this.label4.Size = new Size(120, 17);
			this.label4.TabIndex = 15;
			this.label4.Text = "INSERT Method :";
			this.txtInsert.Location = new Point(211, 80);
			this.txtInsert.Name = "txtInsert";
			this.txtInsert.Size = new Size(156, 23);
			this.txtInsert.TabIndex = 16;
			this.txtInsert.Text = "Add";
			this.label5.AutoSize = true;
			this.label5.Location = new Point(4, 104);
			this.label5.Name = "label5";
			this.label5.Size = new Size(120, 17);
			this.label5.TabIndex = 17;
			this.label5.Text = "UPDATE Method :";
			this.txtUpdate.Location = new Point(211, 104);
			this.txtUpdate.Name = "txtUpdate";
			this.txtUpdate.Size = new Size(156, 23);
			this.txtUpdate.TabIndex = 18;
			this.txtUpdate.Text = "Modify";
			this.label6.AutoSize = true;
			this.label6.Location = new Point(4, 128);
			this.label6.Name = "label6";
			this.label6.Size = new Size(120, 17);
			this.label6.TabIndex = 19;
			this.label6.Text = "DELETE Method :";
			this.txtDelete.Location = new Point(211, 128);
			this.txtDelete.Name = "txtDelete";
			this.txtDelete.Size = new Size(156, 23);
			this.txtDelete.TabIndex = 20;
			this.txtDelete.Text = "RemoveByPK";
			this.label7.AutoSize = true;
			this.label7.Location = new Point(4, 152);
			this.label7.Name = "label7";
			this.label7.Size = new Size(168, 17);
			this.label7.TabIndex = 21;
			this.label7.Text = "DELETE BY FK Method :";
			this.txtDeleteByFK.Location = new Point(211, 152);
			this.txtDeleteByFK.Name = "txtDeleteByFK";
			this.txtDeleteByFK.Size = new Size(156, 23);
			this.txtDeleteByFK.TabIndex = 22;
			this.txtDeleteByFK.Text = "RemoveByFK";
			this.label8.AutoSize = true;
			this.label8.Location = new Point(4, 176);
			this.label8.Name = "label8";
			this.label8.Size = new Size(152, 17);
			this.label8.TabIndex = 23;
			this.label8.Text = "SELECT ALL Method :";
			this.txtSelectAll.Location = new Point(211, 176);
			this.txtSelectAll.Name = "txtSelectAll";
			this.txtSelectAll.Size = new Size(156, 23);
			this.txtSelectAll.TabIndex = 24;
			this.txtSelectAll.Text = "GetAll";
			this.label9.AutoSize = true;
			this.label9.Location = new Point(4, 200);
			this.label9.Name = "label9";
			this.label9.Size = new Size(168, 17);
			this.label9.TabIndex = 25;
			this.label9.Text = "SELECT BY PK Method :";
			this.txtSelectByPK.Location = new Point(211, 200);
			this.txtSelectByPK.Name = "txtSelectByPK";
			this.txtSelectByPK.Size = new Size(156, 23);
			this.txtSelectByPK.TabIndex = 26;
			this.txtSelectByPK.Text = "GetByPK";
			this.label10.AutoSize = true;
			this.label10.Location = new Point(4, 224);
			this.label10.Name = "label10";
			this.label10.Size = new Size(168, 17);
			this.label10.TabIndex = 27;
			this.label10.Text = "SELECT BY FK Method :";
			this.txtSelectByFK.Location = new Point(211, 224);
			this.txtSelectByFK.Name = "txtSelectByFK";
			this.txtSelectByFK.Size = new Size(156, 23);
			this.txtSelectByFK.TabIndex = 28;
			this.txtSelectByFK.Text = "GetByFK";
			this.label11.AutoSize = true;
			this.label11.Location = new Point(4, 248);
			this.label11.Name = "label11";
			this.label11.Size = new Size(160, 17);
			this.label11.TabIndex = 29;
			this.label11.Text = "Select Return Type :";
			this.cboReturnType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboReturnType.Location = new Point(211, 248);
			this.cboReturnType.Items.AddRange(new object[] { "SqlDataReader", "DataSet", "DataTable", "DataView" });
			this.cboReturnType.Name = "cboReturnType";
			this.cboReturnType.SelectedIndex = 0;
			this.cboReturnType.Size = new Size(156, 24);
			this.cboReturnType.TabIndex = 30;
			base.AutoScaleDimensions = new SizeF(8f, 16f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(379, 325);
			base.ControlBox = false;
			base.Controls.Add(this.button3);
			base.Controls.Add(this.button2);
			base.Controls.Add(this.button1);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.txtNamespace);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.txtClassPrefix);
			base.Controls.Add(this.label3);
			base.Controls.Add(this.txtClassSuffix);
			base.Controls.Add(this.label4);
			base.Controls.Add(this.txtInsert);
			base.Controls.Add(this.label5);
			base.Controls.Add(this.txtUpdate);
			base.Controls.Add(this.label6);
			base.Controls.Add(this.txtDelete);
			base.Controls.Add(this.label7);
			base.Controls.Add(this.txtDeleteByFK);
			base.Controls.Add(this.label8);
			base.Controls.Add(this.txtSelectAll);
			base.Controls.Add(this.label9);
			base.Controls.Add(this.txtSelectByPK);
			base.Controls.Add(this.label10);
			base.Controls.Add(this.txtSelectByFK);
			base.Controls.Add(this.label11);
			base.Controls.Add(this.cboReturnType);
			base.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.Margin = new System.Windows.Forms.Padding(4);
			base.Name = "Step5";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "C# Options";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		public Step5()
		{
			this.InitializeComponent();
		}
		private void button3_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}
		private void button2_Click(object sender, EventArgs e)
		{
			// cboReturnType is a DropDownList preset to index 0, so its SelectedIndex is 0 to 3
			// here and never -1.
			CodeSettings settings = Global.Settings.CodeSettings;
			settings.Namespace = this.txtNamespace.Text;
			settings.ClassPrefix = this.txtClassPrefix.Text;
			settings.ClassSuffix = this.txtClassSuffix.Text;
			settings.InsertMethodName = this.txtInsert.Text;
			settings.UpdateMethodName = this.txtUpdate.Text;
			settings.DeleteMethodName = this.txtDelete.Text;
			settings.DeleteByFKMethodName = this.txtDeleteByFK.Text;
			settings.SelectAllMethodName = this.txtSelectAll.Text;
			settings.SelectByPKMethodName = this.txtSelectByPK.Text;
			settings.SelectByFKMethodName = this.txtSelectByFK.Text;
			// The items are the enum's names in its order, so the index is the value.
			settings.SelectMethodReturnType = (SelectMethodReturnType)this.cboReturnType.SelectedIndex;
			Global.Step5.Hide();
			Global.Step6.Show();
		}
		private void button1_Click(object sender, EventArgs e)
		{
			Global.Step5.Hide();
			Global.Step4.Show();
		}
	}
}
