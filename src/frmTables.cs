/*
 * Table picker opened from frmTableLocal. The constructor queries the database named by the
 * parent's sConnStr, lists every table whose Id is not already in the caller's list, and loads
 * localized captions. Each OK click passes the selected table's Id and name to the parent's
 * AddControl and removes that entry, so a table can be added only once per dialog; Close simply
 * closes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace DorlaNix
{
	/// <summary>
	/// frmTables 的摘要说明。
	/// </summary>
	public class frmTables : System.Windows.Forms.Form
	{
        DorlaNix.Create.DBOperation dbo; 
        /// <summary>
        /// Runs parallel to lstTables.Items: position n holds the Id of the table shown at list
        /// position n, so entries are added and removed in both together.
        /// </summary>
        System.Collections.ArrayList alLstTables;
        System.Windows.Forms.Button butCancel;
        System.Windows.Forms.Button butOK;
        System.Windows.Forms.ListBox lstTables;
        private string[] m_sTableName;                                  //窗口中显示的Table列表
        /// <summary>
        /// The caller's list of Ids already placed on the parent; it is only read here and is not
        /// updated as tables are added.
        /// </summary>
        private System.Collections.ArrayList m_alTableName;		        //传入模块已存在的TableStrName的数组列表
        private System.Windows.Forms.Form m_FrmFather;		            //父窗体

        DorlaNix.Res.cScreenRes res;
        private static string sNoneSelected; 
        private static string sInfo;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// frmFather must be a frmTableLocal because InitTables and butOK_Click cast it; InitTables
        /// runs outside any try, so a database error propagates out of the constructor.
        /// </summary>
        public frmTables(System.Windows.Forms.Form frmFather, System.Collections.ArrayList alHasTableName)
	    {   
	        //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();

            FrmFather = frmFather;
            alTableName = alHasTableName;
            InitTables(alHasTableName);

            res = new DorlaNix.Res.cScreenRes();

            InitControl();
        }

        #region 一般方法处理

        private void InitControl()
        {
            try
            {
                DataSet ds = new DataSet();
                DataTable dt = new DataTable();

                //得到当前操作系统的语言特性   cn=zh-CN en=en-US
                string sLanguage = System.Globalization.CultureInfo.CurrentCulture.Name;

                DorlaNix.Res.cScreenRes res = new DorlaNix.Res.cScreenRes();
                ds = res.GetRes();

                // When the current culture has no table, the designer captions stay and
                // sNoneSelected and sInfo keep whatever an earlier instance loaded, null at first.
                if (ds.Tables[sLanguage + ":" + this.Name] == null)
                {
                    return;
                }
                dt = ds.Tables[sLanguage + ":" + this.Name];

                this.Text = dt.Rows[0]["frmTables"].ToString();                
                this.butOK.Text = dt.Rows[0]["butOK"].ToString();
                this.butCancel.Text = dt.Rows[0]["butCancel"].ToString();

                ds.Dispose();

                sNoneSelected = res.GetMsg("sNoneSelected");
                sInfo = res.GetMsg("sInfo");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        
        public System.Windows.Forms.Form FrmFather
        {
            get
            {
                return m_FrmFather;
            }
            set
            {
                m_FrmFather = value;
            }
        }


        private System.Collections.ArrayList alTableName
        {
            get
            {
                return m_alTableName;
            }
            set
            {
                m_alTableName = value;
            }
        }

        private string[] sTableName
        {
            get
            {
                return m_sTableName;
            }
            set
            {
                m_sTableName = value;
            }
        }

        /// <summary>
        /// 窗体Form_Load事件,加载并显示某个含有不定数量Table_Name的数据集
        /// </summary>
        private void InitTables(System.Collections.ArrayList alHasTables)
        {
            alLstTables = new ArrayList();

            dbo = new DorlaNix.Create.DBOperation(((frmTableLocal)FrmFather).sConnStr);            
            // Each row of the first returned table must carry Name and Id columns.
            DataSet ds = dbo.GetTableInfo("-1","");            
            if (ds.Tables[0].Rows.Count<1) return ;
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                string stab = ds.Tables[0].Rows[i]["Name"].ToString();
                string stabid = ds.Tables[0].Rows[i]["Id"].ToString();
                // Filtering compares Ids, not names: if the caller passes ["12"], the row with Id
                // 12 is skipped and every other row is listed.
                if (!HasTable(stabid))
                {
                    lstTables.Items.Add(stab);
                    alLstTables.Add(stabid);
                }
            }
        }


        //检测是否有这个表
        private bool HasTable(string sName)
        {
            // Linear scan over each item's ToString, so Ids held as numbers in the caller's list
            // still match their string form.
            for (int i = 0; i < this.alTableName.Count; i++)
            {
                if (this.alTableName[i].ToString() == sName)
                {
                    return true;
                }
            }
            return false;
        }
	    #endregion
        
        #region 按钮事件处理方法
        /// <summary>
        /// //把所选择的表加入选表框中
        /// </summary>
        private void butOK_Click(object sender, System.EventArgs e)
        {   
            // SelectedIndex is -1 when nothing is selected; the user is told so and nothing is
            // added.
            if (lstTables.SelectedIndex == -1)
            {
                MessageBox.Show(this, sNoneSelected, sInfo, MessageBoxButtons.OK, MessageBoxIcon.Information); 
                return;
            }
            else
            {
                ((DorlaNix.frmTableLocal)FrmFather).AddControl(alLstTables[lstTables.SelectedIndex].ToString(), lstTables.SelectedItem.ToString());
                // The Id is removed before the list item because both RemoveAt calls read
                // SelectedIndex, which refers to the chosen entry only while that item is still in
                // the list.
                alLstTables.RemoveAt(lstTables.SelectedIndex);
                lstTables.Items.RemoveAt(lstTables.SelectedIndex);
            }            
        }
        //关闭按钮事件处理
        private void butCancel_Click(object sender, System.EventArgs e)
        {
            this.Close(); //关闭窗口
        }
        #endregion    

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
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
            this.butCancel = new System.Windows.Forms.Button();
            this.butOK = new System.Windows.Forms.Button();
            this.lstTables = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(229, 266);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(64, 23);
            this.butCancel.TabIndex = 3;
            this.butCancel.Text = "Close";
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(148, 266);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(80, 23);
            this.butOK.TabIndex = 2;
            this.butOK.Text = "Add Select";
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // lstTables
            // 
            this.lstTables.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lstTables.ItemHeight = 12;
            this.lstTables.Location = new System.Drawing.Point(5, 6);
            this.lstTables.Name = "lstTables";
            this.lstTables.Size = new System.Drawing.Size(288, 242);
            this.lstTables.TabIndex = 4;
            // 
            // frmTables
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(298, 298);
            this.Controls.Add(this.lstTables);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "frmTables";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Tables";
            this.ResumeLayout(false);

        }
        #endregion


	}
}
