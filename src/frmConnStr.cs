/*
 * Dialog that collects a database connection string. On load it relabels its controls and reads
 * three messages from localized resources, the two links fill the text box with the sample
 * strings, and OK keeps the text only when DBOperation.TestConnectionString accepts it. The caller
 * reads connString after the dialog returns OK, while the Close button is set to return
 * DialogResult.No.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace DorlaNix
{
	/// <summary>
	/// FrmConnStr 的摘要说明。
	/// </summary>
	public class frmConnStr : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Label labConstr;
        private System.Windows.Forms.TextBox txtConnStr;
        private System.Windows.Forms.LinkLabel lnkNoTrust;
        private System.Windows.Forms.LinkLabel lnkTrust;
        private System.Windows.Forms.Button butClose;
        private System.Windows.Forms.OpenFileDialog openFileRel;
        private System.Windows.Forms.Button butOK;

        DorlaNix.Res.cScreenRes res;

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public frmConnStr()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
            InitializeComponent();
            res = new DorlaNix.Res.cScreenRes();

        }


        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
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
            labConstr = new System.Windows.Forms.Label();
            txtConnStr = new System.Windows.Forms.TextBox();
            lnkNoTrust = new System.Windows.Forms.LinkLabel();
            lnkTrust = new System.Windows.Forms.LinkLabel();
            butClose = new System.Windows.Forms.Button();
            openFileRel = new System.Windows.Forms.OpenFileDialog();
            butOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labConstr
            // 
            labConstr.AutoSize = true;
            labConstr.Location = new System.Drawing.Point(10, 33);
            labConstr.Name = "labConstr";
            labConstr.Size = new System.Drawing.Size(113, 12);
            labConstr.TabIndex = 13;
            labConstr.Text = "Connection String:";
            // 
            // txtConnStr
            // 
            txtConnStr.Location = new System.Drawing.Point(12, 48);
            txtConnStr.Name = "txtConnStr";
            txtConnStr.Size = new System.Drawing.Size(340, 21);
            txtConnStr.TabIndex = 12;
            // 
            // lnkNoTrust
            // 
            lnkNoTrust.AutoSize = true;
            lnkNoTrust.Location = new System.Drawing.Point(244, 33);
            lnkNoTrust.Name = "lnkNoTrust";
            lnkNoTrust.Size = new System.Drawing.Size(101, 12);
            lnkNoTrust.TabIndex = 10;
            lnkNoTrust.TabStop = true;
            lnkNoTrust.Text = "NoTrust examples";
            lnkNoTrust.Click += new System.EventHandler(this.lnkNoTrust_Click);
            // 
            // lnkTrust
            // 
            lnkTrust.AutoSize = true;
            lnkTrust.Location = new System.Drawing.Point(149, 33);
            lnkTrust.Name = "lnkTrust";
            lnkTrust.Size = new System.Drawing.Size(89, 12);
            lnkTrust.TabIndex = 11;
            lnkTrust.TabStop = true;
            lnkTrust.Text = "Trust examples";
            lnkTrust.Click += new System.EventHandler(this.lnkTrust_Click);
            // 
            // butClose
            // 
            butClose.DialogResult = System.Windows.Forms.DialogResult.No;
            butClose.Location = new System.Drawing.Point(292, 88);
            butClose.Name = "butClose";
            butClose.Size = new System.Drawing.Size(60, 21);
            butClose.TabIndex = 14;
            butClose.Text = "Close";
            butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // openFileRel
            // 
            this.openFileRel.FileName = "openFileDialog1";
            // 
            // butOK
            // 
            butOK.Location = new System.Drawing.Point(226, 88);
            butOK.Name = "butOK";
            butOK.Size = new System.Drawing.Size(60, 21);
            butOK.TabIndex = 14;
            butOK.Text = "Ok";
            butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // frmConnStr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(364, 130);
            this.Controls.Add(lnkTrust);
            this.Controls.Add(lnkNoTrust);
            this.Controls.Add(txtConnStr);
            this.Controls.Add(labConstr);
            this.Controls.Add(butOK);
            this.Controls.Add(butClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmConnStr";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connect Str";
            this.Load += new System.EventHandler(this.frmConnStr_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        #region 需要用到的变量
        /// <summary>
        /// 要连接的数据库的连接字符串
        /// </summary>
        public string connString
        {
            get
            {
                return _connString;
            }
            set
            {
                _connString = value;
            }
        }

        /// <summary>
        /// 要连接的数据库的连接字符串
        /// </summary>
        private string _connString;
        #endregion


        #region 一般事件的处理
        private void frmConnStr_Load(object sender, System.EventArgs e)
        {
            InitControl();            
        }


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

                // Resource tables are keyed as culture name, a colon and the form Name, for
                // example "en-US:frmConnStr"; when the current culture has no table, the designer
                // texts stay and the three messages keep their current values.
                if (ds.Tables[sLanguage + ":" + this.Name] == null)
                {
                    return;
                }
                dt = ds.Tables[sLanguage + ":" + this.Name];

                // Only the first row is read, and each column named after a control supplies that
                // control's caption; a missing column or an empty table throws, and the catch
                // below shows the message.
                this.Text = dt.Rows[0]["frmConnStr"].ToString();
                this.butOK.Text = dt.Rows[0]["butOK"].ToString();                
                this.butClose.Text = dt.Rows[0]["butClose"].ToString();                

                this.labConstr.Text = dt.Rows[0]["labConstr"].ToString();                
                this.lnkTrust.Text = dt.Rows[0]["lnkTrust"].ToString();                
                this.lnkNoTrust.Text = dt.Rows[0]["lnkNoTrust"].ToString();

                // These fields are static, so messages loaded by one instance are shared with
                // every later instance of this dialog.
                sTrust = res.GetMsg("sTrust");
                sNoTrust = res.GetMsg("sNoTrust");
                sConnFail = res.GetMsg("sConnFail");
                
                ds.Dispose();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }            
        }


        /// <summary>
        /// Close form.
        /// </summary>
        private void butClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }


        /// <summary>
        /// Fill Trust Connection String.
        /// </summary>
        private void lnkTrust_Click(object sender, System.EventArgs e)
        {
            txtConnStr.Text = sTrust;
        }


        /// <summary>
        /// Fill No Trust Connection String.
        /// </summary>
        private void lnkNoTrust_Click(object sender, System.EventArgs e)
        {                        
            txtConnStr.Text = sNoTrust;
        }


        /// <summary>
        /// Get Connection String if Test Connection string is valid.
        /// </summary>        
        private void butOK_Click(object sender, System.EventArgs e)
        {            
            // The text is tested before it is stored, so connString only receives a string that
            // passed the test; on failure the dialog stays open and shows the loaded failure
            // message.
            if (DorlaNix.Create.DBOperation.TestConnectionString(txtConnStr.Text))
            {
                this.connString = txtConnStr.Text;
                // OK is the result that separates a confirmed string from the Close button's No.
                this.DialogResult = DialogResult.OK; //执行关闭窗体。
                this.Close(); //关闭窗口
            }
            else//链接失败
                MessageBox.Show(this, sConnFail);
        }
        #endregion


        #region 定义一些变量

        /// <summary>
        /// Each starts empty, so clicking a link before any resources have loaded clears the text
        /// box.
        /// </summary>
        private static string  sTrust="";
        private static string  sNoTrust="";
        private static string  sConnFail="";
        #endregion
	}
}
