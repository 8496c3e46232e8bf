/*
 * A dialog that shows a relation type between two tables and the table and field on each side, for
 * the user to confirm with OK or Cancel. The relation type comes through the constructor, and the
 * table and field names come through the four public read-only text boxes. On Load the form first
 * shows the enum name of the type. It then replaces its captions and the type text with those of
 * the current culture from cScreenRes, when a table for that culture and form exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using DorlaNix.Logic.TableLogic.Collect;
using DorlaNix.Res;

namespace DorlaNix
{
	/// <summary>
	/// frmCreateLocalInfo 确认两表之间新建的关系。
	/// </summary>
	public class frmCreateLocalInfo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label labLocal;
		public System.Windows.Forms.TextBox txtFirstTableName;
		public System.Windows.Forms.TextBox txtSecondTableName;
		public System.Windows.Forms.TextBox txtFirstKey;
		public System.Windows.Forms.TextBox txtSecondKey;
		private System.Windows.Forms.Button butOK;
		private System.Windows.Forms.Button butCancel;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Local.eLocals m_eLocal;

		public frmCreateLocalInfo(Local.eLocals eLocal)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			// Set before Load fires, because both the Load handler and InitControl read it.
			local = eLocal;
		}

		/// <summary>
		/// 关系类型
		/// </summary>
		public Local.eLocals local
		{
			set
			{
				m_eLocal=value;
			}
			get
			{
				return m_eLocal;
			}
		}

		private void frmCreateLocalInfo_Load(object sender, System.EventArgs e)
		{
			// The designer text of the type is the enum name, replaced below by the culture's text.
			labLocal.Text = local.ToString();
			InitControl();
		}

		private void InitControl()
		{
			try
			{
				DataSet ds = new DataSet();
				DataTable dt = new DataTable();
				String CurrentCul = CultureInfo.CurrentCulture.Name;
				cScreenRes screenRes = new cScreenRes();
				ds = screenRes.GetRes();
				// With no table for this culture, the designer texts stay.
				if(ds.Tables[CurrentCul+":"+this.Name] == null)
				{
					return;
				}
				// The table key is the culture name, a colon and the form name, for example
				// "en-US:frmCreateLocalInfo". Only the first row is read, with one column per
				// control. A missing column throws, and the catch below shows the message and
				// leaves the later controls untranslated.
				dt = ds.Tables[CurrentCul+":"+this.Name];
				this.Text = dt.Rows[0]["frmCreateLocalInfo"].ToString();
				butOK.Text = dt.Rows[0]["butOK"].ToString();
				butCancel.Text = dt.Rows[0]["butCancel"].ToString();
				groupBox1.Text = dt.Rows[0]["groupBox1"].ToString();
				groupBox2.Text = dt.Rows[0]["groupBox2"].ToString();
				groupBox3.Text = dt.Rows[0]["groupBox3"].ToString();
				label1.Text = dt.Rows[0]["label1"].ToString();
				label2.Text = dt.Rows[0]["label2"].ToString();
				label3.Text = dt.Rows[0]["label3"].ToString();
				label4.Text = dt.Rows[0]["label4"].ToString();
				// A relation type outside these four cases keeps the enum name set by the Load
				// handler.
				switch(local)
				{
					case Local.eLocals.One_One:
						labLocal.Text = screenRes.GetMsg("sOneOne");
						break;
					case Local.eLocals.One_More:
						labLocal.Text = screenRes.GetMsg("sOneMore");
						break;
					case Local.eLocals.More_One:
						labLocal.Text = screenRes.GetMsg("sMoreOne");
						break;
					case Local.eLocals.More_More:
						labLocal.Text = screenRes.GetMsg("sMoreMore");
						break;
				}
				ds.Dispose();
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.labLocal = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtFirstTableName = new System.Windows.Forms.TextBox();
			this.txtFirstKey = new System.Windows.Forms.TextBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtSecondTableName = new System.Windows.Forms.TextBox();
			this.txtSecondKey = new System.Windows.Forms.TextBox();
			this.butOK = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.labLocal);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(312, 44);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Relation Type";
			// 
			// labLocal
			// 
			this.labLocal.Location = new System.Drawing.Point(12, 18);
			this.labLocal.Name = "labLocal";
			this.labLocal.Size = new System.Drawing.Size(288, 18);
			this.labLocal.TabIndex = 0;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.txtFirstTableName);
			this.groupBox2.Controls.Add(this.txtFirstKey);
			this.groupBox2.Location = new System.Drawing.Point(8, 60);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(152, 112);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Table";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "Table:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 62);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(41, 12);
			this.label2.TabIndex = 0;
			this.label2.Text = "Field:";
			// 
			// txtFirstTableName
			// 
			this.txtFirstTableName.Location = new System.Drawing.Point(8, 34);
			this.txtFirstTableName.Name = "txtFirstTableName";
			this.txtFirstTableName.ReadOnly = true;
			this.txtFirstTableName.Size = new System.Drawing.Size(136, 21);
			this.txtFirstTableName.TabIndex = 1;
			// 
			// txtFirstKey
			// 
			this.txtFirstKey.Location = new System.Drawing.Point(8, 78);
			this.txtFirstKey.Name = "txtFirstKey";
			this.txtFirstKey.ReadOnly = true;
			this.txtFirstKey.Size = new System.Drawing.Size(136, 21);
			this.txtFirstKey.TabIndex = 2;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.txtSecondTableName);
			this.groupBox3.Controls.Add(this.txtSecondKey);
			this.groupBox3.Location = new System.Drawing.Point(168, 60);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(152, 112);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Relate Table";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 18);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(41, 12);
			this.label3.TabIndex = 0;
			this.label3.Text = "Table:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 62);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(41, 12);
			this.label4.TabIndex = 0;
			this.label4.Text = "Field:";
			// 
			// txtSecondTableName
			// 
			this.txtSecondTableName.Location = new System.Drawing.Point(8, 34);
			this.txtSecondTableName.Name = "txtSecondTableName";
			this.txtSecondTableName.ReadOnly = true;
			this.txtSecondTableName.Size = new System.Drawing.Size(136, 21);
			this.txtSecondTableName.TabIndex = 1;
			// 
			// txtSecondKey
			// 
			this.txtSecondKey.Location = new System.Drawing.Point(8, 78);
			this.txtSecondKey.Name = "txtSecondKey";
			this.txtSecondKey.ReadOnly = true;
			this.txtSecondKey.Size = new System.Drawing.Size(136, 21);
			this.txtSecondKey.TabIndex = 2;
			// 
			// butOK
			// 
			this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butOK.Location = new System.Drawing.Point(186, 184);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(64, 23);
			this.butOK.TabIndex = 3;
			this.butOK.Text = "OK";
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(256, 184);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(64, 23);
			this.butCancel.TabIndex = 4;
			this.butCancel.Text = "Cancel";
			// 
			// frmCreateLocalInfo
			// 
			this.AcceptButton = this.butOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(330, 218);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.butOK);
			this.Controls.Add(this.butCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCreateLocalInfo";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Relation";
			this.Load += new System.EventHandler(this.frmCreateLocalInfo_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
