/*
 * Records one relation line between two tables on a drawing surface: an identifier, the table and
 * key names for each end, the kind of link and which end's data is used, the position and size of
 * both ends, and the drag and drop points and indexes. The list control in this program splits sID
 * on '_' to find the two table controls, copies their current Location into FirstObj_X/Y and
 * SecondObj_X/Y, and passes the remaining values unchanged to the line drawer. Every property is a
 * plain get/set with no checks.
 */
using System;
using System.Drawing;

namespace DorlaNix.Logic.TableLogic.Collect
{
	/// <summary>
	/// Local 的摘要说明。
	/// </summary>
    public class Local
    {
        #region 枚举
        /// <summary>
        /// Chooses which end of the line supplies data, and is handed to the line drawer as eKeyIn;
        /// a new instance holds First, the zero value, until set.
        /// </summary>
        public enum eKeyIns
        {
            First = 0,//发生线条取首端数据
            Second = 1,//发生线条取末端数据
            Double = 2,
            None = 3
        }
        /// <summary>
        /// Cardinality of the link between the first and second table; a new instance holds
        /// One_One, the zero value, until set.
        /// </summary>
        public enum eLocals
        {
            One_One = 0,
            One_More = 1,
            More_One = 2,
            More_More = 3,
            None = 4
        }
        #endregion

        #region 成员
        /// <summary>
        /// Read by the redraw as two control names joined by '_', first table then second: part 0
        /// and part 1 are compared with table control Names, and a second part of "none" makes the
        /// redraw skip drawing this line.
        /// </summary>
        private string m_sID;
        private string m_sTableName_F;
        private string m_sTableUserName_F;
        private string m_sTableName_S;
        private string m_sTableUserName_S;
        private string m_sTableName_F_KeyName;
        private string m_sTableName_F_KeyUserName;
        private string m_sTableName_S_KeyName;
        private string m_sTableName_S_KeyUserName;
        private eKeyIns m_eKeyIn;
        private eLocals m_eLocal;
        /// <summary>
        /// The X and Y of each end are overwritten from the matching table control's Location on
        /// every redraw, while the widths and heights keep whatever was stored.
        /// </summary>
        private int m_iFirstObj_X;
        private int m_iFirstObj_Y;
        private int m_iFirstObj_Width;
        private int m_iFirstObj_Height;
        private int m_iSecondObj_X;
        private int m_iSecondObj_Y;
        private int m_iSecondObj_Width;
        private int m_iSecondObj_Height;
        private string m_sDragTableName;
        private string m_sDropTableName;
        /// <summary>
        /// The points and the two indexes are passed straight to the line drawer; Point fields
        /// start at (0,0) and the indexes at 0 until set.
        /// </summary>
        private Point m_pDrag;
        private Point m_pDrop;
        private int m_iIndexDrag;
        private int m_iIndexDrop;
        #endregion
        #region 属性
        public string sID
        {
            get{return m_sID;}
            set{m_sID = value;}
        }
        public string sTableName_F
        {
            get{return m_sTableName_F;}
            set{m_sTableName_F = value;}
        }
        public string sTableUserName_F
        {
            get{return m_sTableUserName_F;}
            set{m_sTableUserName_F = value;}
        }
        public string sTableName_S
        {
            get{return m_sTableName_S;}
            set{m_sTableName_S = value;}
        }
        public string sTableUserName_S
        {
            get{return m_sTableUserName_S;}
            set{m_sTableUserName_S = value;}
        }
        public string sTableName_F_KeyName
        {
            get{return m_sTableName_F_KeyName;}
            set{m_sTableName_F_KeyName = value;}
        }
        public string sTableName_F_KeyUserName
        {
            get{return m_sTableName_F_KeyUserName;}
            set{m_sTableName_F_KeyUserName = value;}
        }
        public string sTableName_S_KeyName
        {
            get{return m_sTableName_S_KeyName;}
            set{m_sTableName_S_KeyName = value;}
        }
        public string sTableName_S_KeyUserName
        {
            get{return m_sTableName_S_KeyUserName;}
            set{m_sTableName_S_KeyUserName = value;}
        }
        public eKeyIns eKeyIn
        {
            get{return m_eKeyIn;}
            set{m_eKeyIn = value;}
        }
        public eLocals eLocal
        {
            get{return m_eLocal;}
            set{m_eLocal = value;}
        }
        public int FirstObj_X
        {
            get{return m_iFirstObj_X;}
            set{m_iFirstObj_X = value;}
        }
        public int FirstObj_Y
        {
            get{return m_iFirstObj_Y;}
            set{m_iFirstObj_Y = value;}
        }
        public int FirstObj_Width
        {
            get{return m_iFirstObj_Width;}
            set{m_iFirstObj_Width = value;}
        }
        public int FirstObj_Height
        {
            get{return m_iFirstObj_Height;}
            set{m_iFirstObj_Height = value;}
        }
        public int SecondObj_X
        {
            get{return m_iSecondObj_X;}
            set{m_iSecondObj_X = value;}
        }
        public int SecondObj_Y
        {
            get{return m_iSecondObj_Y;}
            set{m_iSecondObj_Y = value;}
        }
        public int SecondObj_Width
        {
            get{return m_iSecondObj_Width;}
            set{m_iSecondObj_Width = value;}
        }
        public int SecondObj_Height
        {
            get{return m_iSecondObj_Height;}
            set{m_iSecondObj_Height = value;}
        }
        public string DragTableName
        {
            get{return m_sDragTableName;}
            set{m_sDragTableName = value;}
        }
        public string DropTableName
        {
            get{return m_sDropTableName;}
            set{m_sDropTableName = value;}
        }
        public Point Drag
        {
            get{return m_pDrag;}
            set{m_pDrag = value;}
        }
        public Point Drop
        {
            get{return m_pDrop;}
            set{m_pDrop = value;}
        }

        public int IndexDrag
        {
            get{return m_iIndexDrag;}
            set{m_iIndexDrag = value;}
        }
        public int IndexDrop
        {
            get{return m_iIndexDrop;}
            set{m_iIndexDrop = value;}
        }
        #endregion
    }
}
