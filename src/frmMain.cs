/*
 * A Windows Forms dialog that collects a relation XML file, an output folder name and a template
 * file path for each row of a grid. It then generates files into a newly created folder under the
 * project path and adds them to the EnvDTE project. The constructor stores the project and its
 * path. Load records the two window heights, applies the saved preview setting and runs
 * InitControl, which fills the grid and loads localized texts. butCreate_Click validates the
 * input, builds the template list, creates the folder through GetDirector, runs cCreateClass and
 * adds each file it returns. Static strings loaded by InitControl are read later by the dialogs
 * and link handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DorlaNix.Create;
using DorlaNix.Res;
using DorlaNix.Units;
using EnvDTE;

namespace DorlaNix
{
    public class frmMain : Form
    {
        private EnvDTE.Project project;
        private TextBox txtFolder;

        private Label labDir;
        private Button butOpenRel;
        private Label labRel;
        private TextBox txtRelFile;
        private LinkLabel lnkCreate;
        private LinkLabel lnkDirDef;
        private LinkLabel lnkView;
        private LinkLabel lnkTmpView;
        private Label labTmp;
        private MenuStrip menMain;
        private ToolStripMenuItem miFile;
        private ToolStripMenuItem miExit;
        private ToolStripMenuItem miHelp;
        private ToolStripMenuItem miAbout;
        /// <summary>
        /// Prefix for the log toggle link. It is static, so it is shared by every instance and
        /// stays empty until a resource table loads.
        /// </summary>
        private static string sViewLog = "";
        /// <summary>
        /// Holds the resource default folder name until a Create replaces it with the folder name
        /// actually made.
        /// </summary>
        private static string sFolerName = "";

        private LinkLabel lnkTmpDef;
        public ProgressBar pgCreate;
        private DataGridView dgTmpFile;
        private ToolStripMenuItem miHelpBox;
        private Button butExit;
        private DataGridViewTextBoxColumn clNo;
        private DataGridViewTextBoxColumn clName;
        private DataGridViewTextBoxColumn clPath;
        private DataGridViewLinkColumn clGetFile;
        private Button butCreate;
        public TextBox txtLog;
        private System.ComponentModel.IContainer components;
        private cScreenRes res;
        /// <summary>
        /// Message and caption for the exit confirmation; sInfo is also the caption of every
        /// validation box. Both stay empty if no resource table matches the culture.
        /// </summary>
        private static string sExit = "";
        private static string sInfo = "";
        private bool _connTrue = false;
        /// <summary>
        /// True while the form is at its full height, with the progress bar and log visible.
        /// </summary>
        private bool _enablePreview;
        private Size _previewSize;
        private Size _noPreviewSize;

        /// <summary>
        /// Base directory for output, joined to folder names with a backslash.
        /// </summary>
        private string _sProjectPath;
        

        public bool connTrue
        {
            get
            {
                return this._connTrue;
            }
            set
            {
                this._connTrue = value;
            }
        }

        /// <summary>
        /// Same confirmation flow as butExit_Click, so both exits behave alike.
        /// </summary>
        private void miExit_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, frmMain.sExit, frmMain.sInfo, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk)
                    == DialogResult.Yes)
            {
                Close();
            }
        }

        private void miAbout_Click(object sender, EventArgs e)
        {
            var frm = new frmAbout();
            frm.ShowDialog(this);

        }

        void MiHelpBoxClick(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// InitializeComponent must run first so the controls exist before Load uses them. The res
        /// field is set here, but InitControl reads resources through its own local cScreenRes.
        /// </summary>
        public frmMain(EnvDTE.Project proj, string ProjectPath)
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            project = proj;

            _sProjectPath = ProjectPath;

            this.res = new cScreenRes();
        }

        void FrmMainLoad(object sender, EventArgs e)
        {
            // These sizes are taken on Load, after the form is scaled to its font, so the full size
            // is the designer's 456x538 as scaled. The compact size keeps that width and cuts the
            // height just above the progress bar.
            this._previewSize = new Size(this.ClientSize.Width, this.ClientSize.Height);
            this._noPreviewSize = new Size(this.ClientSize.Width, this.pgCreate.Top - 1);
            EnablePreview(cConfiguration.Preview.Enabled);
            // Runs after EnablePreview, so the link text set there with a possibly empty prefix is
            // rebuilt once sViewLog is loaded.
            this.InitControl();
        }

        /// <summary>
        /// Fills the fixed template rows, resets the progress bar and loads localized texts from
        /// the table named culture plus ":" plus form name, for example "en-US:frmMain". If that
        /// table is missing, the designer texts and the empty static strings remain. An exception
        /// shows its message and skips any assignments not yet made.
        /// </summary>
        void InitControl()
        {
            string[] tmpFileList = {"SqlProcedure",  "SamplesOpDBClass", "SamplesSerializeClass" };

            int nFlg = 0;
            // Define default tmp file list
            foreach (String str in tmpFileList)
            {
                this.dgTmpFile.Rows.Add();
                // Numbers are 1-based: the third name, "SamplesSerializeClass", lands in row index
                // 2 with No 3.
                this.dgTmpFile[0, nFlg].Value = nFlg + 1;
                this.dgTmpFile[1, nFlg].Value = str;
                // Mono's row clone drops the link column's UseColumnTextForLinkValue, which leaves the
                // select cell without its text and its click.
                ((DataGridViewLinkCell)this.dgTmpFile[3, nFlg]).UseColumnTextForLinkValue = true;
                nFlg++;
            }

            // Define progress bar properties
            this.pgCreate.Value = 0;

            //
            // to initialize resource
            //
            try
            {
                // define variant
                DataSet dsRes = new DataSet();
                DataTable dtRes = new DataTable();
                string sCurLang = CultureInfo.CurrentCulture.Name;
                // get dataset from file
                cScreenRes cRes = new cScreenRes();
                // get resource in dataset from dataset 
                dsRes = cRes.GetRes();
                //
                // assign state into controls
                //
                if (dsRes.Tables[sCurLang + ":" + this.Name] == null)
                {
                    return;
                }
                dtRes = dsRes.Tables[sCurLang + ":" + this.Name];
                // Attach control

                this.Text = dtRes.Rows[0]["frmMain"].ToString();
                this.butCreate.Text = dtRes.Rows[0]["butCreate"].ToString();
                this.butOpenRel.Text = dtRes.Rows[0]["butOpenRel"].ToString();
                // The exit button shares the menu item's text column.
                this.butExit.Text = dtRes.Rows[0]["miExit"].ToString();
                this.labDir.Text = dtRes.Rows[0]["labDir"].ToString();
                this.labRel.Text = dtRes.Rows[0]["labRel"].ToString();
                this.labTmp.Text = dtRes.Rows[0]["labTmp"].ToString();
                this.lnkCreate.Text = dtRes.Rows[0]["lnkCreate"].ToString();
                this.lnkDirDef.Text = dtRes.Rows[0]["lnkDirDef"].ToString();
                frmMain.sViewLog = cRes.GetMsg("sViewLog");
                // The arrow shows ">>" while the log area is hidden and "<<" while it is shown, as
                // EnablePreview set it before the texts were loaded.
                this.lnkView.Text = frmMain.sViewLog + (this._enablePreview ? " \x3C\x3C" : " \x3E\x3E");
                this.lnkTmpView.Text = dtRes.Rows[0]["lnkTmpView"].ToString();
                this.lnkTmpDef.Text = dtRes.Rows[0]["lnkTmpDef"].ToString();
                this.miFile.Text = dtRes.Rows[0]["miFile"].ToString();
                this.miExit.Text = dtRes.Rows[0]["miExit"].ToString();
                this.miHelp.Text = dtRes.Rows[0]["miHelp"].ToString();
                // The help item reuses the text of the Help menu column.
                this.miHelpBox.Text = dtRes.Rows[0]["miHelp"].ToString();
                this.miAbout.Text = dtRes.Rows[0]["miAbout"].ToString();
                this.clNo.HeaderText = dtRes.Rows[0]["clNo"].ToString();
                this.clName.HeaderText = dtRes.Rows[0]["clName"].ToString();
                this.clPath.HeaderText = dtRes.Rows[0]["clPath"].ToString();
                this.clGetFile.HeaderText = dtRes.Rows[0]["clGetFile"].ToString();

                frmMain.sFolerName = cRes.GetMsg("sFolerName");
                frmMain.sExit = cRes.GetMsg("sExit");
                frmMain.sInfo = cRes.GetMsg("sInfo");


                // Reached only when every lookup succeeded, so the data set is disposed only on
                // this path.
                dsRes.Dispose();
            }
            catch (Exception sqlError)
            {
                MessageBox.Show(sqlError.Message);
                return;
            }

        }

        /// <summary>
        /// Creates the output folder and returns the name actually used. If the base name is free,
        /// it is used as is. Otherwise numbers are appended from 0 upward: with "dbOperation" and
        /// "dbOperation0" present, "dbOperation1" is created.
        /// </summary>
        string GetDirector(string sfolder)
        {
            int nNO = 0;

            string tempFoler = sfolder;

            // check whether there is an existing directory
            if (Directory.Exists(_sProjectPath + @"\" + tempFoler))
            {
                while(Directory.Exists(_sProjectPath + @"\" + tempFoler + nNO.ToString()))
                {
                    nNO++;
                }

                tempFoler = tempFoler + nNO.ToString();
            }
            
            // create director
            Directory.CreateDirectory(_sProjectPath + @"\" + tempFoler);
            return tempFoler;
        }

        private void lnkCreate_Click(object sender, EventArgs e)
        {
            frmTableLocal f = new frmTableLocal();
            f.ShowDialog(this);

        }


        private void lnkView_Click(object sender, EventArgs e)
        {
            EnablePreview(!this._enablePreview);
        }

        void EnablePreview(bool enable)
        {
            this._enablePreview = enable;
            if (this._enablePreview)
            {
                this.ClientSize = this._previewSize;
                lnkView.Text = frmMain.sViewLog + " \x3C\x3C";
            }
            else
            {
                this.ClientSize = this._noPreviewSize;
                lnkView.Text = frmMain.sViewLog + " \x3E\x3E";
            }

        }

        /// <summary>
        /// Before any Create this restores the resource default, or an empty string if resources
        /// did not load.
        /// </summary>
        void LnkDirDefClick(object sender, EventArgs e)
        {
            this.txtFolder.Text = frmMain.sFolerName;
        }

        /// <summary>
        /// RowCount - 1 skips the grid's trailing new-row placeholder. The literal "Default" is the
        /// marker that butCreate_Click turns into DefineFlag "true".
        /// </summary>
        void LnkTmpDefClick(object sender, EventArgs e)
        {
            for (int i = 0; i < dgTmpFile.RowCount - 1; i++)
            {
                this.dgTmpFile[2, i].Value = "Default";
            }
        }

        void LnkTmpViewClick(object sender, EventArgs e)
        {
            frmTmpView frm = new frmTmpView();
            frm.ShowDialog(this);
        }

        /// <summary>
        /// Each early return shows an empty message under the sInfo caption. Every grid row except
        /// the placeholder becomes a cResFilePath, but only rows with a path count toward
        /// recordCount.
        /// </summary>
        void butCreate_Click(object sender, EventArgs e)
        {
            if (this.txtFolder.Text == "")
            {
                MessageBox.Show(this, "", frmMain.sInfo);
                return;
            }
            if (this.txtRelFile.Text == "")
            {
                MessageBox.Show(this, "", frmMain.sInfo);
                return;
            }
            List<cResFilePath> _tmpResAL = new List<cResFilePath>();
            int recordCount = 0; // set the count of record
            for (int i = 0; i < this.dgTmpFile.RowCount - 1; i++)
            {
                cResFilePath _tmpRes = new cResFilePath();
                // Paths map as "Default" → "true", any other non-empty path → "false" and empty →
                // "none". For example, paths "Default", "" and "C:\a.txt" give a count of 2, so
                // creation goes ahead.
                if (Convert.ToString(this.dgTmpFile[2, i].Value) == "Default")
                {
                    _tmpRes.DefineFlag = "true";
                    recordCount +=1;
                }
                else if (Convert.ToString(this.dgTmpFile[2, i].Value) != "")
                {
                    _tmpRes.DefineFlag = "false";
                    recordCount +=1;
                }
                else
                {
                    _tmpRes.DefineFlag = "none";
                }
                _tmpRes.Name = Convert.ToString(this.dgTmpFile[1, i].Value);
                _tmpRes.FilePath = Convert.ToString(this.dgTmpFile[2, i].Value);
                _tmpResAL.Add(_tmpRes);
            }
            if (recordCount <= 0) {
                MessageBox.Show(this, "", frmMain.sInfo);
                return;
            }
            // The folder is made only once the checks have passed. This replaces the stored
            // default with the numbered name actually created. LnkDirDefClick fills in this last
            // created name afterwards, and the project items below are built from it.
            string sFolderNameOut = this.GetDirector(this.txtFolder.Text);
            frmMain.sFolerName = sFolderNameOut;
            // The compact height ends just above the progress bar and the log. The view is expanded
            // so that the progress and log written during generation can be seen.
            if (!this._enablePreview)
            {
                this.EnablePreview(!this._enablePreview);
            }
            // to create file
            this.pgCreate.Value = 0;

            // Receives the full output folder, the project name, the relation file, the template
            // list and this form.
            cCreateClass cSU = new cCreateClass(_sProjectPath + @"\" + frmMain.sFolerName, project.Name, this.txtRelFile.Text, _tmpResAL, this);
            ArrayList alCreatedFiles = cSU.CreateFile();
            if (alCreatedFiles != null)
            {
                for (int i = 0; i < alCreatedFiles.Count; i++)
                {
                    // This local variable hides the static caption of the same name inside the
                    // loop. Each entry is a file name relative to the created folder, and a null
                    // result adds nothing.
                    string sInfo = (string)alCreatedFiles[i];
                    // -1 is represent the file is not created
                    if (sInfo != "-1")
                    {
                        this.project.ProjectItems.AddFromFile(this._sProjectPath + @"\" + frmMain.sFolerName + @"\" + sInfo);
                    }
                }
            }
        }

        /// <summary>
        /// A return of "?" leaves the current relation path unchanged.
        /// </summary>
        void butOpenRel_Click(object sender, EventArgs e)
        {
            string sFileName = cFilesInfo.GetFilePath("xml", this);
            if (sFileName != "?")
            {
                this.txtRelFile.Text = sFileName;
            }
        }

        void butExit_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, frmMain.sExit, frmMain.sInfo, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk)
                    == DialogResult.Yes)
            {
                Close();
            }
        }


        /// <summary>
        /// Reacts only to the select link in column 3 and writes the chosen file into the path
        /// column just to its left in the same row. A "?" return leaves the cell as it was.
        /// </summary>
        void dgTmpFile_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != 3)
            {
                return;
            }
            // get tmp file path

            string sFileName = cFilesInfo.GetFilePath("txt", this);
            if (sFileName != "?")
            {
                this.dgTmpFile[e.ColumnIndex - 1, e.RowIndex].Value = sFileName;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order of the grid columns fixes the indexes 0 to 3 used by the handlers. txtFolder
        /// is limited to 20 characters and starts as "dbOperation". The log box sits below the
        /// progress bar, so the compact height hides both, and 456x538 is the full size captured on
        /// Load.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.txtFolder = new TextBox();
            this.labDir = new Label();
            this.butOpenRel = new Button();
            this.labRel = new Label();
            this.txtRelFile = new TextBox();
            this.lnkCreate = new LinkLabel();
            this.lnkDirDef = new LinkLabel();
            this.lnkView = new LinkLabel();
            this.lnkTmpView = new LinkLabel();
            this.labTmp = new Label();
            this.menMain = new MenuStrip();
            this.miFile = new ToolStripMenuItem();
            this.miExit = new ToolStripMenuItem();
            this.miHelp = new ToolStripMenuItem();
            this.miHelpBox = new ToolStripMenuItem();
            this.miAbout = new ToolStripMenuItem();
            this.lnkTmpDef = new LinkLabel();
            this.dgTmpFile = new DataGridView();
            this.clNo = new DataGridViewTextBoxColumn();
            this.clName = new DataGridViewTextBoxColumn();
            this.clPath = new DataGridViewTextBoxColumn();
            this.clGetFile = new DataGridViewLinkColumn();
            this.pgCreate = new ProgressBar();
            this.butExit = new Button();
            this.butCreate = new Button();
            this.txtLog = new TextBox();
            this.menMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgTmpFile)).BeginInit();
            this.SuspendLayout();
            // 
            // txtFolder
            // 
            this.txtFolder.Location = new Point(12, 102);
            this.txtFolder.MaxLength = 20;
            this.txtFolder.Name = "txtFolder";
            this.txtFolder.Size = new Size(366, 21);
            this.txtFolder.TabIndex = 12;
            this.txtFolder.Text = "dbOperation";
            // 
            // labDir
            // 
            this.labDir.AutoSize = true;
            this.labDir.Location = new Point(14, 87);
            this.labDir.Name = "labDir";
            this.labDir.Size = new Size(71, 12);
            this.labDir.TabIndex = 8;
            this.labDir.Text = "OutPut Dir:";
            // 
            // butOpenRel
            // 
            this.butOpenRel.Location = new Point(383, 51);
            this.butOpenRel.Name = "butOpenRel";
            this.butOpenRel.Size = new Size(60, 21);
            this.butOpenRel.TabIndex = 17;
            this.butOpenRel.Text = "Open";
            this.butOpenRel.Click += new EventHandler(this.butOpenRel_Click);
            // 
            // labRel
            // 
            this.labRel.AutoSize = true;
            this.labRel.Location = new Point(12, 36);
            this.labRel.Name = "labRel";
            this.labRel.Size = new Size(89, 12);
            this.labRel.TabIndex = 16;
            this.labRel.Text = "Rel File Path:";
            // 
            // txtRelFile
            // 
            this.txtRelFile.BackColor = SystemColors.ActiveCaptionText;
            this.txtRelFile.Location = new Point(12, 51);
            this.txtRelFile.Name = "txtRelFile";
            this.txtRelFile.ReadOnly = true;
            this.txtRelFile.Size = new Size(366, 21);
            this.txtRelFile.TabIndex = 15;
            // 
            // lnkCreate
            // 
            this.lnkCreate.AutoSize = true;
            this.lnkCreate.Location = new Point(301, 36);
            this.lnkCreate.Name = "lnkCreate";
            this.lnkCreate.Size = new Size(77, 12);
            this.lnkCreate.TabIndex = 13;
            this.lnkCreate.TabStop = true;
            this.lnkCreate.Text = "Create Tools";
            this.lnkCreate.Click += new EventHandler(this.lnkCreate_Click);
            // 
            // lnkDirDef
            // 
            this.lnkDirDef.AutoSize = true;
            this.lnkDirDef.Location = new Point(331, 87);
            this.lnkDirDef.Name = "lnkDirDef";
            this.lnkDirDef.Size = new Size(47, 12);
            this.lnkDirDef.TabIndex = 14;
            this.lnkDirDef.TabStop = true;
            this.lnkDirDef.Text = "Default";
            this.lnkDirDef.Click += new EventHandler(this.LnkDirDefClick);
            // 
            // lnkView
            // 
            this.lnkView.AutoSize = true;
            this.lnkView.Location = new Point(10, 308);
            this.lnkView.Name = "lnkView";
            this.lnkView.Size = new Size(71, 12);
            this.lnkView.TabIndex = 19;
            this.lnkView.TabStop = true;
            this.lnkView.Text = "Show Log >>";
            this.lnkView.Click += new EventHandler(this.lnkView_Click);
            // 
            // lnkTmpView
            // 
            this.lnkTmpView.AutoSize = true;
            this.lnkTmpView.Location = new Point(296, 141);
            this.lnkTmpView.Name = "lnkTmpView";
            this.lnkTmpView.Size = new Size(77, 12);
            this.lnkTmpView.TabIndex = 20;
            this.lnkTmpView.TabStop = true;
            this.lnkTmpView.Text = "Default View";
            this.lnkTmpView.Click += new EventHandler(this.LnkTmpViewClick);
            // 
            // labTmp
            // 
            this.labTmp.AutoSize = true;
            this.labTmp.Location = new Point(14, 141);
            this.labTmp.Name = "labTmp";
            this.labTmp.Size = new Size(89, 12);
            this.labTmp.TabIndex = 16;
            this.labTmp.Text = "Tmp File Path:";
            // 
            // menMain
            // 
            this.menMain.Items.AddRange(new ToolStripItem[] {
                this.miFile,
                this.miHelp});
            this.menMain.Location = new Point(0, 0);
            this.menMain.Name = "menMain";
            this.menMain.RenderMode = ToolStripRenderMode.Professional;
            this.menMain.Size = new Size(456, 24);
            this.menMain.TabIndex = 21;
            this.menMain.Text = "主菜单栏";
            // 
            // miFile
            // 
            this.miFile.DropDownItems.AddRange(new ToolStripItem[] {
                this.miExit});
            this.miFile.Name = "miFile";
            this.miFile.Size = new Size(41, 20);
            this.miFile.Text = "File";
            // 
            // miExit
            // 
            this.miExit.Name = "miExit";
            this.miExit.Size = new Size(94, 22);
            this.miExit.Text = "Exit";
            this.miExit.Click += new EventHandler(this.miExit_Click);
            // 
            // miHelp
            // 
            this.miHelp.DropDownItems.AddRange(new ToolStripItem[] {
                this.miHelpBox,
                this.miAbout});
            this.miHelp.Name = "miHelp";
            this.miHelp.Size = new Size(41, 20);
            this.miHelp.Text = "Help";
            // 
            // miHelpBox
            // 
            this.miHelpBox.Name = "miHelpBox";
            this.miHelpBox.Size = new Size(112, 22);
            this.miHelpBox.Text = "Help";
            this.miHelpBox.Click += new EventHandler(this.MiHelpBoxClick);
            // 
            // miAbout
            // 
            this.miAbout.Name = "miAbout";
            this.miAbout.Size = new Size(112, 22);
            this.miAbout.Text = "About..";
            this.miAbout.Click += new EventHandler(this.miAbout_Click);
            // 
            // lnkTmpDef
            // 
            this.lnkTmpDef.AutoSize = true;
            this.lnkTmpDef.Location = new Point(243, 141);
            this.lnkTmpDef.Name = "lnkTmpDef";
            this.lnkTmpDef.Size = new Size(47, 12);
            this.lnkTmpDef.TabIndex = 20;
            this.lnkTmpDef.TabStop = true;
            this.lnkTmpDef.Text = "Default";
            this.lnkTmpDef.Click += new EventHandler(this.LnkTmpDefClick);
            // 
            // dgTmpFile
            // 
            this.dgTmpFile.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgTmpFile.Columns.AddRange(new DataGridViewColumn[] {
                this.clNo,
                this.clName,
                this.clPath,
                this.clGetFile});
            this.dgTmpFile.Location = new Point(13, 156);
            this.dgTmpFile.MultiSelect = false;
            this.dgTmpFile.Name = "dgTmpFile";
            this.dgTmpFile.RowTemplate.Height = 23;
            this.dgTmpFile.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dgTmpFile.Size = new Size(430, 134);
            this.dgTmpFile.TabIndex = 46;
            this.dgTmpFile.CellContentClick += new DataGridViewCellEventHandler(this.dgTmpFile_CellContentClick);
            // 
            // clNo
            // 
            this.clNo.HeaderText = "No";
            this.clNo.Name = "clNo";
            this.clNo.ReadOnly = true;
            this.clNo.Width = 35;
            // 
            // clName
            // 
            this.clName.HeaderText = "Name";
            this.clName.Name = "clName";
            this.clName.ReadOnly = true;
            this.clName.Width = 110;
            // 
            // clPath
            // 
            this.clPath.HeaderText = "File Path";
            this.clPath.Name = "clPath";
            this.clPath.Resizable = DataGridViewTriState.True;
            this.clPath.Width = 180;
            // 
            // clGetFile
            // 
            this.clGetFile.FillWeight = 60F;
            this.clGetFile.HeaderText = "Select";
            this.clGetFile.Name = "clGetFile";
            this.clGetFile.Resizable = DataGridViewTriState.False;
            this.clGetFile.SortMode = DataGridViewColumnSortMode.Automatic;
            this.clGetFile.Text = "select";
            this.clGetFile.ToolTipText = "select";
            this.clGetFile.UseColumnTextForLinkValue = true;
            this.clGetFile.Width = 60;
            // 
            // pgCreate
            // 
            this.pgCreate.ForeColor = Color.Blue;
            this.pgCreate.Location = new Point(11, 331);
            this.pgCreate.Name = "pgCreate";
            this.pgCreate.Size = new Size(432, 10);
            this.pgCreate.Step = 1;
            this.pgCreate.Style = ProgressBarStyle.Continuous;
            this.pgCreate.TabIndex = 47;
            this.pgCreate.Value = 10;
            // 
            // butExit
            // 
            this.butExit.Location = new Point(373, 296);
            this.butExit.Name = "butExit";
            this.butExit.Size = new Size(64, 24);
            this.butExit.TabIndex = 3;
            this.butExit.Text = "Exit";
            this.butExit.Click += new EventHandler(this.butExit_Click);
            // 
            // butCreate
            // 
            this.butCreate.Location = new Point(303, 296);
            this.butCreate.Name = "butCreate";
            this.butCreate.Size = new Size(64, 24);
            this.butCreate.TabIndex = 3;
            this.butCreate.Text = "Create";
            this.butCreate.Click += new EventHandler(this.butCreate_Click);
            // 
            // txtLog
            // 
            this.txtLog.Location = new Point(11, 343);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ScrollBars = ScrollBars.Both;
            this.txtLog.Size = new Size(432, 184);
            this.txtLog.TabIndex = 49;
            // 
            // frmMain
            // 
            this.AutoScaleBaseSize = new Size(6, 14);
            this.ClientSize = new Size(456, 538);
            this.Controls.Add(this.pgCreate);
            this.Controls.Add(this.dgTmpFile);
            this.Controls.Add(this.lnkTmpDef);
            this.Controls.Add(this.lnkTmpView);
            this.Controls.Add(this.lnkView);
            this.Controls.Add(this.butOpenRel);
            this.Controls.Add(this.labTmp);
            this.Controls.Add(this.labRel);
            this.Controls.Add(this.txtRelFile);
            this.Controls.Add(this.lnkCreate);
            this.Controls.Add(this.lnkDirDef);
            this.Controls.Add(this.txtFolder);
            this.Controls.Add(this.butExit);
            this.Controls.Add(this.butCreate);
            this.Controls.Add(this.labDir);
            this.Controls.Add(this.menMain);
            this.Controls.Add(this.txtLog);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menMain;
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "DorlaNix";
            this.Load += new EventHandler(this.FrmMainLoad);
            this.menMain.ResumeLayout(false);
            this.menMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgTmpFile)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
