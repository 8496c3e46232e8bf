/*
 * Draws the link between two table boxes on a form. CreatePath finds each named Table control and
 * reads the Y of the dragged or dropped row from its ListBox. It then puts a 15 px end stub on the
 * side of each box that faces the other box. Each stub gets a "1" or a turned "8" chosen from
 * keyins, and a 1 px line joins the two stub tips. Every draw replaces the single pen held in
 * CreateLine.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DorlaNix.Logic.TableLogic.Collect;
using DorlaNix.Logic.LogicShow.Component;

namespace DorlaNix.Logic.LogicShow.LogicLine
{

	/// <summary>
	/// LinePath 的摘要说明。
	/// </summary>
	public class LinePath : CreateLine
	{
		/// <summary>
		/// Form whose top-level controls are searched by table name in CreatePath.
		/// </summary>
		private Form m_frm;

		public LinePath(Graphics gph,Form FrmFather)
		{
			frmFather = FrmFather;
			gDrawObj=gph;
		}

		public System.Windows.Forms.Form frmFather
		{
			get
			{
				return m_frm;
			}
			set
			{
				m_frm=value;
			}
		}
		public void CreatePath(int FirstObj_X,int FirstObj_Y,int FirstObj_Width,int FirstObj_Height,
			int SecondObj_X,int SecondObj_Y,int SecondObj_Width,int SecondObj_Height,
			Point Drag,Point Drop,int IndexDrag,int IndexDrop,
			string DragTableName,string DropTableName,Local.eKeyIns keyins)
		{
			int FirstEnd_X = 0;
			int FirstEnd_Y = 0;
			int SecondEnd_X = 0;
			int SecondEnd_Y = 0;
			bool DragInLeft = false;
			bool DropInLeft = false;

			int FirstTopIndex = 0;
			int SecondTopIndex = 0;

			// The drag and drop names are tested separately, so one control can match both when a
			// table links to itself.
			for(int i = 0;i<frmFather.Controls.Count;i++)
			{
				if(frmFather.Controls[i].Name == DragTableName)
				{
					if(frmFather.Controls[i] is DorlaNix.Logic.LogicShow.Component.Table)
					{
						for(int z = 0;z<frmFather.Controls[i].Controls.Count;z++)
						{
							if(frmFather.Controls[i].Controls[z] is ListBox)
							{
								// The Y is the row's top inside the ListBox. A row scrolled below
								// the box is clamped to the box height, and a row above it is set
								// to -10. An index outside the item range makes GetItemRectangle
								// throw.
								FirstTopIndex = ((ListBox)frmFather.Controls[i].Controls[z]).GetItemRectangle(IndexDrag).Y;
								if(FirstTopIndex > frmFather.Controls[i].Controls[z].Height)
								{
									FirstTopIndex = frmFather.Controls[i].Controls[z].Height;
									break;
								}
								if(FirstTopIndex < 0)
								{
									FirstTopIndex = -10;
									break;
								}
							}
						}
					}
				}
				if(frmFather.Controls[i].Name == DropTableName)
				{
					if(frmFather.Controls[i] is DorlaNix.Logic.LogicShow.Component.Table)
					{
						for(int z = 0;z<frmFather.Controls[i].Controls.Count;z++)
						{
							if(frmFather.Controls[i].Controls[z] is ListBox)
							{
								SecondTopIndex = ((ListBox)frmFather.Controls[i].Controls[z]).GetItemRectangle(IndexDrop).Y;
								if(SecondTopIndex > frmFather.Controls[i].Controls[z].Height)
								{
									SecondTopIndex = frmFather.Controls[i].Controls[z].Height;
									break;
								}
								if(SecondTopIndex < 0)
								{
									SecondTopIndex = -10;
									break;
								}
							}
						}
					}
				}

			}
			// The first end goes on the box's right edge when the box lies left of or level with
			// the second one, or sits under 20 px from the form edge. Otherwise it goes 15 px left
			// of the box, room for the 15 px stub. Y adds 28 and 4 to the row offset: a box at
			// Y=100 with row offset 16 gives FirstEnd_Y = 148.
			if(FirstObj_X < SecondObj_X || FirstObj_X == SecondObj_X || FirstObj_X < 20)
			{
				FirstEnd_X = FirstObj_X + FirstObj_Width;
				FirstEnd_Y = FirstObj_Y + 28 + FirstTopIndex + 4;
			}
			else if(FirstObj_X > SecondObj_X)
			{
				FirstEnd_X =  FirstObj_X - 15;
				FirstEnd_Y = FirstObj_Y + 28 + FirstTopIndex + 4;
				DragInLeft = true;
			}
			// First or Double marks the first end with "1"; any other value gives the many mark.
			if(keyins == Local.eKeyIns.First || keyins == Local.eKeyIns.Double)
			{
				
				CreateHorizontalLine(FirstEnd_X,FirstEnd_Y,3,Color.Black,"One");
			}
			else
			{
				CreateHorizontalLine(FirstEnd_X,FirstEnd_Y,3,Color.Black,"More");
			}
			
			// Mirror of the first test. With FirstObj_X=300 and SecondObj_X=100, the first end
			// gets X 285 on the left, and the second end gets 100 plus its width on the right, so
			// the stubs face each other.
			if(SecondObj_X < FirstObj_X || FirstObj_X == SecondObj_X || SecondObj_X < 20)
			{
				SecondEnd_X = SecondObj_X + SecondObj_Width;
				SecondEnd_Y = SecondObj_Y + 28 + SecondTopIndex + 4;
			}
			else if(SecondObj_X > FirstObj_X)
			{
				SecondEnd_X = SecondObj_X - 15;
				SecondEnd_Y = SecondObj_Y + 28 + SecondTopIndex + 4;
				DropInLeft = true;
			}

			if(keyins == Local.eKeyIns.Second || keyins == Local.eKeyIns.Double)
			{
				CreateHorizontalLine(SecondEnd_X,SecondEnd_Y,3,Color.Black,"One");
			}
			else
			{
				CreateHorizontalLine(SecondEnd_X,SecondEnd_Y,3,Color.Black,"More");
			}

			//不知道为什么方向不对了
			if(!DragInLeft){FirstEnd_X += 15;}
			// A right stub spans X to X+15 and a left stub spans X-15 to X, so adding 15 to right
			// ends makes the joining line start at each stub's outer tip.
			if(!DropInLeft){SecondEnd_X += 15;}
			CreatePointLine(FirstEnd_X,FirstEnd_Y,SecondEnd_X,SecondEnd_Y,1,Color.Black);
		}
		/// <summary>
		/// Draws a 3 px stub from (X,Y) to (X+15,Y) and puts a mark above it. A Flag other than
		/// "One" or "More" draws no mark.
		/// </summary>
		private void CreateHorizontalLine(int X,int Y,float width,Color color,string Flag)//draw
		{
			fWidth = width;
			// CreateLine holds one pen, so the old one is released before it is replaced.
			if (pPen != null) pPen.Dispose();
			pPen = new Pen(color);					
			pPointStart = new Point(X,Y);
			pPointEnd = new Point(X + 15 ,Y);
			DrawLine();
			
			if(Flag == "One")
			{
				CreateOne(X+5,Y-12);
			}
			if(Flag == "More")
			{
				CreateMore(X+2,Y-10);
			}
			
		}

		private void CreateOne(int X,int Y)
		{
			string szOne = "1";
			Font fntPer = new Font("宋体",8, FontStyle.Bold);
			StringFormat drawFormat = new StringFormat ();
			DrawString(szOne,Color.Black,X,Y,drawFormat,fntPer);
			fntPer.Dispose();
			drawFormat.Dispose();
		}

		private void CreateMore(int X,int Y)
		{
			string szMore = "8";
			Font fntPer = new Font("宋体",8, FontStyle.Bold);
			StringFormat drawFormat = new StringFormat ();
			// The "8" is turned a quarter round to mark the many end. The turn is made on the
			// surface, as Mono draws no text for the vertical layout flag.
			gDrawObj.TranslateTransform(X + fntPer.Height,Y);
			// A 90° turn lays the text out toward negative X from the origin, so the shift by the
			// font height keeps the glyph right of X.
			gDrawObj.RotateTransform(90);
			DrawString(szMore,Color.Black,0,0,drawFormat,fntPer);
			// This drops any transform that was on the surface before the call, not only the two
			// set here.
			gDrawObj.ResetTransform();
			fntPer.Dispose();
			drawFormat.Dispose();
		}
		/// <summary>
		/// Draws the thin straight line between the two stub tips.
		/// </summary>
		private void CreatePointLine(int X_F,int Y_F,int X_S,int Y_S,float width,Color color)//draw
		{				
			fWidth = width;
			if (pPen != null) pPen.Dispose();
			pPen = new Pen(color);					
			pPointStart = new Point(X_F,Y_F);
			pPointEnd = new Point(X_S ,Y_S);
			DrawLine();
		}

		//Clear
		public void ClearFormLine(Color color)
		{
			// Paints the whole surface in the given color, not only the lines.
			ClearLine(color);
		}
	}
}
