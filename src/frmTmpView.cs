/*
 * Shows three text resources on separate tabs. When the form loads, it reads the SqlProcedure,
 * SamplesOpDBClass and SamplesSerializeClass entries from the DorlaNix.CommandBar resources of the
 * running assembly and puts each into a multiline textbox that fills its tab.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;


namespace DorlaNix
{
    /// <summary>
    /// 查看模板文件窗口
    /// </summary>
    public class frmTmpView : System.Windows.Forms.Form
    {

        private System.Windows.Forms.TabControl tabFileView;
        private System.Windows.Forms.TabPage tpProc;
        private System.Windows.Forms.TabPage tpSamplesOpDBClass;
        private System.Windows.Forms.TabPage tpSamplesSerializeClass;
        private System.Windows.Forms.TextBox txtProc;
        private System.Windows.Forms.TextBox txtSamplesOpDBClass;
        private System.Windows.Forms.TextBox txtSamplesSerializeClass;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        public frmTmpView()
        {
            // InitializeComponent builds the tabs and textboxes and subscribes the Load handler,
            // so it must run before the form is shown.
            InitializeComponent();

        }

        /// <summary>
        /// The resource names used here must match entries in the embedded resource file.
        /// </summary>
        private void frmTmpView_Load(object sender, EventArgs e)
        {
            // *创建资源管理器对象
            ResourceManager rm = new ResourceManager("DorlaNix.CommandBar", Assembly.GetExecutingAssembly());
            // *根据资源名获取相应的对象
            object objProc = rm.GetObject("SqlProcedure");
            object objSamplesOpDB = rm.GetObject("SamplesOpDBClass");
            object objSamplesSerialize = rm.GetObject("SamplesSerializeClass");

            // *将对象转换为文本，并赋值给TextBox组件
            txtProc.Text = Convert.ToString(objProc);
            // Convert.ToString turns a null from GetObject into an empty string, so a missing
            // entry shows a blank tab.
            txtSamplesOpDBClass.Text = Convert.ToString(objSamplesOpDB);
            txtSamplesSerializeClass.Text = Convert.ToString(objSamplesSerialize);
        }



        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.tabFileView = new System.Windows.Forms.TabControl();
            this.tpProc = new System.Windows.Forms.TabPage();
            this.tpSamplesOpDBClass = new System.Windows.Forms.TabPage();
            this.tpSamplesSerializeClass = new System.Windows.Forms.TabPage();
            this.txtProc = new System.Windows.Forms.TextBox();
            this.txtSamplesOpDBClass = new System.Windows.Forms.TextBox();
            this.txtSamplesSerializeClass = new System.Windows.Forms.TextBox();
            this.tabFileView.SuspendLayout();
            this.tpProc.SuspendLayout();
            this.tpSamplesOpDBClass.SuspendLayout();
            this.tpSamplesSerializeClass.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabFileView
            // 
            this.tabFileView.Controls.Add(this.tpProc);
            this.tabFileView.Controls.Add(this.tpSamplesOpDBClass);
            this.tabFileView.Controls.Add(this.tpSamplesSerializeClass);
            this.tabFileView.Location = new System.Drawing.Point(1, 1);
            this.tabFileView.Name = "tabFileView";
            this.tabFileView.SelectedIndex = 0;
            this.tabFileView.Size = new System.Drawing.Size(383, 391);
            this.tabFileView.TabIndex = 0;
            // 
            // tpProc
            // 
            this.tpProc.Controls.Add(this.txtProc);
            this.tpProc.Location = new System.Drawing.Point(4, 21);
            this.tpProc.Name = "tpProc";
            this.tpProc.Padding = new System.Windows.Forms.Padding(3);
            this.tpProc.Size = new System.Drawing.Size(375, 366);
            this.tpProc.TabIndex = 0;
            this.tpProc.Text = "Proc";
            this.tpProc.UseVisualStyleBackColor = true;
            // 
            // tpSamplesOpDBClass
            // 
            this.tpSamplesOpDBClass.Controls.Add(this.txtSamplesOpDBClass);
            this.tpSamplesOpDBClass.Location = new System.Drawing.Point(4, 21);
            this.tpSamplesOpDBClass.Name = "tpSamplesOpDBClass";
            this.tpSamplesOpDBClass.Padding = new System.Windows.Forms.Padding(3);
            this.tpSamplesOpDBClass.Size = new System.Drawing.Size(375, 366);
            this.tpSamplesOpDBClass.TabIndex = 1;
            this.tpSamplesOpDBClass.Text = "SamplesOpDBClass";
            this.tpSamplesOpDBClass.UseVisualStyleBackColor = true;
            // 
            // tpSamplesSerializeClass
            // 
            this.tpSamplesSerializeClass.Controls.Add(this.txtSamplesSerializeClass);
            this.tpSamplesSerializeClass.Location = new System.Drawing.Point(4, 21);
            this.tpSamplesSerializeClass.Name = "tpSamplesSerializeClass";
            this.tpSamplesSerializeClass.Padding = new System.Windows.Forms.Padding(3);
            this.tpSamplesSerializeClass.Size = new System.Drawing.Size(375, 366);
            this.tpSamplesSerializeClass.TabIndex = 2;
            this.tpSamplesSerializeClass.Text = "SamplesSerializeClass";
            this.tpSamplesSerializeClass.UseVisualStyleBackColor = true;
            // 
            // txtProc
            // 
            this.txtProc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtProc.Location = new System.Drawing.Point(3, 3);
            this.txtProc.Multiline = true;
            this.txtProc.Name = "txtProc";
            this.txtProc.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtProc.Size = new System.Drawing.Size(369, 360);
            this.txtProc.TabIndex = 0;
            // 
            // txtSamplesOpDBClass
            // 
            this.txtSamplesOpDBClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSamplesOpDBClass.Location = new System.Drawing.Point(3, 3);
            this.txtSamplesOpDBClass.Multiline = true;
            this.txtSamplesOpDBClass.Name = "txtSamplesOpDBClass";
            this.txtSamplesOpDBClass.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtSamplesOpDBClass.Size = new System.Drawing.Size(369, 360);
            this.txtSamplesOpDBClass.TabIndex = 1;
            // 
            // txtSamplesSerializeClass
            // 
            this.txtSamplesSerializeClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSamplesSerializeClass.Location = new System.Drawing.Point(3, 3);
            this.txtSamplesSerializeClass.Multiline = true;
            this.txtSamplesSerializeClass.Name = "txtSamplesSerializeClass";
            this.txtSamplesSerializeClass.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtSamplesSerializeClass.Size = new System.Drawing.Size(369, 360);
            this.txtSamplesSerializeClass.TabIndex = 1;
            // 
            // frmTmpView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 393);
            this.Controls.Add(this.tabFileView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTmpView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmTmpView";
            this.Load += new System.EventHandler(this.frmTmpView_Load);
            this.tabFileView.ResumeLayout(false);
            this.tpProc.ResumeLayout(false);
            this.tpProc.PerformLayout();
            this.tpSamplesOpDBClass.ResumeLayout(false);
            this.tpSamplesOpDBClass.PerformLayout();
            this.tpSamplesSerializeClass.ResumeLayout(false);
            this.tpSamplesSerializeClass.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
