/*
 * Abstract base for drawing connector lines. Subclasses put a Graphics surface, pen, endpoints,
 * width and point list into the protected properties, then call DrawLine for one segment or
 * DrawLines for a polyline. Both return 1 and draw nothing when no surface is set; otherwise they
 * draw and return 0. ClearLine fills the whole surface with one color.
 */
using System.Drawing;

namespace DorlaNix.Logic.LogicShow.LogicLine
{
	/// <summary>
	/// CreateLine 的摘要说明。
	/// </summary>
	public abstract class CreateLine
	{
		private Graphics m_gDrawObj;
		private Point m_pPointStart;
		private Point m_pPointEnd;
		private Pen m_pPen;
		/// <summary>
		/// Zero or below makes DrawLine and DrawLines fall back to a 2 px pen.
		/// </summary>
		private float m_fWidth = 0;
		private Point[] m_pPoints;

		protected Graphics gDrawObj
		{
			set
			{
				m_gDrawObj=value;
			}
			get
			{
				return m_gDrawObj;
			}
		}

		protected Pen pPen
		{
			set
			{
				m_pPen=value;
			}
			get
			{
				return m_pPen;
			}
		}
		protected Point pPointStart
		{
			set
			{
				m_pPointStart=value;
			}
			get
			{
				return m_pPointStart;
			}
		}
		protected Point pPointEnd
		{
			set
			{
				m_pPointEnd=value;
			}
			get
			{
				return m_pPointEnd;
			}
		}
		protected float fWidth
		{
			set
			{
				m_fWidth=value;
			}
			get
			{
				return m_fWidth;
			}
		}
		protected Point[] pPoints
		{
			set{m_pPoints = value;}
			get{return m_pPoints;}
		}

		protected void DrawString(string s,Color color,float x,float y,StringFormat drawFormat,Font drawFont)
		{
			SolidBrush drawBrush = new SolidBrush(color);//声明
			gDrawObj.DrawString(s,drawFont,drawBrush,x,y,drawFormat);
			drawBrush.Dispose();
		}
		protected int DrawLine()
		{
			if(gDrawObj==null)return 1;
			// The pen's width is overwritten on every call, so a pen set by a subclass keeps the
			// last width applied here.
			if(pPen == null)pPen = new Pen(Color.DarkBlue);
			if(fWidth <= 0)pPen.Width = 2;
			else pPen.Width = fWidth;
			gDrawObj.DrawLine(pPen,pPointStart,pPointEnd);			
			return 0;
		}
		protected int DrawLines()
		{
			if(gDrawObj==null)return 1;
			if(pPen == null)pPen = new Pen(Color.DarkBlue);
			if(fWidth <= 0)pPen.Width = 2;
			else pPen.Width = fWidth;

			gDrawObj.DrawLines(pPen,pPoints);
			return 0;
		}
		protected void ClearLine(Color color)
		{
			gDrawObj.Clear(color);
		}
	}
}
