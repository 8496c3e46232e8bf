/*
 * Dialog that lists the relations involving one table, shows the details of the selected one, and
 * removes the checked ones on OK. The constructor stores the caller's LocalArray and the table
 * name, fills the list, and then replaces the captions with localized text. Each row's Tag holds
 * the relation's sID, which is used to find the entry in alLocal again. Removals change the array
 * that was passed in, so the caller sees them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorlaNix.Logic.TableLogic.Collect;
using System.Data;
using System.Globalization;
using DorlaNix.Res;

namespace DorlaNix
{
	/// <summary>
	/// frmLocalShow 的摘要说明。
	/// </summary>
	public class frmLocalShow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.Button butOK;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label labTF;
		private System.Windows.Forms.Label labTS;
		private System.Windows.Forms.Label labFF;
		private System.Windows.Forms.Label labFS;
		private System.Windows.Forms.CheckBox chkF;
		private System.Windows.Forms.CheckBox chkS;
		private System.Windows.Forms.ListView lstVewLocal;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The caller's collection, not a copy; butOK_Click removes entries from it directly.
		/// </summary>
		private DorlaNix.Logic.TableLogic.Collect.LocalArray m_alLocal;
		// One font for the table names of every row, released with the form.
		private Font m_fntName = new Font("宋体",15,FontStyle.Bold);

		public frmLocalShow(DorlaNix.Logic.TableLogic.Collect.LocalArray  Local,string Name)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			alLocal = Local;
			sName = Name;
			//
			BindList();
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
				// The key is the culture name plus the form name, for example
				// "en-US:frmLocalShow". When no such table exists, the captions set by the
				// designer stay.
				if(ds.Tables[CurrentCul+":"+this.Name] == null)
				{
					return;
				}
				dt = ds.Tables[CurrentCul+":"+this.Name];
				//Init frmLocalShow
				this.Text = dt.Rows[0]["frmLocalShow"].ToString();
				//Init columnHeader1
				columnHeader1.Text = dt.Rows[0]["columnHeader1"].ToString();
				//Init columnHeader2
				columnHeader2.Text = dt.Rows[0]["columnHeader2"].ToString();
				//Init columnHeader3
				columnHeader3.Text = dt.Rows[0]["columnHeader3"].ToString();
				//Init label1
				label1.Text = dt.Rows[0]["label1"].ToString();
				//Init label2
				label2.Text = dt.Rows[0]["label2"].ToString();
				//Init label3
				label3.Text = dt.Rows[0]["label3"].ToString();
				//Init butOK
				butOK.Text = dt.Rows[0]["butOK"].ToString();
				//Init butCancel
				butCancel.Text = dt.Rows[0]["butCancel"].ToString();
				//Init groupBox1
				groupBox1.Text = dt.Rows[0]["groupBox1"].ToString();
				ds.Dispose();
			}
			catch(Exception e)
			{
				// A missing column lands here; the captions set before it keep their new text.
				MessageBox.Show(e.Message);
			}
		}


		public LocalArray alLocal
		{
			set
			{
				m_alLocal=value;
			}
			get
			{
				return m_alLocal;
			}
		}


		private string m_sName;

		public string sName
		{
			set
			{
				m_sName=value;
			}
			get
			{
				return m_sName;
			}
		}


		private void BindList()
		{
			for(int i = 0;i<alLocal.Count;i++)
			{
				DorlaNix.Logic.TableLogic.Collect.Local local = alLocal[i];
				string sID = local.sID;
				// The sID is read as two table names joined by '_'. An sID without '_' makes t[1]
				// throw.
				string[] t = sID.Split('_');
				if(t[0] == sName || t[1] == sName)
				{
					System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem();
					// The number is the entry's 1-based position in alLocal, so filtered entries
					// leave gaps in the numbering.
					lvi.Text = System.Convert.ToString(i + 1);
					lvi.Checked = false;//默认为不选择
					lvi.Tag = local.sID;
					lvi.SubItems.Add(local.sTableUserName_F,Color.DarkBlue,Color.White,m_fntName);
					lvi.SubItems.Add(local.sTableUserName_S,Color.DarkBlue,Color.White,m_fntName);
					// Entries whose second table is "none" are built but never added to the list.
					if(local.sTableName_S != "none")
					{
						//判断oracle数据库中不存在的关联，在此处进行过滤。
						lstVewLocal.Items.Add(lvi);
					}
				}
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
				// The shared row font is released only on an explicit dispose.
				m_fntName.Dispose();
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
			this.chkF = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.labTF = new System.Windows.Forms.Label();
			this.labTS = new System.Windows.Forms.Label();
			this.labFF = new System.Windows.Forms.Label();
			this.labFS = new System.Windows.Forms.Label();
			this.chkS = new System.Windows.Forms.CheckBox();
			this.butCancel = new System.Windows.Forms.Button();
			this.butOK = new System.Windows.Forms.Button();
			this.lstVewLocal = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkF);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.labTF);
			this.groupBox1.Controls.Add(this.labTS);
			this.groupBox1.Controls.Add(this.labFF);
			this.groupBox1.Controls.Add(this.labFS);
			this.groupBox1.Controls.Add(this.chkS);
			this.groupBox1.Location = new System.Drawing.Point(8, 168);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(312, 112);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Relation Info";
			// 
			// chkF
			// 
			this.chkF.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.chkF.Enabled = false;
			this.chkF.ForeColor = System.Drawing.SystemColors.Highlight;
			this.chkF.Location = new System.Drawing.Point(90, 80);
			this.chkF.Name = "chkF";
			this.chkF.Size = new System.Drawing.Size(16, 24);
			this.chkF.TabIndex = 1;
			this.chkF.UseVisualStyleBackColor = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(17, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "Table:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(4, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(83, 12);
			this.label2.TabIndex = 0;
			this.label2.Text = "Relate Field:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(17, 85);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(29, 12);
			this.label3.TabIndex = 0;
			this.label3.Text = "Key:";
			// 
			// labTF
			// 
			this.labTF.Location = new System.Drawing.Point(88, 32);
			this.labTF.Name = "labTF";
			this.labTF.Size = new System.Drawing.Size(96, 24);
			this.labTF.TabIndex = 0;
			// 
			// labTS
			// 
			this.labTS.Location = new System.Drawing.Point(193, 32);
			this.labTS.Name = "labTS";
			this.labTS.Size = new System.Drawing.Size(96, 24);
			this.labTS.TabIndex = 0;
			// 
			// labFF
			// 
			this.labFF.Location = new System.Drawing.Point(88, 56);
			this.labFF.Name = "labFF";
			this.labFF.Size = new System.Drawing.Size(96, 24);
			this.labFF.TabIndex = 0;
			// 
			// labFS
			// 
			this.labFS.Location = new System.Drawing.Point(193, 56);
			this.labFS.Name = "labFS";
			this.labFS.Size = new System.Drawing.Size(96, 24);
			this.labFS.TabIndex = 0;
			// 
			// chkS
			// 
			this.chkS.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.chkS.Enabled = false;
			this.chkS.ForeColor = System.Drawing.SystemColors.Highlight;
			this.chkS.Location = new System.Drawing.Point(194, 80);
			this.chkS.Name = "chkS";
			this.chkS.Size = new System.Drawing.Size(16, 24);
			this.chkS.TabIndex = 1;
			this.chkS.UseVisualStyleBackColor = false;
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(256, 296);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(64, 23);
			this.butCancel.TabIndex = 3;
			this.butCancel.Text = "Cancel";
			this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
			// 
			// butOK
			// 
			this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butOK.Location = new System.Drawing.Point(166, 296);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(90, 23);
			this.butOK.TabIndex = 2;
			this.butOK.Text = "Del Select";
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			// 
			// lstVewLocal
			// 
			this.lstVewLocal.AllowColumnReorder = true;
			this.lstVewLocal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lstVewLocal.CheckBoxes = true;
			this.lstVewLocal.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
			this.lstVewLocal.FullRowSelect = true;
			this.lstVewLocal.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lstVewLocal.Location = new System.Drawing.Point(8, 8);
			this.lstVewLocal.MultiSelect = false;
			this.lstVewLocal.Name = "lstVewLocal";
			this.lstVewLocal.Size = new System.Drawing.Size(312, 146);
			this.lstVewLocal.TabIndex = 4;
			this.lstVewLocal.UseCompatibleStateImageBehavior = false;
			this.lstVewLocal.View = System.Windows.Forms.View.Details;
			this.lstVewLocal.SelectedIndexChanged += new System.EventHandler(this.lstVewLocal_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "No.";
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Table";
			this.columnHeader2.Width = 120;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Relate Table";
			this.columnHeader3.Width = 130;
			// 
			// frmLocalShow
			// 
			this.AcceptButton = this.butOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(330, 330);
			this.Controls.Add(this.lstVewLocal);
			this.Controls.Add(this.butCancel);
			this.Controls.Add(this.butOK);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLocalShow";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Relation Show";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private void butCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void lstVewLocal_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// MultiSelect is off, so the first selected item is the only one.
			for(int i = 0;i<lstVewLocal.Items.Count;i++)
			{
				ListViewItem item = lstVewLocal.Items[i];
				if(item.Selected)
				{
					// Both boxes are cleared first, so a relation with neither key flag shows both
					// unchecked.
					chkF.Checked = false;
					chkS.Checked = false;
					for(int j = 0;j<alLocal.Count;j++)
					{		
						if(alLocal[j].sID == (string)item.Tag)
						{
							labFF.Text = alLocal[j].sTableName_F_KeyUserName;
							labFS.Text = alLocal[j].sTableName_S_KeyUserName;
							labTF.Text = alLocal[j].sTableUserName_F;
							labTS.Text = alLocal[j].sTableUserName_S;
							
							// First checks chkF, Second checks chkS, and Double checks both.
							if(alLocal[j].eKeyIn == Local.eKeyIns.First ||Local.eKeyIns.Double == alLocal[j].eKeyIn)
							{
								chkF.Checked = true;
							}
							if(Local.eKeyIns.Second == alLocal[j].eKeyIn ||Local.eKeyIns.Double == alLocal[j].eKeyIn)
							{
								chkS.Checked = true;
							}
														
						}
					}
					return;
				}
			}
		}

		private void butOK_Click(object sender, System.EventArgs e)
		{
			// For each checked row, entries in alLocal whose sID matches the row's Tag are
			// removed. The button's DialogResult then closes the dialog.
			for(int i = 0;i<lstVewLocal.Items.Count;i++)
			{
				ListViewItem item = lstVewLocal.Items[i];
				if(item.Checked)
				{					
					for(int j = 0;j<alLocal.Count;j++)
					{		
						if(alLocal[j].sID == (string)item.Tag)
						{
							alLocal.RemoveAt(j);
						}
					}
				}
			}
		}
	}
}
