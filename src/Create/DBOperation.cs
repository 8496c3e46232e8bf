/*
 * Reads SQL Server catalog data and saves or loads a table-diagram layout as an XML file. The
 * instance methods share one SqlConnection, whose connection string the constructor sets. Each
 * method opens that connection, runs one query through a reader or a SqlDataAdapter, and closes it
 * again. GetTableInfo(string) chains into GetTableInfo(string,string) to add the table's id from
 * sysobjects. TableLocalView_RefreshForFile writes a Conn table with the connection string and a
 * Local table with one row per link. TableLocal_GetFromFile reads that layout back, and it first
 * checks the stored connection with TestConnectionString.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
namespace DorlaNix.Create
{
    /// <summary>
    /// The two message fields are static, so they are shared by every instance; a value written
    /// through one instance is what any other instance sees.
    /// </summary>
    public class DBOperation
    {
        //sqlを保存する
        private static string sqlTable="select name from sysobjects where xtype='u' and name<>'dtproperties'";
        /// <summary>
        /// Each query method opens this one connection and closes it before returning; Open on a
        /// connection that is already open throws, so calls must not overlap on one instance.
        /// </summary>
        private SqlConnection connSql=new SqlConnection();
        /// <summary>
        /// Static, so it holds only the latest server message from any instance.
        /// </summary>
        public static string connSqlInfoMessage = "";
        /// <summary>
        /// Written only by GetTable on a SqlException and never cleared on success, so it can still
        /// hold an earlier error.
        /// </summary>
        public static string ErrorMessage = "";
        /// <summary>
        /// Only stores the string; nothing connects until a query method runs.
        /// </summary>
        public DBOperation(string ConnectionStr)
        {
            connSql.ConnectionString = ConnectionStr;
        }
        /// <summary>
        /// Leaves the connection string empty, so the query methods cannot connect through this
        /// instance.
        /// </summary>
        public DBOperation()
        {
        }
        //DBのすべてのテーブル名を取得する
        public ArrayList GetTable(bool ContainSysTable)
        {
            SqlDataReader myreader=null;
            //返すArray
            ArrayList arTable=new ArrayList();
            // With ContainSysTable the text ends in "... and name<>'dtproperties' or xtype='s'";
            // AND binds tighter than OR, so the rows are the user tables except dtproperties plus
            // all system tables.
            string sqlText = sqlTable;
            //システムのテーブルを保存するには
            if (ContainSysTable)
                sqlText += " or xtype='s'";
            //コンテナ実行用sql
            SqlCommand cmTable = new SqlCommand(sqlText, connSql);
            // Names come back in the server's row order. On a SqlException the partial list is
            // dropped and null is returned, with the message in ErrorMessage, so callers must
            // check for null rather than for an empty list.
            try
            {
                //Open（
                connSql.Open();
                //SqlDataReaderをsqlCommandExcuteReaderですが
                myreader = cmTable.ExecuteReader();
                while (myreader.Read())
                {
                    //Addに追加
                    arTable.Add(myreader["name"].ToString());
                }
            }
            catch (SqlException e)
            {
                ErrorMessage = e.Message;
                arTable = null;
            }
            // Placed after the catch, so it also runs when a SqlException was handled.
            connSql.Close();
            return arTable;
        }
        //SQLサーバメッセージを保存する
        void connSql_InfoMessage(object sender, SqlInfoMessageEventArgs e)
        {
            // Each message replaces the previous one instead of being appended.
            connSqlInfoMessage = e.Message;
        }
        /// <summary>
        /// データベース接続を確認する
        /// </summary>
        /// <param name="ConnStr"></param>
        /// <returns></returns>
        public static bool TestConnectionString(string ConnStr)
        {
            //SqlConnection 接続オブジェクト
            SqlConnection vcTestConn = new SqlConnection();
            //ConnectionStringをConnStrにする。
            vcTestConn.ConnectionString = ConnStr;
            // Any failure while opening gives false. The test uses its own connection object, so
            // no instance's shared connection is touched.
            try
            {
                vcTestConn.Open();
            }
            catch
            {
                return false;
            }
            vcTestConn.Close();
            return true;
        }
        /// <summary>
        /// テーブルの中のすべての情報を返す
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public DataSet GetTableInfo(string tableName)
        {
            //返すdataset
            DataSet dstableInfo = new DataSet();
            //dbのsp_help情報を取得する
            SqlDataAdapter sdatableinfo = new SqlDataAdapter("dbo.sp_help [" + ("" + tableName).Replace("]", "]]") + "]", connSql);
            // The name is put in brackets with each ] doubled, so a table named a]b is sent as
            // [a]]b], and a null name becomes []. sp_help returns several result sets; Fill stores
            // them as Tables[0], Tables[1] and so on, and the first holds one row with the table's
            // Name.
            try
            {
                //dbをあける
                connSql.Open();
                //連動して
                sdatableinfo.Fill(dstableInfo);
                // The second lookup opens the connection itself, so it is closed first. The name
                // is the one sp_help gave in its first result set.
                connSql.Close();
                // The lookup runs against sysobjects, which only matches user tables other than
                // dtproperties. For any other object Rows[0] throws, the catch swallows that, and
                // the returned set has no Id column.
                DataSet dstrowInfo=GetTableInfo(dstableInfo.Tables [0].Rows [0]["Name"].ToString(),"name");
                // The id becomes a new column on the first sp_help table, so callers read it as
                // Tables[0].Rows[0]["Id"].
                dstableInfo.Tables[0].Columns.Add("Id");
                dstableInfo.Tables[0].Rows[0]["Id"] = dstrowInfo.Tables [0].Rows [0]["Id"];
            }
            catch(Exception err)
            {
                // Errors are swallowed; the caller gets whatever Fill had loaded, which can be a
                // DataSet with no tables at all.
                string error=err.Message;
            }
            finally
            {
                // Close on an already closed SqlConnection does nothing, so this also covers the
                // path where the nested lookup closed it.
                connSql.Close();
            }
            return dstableInfo;
        }

        public string GetTableNameById(string tabid)
        {
            //返すdataset
            DataSet dstableInfo = new DataSet();
            // Same column list and filter as in GetTableInfo(string,string): only user tables
            // other than dtproperties can match.
            string sqltable = "\r\nselect\r\nname,\r\nId,\r\nxtype,\r\nuid,\r\ninfo,\r\nstatus,\r\nbase_schema_ver,\r\nreplinfo,\r\nparent_obj,\r\ncrdate,\r\nftcatid,\r\nschema_ver,\r\nstats_schema_ver,\r\ntype \r\nfrom \r\n[sysobjects]\r\nwhere xtype='U' and name<>'dtproperties'\r\n";
            SqlCommand cmTable = new SqlCommand();
            cmTable.Connection = connSql;
            cmTable.CommandText = sqltable+" and id=@id";
            // The id is sent as a string and compared with the integer id column. A non-numeric id
            // makes the server's conversion fail, the catch swallows that, and the method returns
            // an empty string.
            cmTable.Parameters.AddWithValue("@id", tabid);
            cmTable.CommandType = CommandType.Text;
            SqlDataAdapter sdatableinfo = new SqlDataAdapter(cmTable);
            try
            {
                //dbをあける
                connSql.Open();
                //連動して
                sdatableinfo.Fill(dstableInfo);
            }
            catch (Exception err)
            {
                string error = err.Message;
            }
            finally
            {
                connSql.Close();
            }
            // An empty string stands alike for no match, a query error and a failed connection, so
            // callers cannot tell these apart.
            if (dstableInfo.Tables.Count > 0 && dstableInfo.Tables[0].Rows.Count > 0)
            {
                return dstableInfo.Tables [0].Rows [0]["name"].ToString ();
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// テーブルの中の行を返す
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="fid"></param>
        /// <returns></returns>
        public DataSet GetTableInfo(string sName,string fid)
        {
            //返すdataset
            DataSet dstableInfo = new DataSet();
            string sqltable = "\r\nselect\r\nname,\r\nId,\r\nxtype,\r\nuid,\r\ninfo,\r\nstatus,\r\nbase_schema_ver,\r\nreplinfo,\r\nparent_obj,\r\ncrdate,\r\nftcatid,\r\nschema_ver,\r\nstats_schema_ver,\r\ntype \r\nfrom \r\n[sysobjects]\r\nwhere xtype='U' and name<>'dtproperties'\r\n";
            SqlCommand cmTable = new SqlCommand();
            cmTable.Connection = connSql;
            // "-1" selects every user table; any other sName filters on the column named by fid.
            if (sName=="-1")
            {
                cmTable.CommandText=sqltable;
            }
            else
            {
                // fid is bracket-quoted with ] doubled, while the value goes in as the @value
                // parameter. GetTableInfo(string) calls this method with fid "name".
                cmTable.CommandText=sqltable+" and ["+("" + fid).Replace("]", "]]")+"]=@value";
                cmTable.Parameters.AddWithValue("@value", sName);
            }
            cmTable.CommandType = CommandType.Text;
            SqlDataAdapter sdatableinfo = new SqlDataAdapter(cmTable);
            try
            {
                //dbをあける
                connSql.Open();
                //連動して
                sdatableinfo.Fill(dstableInfo);
            }
            catch (Exception err)
            {
                // Failures are swallowed. A DataSet with no tables means the query failed, while a
                // table with zero rows means nothing matched.
                string error=err.Message;
            }
            finally
            {
                connSql.Close();
            }
            


            return dstableInfo;
        }
        /// <summary>
        /// ロードファイルからエレメント情報を取得する
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public Logic.TableLogic.Collect.LocalArray TableLocal_GetFromFile(string FileName, out string E, out string connStr)
        {
            // E reports the outcome: "0" means loaded, "1" means the file lacks its tables or the
            // stored connection fails, and "2" means a Local row could not be read. Every result
            // other than "0" returns null.
            connStr = ""; E = "0";
            DataSet ds = new DataSet("TableInfo");
            // When the file does not exist the DataSet stays empty, so ds.Tables["Conn"] is null
            // and reading its row in the next try throws; a missing file therefore also ends with
            // E "1".
            if (File.Exists(FileName))
            {
                ds.ReadXml(FileName);
                if ((ds.Tables["Conn"] == null) || (ds.Tables["Local"] == null))
                {
                    E = "1"; return null;
                }
            }
            Logic.TableLogic.Collect.LocalArray alLocal = new Logic.TableLogic.Collect.LocalArray();
            try
            {
                // Only the first Conn row is used. The test opens a real connection, so loading a
                // layout needs the database to be reachable.
                connStr = Convert.ToString(ds.Tables["Conn"].Rows[0]["ConnStr"]);
                if (!TestConnectionString(connStr))
                {
                    throw new Exception("Db Connect Fail");
                }
            }
            catch
            {
                E = "1"; return null;
            }
            try
            {
                // A row that fails to load sets E to "2" in the catch; a successful load keeps
                // "0".
                E = "0";
                // Rows are taken from Tables[1] by position. That table is Local because
                // TableLocalView_RefreshForFile adds Conn first.
                for (Int32 i = 0; i < ds.Tables[1].Rows.Count; i++)
                {
                    Logic.TableLogic.Collect.Local local = new Logic.TableLogic.Collect.Local();
                    local.sID = Convert.ToString(ds.Tables[1].Rows[i]["ID"]);
                    local.sTableName_F = Convert.ToString(ds.Tables[1].Rows[i]["TableName_F"]);
                    local.sTableName_S = Convert.ToString(ds.Tables[1].Rows[i]["TableName_S"]);
                    local.sTableName_F_KeyName = Convert.ToString(ds.Tables[1].Rows[i]["TableName_F_KeyName"]);
                    local.sTableName_S_KeyName = Convert.ToString(ds.Tables[1].Rows[i]["TableName_S_KeyName"]);
                    // eKeyIn and eLocal are matched against the enum member names written by the
                    // save method; a value that matches no name leaves the field as the new Local
                    // object had it.
                    if (ds.Tables[1].Rows[i]["eKeyIn"].ToString() == Logic.TableLogic.Collect.Local.eKeyIns.Double.ToString())
                    {
                        local.eKeyIn = Logic.TableLogic.Collect.Local.eKeyIns.Double;
                    }
                    if (ds.Tables[1].Rows[i]["eKeyIn"].ToString() == Logic.TableLogic.Collect.Local.eKeyIns.First.ToString())
                    {
                        local.eKeyIn = Logic.TableLogic.Collect.Local.eKeyIns.First;
                    }
                    if (ds.Tables[1].Rows[i]["eKeyIn"].ToString() == Logic.TableLogic.Collect.Local.eKeyIns.Second.ToString())
                    {
                        local.eKeyIn = Logic.TableLogic.Collect.Local.eKeyIns.Second;
                    }
                    if (ds.Tables[1].Rows[i]["eLocal"].ToString() == Logic.TableLogic.Collect.Local.eLocals.More_More.ToString())
                    {
                        local.eLocal = Logic.TableLogic.Collect.Local.eLocals.More_More;
                    }
                    if (ds.Tables[1].Rows[i]["eLocal"].ToString() == Logic.TableLogic.Collect.Local.eLocals.More_One.ToString())
                    {
                        local.eLocal = Logic.TableLogic.Collect.Local.eLocals.More_One;
                    }
                    if (ds.Tables[1].Rows[i]["eLocal"].ToString() == Logic.TableLogic.Collect.Local.eLocals.One_More.ToString())
                    {
                        local.eLocal = Logic.TableLogic.Collect.Local.eLocals.One_More;
                    }
                    if (ds.Tables[1].Rows[i]["eLocal"].ToString() == Logic.TableLogic.Collect.Local.eLocals.One_One.ToString())
                    {
                        local.eLocal = Logic.TableLogic.Collect.Local.eLocals.One_One;
                    }
                    // Convert.ToInt32 throws on an empty or non-numeric cell, which sends the
                    // whole load to the catch.
                    local.FirstObj_X = Convert.ToInt32(ds.Tables[1].Rows[i]["FirstObj_X"]);
                    local.FirstObj_Y = Convert.ToInt32(ds.Tables[1].Rows[i]["FirstObj_Y"]);
                    local.FirstObj_Width = Convert.ToInt32(ds.Tables[1].Rows[i]["FirstObj_Width"]);
                    local.FirstObj_Height = Convert.ToInt32(ds.Tables[1].Rows[i]["FirstObj_Height"]);
                    local.SecondObj_X = Convert.ToInt32(ds.Tables[1].Rows[i]["SecondObj_X"]);
                    local.SecondObj_Y = Convert.ToInt32(ds.Tables[1].Rows[i]["SecondObj_Y"]);
                    local.SecondObj_Width = Convert.ToInt32(ds.Tables[1].Rows[i]["SecondObj_Width"]);
                    local.SecondObj_Height = Convert.ToInt32(ds.Tables[1].Rows[i]["SecondObj_Height"]);
                    local.DragTableName = Convert.ToString(ds.Tables[1].Rows[i]["DragTableName"]);
                    local.DropTableName = Convert.ToString(ds.Tables[1].Rows[i]["DropTableName"]);

                    // Drag and Drop are stored as separate X and Y columns and rebuilt into Points
                    // here.
                    Point point1 = new Point(Convert.ToInt32(ds.Tables[1].Rows[i]["Drag_X"]), Convert.ToInt32(ds.Tables[1].Rows[i]["Drag_Y"]));
                    local.Drag = point1;
                    Point point2 = new Point(Convert.ToInt32(ds.Tables[1].Rows[i]["Drop_X"]), Convert.ToInt32(ds.Tables[1].Rows[i]["Drop_Y"]));
                    local.Drop = point2;

                    local.IndexDrag = Convert.ToInt32(ds.Tables[1].Rows[i]["IndexDrag"]);
                    local.IndexDrop = Convert.ToInt32(ds.Tables[1].Rows[i]["IndexDrop"]);
                    alLocal.AddLocal(local);
                }
            }
            catch 
            {
                // One bad row discards all rows read so far; the caller gets null rather than a
                // partial list.
                E = "2";
                alLocal.Clear();
                alLocal = null;
            }
            return alLocal;
        }
        /// <summary>
        /// ロードファイルのエレメントを保存する
        /// </summary>
        /// <param name="alLo"></param>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public string TableLocalView_RefreshForFile(Logic.TableLogic.Collect.LocalArray alLo, string FileName, string ConnStr)
        {
            // Returns "0" on success or the exception message from writing. Building the rows is
            // outside the try, so an error there is thrown to the caller.
            string E = "0";
            DataSet ds = new DataSet("TableInfo");
            // Conn is added before Local so that the loader, which reads Tables[1], finds Local in
            // second place.
            DataTable dtConn = ds.Tables.Add("Conn");
            dtConn.Columns.Add("ConnStr");
            dtConn.Rows.Add(ConnStr);
            // The columns are added without a type, so they hold strings; numbers and enum names
            // are stored as text and parsed back on load.
            DataTable dtResult = ds.Tables.Add("Local");
            dtResult.Columns.Add("ID");
            dtResult.Columns.Add("TableName_F");
            dtResult.Columns.Add("TableName_S");
            dtResult.Columns.Add("TableName_F_KeyName");
            dtResult.Columns.Add("TableName_S_KeyName");
            dtResult.Columns.Add("eKeyIn");
            dtResult.Columns.Add("eLocal");
            dtResult.Columns.Add("FirstObj_X");
            dtResult.Columns.Add("FirstObj_Y");
            dtResult.Columns.Add("FirstObj_Width");
            dtResult.Columns.Add("FirstObj_Height");
            dtResult.Columns.Add("SecondObj_X");
            dtResult.Columns.Add("SecondObj_Y");
            dtResult.Columns.Add("SecondObj_Width");
            dtResult.Columns.Add("SecondObj_Height");
            dtResult.Columns.Add("DragTableName");
            dtResult.Columns.Add("DropTableName");
            dtResult.Columns.Add("Drag_X");
            dtResult.Columns.Add("Drag_Y");
            dtResult.Columns.Add("Drop_X");
            dtResult.Columns.Add("Drop_Y");
            dtResult.Columns.Add("IndexDrag");
            dtResult.Columns.Add("IndexDrop");
            for (Int32 k = 0; k < alLo.Count; k++)
            {
                DataRow row = dtResult.NewRow();
                Logic.TableLogic.Collect.Local local = alLo[k];
                row["ID"] = local.sID;
                row["TableName_F"] = local.sTableName_F;
                row["TableName_S"] = local.sTableName_S;
                row["TableName_F_KeyName"] = local.sTableName_F_KeyName;
                row["TableName_S_KeyName"] = local.sTableName_S_KeyName;
                // Enum names are stored, which matches the string comparisons in
                // TableLocal_GetFromFile.
                row["eKeyIn"] = local.eKeyIn.ToString();
                row["eLocal"] = local.eLocal.ToString();
                row["FirstObj_X"] = local.FirstObj_X;
                row["FirstObj_Y"] = local.FirstObj_Y;
                row["FirstObj_Width"] = local.FirstObj_Width;
                row["FirstObj_Height"] = local.FirstObj_Height;
                row["SecondObj_X"] = local.SecondObj_X;
                row["SecondObj_Y"] = local.SecondObj_Y;
                row["SecondObj_Width"] = local.SecondObj_Width;
                row["SecondObj_Height"] = local.SecondObj_Height;
                row["DragTableName"] = local.DragTableName;
                row["DropTableName"] = local.DropTableName;
                row["Drag_X"] = local.Drag.X;
                row["Drag_Y"] = local.Drag.Y;
                row["Drop_X"] = local.Drop.X;
                row["Drop_Y"] = local.Drop.Y;

                row["IndexDrag"] = local.IndexDrag;
                row["IndexDrop"] = local.IndexDrop;
                dtResult.Rows.Add(row);
            }
            try
            {
                // WriteSchema puts the table and column definitions in the file, so ReadXml
                // rebuilds both named tables. An existing file is overwritten.
                ds.WriteXml(FileName, XmlWriteMode.WriteSchema);
            }
            catch (Exception err)
            {
                E = err.Message;
            }
            return E;
        }
    }
}
