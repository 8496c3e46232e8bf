/*
 * An About dialog that shows the add-in's name, a description and the executing assembly's
 * version; OK is both the accept and the cancel button, so Enter and Escape close it with
 * DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace DorlaNix
{
    /// <summary>
    /// 关于窗口
    /// </summary>
    public class frmAbout : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label labName;
        private System.Windows.Forms.Label labVersion;
        private System.Windows.Forms.Label labDesc;
        private System.Windows.Forms.Button butOK;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public frmAbout()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates labVersion and sets the placeholder
            // text replaced here.
            this.labVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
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
            this.labName = new System.Windows.Forms.Label();
            this.labVersion = new System.Windows.Forms.Label();
            this.labDesc = new System.Windows.Forms.Label();
            this.butOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labName
            // 
            this.labName.AutoSize = true;
            this.labName.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this.labName.Location = new System.Drawing.Point(12, 12);
            this.labName.Name = "labName";
            this.labName.Size = new System.Drawing.Size(59, 12);
            this.labName.TabIndex = 0;
            this.labName.Text = "DorlaNix";
            // 
            // labVersion
            // 
            this.labVersion.AutoSize = true;
            this.labVersion.Location = new System.Drawing.Point(12, 32);
            this.labVersion.Name = "labVersion";
            this.labVersion.Size = new System.Drawing.Size(47, 12);
            this.labVersion.TabIndex = 1;
            this.labVersion.Text = "Version";
            // 
            // labDesc
            // 
            this.labDesc.Location = new System.Drawing.Point(12, 54);
            this.labDesc.Name = "labDesc";
            this.labDesc.Size = new System.Drawing.Size(290, 40);
            this.labDesc.TabIndex = 2;
            this.labDesc.Text = "Writes the database layer of a project from a SQL Server database.";
            // 
            // butOK
            // 
            this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butOK.Location = new System.Drawing.Point(238, 100);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(64, 24);
            this.butOK.TabIndex = 3;
            this.butOK.Text = "OK";
            // 
            // frmAbout
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butOK;
            this.ClientSize = new System.Drawing.Size(314, 136);
            this.Controls.Add(this.labName);
            this.Controls.Add(this.labVersion);
            this.Controls.Add(this.labDesc);
            this.Controls.Add(this.butOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About DorlaNix";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
