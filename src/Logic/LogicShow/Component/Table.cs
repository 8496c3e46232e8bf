/*
 * A UserControl that shows one database table as a draggable box: a header label with the table's
 * display name above a list of its columns. Dragging the header moves the box on its parent form
 * and raises TableMove so listeners can follow. Dragging a column onto a column of another Table
 * sends a slash-separated string describing the source. The drop handler decodes it, classifies
 * the link by primary-key markers, confirms it in a dialog, draws it with LinePath and stores it
 * in the relationship list shared by the tables. The context menu removes this table's
 * relationships or the table itself.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using DorlaNix.Logic.TableLogic.Collect;
using DorlaNix.Logic.LogicShow.LogicLine;
using DorlaNix.Logic.LogicShow.Component.ComponentForCom ;
using DorlaNix.Res;

namespace DorlaNix.Logic.LogicShow.Component
{
	/// <summary>
	/// A table box on the design form; the header drag moves it, and column drags between boxes
	/// create relationships stored in alLocal.
	/// </summary>
	public class Table : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Owning form; it is cast to Form for drawing, dialogs and removing this control.
        /// </summary>
        private object m_oObj;
        private string m_sTableName;
		/// <summary>
		/// Area of SystemInformation.DragSize around the list mouse-down point; a column drag
		/// starts only once the cursor leaves it, and Rectangle.Empty means no drag is armed.
		/// </summary>
		private Rectangle dragBoxFromMouseDown;
		/// <summary>
		/// Working-area origin taken at drag start; QueryContinueDrag subtracts it from the cursor
		/// before the bounds test.
		/// </summary>
		private Point screenOffset;
		/// <summary>
		/// Column index pressed in lstColumn, or ListBox.NoMatches; it is sent as field 8 of the
		/// drag payload.
		/// </summary>
		private int indexOfItemUnderMouseToDrag;
        /// <summary>
        /// Column under the cursor at the last DragOver; DragDrop reads it to find the target
        /// column.
        /// </summary>
        private int indexOfItemUnderMouseToDrop;
		/// <summary>
		/// Mouse-down point in lstColumn client coordinates, sent as fields 6 and 7 of the payload.
		/// </summary>
		private Point m_PointDrag;
        /// <summary>
        /// Last valid DragOver point in lstColumn client coordinates, passed to LinePath and stored
        /// on the relationship.
        /// </summary>
        private Point m_PointDrop;
         
		/// <summary>
		/// Column rows as string[]: [0] key name, [1] list text, [2] type compared when linking,
		/// [3] also sent in the payload; list index i matches row i.
		/// </summary>
		private ArrayList alTableItem;
		private ContextMenuStrip conMeuMain;
		private ToolStripMenuItem miDelRelate;
		private ToolStripMenuItem miDelAllR;
		private Label labTableName;
		private ToolStripMenuItem miDelTable;
		private LinePath linep;
		/// <summary>
		/// Relationship list shared with other tables and the form; drops add entries and the menu
		/// items remove them.
		/// </summary>
		private DorlaNix.Logic.TableLogic.Collect.LocalArray alLocal;
        
        /// <summary>
        /// Message texts are static, so all Table instances share them; each constructor reloads
        /// them from resources.
        /// </summary>
        private static String sPK = "";
        private static String sFK = "";
        private static String sRelRecreate = "";
        private static String sTypeEquation = "";
        private static String sNeedKey = "";
        private static String sDelAllRel = "";
        private static String sDelAllRelAndTab = "";

        private static String sInfo = "";
		/// <summary>
		/// Raised with true while the header is pressed or dragged, and false on release or
		/// right-click.
		/// </summary>
		public delegate void TableMoveEventHandler(object sender, InfoEventArgs e);
		public event TableMoveEventHandler TableMove;

        /// <summary>
        /// Column list; its item order follows alTableItem, which the drag and drop code relies on.
        /// </summary>
        comListBox lstColumn = new comListBox();
		public object oFather
		{
			get
			{
				return m_oObj ; 
			}
			set
			{
				m_oObj = value ; 
			}
		}

        /// <summary>
        /// Set by a left press on the header and cleared on release; only while it is true does
        /// header movement relocate the box.
        /// </summary>
        private Boolean m_bMouseDown = false ;
		public Boolean IsMouseDown
		{
			get
			{
				return m_bMouseDown ;
			}
			set
			{
				m_bMouseDown = value ; 
			}
		}
        
        public string sTableName
        {
            get{
                return m_sTableName ;
            }
            set
            {
                m_sTableName = value ;
            }
        }

		public Point PointDrag
		{
			get
			{
				return m_PointDrag;
			}
			set
			{
				m_PointDrag = value;
			}
		}

        public Point PointDrop
        {
            get{
                return m_PointDrop ;
            }
            set
            {
                m_PointDrop = value ;
            }
        }

        ///////////////////////////////////////////////////////
        //资源读取
        DorlaNix.Res.cScreenRes res = new cScreenRes();

		/// <summary>
		/// alTableItem keeps the same ArrayList that BindItem displayed, so a list index can be
		/// used directly as a row index.
		/// </summary>
		public Table(string name, string id , object FatherForm , ArrayList TableItem , DorlaNix.Logic.TableLogic.Collect.LocalArray lo)
		{
            InitCmp(name, id, FatherForm , lo);
            BindItem(TableItem);
			alTableItem = TableItem;
			alLocal = lo;
		}
		/// <summary>
		/// Shows element [1] of each row; a row shorter than two elements throws an index error.
		/// </summary>
		private void BindItem(ArrayList alItem)
		{
			for(int i=0 ; i < alItem.Count ; i++)
			{
                string[] Columnname = (string[])alItem[i];
				
				lstColumn.Items.Add(Columnname[1]) ;
			}
		}

        /// <summary>
        /// Builds the designer parts first, then configures and adds lstColumn below the 28-pixel
        /// header and hooks its drag events.
        /// </summary>
        private void InitCmp(string TableName , string TableID , Object FatherForm, DorlaNix.Logic.TableLogic.Collect.LocalArray al)
        {
            InitializeComponent();

			// The column list receives the father form and the relationship list as frmDraw and
			// alLine.
			lstColumn.frmDraw = (Form)FatherForm ;
			lstColumn.alLine = al;

			
			//
			// lstColumn
			//
			this.lstColumn.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lstColumn.ItemHeight = 12;
			this.lstColumn.Location = new System.Drawing.Point(0, 27);
			this.lstColumn.Name = "lstColumn";
			this.lstColumn.Size = new System.Drawing.Size(new System.Drawing.Point(120, 123));
			this.lstColumn.TabIndex = 0;
			this.lstColumn.AllowDrop = true;

            this.lstColumn.MouseDown += new MouseEventHandler(lstColumn_MouseDown);
            this.lstColumn.MouseMove += new MouseEventHandler(lstColumn_MouseMove);
            this.lstColumn.MouseUp += new MouseEventHandler(lstColumn_MouseUp);
            this.lstColumn.QueryContinueDrag += new QueryContinueDragEventHandler(lstColumn_QueryContinueDrag);
            this.lstColumn.DragDrop += new DragEventHandler(lstColumn_DragDrop);
            this.lstColumn.DragOver += new DragEventHandler(lstColumn_DragOver);
 
			this.Controls.Add(this.lstColumn);

			// The table ID becomes both sTableName and the control Name; relationship IDs, payload
			// matching and control removal all use it, while the label shows the display name.
			this.sTableName =  TableID ;
			this.Name = TableID;
			this.labTableName.Text = TableName;
			this.oFather = FatherForm;
            sPK = res.GetMsg("sPK");
            sFK = res.GetMsg("sFK");
            sRelRecreate = res.GetMsg("sRelRecreate");
            sTypeEquation = res.GetMsg("sTypeEquation");
            sNeedKey = res.GetMsg("sNeedKey");

            sDelAllRel =  res.GetMsg ("sDelAllRel"); 
            sDelAllRelAndTab = res.GetMsg ("sDelAllRelAndTab"); 
            
            sInfo =  res.GetMsg ("sInfo"); 
        }

		/// <summary>
		/// Raised only when a handler is attached.
		/// </summary>
		protected virtual void OnTableMove(InfoEventArgs e)
		{
			if (TableMove != null)
			{
				TableMove(this, e);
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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.labTableName = new System.Windows.Forms.Label();
			this.conMeuMain = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miDelRelate = new System.Windows.Forms.ToolStripMenuItem();
			this.miDelAllR = new System.Windows.Forms.ToolStripMenuItem();
			this.miDelTable = new System.Windows.Forms.ToolStripMenuItem();
			this.conMeuMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// labTableName
			// 
			this.labTableName.BackColor = System.Drawing.Color.LightBlue;
			this.labTableName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labTableName.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.labTableName.ForeColor = System.Drawing.Color.Black;
			this.labTableName.Location = new System.Drawing.Point(0, 0);
			this.labTableName.Name = "labTableName";
			this.labTableName.Size = new System.Drawing.Size(120, 28);
			this.labTableName.TabIndex = 1;
			this.labTableName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labTableName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labTableName_MouseDown);
			this.labTableName.MouseMove += new System.Windows.Forms.MouseEventHandler(this.labTableName_MouseMove);
			this.labTableName.MouseUp += new System.Windows.Forms.MouseEventHandler(this.labTableName_MouseUp);
			// 
			// conMeuMain
			// 
			this.conMeuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miDelRelate,
            this.miDelAllR,
            this.miDelTable});
			this.conMeuMain.Name = "conMeuMain";
			this.conMeuMain.Size = new System.Drawing.Size(161, 92);
			// 
			// miDelRelate
			// 
			this.miDelRelate.Name = "miDelRelate";
			this.miDelRelate.Size = new System.Drawing.Size(160, 22);
			this.miDelRelate.Text = "删除相关联系...";
			this.miDelRelate.Click += new System.EventHandler(this.miDelRelate_Click);
			// 
			// miDelAllR
			// 
			this.miDelAllR.Name = "miDelAllR";
			this.miDelAllR.Size = new System.Drawing.Size(160, 22);
			this.miDelAllR.Text = "删除所有联系";
			this.miDelAllR.Click += new System.EventHandler(this.miDelAllR_Click);
			// 
			// miDelTable
			// 
			this.miDelTable.Name = "miDelTable";
			this.miDelTable.Size = new System.Drawing.Size(160, 22);
			this.miDelTable.Text = "删除表";
			this.miDelTable.Click += new System.EventHandler(this.miDelTable_Click);
			// 
			// Table
			// 
			this.AllowDrop = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.labTableName);
			this.Name = "Table";
			this.Size = new System.Drawing.Size(120, 149);
			this.conMeuMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		/// <summary>
		/// A left press arms header dragging; any other button opens the context menu at the click
		/// point and reports not moving.
		/// </summary>
		private void labTableName_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			InfoEventArgs IE;
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				this.IsMouseDown = true;
				IE = new InfoEventArgs(true);
			}
			else
			{
				this.conMeuMain.Show(this, new Point(e.X, e.Y));
				IE = new InfoEventArgs(false);
			}
			this.OnTableMove(IE);

		}
		/// <summary>
		/// The offset e.X/e.Y within the header is added to the box location, so the box's top-left
		/// moves to the cursor point in parent coordinates.
		/// </summary>
		private void labTableName_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			InfoEventArgs IE;
			Point MovePoint = new Point(this.Location.X + e.X, this.Location.Y + e.Y);

			if (this.IsMouseDown)
			{
				// The cursor must stay inside the form's desktop bounds, with a 100-pixel margin
				// on the right and bottom; outside them the move is skipped and no event is
				// raised.
				Point LocationPoint = SystemInformation.WorkingArea.Location;
				Form ParentForm = this.FindForm() ;
				if (Control.MousePosition.X - LocationPoint.X >= ParentForm.DesktopBounds.Left &&
					Control.MousePosition.X - LocationPoint.X <= ParentForm.DesktopBounds.Right - 100 &&
					Control.MousePosition.Y - LocationPoint.Y >= ParentForm.DesktopBounds.Top &&
					Control.MousePosition.Y - LocationPoint.Y <= ParentForm.DesktopBounds.Bottom - 100)
				{
					MovePoint.X = this.Location.X + e.X;
					MovePoint.Y = this.Location.Y + e.Y;
					IE = new InfoEventArgs(true);
				}
				else
					return ;
			}
			else
			{ 
				IE = new InfoEventArgs(false);
				return;
			}
			// Listeners are notified before Location changes.
			this.OnTableMove(IE);
			this.Location = MovePoint;

		}
		/// <summary>
		/// Any button release ends header dragging and reports not moving.
		/// </summary>
		private void labTableName_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.IsMouseDown = false;
			InfoEventArgs IE = new InfoEventArgs(false);
			this.OnTableMove(IE);

		}
		/// <summary>
		/// Handles a column dropped from another table; only string payloads are processed.
		/// </summary>
		private void lstColumn_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(System.String)) )
			{   
				string str = (string)e.Data.GetData(typeof(System.String));
				string [] Arr_str1 , Arr_str2 , Arr_str3;
				TableLogic.Collect.Local lc;
				Boolean bo ;
                frmCreateLocalInfo frm ;
				//取得联系信息
				Arr_str1 = str.Split('/');
				lc = new TableLogic.Collect.Local();
				bo = false ;
				int iOld = -1 ;
				// The dragged table comes first in the ID, e.g. dragging from "A" onto "B" gives
				// "A_B".
				lc.sID = Arr_str1[1] + "_" + sTableName;
                //先找出两表之间已有的联系
				for (int i = 0 ; i < alLocal.Count ; i ++)
				{
					// An existing relationship between the two tables is matched in either
					// direction, "A_B" or "B_A". Declining the recreate prompt aborts the whole
					// drop; accepted, it is removed only when the new one is added.
					if (alLocal[i].sID == Arr_str1[1] + "_" + this.sTableName  || this.sTableName + "_" + Arr_str1[1]  == alLocal[i].sID)
					{
						if (MessageBox.Show(this , sRelRecreate , sInfo , System.Windows.Forms.MessageBoxButtons.YesNo , System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
							iOld = i ; 
						else
							return  ;
					}
				}
				//前面的
				lc.sTableName_F = Arr_str1[1] ;
				lc.sTableUserName_F  = Arr_str1[10] ;
				lc.sTableName_S = this.sTableName ;
				lc.sTableUserName_S = this.labTableName.Text ;
                //获取联系类型
				Arr_str2 = Arr_str1[0].Split('*') ;
				if (Arr_str2.Length == 2 )
				{
					if (Arr_str2[1] == "[" + sPK + "]")
					{
						lc.eKeyIn = Local.eKeyIns.First ;
						lc.eLocal = Local.eLocals.One_More ;
						bo = true ;
					}
				}
				lc.sTableName_F_KeyUserName = Arr_str2[0] ;
                lc.sTableName_F_KeyName = Arr_str1[11];
				//后面的
				string ss = this.lstColumn.Items[this.indexOfItemUnderMouseToDrop].ToString();
				Arr_str3 = ss.Split('*');
				if (Arr_str3.Length == 2)
				{
					if (Arr_str3[1] == "[" + sPK + "]")
					{
						if (bo == true)
						{
							lc.eKeyIn = Local.eKeyIns.Double ;
							lc.eLocal = Local.eLocals.One_One ;
						}
						else
						{
							lc.eKeyIn = Local.eKeyIns.Second ;
							lc.eLocal = Local.eLocals.More_One ;
							bo = true ;
						}
					}
				}
				else
				{
                    if (bo == false)
                    {
                        lc.eKeyIn = Local.eKeyIns.None;
                        lc.eLocal = Local.eLocals.More_More;
                        bo = true;
                    }
				}
				lc.sTableName_S_KeyUserName = Arr_str3[0];
				
				// The target row is found by list index because the list and alTableItem share
				// order.
				string[] item = (string[])alTableItem[this.indexOfItemUnderMouseToDrop];
                lc.sTableName_S_KeyName = item[0];
                //类型比较
                if (Arr_str1[12] != item[2])
                {
                    MessageBox.Show(this, sTypeEquation, sInfo, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    bo = false;
                }
				else if (bo == true)
				{
                    frm = new frmCreateLocalInfo(lc.eLocal);
					frm.local = lc.eLocal ;
					frm.txtFirstTableName.Text = lc.sTableUserName_F ;
					frm.txtSecondTableName.Text = lc.sTableUserName_S;
					frm.txtFirstKey.Text = lc.sTableName_F_KeyUserName ;
					frm.txtSecondKey.Text= lc.sTableName_S_KeyUserName;
					if (frm.ShowDialog(this) == DialogResult.OK)
					{
						// The path is drawn on a Graphics from the father form before the
						// relationship is stored; cancelling the dialog leaves alLocal unchanged.
						linep = new LinePath(((Form)this.oFather).CreateGraphics() , (Form)this.oFather);

						// Field 8 is the source list index, used with IndexDrop to anchor both
						// ends of the line.
						Point PointDrag = new Point(Convert.ToInt32(Arr_str1[6]) , Convert.ToInt32(Arr_str1[7]) );
						this.PointDrag = PointDrag;
						int IndexDrag = Convert.ToInt32(Arr_str1[8]);

                        int IndexDrop = this.indexOfItemUnderMouseToDrop;
						linep.CreatePath(Convert.ToInt32(Arr_str1[2]) , Convert.ToInt32(Arr_str1[3]) , Convert.ToInt32(Arr_str1[4]) , Convert.ToInt32(Arr_str1[5]) ,
										 this.Location.X , this.Location.Y , this.Width , this.Height , 
										 this.PointDrag , this.PointDrop, IndexDrag , IndexDrop , 
										 Arr_str1[1] , this.Name , lc.eKeyIn);
 
						lc.FirstObj_X = Convert.ToInt32(Arr_str1[2]);
						lc.FirstObj_Y = Convert.ToInt32 (Arr_str1[3]);
						lc.FirstObj_Width = Convert.ToInt32(Arr_str1[4]);
						lc.FirstObj_Height = Convert.ToInt32 (Arr_str1[5]);
						lc.SecondObj_X = this.Location.X;
						lc.SecondObj_Y = this.Location.Y;
						lc.SecondObj_Width = this.Width;
						lc.SecondObj_Height = this.Height;
						
						lc.DragTableName = Arr_str1[9];
						lc.DropTableName = this.Name;
						lc.Drag = PointDrag;
						lc.Drop = this.PointDrop;
						
						lc.IndexDrag = IndexDrag ;
						lc.IndexDrop = IndexDrop ;
						// The accepted old link is removed just before the new one is added, so a
						// rejected dialog keeps it.
						if (iOld != -1) this.alLocal.RemoveAt(iOld) ;
                        this.alLocal.AddLocal(lc) ;
					}
					else
						return ;
				}
				else
				{
					MessageBox.Show(this , sNeedKey , sInfo , System.Windows.Forms.MessageBoxButtons.OK , System.Windows.Forms.MessageBoxIcon.Asterisk);
				}
			}
		}

		/// <summary>
		/// Sets the drag effect and records the drop target; a payload from this same table, or a
		/// point outside the list items, is refused.
		/// </summary>
		private void lstColumn_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(System.String)) )
			{    
				string str = (string)e.Data.GetData(typeof(System.String));
				string [] Arr_str1;
				Arr_str1 = str.Split('/');
				if (Arr_str1[1] != this.sTableName)
				{
					e.Effect = DragDropEffects.Move;
				}
				else
					e.Effect = System.Windows.Forms.DragDropEffects.None;
			}
			else
			{
				e.Effect = System.Windows.Forms.DragDropEffects.None;
			}

            // IndexFromPoint returns a negative value over empty list area, and then the effect is
            // forced to None.
            this.indexOfItemUnderMouseToDrop = this.lstColumn.IndexFromPoint(this.lstColumn.PointToClient(new Point(e.X , e.Y)));

			if (this.indexOfItemUnderMouseToDrop < 0)
			{
				e.Effect = DragDropEffects.None;
			}
            else
                this.PointDrop = this.lstColumn.PointToClient(new Point(e.X, e.Y));
		}

		/// <summary>
		/// Records the pressed column and point, and arms the drag box only when the press lands on
		/// an item.
		/// </summary>
		private void lstColumn_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            this.indexOfItemUnderMouseToDrag = this.lstColumn.IndexFromPoint(e.X, e.Y);
			Point Drag = new Point(e.X , e.Y);
			this.PointDrag = Drag;
			if (this.indexOfItemUnderMouseToDrag != ListBox.NoMatches)
			{
				Size dragSize = SystemInformation.DragSize;
				
				// The box is centred on the press; with a 4x4 DragSize at (50,30) it spans (48,28)
				// to (52,32).
				dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
			}

            else
            dragBoxFromMouseDown = Rectangle.Empty;
		}

		private void lstColumn_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.dragBoxFromMouseDown = Rectangle.Empty;
		}

		/// <summary>
		/// With the left button held and the cursor outside the drag box, starts a drag of the
		/// pressed column.
		/// </summary>
		private void lstColumn_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
                if (this.dragBoxFromMouseDown != Rectangle.Empty && !this.dragBoxFromMouseDown.Contains(e.X, e.Y))
				{
					this.screenOffset = SystemInformation.WorkingArea.Location;
					string [] ColumnItem;
					ColumnItem = (string[])alTableItem[this.indexOfItemUnderMouseToDrag];
					// Fields are joined with '/', so a column or table text containing '/' would
					// shift every later field the drop handler reads.
					DragDropEffects dropEffect = lstColumn.DoDragDrop(
						this.lstColumn.Items[this.indexOfItemUnderMouseToDrag] + "/" + this.sTableName + "/" + this.Location.X.ToString() + "/" + this.Location.Y.ToString() + "/" + this.Width.ToString() + "/" + this.Height.ToString()
						+ "/" + this.PointDrag.X + "/" + this.PointDrag.Y + "/" + this.indexOfItemUnderMouseToDrag + "/" + this.Name + "/" + this.labTableName.Text + "/"
						+ ColumnItem[0] + "/" + ColumnItem[2] + "/" + ColumnItem[3],
						DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);

					// After a Move result the selection goes to the item above the dragged one, or
					// to the first item.
					if (dropEffect == DragDropEffects.Move)
					{
						if (this.indexOfItemUnderMouseToDrag > 0)
							this.lstColumn.SelectedIndex = this.indexOfItemUnderMouseToDrag - 1;
						else if (this.lstColumn.Items.Count > 0) 
							this.lstColumn.SelectedIndex = 0;
					}
				}
			}			
		}

		/// <summary>
		/// Cancels the drag when the cursor, less screenOffset, leaves the desktop bounds of the
		/// list's form.
		/// </summary>
		private void lstColumn_QueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
		{
			ListBox lb = sender as ListBox;
			if (lb != null)
			{
				Form frm = lb.FindForm();
				if (Control.MousePosition.X - this.screenOffset.X < frm.DesktopBounds.Left ||
					Control.MousePosition.X - this.screenOffset.X > frm.DesktopBounds.Right ||
					Control.MousePosition.Y - this.screenOffset.Y < frm.DesktopBounds.Top ||
					Control.MousePosition.Y - this.screenOffset.Y > frm.DesktopBounds.Bottom)
				{
					e.Action = DragAction.Cancel;
				}
			}
		}

		/// <summary>
		/// Opens frmLocalShow on the shared relationship list for this table's Name.
		/// </summary>
		private void miDelRelate_Click(object sender, System.EventArgs e)
		{
			DorlaNix.frmLocalShow frm = new DorlaNix.frmLocalShow(this.alLocal , this.Name);
			frm.ShowDialog(this);
		}

		/// <summary>
		/// After confirmation, removes each relationship whose ID names this table on either side.
		/// </summary>
		private void miDelAllR_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show(this , sDelAllRel ,sInfo,  System.Windows.Forms.MessageBoxButtons.YesNo , System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
				return ;
			for (int i = 0 ; i < this.alLocal.Count ; i++)
			{
				string str = this.alLocal[i].sID;
				string [] Arr_str1;
                // "A_B" splits into two parts; IDs containing extra underscores give more parts
                // and are left in place.
                Arr_str1 = str.Split('_');
				if (Arr_str1.Length == 2)
				{
					if (Arr_str1[0] == this.sTableName || Arr_str1[1] == this.sTableName)
					{
						this.alLocal.RemoveAt(i) ;
						// Stepping back after RemoveAt keeps the entry that moved into slot i from
						// being skipped.
						i--;
					}
				}
			}
		}

		/// <summary>
		/// After confirmation, removes this table's relationships, then removes the box from the
		/// father form and disposes it.
		/// </summary>
		private void miDelTable_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show(this , sDelAllRelAndTab , sInfo, System.Windows.Forms.MessageBoxButtons.YesNo , System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
				return ;
			for (int i = 0 ; i < this.alLocal.Count ; i++)
			{
				string str = this.alLocal[i].sID;
				string [] Arr_str1;
				Arr_str1 = str.Split('_');
				if (Arr_str1.Length == 2)
				{
					if (Arr_str1[0] == this.sTableName || Arr_str1[1] == this.sTableName)
					{
						this.alLocal.RemoveAt(i) ;
						i--;
					}
				}
			}
			this.Visible = true;

			// Matches father-form controls by Name, which holds the table ID.
			for (int i = 0 ; i < ((Form)(this.oFather)).Controls.Count ;i++)
			{
				if (((Form)(this.oFather)).Controls[i].Name == this.Name)
					((Form)(this.oFather)).Controls.RemoveAt(i) ;
			}
			// The removed box releases its window handles, menu and components.
			this.Dispose();
		}
	}
    /// <summary>
    /// Event data for TableMove; bMoving is true while the header is pressed or dragged.
    /// </summary>
    public class InfoEventArgs : EventArgs
    {
        private readonly bool CurrentMoving ;
        public InfoEventArgs(bool bMoving)
        {
            this.CurrentMoving = bMoving ;
        }
 
        public bool bMoving
        {
            get{
                return CurrentMoving ;
            }
        }
    }
 
}
