using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
namespace DorlaNix.Logic.LogicShow.Component.ComponentForCom
{
	/// <summary>
	/// comListBox 的摘要说明。
	/// </summary>
	public class comListBox: System.Windows.Forms.ListBox
	{
		private System.Windows.Forms.Form m_frmDraw;
		private DorlaNix.Logic.TableLogic.Collect.LocalArray m_alLine;
		#region 滚动条消息常量
		
		private const int WM_HSCROLL =0x0114;					//水平滚动条消息
		private const int WM_VSCROLL =0x0115;					//垂直滚动条消息
		private const int WM_VSCROLLCLIPBOARD  =0x030A;			//垂直滚动条消息
		private const int WM_HSCROLLCLIPBOARD  =0x030E;			//水平滚动条消息
		private const int DFCS_SCROLLUP        =0x0000;			//Up arrow of a scroll bar.
		private const int DFCS_SCROLLDOWN      =0x0001;			//Down arrow of a scroll bar.
		private const int DFCS_SCROLLLEFT      =0x0002;			//Left arrow of a scroll bar.
		private const int DFCS_SCROLLRIGHT     =0x0003;			//Right arrow of a scroll bar. 
		private const int DFCS_SCROLLCOMBOBOX  =0x0005;			//Combo box scroll bar. 
		private const int DFCS_SCROLLSIZEGRIP  =0x0008;			//Size grip in the bottom-right corner of a window.
		private const int DFCS_SCROLLSIZEGRIPRIGHT  =0x0010;	//Size grip in the bottom-right corner of a window. Version 4.0:  Size grip in the bottom-left corner of a window. 
		
		#endregion
		private DorlaNix.Logic.LogicShow.LogicLine.LinePath linepath;        

        private System.ComponentModel.Container components = null;

		/// <summary>
		/// Only this constructor registers with the container and turns on the horizontal
		/// scrollbar.
		/// </summary>
		public comListBox(System.ComponentModel.IContainer container)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			container.Add(this);
			InitializeComponent();

			HorizontalScrollbar = true;
		}
		public comListBox()
		{
			InitializeComponent();
		}

		public System.Windows.Forms.Form frmDraw
		{
			get{return m_frmDraw;}
			set{m_frmDraw = value;}
		}

        public DorlaNix.Logic.TableLogic.Collect.LocalArray alLine
        {
            get { return m_alLine; }
            set { m_alLine = value; }
        }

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
 
        /// <summary>
        /// Base handling runs first so the scroll has taken effect before the lines are redrawn.
        /// Only the two scroll messages below trigger a redraw.
        /// </summary>
        protected override void WndProc(ref Message m) 
        { 
            base.WndProc(ref m); 
            switch (m.Msg) 
            { 
                case WM_HSCROLL: //横向滚动条操作 
                    ReDrawLine();
                    break; 
                case WM_VSCROLL:
                    ReDrawLine();
                    break; 
            } 
        }

        private void ReDrawLine()
        {
            // frmDraw and alLine must be set before any scroll or key event reaches this list, or
            // this method throws.
            Graphics gDraw = frmDraw.CreateGraphics();
            linepath = new DorlaNix.Logic.LogicShow.LogicLine.LinePath(gDraw, frmDraw);
            // All lines are erased by painting the back colour, then every relation is drawn again
            // from the current positions.
            linepath.ClearFormLine(frmDraw.BackColor); 
            //clear all lines
            for (int j = 0; j < this.alLine.Count; j++)
            {
                DorlaNix.Logic.TableLogic.Collect.Local local = this.alLine[j];
                //redraw new location network
                string sTabRelTabName = local.sID;
                // sID must contain '_'. For "Orders_Customers", part 0 is "Orders" (first table)
                // and part 1 is "Customers" (second). Without '_', tabInfo[1] throws.
                string[] tabInfo = sTabRelTabName.Split('_');
                for (int i = 0; i < frmDraw.Controls.Count; i++)
                {
                    // Only Table controls are matched by Name; other controls on the form
                    // are ignored.
                    if (frmDraw.Controls[i] is DorlaNix.Logic.LogicShow.Component.Table)
                    {
                        if (tabInfo[0] == frmDraw.Controls[i].Name)
                        {
                            local.FirstObj_X = frmDraw.Controls[i].Location.X;
                            local.FirstObj_Y = frmDraw.Controls[i].Location.Y;
                        }
                        if (tabInfo[1] == frmDraw.Controls[i].Name)
                        {
                            local.SecondObj_X = frmDraw.Controls[i].Location.X;
                            local.SecondObj_Y = frmDraw.Controls[i].Location.Y;
                        }
                    }
                }

                //Draw line, once, from both ends as they are now
                if (tabInfo[1] !="none")
                     linepath.CreatePath(local.FirstObj_X, local.FirstObj_Y, local.FirstObj_Width, local.FirstObj_Height,
                    local.SecondObj_X, local.SecondObj_Y, local.SecondObj_Width, local.SecondObj_Height,
                    local.Drag, local.Drop, local.IndexDrag, local.IndexDrop, local.DragTableName, local.DropTableName, local.eKeyIn);
            }      
            gDraw.Dispose();
        }

		private void InitializeComponent()
		{
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comListBox_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comListBox_KeyUp);
		}

        /// <summary>
        /// Keyboard navigation can scroll the list, so the lines are redrawn on both key down and
        /// key up.
        /// </summary>
        private void comListBox_KeyDown(object sender, KeyEventArgs e)
        {
            ReDrawLine();
        }

        private void comListBox_KeyUp(object sender, KeyEventArgs e)
        {
           ReDrawLine();
        }

	}
}
