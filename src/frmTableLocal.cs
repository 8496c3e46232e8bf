/*
 * Shows a form on which database tables appear as movable boxes joined by relation lines, and lets
 * the user start, open and save such a layout through a right-click menu. The list of entries in
 * alLocal is shared with every Table control. ReDrawLine reads that list and the controls' current
 * positions to draw the lines on a Graphics taken from the form. It runs again on paint, resize,
 * scroll and the end of a table drag. A layout starts from a connection chosen in frmConnStr (New)
 * or from a file read by DBOperation (Open). Tables are added from column and key queries against
 * that connection. Save writes the list and the connection back to a file.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data ;

namespace DorlaNix
{
	/// <summary>
	/// Summary description for frmTableLocal.

	/// </summary>
	public class frmTableLocal : System.Windows.Forms.Form
	{
		#region 定义常量、变量、以及构造方法

		/// <summary>
		///重绘关系线（所有表）事件消息。
		/// </summary>
		private const int WM_HSCROLL=0x0114;
		/// <summary>
		///重绘关系线（所有表）事件消息。
		/// </summary>
		private const int WM_VSCROLL=0x0115;
		/// <summary>
		///重绘关系线（所有表）事件消息。
		/// </summary>
		private const int WM_VSCROLLCLIPBOARD=0x030A;
		/// <summary>
		///重绘关系线（所有表）事件消息。
		/// </summary>
		private const int WM_HSCROLLCLIPBOARD=0x030E;
		/// <summary>
		///重绘关系线（所有表）。
		/// </summary>
		private const int DFCS_SCROLLUP=0x0000;
		/// <summary>
		///重绘关系线（所有表）。
		/// </summary>
		private const int DFCS_SCROLLDOWN=0x0001;
		/// <summary>
		///重绘关系线（所有表）。
		/// </summary>
		private const int DFCS_SCROLLLEFT=0x0002;
		/// <summary>
		///重绘关系线（所有表）。
		/// </summary>
		private const int DFCS_SCROLLRIGHT=0x0003;
		/// <summary>
		///重绘关系线（所有表）。
		/// </summary>
		private const int DFCS_SCROLLCOMBOBOX=0x0005;
		/// <summary>
		///重绘关系线（所有表）。
		/// </summary>
		private const int DFCS_SCROLLSIZEGRIP=0x0008;
		/// <summary>
		///重绘关系线（所有表）。
		/// </summary>
		private const int DFCS_SCROLLSIZEGRIPRIGHT=0x0010;
		/// <summary>
		///本地鼠标菜单。
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip conMeuMain;
		/// <summary>
		///本地鼠标菜单中“保存”菜单项。
		///
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem miSave;
		/// <summary>
		///本地鼠标菜单中“添加表”菜单项。
		///
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem miAdd;
		/// <summary>
		///本地鼠标菜单中“退出”菜单项。
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem miExit;
		/// <summary>
		///本地鼠标菜单中的分隔符。
		/// </summary>
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		/// <summary>
		///本地鼠标菜单中”打开“菜单项。
		///
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem miOpen;
		/// <summary>
		///本地鼠标菜单中的分隔符。
		/// </summary>
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		/// <summary>
		///本地鼠标菜单中“新建”菜单项。
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem miNew;
		/// <summary>
		///打开本地文件对话框。
		/// </summary>
		private System.Windows.Forms.OpenFileDialog openFileRel;
		/// <summary>
		///存盘文件对话框。
		/// </summary>
		private System.Windows.Forms.SaveFileDialog saveFileRel;
		/// <summary>
		///线路层类对象实例。
		/// </summary>
		private DorlaNix.Logic.LogicShow.LogicLine.LinePath linepath;
		// The surface linepath draws on; the one before is released when a new one is made.
		private System.Drawing.Graphics gLine;

		/// <summary>
		///数据操作层的类对象实例。
		///
		/// </summary>
		private DorlaNix.Create.DBOperation dbo ;

		/// <summary>
		///资源类实例。
		///
		/// </summary>
		private DorlaNix.Res.cScreenRes res;
		/// <summary>
		///返回出错代码。
		///
		/// </summary>
		private string E;

		/// <summary>
		///Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		///本地字段资格数组。
		///
		/// </summary>
		private DorlaNix.Logic.TableLogic.Collect.LocalArray alLocal = new DorlaNix.Logic.TableLogic.Collect.LocalArray();
		/// <summary>
		///保存当前文件。
		///
		/// </summary>
		private string _curFile="";
		/// <summary>
		///是否编辑过。
		///
		/// </summary>
		private bool _bEditFlag=false;
		/// <summary>
		///是否允许关系线（所有表）。
		/// </summary>
		private bool _bReDrawFlag=true;
		/// <summary>
		///连接字符串。
		/// </summary>
		private string _sConnStr="";

		/// <summary>
		///资源中的提示信息。
		/// </summary>
		private static string sSave="";
		/// <summary>
		/// These message texts are static, so all instances share the values loaded last. They stay
		/// empty when InitControl finds no resource table for the form.
		/// </summary>
		private static string sInfo="";
		private static string sSaveOk="";
		private static string sExit="";
		private static string sPK="";
		private static string sFK="";
		private static string sInfoConFail="";
		private static string sInfoFormatFail="";
		
		/// <summary>
		/// InitializeComponent has to run first, because InitControl sets properties on the menu
		/// items it creates.
		/// </summary>
		public frmTableLocal()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			InitControl() ;


			res = new DorlaNix.Res.cScreenRes() ;

		}
		/// <summary>
		///初始化常量及实例
		/// </summary>
		/// <remarks>如果资源DataSet!=null，从中获取资源信息。
		///如果缺损资源，在此补充。
		/// </remarks>
		private void InitControl()
		{	
			// Add and Save stay disabled until New gets a connection or Open loads a file, since
			// both need a connection string.
			miAdd.Enabled=false;
			miSave.Enabled=false;

			try
			{
				DataSet ds = new DataSet() ;
				DataTable dt = new DataTable() ;

				// The culture name picks the resource table: for example "en-US" looks up a table
				// named "en-US:frmTableLocal".
				String cname = System.Globalization.CultureInfo.CurrentCulture.Name ;

				DorlaNix.Res.cScreenRes r = new DorlaNix.Res.cScreenRes() ;
				ds = r.GetRes() ;

				// The key marks are read in every culture, as Table reads them to tell keys when a
				// column is dropped.
				sPK = r.GetMsg("sPK") ;
				sFK = r.GetMsg("sFK") ;

				// If no resource table exists for this culture and form, the method returns here.
				// The designer's English captions remain, and the message strings below stay empty.
				if (ds.Tables[cname + ":" + this.Name] == null) return ;

				dt = ds.Tables[cname + ":" + this.Name] ;
				//文件打开对话框标题

				this.Text= dt.Rows[0]["frmTableLocal"].ToString() ;

				miAdd.Text= dt.Rows[0]["miAdd"].ToString() ;
			
				//设置本地菜单内容


				miNew.Text=dt.Rows[0]["miNew"].ToString() ;
				miOpen.Text=dt.Rows[0]["miOpen"].ToString() ;
				miSave.Text=dt.Rows[0]["miSave"].ToString() ;
				miExit.Text=dt.Rows[0]["miExit"].ToString() ;


				//获得资源类的消息代码
				sSave = r.GetMsg("sSave") ;
				sInfo = r.GetMsg("sInfo") ;
				sExit = r.GetMsg("sExit") ;
				sSaveOk = r.GetMsg("sSaveOk") ;
			
				//两个专门对于导入时的提示。

				sInfoConFail = r.GetMsg("sInfoConFail") ;
				sInfoFormatFail = r.GetMsg("sInfoFormatFail") ;

				ds.Dispose() ;

			}
			catch (Exception ex)
			{
				// A missing resource column throws here and ends the method with a message box, so
				// captions and messages not yet read keep their earlier values.
				MessageBox.Show(ex.Message) ;
			}
		
		}
		#endregion
		#region Property

		/// <summary>
		/// Holds "" when no layout is open. It holds "1" for a new layout that has a connection but
		/// no file yet, and otherwise the path of the file last opened or saved. SaveRelFile,
		/// miOpen_Click and miExit_Click test for these values.
		/// </summary>
		public string curFile
		{
			get
			{
				return _curFile ;
			}
			set
			{
				_curFile = value ;
			}
		}

		/// <summary>
		/// Set to true by New and by a successful Open. miExit_Click reads it to choose between the
		/// save prompt and a plain exit confirmation.
		/// </summary>
		public bool bEditFlag 
		{
			get
			{
				return _bEditFlag ;
			}
			set
			{
				_bEditFlag = value ;
			}
		}
		
		/// <summary>
		/// OnPaint redraws the lines only while this is true. Table drags and the message boxes in
		/// InitLocalView switch it off for a while.
		/// </summary>
		public bool bReDrawFlag 
		{
			get
			{
				return _bReDrawFlag ;
			}
			set
			{
				_bReDrawFlag = value ;
			}
		}

		/// <summary>
		/// Comes from frmConnStr on New or from the opened file. Each DBOperation built for a table
		/// query or a save is given this string.
		/// </summary>
		public string sConnStr 
		{
			get
			{
				return _sConnStr ;
			}
			set
			{
				_sConnStr = value ;
			}
		}
		
		/// <summary>
		///重绘所有表关系线
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m) 
		{
			// The base handler runs first so the scroll has already moved the child tables; the
			// redraw that follows then reads their new locations.
			base.WndProc(ref m);
			switch(m.Msg)
			{
					
				
				case WM_HSCROLL:
					ReDrawLine();
					break ;
				case WM_VSCROLL:
					ReDrawLine();
					break ;		
				default:
					break ;

			}
		}	
		/// <summary>
		///重绘所有表关系线
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// While a table is being dragged or a message box is up, the flag is off, so a paint
			// does not redraw lines in the middle of those actions.
			base.OnPaint (e) ;
			if (bReDrawFlag)
			{
				ReDrawLine();
			}
		}
		/// <summary>
		///重绘所有表关系线
		/// </summary>
		private void ReDrawLine()
		{

			// Each call builds a new LinePath on the fresh surface and clears the old lines with
			// the form's back color before drawing the current set.
			if (gLine != null) gLine.Dispose();
			gLine = this.CreateGraphics();
			linepath = new DorlaNix.Logic.LogicShow.LogicLine.LinePath(gLine,this);
			linepath.ClearFormLine(this.BackColor);
			//若数组为空，则退出
			if (alLocal == null)
			{
				return ;
			}
			
			//-----重绘本地字段定义的关系线
			for(int i=0;i< alLocal.Count ; i++)
			{
				DorlaNix.Logic.TableLogic.Collect.Local local=alLocal[i];
				string sName=local.sID;
				// An id has the form "first_second", for example "12_34"; a table with no relation
				// is stored as "12_none".
				string[] sField=sName.Split('_');
				// Only X and Y are refreshed from the Table control with the matching Name, so
				// lines follow tables that were moved or scrolled. Width and height keep their
				// stored values.
				for (int howIndex = 0 ; howIndex < this.Controls.Count ; howIndex++ )
				{
					if (this.Controls[howIndex] is Logic.LogicShow.Component.Table)
					{
						if (sField[0] ==this.Controls[howIndex].Name)
						{
							local.FirstObj_X =  this.Controls[howIndex].Location.X ;
							local.FirstObj_Y =  this.Controls[howIndex].Location.Y ;
						}
						if (sField[1] ==this.Controls[howIndex].Name)
						{
							local.SecondObj_X =  this.Controls[howIndex].Location.X ;
							local.SecondObj_Y =  this.Controls[howIndex].Location.Y ;
						}
					}
					
					
				}
				//创建新关系线。
				if (sField[1]!="none")
				{
					linepath.CreatePath( local.FirstObj_X,local.FirstObj_Y,local.FirstObj_Width,local.FirstObj_Height,local.SecondObj_X,local.SecondObj_Y,local.SecondObj_Width,local.SecondObj_Height,local.Drag, local.Drop,local.IndexDrag,local.IndexDrop,local.DragTableName,local.DropTableName,local.eKeyIn);
				}

			}

		}
		
		/// <summary>
		///得到坐标点
		/// </summary>	
		private System.Drawing.Point CreatePoint(int x , int y)
		{
			//定义平面坐标系
	
			bool bSearch=true;
			// Looks for a free place for a new 120 by 149 box by testing its four corners for a
			// child control, moving 10 pixels to the right per step. For example, on a form 624
			// wide, once x goes past 504 it returns to 100 and y moves down 10. The loop ends only
			// when all four corners are free.
			ArrayList array=new ArrayList(); 

			//循环检测当前坐标点，若不存在表，则直接返回，若存在则横向或纵向移动10个象素
			while (bSearch)
			{
				if ( this.GetChildAtPoint(new System.Drawing.Point(x,y))==null &&
					this.GetChildAtPoint(new System.Drawing.Point(x+120,y))==null &&
					this.GetChildAtPoint(new System.Drawing.Point(x,y+149))==null &&
					this.GetChildAtPoint(new System.Drawing.Point(x+120,y+149))==null )
				{
					bSearch=false ;
					break ;
				}
				else
				{
					if (x> this.Width-120)
					{
						y=y+10 ;						
						x=100 ;										
					}
					else
					{
						x=x+10 ;
					}				
				}

			}
			System.Drawing.Point p = new System.Drawing.Point(x,y);
			return p ;
			
		}
		
		#endregion
		#region 执行菜单项目

		/// <summary>
		///手动添加表到局部数据存储区（左击事件）
		/// </summary>
		public void AddControl(string sTableId , string sTableName)
		{
			
			// Each call makes a DBOperation from the current sConnStr and asks it for the table's
			// column and key data. It then adds the box at a free spot and records a new "_none"
			// entry for it in alLocal.
			dbo = new DorlaNix.Create.DBOperation(sConnStr );

			DataSet ds = new DataSet() ;
			ds=dbo.GetTableInfo(sTableName );
		
			//创建字段数组。用来共新表对象初始化字段显示

			ArrayList alField =new ArrayList() ;
			int iKey=-1;  //提供对表主外键的判断
			//找到存有主外键表示的表索引
			for (int i=0;i<ds.Tables .Count;i++ )
			{
				// The key data is taken from the first DataSet table whose first column is
				// constraint_type; if none exists, iKey stays -1 and no column gets a key mark.
				if (ds.Tables[i].Columns[0].ColumnName=="constraint_type" )
				{
					iKey=i;
					break;
				}
			}
			
			//---------填充并创建一个新表
			for(int i=0;i<ds.Tables[1].Rows.Count;i++)
			{
						
				//----对应于表对象定义的数组中的前四项，最后一项用以存储主外键标志
	
				string [] sd=new string[5] ;
				sd[0] = ds.Tables[1].Rows[i]["Column_Name"].ToString() ;
				sd[1] = ds.Tables[1].Rows[i]["Column_Name"].ToString()  ;
				sd[2] = ds.Tables[1].Rows[i]["Type"].ToString() ;
				sd[3] = ds.Tables[1].Rows[i]["Length"].ToString() ;
				sd[4]="";
				//若有主外键表示，遍例
				if (iKey!=-1)
				{
					for (int j=0;j<ds.Tables[iKey].Rows .Count;j++ )
					{
						string sTypeKey=ds.Tables[iKey].Rows[j]["constraint_type"].ToString() ;
						string sFile=ds.Tables[iKey].Rows[j]["constraint_keys"].ToString() ;
						//判断当前字段是否与主外键相同。如果相符，则按照相应情况分别标志为PK与FK
						
						//数组会越界。所以加入条件
						if (sTypeKey.Length>=11 )
						{
							// Both key names are exactly 11 characters, so the prefix test matches
							// constraint types that continue past them. The continue only moves on
							// to the next constraint row. A column named in several rows keeps the
							// mark from the last matching one.
							if (sTypeKey.Substring(0,11)=="PRIMARY KEY" & sFile==sd[0])
							{
								sd[4] = "PK" ;
								continue ;
							}
							if (sTypeKey.Substring(0,11)=="FOREIGN KEY" & sFile==sd[0])
							{
								sd[4] = "FK" ;
								continue ;
							}
						}
					}			
				} 
				//如果为主键则需要显示“主键” 如果为外键则需要显示“外键”
				//添加到数组
				if(sd[4]=="PK")
				{
					// The display name gets the resource mark appended. For example, column "id"
					// with sPK "PK" is shown as "id*[PK]", while sd[0] keeps the plain name.
					sd[1] = sd[1] + "*[" + sPK + "]" ;
				}
				else if (sd[4]=="FK")
				{
					sd[1] = sd[1] + "*[" + sFK + "]" ;
				}

				alField.Add(sd) ;
			}
		

			//添加对象到当前局部，以备保存

			DorlaNix.Logic.TableLogic.Collect.Local local = new DorlaNix.Logic.TableLogic.Collect.Local() ;
			// The lone table is stored with "none" and -1 on its second side, which ReDrawLine and
			// the split of sID depend on.
			local.sID = sTableId + "_none";
			local.sTableName_F=sTableId;
			local.sTableUserName_F = sTableName ;
			local.sTableName_S="none";
			local.sTableUserName_S="none";
			local.eKeyIn=Logic.TableLogic.Collect.Local.eKeyIns.None ;
			local.eLocal=Logic.TableLogic.Collect.Local.eLocals.One_One ;
			local.sTableName_F_KeyUserName = "none" ;
			local.sTableName_F_KeyName = "none" ;
	
			//创建新表对象

			DorlaNix.Logic.LogicShow.Component.Table newTable = null;
			// The Table gets the same alLocal instance, so entries it changes are the ones
			// ReDrawLine draws and SaveRelFile writes.
			newTable = new Logic.LogicShow.Component.Table( sTableName , sTableId , this ,alField,alLocal);
			

			//订阅表对象自定义返回信息的委托事件

			newTable.TableMove += new DorlaNix.Logic.LogicShow.Component.Table.TableMoveEventHandler(table_TableMove);


			//设置新表对象的初始化位置
			newTable.Location = CreatePoint(100 , 100) ;
			
			// The stored position and size are those of the box as placed, so the first redraw can
			// use them before any move.
			local.FirstObj_X = newTable.Location.X;
			local.FirstObj_Y = newTable.Location.Y;
			local.FirstObj_Width = newTable.Width;
			local.FirstObj_Height= newTable.Height;

			local.SecondObj_X = -1;
			local.SecondObj_Y = -1;
			local.SecondObj_Width = -1;
			local.SecondObj_Height = -1;

			local.DragTableName="none";
			local.DropTableName="none";
			System.Drawing.Point p = new Point(-1 , -1);
			local.Drag = p;
			local.Drop = p;
			local.IndexDrag = -1;
			local.IndexDrop = -1;

			//添加新本地对象
			alLocal.AddLocal(local);



			//在当前窗体对象上，添加新表对象
			this.Controls.Add(newTable) ;
			
		}
		/// <summary>
		///初始化数据集合，读入本地文件（左击事件）
		/// </summary>
		public string InitLocalView(string FileName)
		{	
			// Loads a saved layout. On success it replaces the connection string and the entry
			// list, removes the old table boxes, and creates one box per table id found in the
			// entries. Then it returns "yes". On any read failure it returns "no".
			string sConnFromFile="";

			dbo = new DorlaNix.Create.DBOperation() ;
			// On failure this returns null and sets E. "1" means the connection failed and "2"
			// means the file format is wrong. Any other code shows no message. In every failure
			// case the method returns "no" and the current layout stays.
			DorlaNix.Logic.TableLogic.Collect.LocalArray alRead=dbo.TableLocal_GetFromFile(FileName,out E,out sConnFromFile ) ;
			//出错反馈
			if (alRead==null)
			{
				
				
				switch (E)
				{
					case "1":
						// Redrawing is turned off while the modal message is shown and turned back
						// on after it closes.
						bReDrawFlag=false ;
						
						MessageBox.Show(this, sInfoConFail , sInfo);
						
						bReDrawFlag=true ;
						break ;
					case "2":
						bReDrawFlag=false ;
						MessageBox.Show(this, sInfoFormatFail , sInfo);
						bReDrawFlag =true ;
						break ;
					default:
						break ;
				}
				
				return "no" ;
			}
			
			//验证表是否存在并重绘关系线
			
			sConnStr = sConnFromFile;
			// The loop runs backwards because a disposed control leaves Controls, which shifts the
			// indexes of the controls after it.
			alLocal = alRead;
			// The tables of the layout shown before are taken off the form.
			for (int i = this.Controls.Count - 1; i >= 0; i--)
			{
				if (this.Controls[i] is Logic.LogicShow.Component.Table)
				{
					this.Controls[i].Dispose();
				}
			}


			
					
			for(int i=0;i < alLocal.Count;i++)
			{
				//拆分字串
				string sID=alLocal[i].sID;
				string[] sField=sID.Split('_');
			
				//验证当前数据库是否存在此文件的表标识，
				dbo = new DorlaNix.Create.DBOperation(sConnStr) ;

				// HasTable keeps a table that several entries share from getting more than one
				// box. For example, entries "12_34" and "12_none" create table 12 once.
				if(!HasTable(sField[0]))
				{
					// The id is looked up in the database. The first row's name gives the table
					// name used for the column query; a table no longer there gets no box.
					DataSet ds = dbo.GetTableInfo(sField[0],"id");
					if (ds.Tables[0].Rows.Count > 0)
					{
						string sTableName =ds.Tables[0].Rows[0]["name"].ToString() ;

						// Boxes are placed at the positions stored in the file, and this overload
						// adds no new entry, since the entries already came from the file.
						AddControl(sField[0],sTableName, alLocal[i].FirstObj_X , alLocal[i].FirstObj_Y) ;
					}
				}

				if(!HasTable(sField[1]))
				{				
					// A "none" second side, or a table no longer there, has no table to load.
					if (sField[1]!="none")
					{
						DataSet ds = dbo.GetTableInfo(sField[1],"id");	
						if (ds.Tables[0].Rows.Count > 0)
						{
							string sTableName =ds.Tables[0].Rows[0]["name"].ToString() ;
							AddControl(sField[1],sTableName, alLocal[i].SecondObj_X , alLocal[i].SecondObj_Y) ;
						}
					}					
				}
			}
			return "yes" ;
			
		}
		/// <summary>
		///初始化数据集合，读入本地文件（左击事件）
		/// </summary>
		public void AddControl(string sTableId , string sTableName , int LocaltionX , int LocaltionY)
		{
			
			// Builds a box the same way as the two-argument overload, but places it at the given
			// point and adds nothing to alLocal.
			dbo = new DorlaNix.Create.DBOperation(sConnStr );
			DataSet ds = new DataSet() ;
			ds=dbo.GetTableInfo(sTableName );
		
			//创建字段数组。用来共新表对象初始化字段显示

			ArrayList alField =new ArrayList() ;
			int iKey=-1;  //提供对表主外键的判断
			//找到存有主外键表示的表索引
			for (int i=0;i<ds.Tables .Count;i++ )
			{
				if (ds.Tables[i].Columns[0].ColumnName=="constraint_type" )
				{
					iKey=i;
					break;
				}
			}
			
			//---------填充并创建一个新表
			for(int i=0;i<ds.Tables[1].Rows.Count;i++)
			{
						
				//----对应于表对象定义的数组中的前四项，最后一项用以存储主外键标志
	
				string [] sd=new string[5] ;
				sd[0] = ds.Tables[1].Rows[i]["Column_Name"].ToString() ;
				sd[1] = ds.Tables[1].Rows[i]["Column_Name"].ToString()  ;
				sd[2] = ds.Tables[1].Rows[i]["Type"].ToString() ;
				sd[3] = ds.Tables[1].Rows[i]["Length"].ToString() ;
				sd[4]="";
				//若有主外键表示，遍例
				if (iKey!=-1)
				{
					for (int j=0;j<ds.Tables[iKey].Rows .Count;j++ )
					{
						string sTypeKey=ds.Tables[iKey].Rows[j]["constraint_type"].ToString() ;
						string sFile=ds.Tables[iKey].Rows[j]["constraint_keys"].ToString() ;
					
						if (sTypeKey.Length>=11 )
						{
							if (sTypeKey.Substring(0,11)=="PRIMARY KEY" & sFile==sd[0])
							{
								sd[4] = "PK" ;
								continue ;
							}
							if (sTypeKey.Substring(0,11)=="FOREIGN KEY" & sFile==sd[0])
							{
								sd[4] = "FK" ;
								continue ;
							}
						}
					}			
 
				} 

				//如果为主键则需要显示“主键” 如果为外键则需要显示“外键”
				//添加到数组
				if(sd[4]=="PK")
				{
					sd[1] = sd[1] + "*[" + sPK + "]" ;
				}
				else if (sd[4]=="FK")
				{
					sd[1] = sd[1] + "*[" + sFK + "]" ;
				}

				alField.Add(sd) ;
			}
		
		
			//创建新表对象

			DorlaNix.Logic.LogicShow.Component.Table newTable = null;
			newTable = new Logic.LogicShow.Component.Table( sTableName , sTableId , this , alField,alLocal );

			//订阅表对象自定义返回信息的委托事件

			newTable.TableMove += new DorlaNix.Logic.LogicShow.Component.Table.TableMoveEventHandler(table_TableMove);


			//设置新表对象的初始化位置

			System.Drawing.Point p = new Point(LocaltionX , LocaltionY);
			newTable.Location = p;
			//在当前窗体对象上，添加新表对象

			this.Controls.Add(newTable) ;	
		}
		/// <summary>
		///验证本地文件数据定义和读入的数据库的数据是否一致（右击事件）。
		/// </summary>
		private bool HasTable(string sName)
		{
			// Returns true only for a Table control whose Name equals the id; other controls with
			// that name do not count.
			for (int i=0;i<this.Controls.Count ; i++)
			{
				if (this.Controls[i].Name==sName && this.Controls[i] is Logic.LogicShow.Component.Table)
				{
					return true ;
				}
			}
			return false ;
		}
		#endregion

		#region 窗体事件
		/// <summary>
		///显示右菜单。
		/// </summary>
		private void TableLocal_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The menu is shown at the click point in the form's own coordinates.
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				conMeuMain.Show(this,new System.Drawing.Point(e.X, e.Y));
			}
		}
		/// <summary>
		///改变窗体尺寸，重绘关系线。
		/// </summary>
		private void TableLocal_Resize(object sender, System.EventArgs e)
		{
			ReDrawLine();
		}
		#endregion
		#region 执行本地右键菜单的方法
		/// <summary>
		///移动表事件处理（鼠标移动中不进行关系线重绘）
		/// </summary>
		private void table_TableMove(object sender, DorlaNix.Logic.LogicShow.Component.InfoEventArgs e)
		{
			// During a drag the lines are wiped and paint redraws are held off. When the drag
			// ends, the lines are drawn once from the new positions and paint redraws resume.
			if (e.bMoving)
			{
				linepath.ClearFormLine(this.BackColor);
				bReDrawFlag=false ;
			}
			else
			{
				ReDrawLine();
				bReDrawFlag=true ;
			}
		}
		/// <summary>
		///“创建新关系集合”菜单项的执行程序
		/// </summary>
		private void miNew_Click(object sender, System.EventArgs e)
		{
			// The user is first offered a save when a layout is open; Cancel stops the whole
			// command. Only the connection, menu states and flags change after that. The tables
			// and entries already on the form stay as they are.
			DialogResult result ;
			
			//创建新关系集合，问询用户。保存当前集合。

			if (curFile!="")
			{
				result = DialogResult.None;
				result=MessageBox.Show(this,sSave, sInfo,MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);	
				if (result == DialogResult.Yes)
				{
					SaveRelFile();
				}
				else if(result == DialogResult.Cancel)
				{
					return ;
				}
			}


			//初始化相关对象实例。如无连接，提供连接。

			frmConnStr conn = new frmConnStr() ;
			
			if (conn.ShowDialog(this)== DialogResult.OK)
			{
				//联接成功
				sConnStr = conn.connString ;
			
				//添加表及保存
				miAdd.Enabled=true;
				miSave.Enabled=true;
			
				//设置编辑标志，防止退出时不保存
				bEditFlag = true;
				//设置当前文件标识
				curFile = "1";

			}

		
		}
		/// <summary>
		///“打开关系集合存储文件”菜单项的执行程序
		/// </summary>
		private void miOpen_Click(object sender, System.EventArgs e)
		{
			//如果当前文件不为空，则问询保存当前.
		
			if (curFile!="")
			{
				// Yes saves before opening, No opens without saving, and Cancel keeps the current
				// layout.
				DialogResult result;
				result = DialogResult.None;
				result=MessageBox.Show(this,sSave, sInfo,MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);	
				
				if (result == DialogResult.Yes)
				{
					SaveRelFile();
					// A cancelled Save dialog keeps the layout on the form: no file is opened.
					if (curFile == "1") return ;
				}
				else if(result == DialogResult.Cancel)
				{
					return ;
				}
			}
			OpenRelFile("xml");

		}
		/// <summary>
		///读入后缀为xml的未加密文件
		/// </summary>
		private void OpenRelFile(string flag)
		{
			// The string "?" is what this switch treats as no file chosen: both menu items are
			// then disabled, even when a layout is already shown.
			string sFileName=DorlaNix.Units.cFilesInfo.GetFilePath("xml",this) ;
			switch(sFileName)
			{
					
				case "?":
					miAdd.Enabled =false ;
					miSave.Enabled =false ;
					break;
			
				default:

					// Only a "yes" from InitLocalView records the path and enables editing; a
					// failed load leaves curFile as it was.
					if (InitLocalView(sFileName)=="yes")
					{
						bEditFlag =true ;
						miAdd.Enabled =true ;
						miSave.Enabled =true ;
				
						curFile =sFileName  ;
					}
					break ;
			}
		}
		/// <summary>
		///“保存关系集合存储文件到指定路径”菜单项的执行程序
		///</summary>
		private void miSave_Click(object sender, System.EventArgs e)
		{
			SaveRelFile();
		}
		/// <summary>
		///保存关系及位置信息到文件
		/// </summary>
		private void SaveRelFile()
		{
			// The result "0" means the write worked; any other string returned by the save is
			// shown to the user as the message.
			string result="0" ;
			if (curFile==""|| curFile == "1")
			{
				// A save dialog appears only when there is no file path yet; otherwise the layout
				// is written again to the current path.
				saveFileRel.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*" ;
				saveFileRel.FilterIndex = 1 ;
				//若用户没有确认保存，退出程序
				if (saveFileRel.ShowDialog(this)== DialogResult.OK)
				{
					curFile = saveFileRel.FileName ;
				}
				else
				{
					return ;
				}
						
			}
			
			dbo = new DorlaNix.Create.DBOperation(sConnStr );

			// Writes the entry list and the connection string to the file named in curFile.
			result = dbo.TableLocalView_RefreshForFile(alLocal,curFile,sConnStr);
			if (result =="0")
			{
			
				MessageBox.Show(this, sSaveOk , sInfo, MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
			}
			else
			{
				MessageBox.Show(this, result , sInfo, MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
			}

		}
		/// <summary>
		///“退出”菜单项的执行程序
		///</summary>
		private void miExit_Click(object sender, System.EventArgs e)
		{
			
			DialogResult result;

			// After a save, the form closes only when a path was really chosen. No closes without
			// saving, and Cancel keeps the form open.
			if (bEditFlag)
			{
				//如果有编辑过
				result = MessageBox.Show(this,sSave, sInfo,MessageBoxButtons.YesNoCancel,MessageBoxIcon.Asterisk);	
				if (result == DialogResult.Yes)
				{
					SaveRelFile();
					// A cancelled Save dialog leaves curFile without a path, and the form stays.
					if (curFile==""|| curFile == "1") return ;
					Close();
				}
				else if (result == DialogResult.No)
				{
					Close();
				}
				else
				{
					return ;
				}
			}
			else
			{
				//如果没有编辑过
				result = MessageBox.Show(this,sExit, sInfo,MessageBoxButtons.YesNo,MessageBoxIcon.Asterisk);	
				if (result == DialogResult.Yes)
				{
					Close();
				}
			}
		}
		/// <summary>
		///手动添加表到关系集合
		///</summary>
		private void miAdd_Click(object sender, System.EventArgs e)
		{
			// The names of the tables already shown are collected and passed to frmTables together
			// with this form.
			ArrayList array = new ArrayList();
			for(int i=0;i<this.Controls.Count; i++)
			{
				//如果是TABLE对象

				if((this.Controls[i] is Logic.LogicShow.Component.Table)) 
				{
					array.Add(this.Controls[i].Name);
				}
			}
			frmTables frmtb = new frmTables(this,array) ;
			frmtb.ShowDialog(this) ;
		}
		#endregion

		#region 清理所有正在使用的资源

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The Graphics kept for the lines was made with CreateGraphics, so it is released here
			// along with the designer components.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				if (gLine != null) gLine.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.conMeuMain = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.miNew = new System.Windows.Forms.ToolStripMenuItem();
			this.miOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.miSave = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.miExit = new System.Windows.Forms.ToolStripMenuItem();
			this.openFileRel = new System.Windows.Forms.OpenFileDialog();
			this.saveFileRel = new System.Windows.Forms.SaveFileDialog();
			this.conMeuMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// conMeuMain
			// 
			this.conMeuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.miAdd,
			this.toolStripSeparator1,
			this.miNew,
			this.miOpen,
			this.miSave,
			this.toolStripSeparator2,
			this.miExit});
			this.conMeuMain.Name = "conMeuMain";
			this.conMeuMain.Size = new System.Drawing.Size(125, 126);
			// 
			// miAdd
			// 
			this.miAdd.Name = "miAdd";
			this.miAdd.Size = new System.Drawing.Size(124, 22);
			this.miAdd.Text = "Add Table";
			this.miAdd.Click += new System.EventHandler(this.miAdd_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(121, 6);
			// 
			// miNew
			// 
			this.miNew.Name = "miNew";
			this.miNew.Size = new System.Drawing.Size(124, 22);
			this.miNew.Text = "New";
			this.miNew.Click += new System.EventHandler(this.miNew_Click);
			// 
			// miOpen
			// 
			this.miOpen.Name = "miOpen";
			this.miOpen.Size = new System.Drawing.Size(124, 22);
			this.miOpen.Text = "Open";
			this.miOpen.Click += new System.EventHandler(this.miOpen_Click);
			// 
			// miSave
			// 
			this.miSave.Name = "miSave";
			this.miSave.Size = new System.Drawing.Size(124, 22);
			this.miSave.Text = "Save";
			this.miSave.Click += new System.EventHandler(this.miSave_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(121, 6);
			// 
			// miExit
			// 
			this.miExit.Name = "miExit";
			this.miExit.Size = new System.Drawing.Size(124, 22);
			this.miExit.Text = "Exit";
			this.miExit.Click += new System.EventHandler(this.miExit_Click);
			// 
			// openFileRel
			// 
			this.openFileRel.FileName = "openFileDialog1";
			// 
			// frmTableLocal
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(624, 429);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Name = "frmTableLocal";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "TableLocal";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Resize += new System.EventHandler(this.TableLocal_Resize);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TableLocal_MouseDown);
			this.conMeuMain.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion




	}
}
