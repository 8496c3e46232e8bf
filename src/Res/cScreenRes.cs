/*
 * Supplies the WinForms screen text and message strings from an XML resource file beside the
 * executable, and writes a default Chinese file when none exists. GetRes reads the file into a
 * DataSet, calling CreateScreenRes first if the file is missing. GetMsg calls GetRes on every
 * lookup and searches its zh-CN:Message table by name. When the file can't be read, lacks that
 * table or the key, or holds an empty message, GetMsg falls back to an English list built inline;
 * a key found in neither gives an empty string. The class keeps no state between calls.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.IO;

namespace DorlaNix.Res
{
    /// <summary>
    /// WinForm中所有窗体的文字资源，信息提示，错误输出,对话框描述
    /// </summary>
    class cScreenRes
    {

        /// <summary>
        /// 资源对应表结构说明
        /// ...Message ->检索参数 信息
        /// </summary>
        public DataSet GetRes()
        {
            // A fresh DataSet is filled on each call, so each caller gets its own copy of the
            // file's tables.
            DataSet ds = new DataSet();
            DataTable dtMsg = new DataTable();

            try
            {

                // The path is the startup folder plus a fixed file name; CreateScreenRes writes to
                // the same path, so the two must stay in step.
                if (System.IO.File.Exists(Application.StartupPath+@"\DorlaNixRes.xml"))
                {
                    ds.ReadXml(Application.StartupPath + @"\DorlaNixRes.xml");
                }
                else//如果没有则创建一个
                {                   
                    // The bool result is not checked here; if writing fails, CreateScreenRes shows
                    // its own message box and the ReadXml that follows throws into the catch
                    // below.
                    CreateScreenRes();
                    //创建完成调用原方法                    
                    ds.ReadXml(Application.StartupPath + @"\DorlaNixRes.xml");
                }


            }
            catch (Exception ex)
            {
                // Any read or create error is shown to the user and null is returned, so callers
                // must cope with a null DataSet; GetMsg does so by catching the exception that
                // follows.
                MessageBox.Show(ex.Message);                
                ds = null;
            }

            // The DataSet is returned the same way whether it came from an existing file or a
            // newly created one.
            return ds;

        }

       /// <summary>
       /// 资源文件取值
       /// </summary>
       /// <param name="key">所取值的关键字</param>
        public string GetMsg(string key)
        {
            // m stays empty until a match is found, and an empty result is what triggers the
            // default lookup further down.
            string m = "";

                string[] strRe = null;
                // Built-in English name/value pairs, consulted only when the XML lookup yields an
                // empty string. sInpConnStr appears only in this list, so with a file written by
                // CreateScreenRes that key resolves from here.
                ArrayList alRe = new ArrayList();

                //信息语言文件
                alRe.Add(new string[]{"sConnSucc","DbConnectSuccess."});
                alRe.Add(new string[] { "sConnFail", "DbConnectFail!" });
                alRe.Add(new string[] { "sTrust" , "server=[myserver];database=[mydb];Trusted_Connection=yes"});
                alRe.Add(new string[] { "sNoTrust", "server=[myserver];database=[mydb];user id=[sa];pwd=[mypassword]" });
                alRe.Add(new string[] { "sConnStr" , "Please Input ConnStr!" });
                alRe.Add(new string[] { "sStop", "Has error program stoped!" });
                alRe.Add(new string[] { "sHasErr" , "Open file has error!"});
                alRe.Add(new string[] { "sSuccess" , "Save Success!"});
                alRe.Add(new string[] { "sInfo", "info" });
                alRe.Add(new string[] { "sExit" , "Exit?"});
                alRe.Add(new string[] { "sSave" , "save it?"});
                alRe.Add(new string[] { "sViewLog" , "ShowLog"});
                alRe.Add(new string[] { "sFolerName", "dbOperation" });
                alRe.Add(new string[] { "sLoadFileOk", "loadfile->ok" });
                alRe.Add(new string[] { "sLoadFileNo", "loadfile->fail" });
                alRe.Add(new string[] { "sProcedure", "sqlprocedure" });
                alRe.Add(new string[] { "sClass", ".csfile" });
                alRe.Add(new string[] { "sInpConnStr","Please Input Connect String!"});
                // These four entries hold a single space, not an empty string, so a key matched
                // here returns the space rather than an empty result.
                alRe.Add(new string[] { "More_OneDes" , " "});
                alRe.Add(new string[] { "One_MoreDes" , " "});
                alRe.Add(new string[] { "One_OneDes" , " "});
                alRe.Add(new string[] { "More_MoreDes" , " "});
                alRe.Add(new string[] { "sOneOne" , "OneOne"});
                alRe.Add(new string[] { "sOneMore" , "OneMore"});
                alRe.Add(new string[] { "sMoreOne" , "MoreOne"});
                alRe.Add(new string[] { "sMoreMore" , "MoreMore" });
                alRe.Add(new string[] { "sSaveOk" , "Save Ok."});
                alRe.Add(new string[] { "sPK","PK"});
                alRe.Add(new string[] { "sFK" , "FK"});
                alRe.Add(new string[] { "sRelRecreate" , "Recreate Relation ?"});
                alRe.Add(new string[] { "sTypeEquation" , "Type must equation."});
                alRe.Add(new string[] { "sNeedKey" , "Need key."});
                alRe.Add(new string[] { "sDelAllRel" , "Delete all Relation?"});
                alRe.Add(new string[] { "sDelAllRelAndTab", "Delete all relation and table?" });
                alRe.Add(new string[] { "sNoneSelected" , "None Selected."});
                alRe.Add(new string[] { "sInfoConFail" , "Connection fail,Check Rel File."});
                alRe.Add(new string[] { "sInfoFormatFail" , "Format fail,Check Rel File."});


            DataSet ds = new DataSet();
            DataTable dtMsg = new DataTable();


            try
            {
                ds = new DataSet();
                //取文件 res.xml有误，取value
                ds = GetRes();
                dtMsg = ds.Tables["zh-CN:Message"];
                for (int i = 0; i < dtMsg.Rows.Count; i++)
                {
                    // The first row whose name equals the key wins and later duplicates are
                    // ignored; the string comparison is exact and case-sensitive.
                    if (dtMsg.Rows[i]["name"].ToString() == key)
                    {
                        // A row with an empty msg leaves m empty, so the default list still
                        // applies. For example, name sSave with msg "" returns "save it?".
                        m = dtMsg.Rows[i]["msg"].ToString();
                        break;
                    }
                }



            }
            catch
            {
                //处理 没有资源文件则默认取value
            }

            //如果没有取到则取默认值
            int n = 0;
            // Reached with m empty after any failure above or a missed key; a key absent from both
            // sources returns the empty string.
            if (m == "")
            {
                for (n = 0; n < alRe.Count; n++)
                {
                    // Each entry is a two-element string array: index 0 is the key and index 1 the
                    // text.
                    strRe = (String[])(alRe[n]);
                    if (strRe[0] == key)//如果xml无值则默认value 没取到则为空
                    {
                        m = strRe[1];
                        break;
                    }

                }
            }

            return m;
        }

        /// <summary>
        /// 当没有提示资源文件，则创建一个新的默认资源文件
        /// </summary>
        public bool CreateScreenRes()
        {

            // Starts true and is set false only when WriteXml throws.
            bool bRe = true;//是否创建资源文件成功


            DataSet ds = new DataSet();

            //frmConnStr
            string[] strRe = null;
            // Each table is named by the culture prefix plus the form name and holds one row,
            // whose columns are control names and whose cells are their display text.
            DataTable dtConnStr = ds.Tables.Add("zh-CN:frmConnStr");
            dtConnStr.Columns.Add("frmConnStr");
            dtConnStr.Columns.Add("labConstr");
            dtConnStr.Columns.Add("lnkTrust");
            dtConnStr.Columns.Add("lnkNoTrust");
            dtConnStr.Columns.Add("butOK");
            dtConnStr.Columns.Add("butClose");
            strRe = new string[] { "连接字符串", "设置连接", "信息示例", "示例", "确定", "关闭" };
            // Rows.Add maps array items to columns by position, so the order of strRe must match
            // the column order above, and more items than columns makes it throw; here 6 values
            // fill 6 columns.
            ds.Tables["zh-CN:frmConnStr"].Rows.Add(strRe);



            //frmMain
            DataTable dt = ds.Tables.Add("zh-CN:frmMain");
            dt.Columns.Add("frmMain");
            dt.Columns.Add("butTest");
            dt.Columns.Add("butCreate");
            dt.Columns.Add("butSave");
            dt.Columns.Add("butOpenRel");
            dt.Columns.Add("labDir");
            dt.Columns.Add("labRel");
            dt.Columns.Add("labConstr");
            dt.Columns.Add("labTmp");
            dt.Columns.Add("lnkNoTrust");
            dt.Columns.Add("lnkTrust");
            dt.Columns.Add("lnkCreate");
            dt.Columns.Add("lnkDirDef");
            dt.Columns.Add("lnkView");
            dt.Columns.Add("lnkTmpView");
            dt.Columns.Add("lnkTmpDef");
            
            dt.Columns.Add("miFile");
            dt.Columns.Add("miOpen");
            dt.Columns.Add("miSave");
            dt.Columns.Add("miExit");
            dt.Columns.Add("miHelp");
            dt.Columns.Add("miViewKeyword");
            dt.Columns.Add("miAbout");

            dt.Columns.Add("lvlNo");
            dt.Columns.Add("lvlName");
            dt.Columns.Add("lvlType");
            dt.Columns.Add("lvlDesc");
            dt.Columns.Add("lvlMemo");

            dt.Columns.Add("clNo");
            dt.Columns.Add("clName");
            dt.Columns.Add("clPath");
            dt.Columns.Add("clGetFile");


            // 32 values for the 32 columns added above, in the same order; the last four are the
            // texts for the cl columns.
            strRe = new string[]{
                 "DorlaNix[自动产生数据库层代码工具]"
               ,"测试"
               ,"产生"
               ,"保存"
               ,"打开"
               ,"存放目录"
               ,"关系文件"
               ,"连接字符"
               ,"模板文件"
               ,"示例"
               ,"示例[信任]"
               ,"关系文件工具"
               ,"默认目录"
               ,"显示创建日志"
               ,"模板文件查看"
               ,"默认模板文件"
               ,"文件"
               ,"打开.."
               ,"保存.."
               ,"退出"
               ,"帮助"
               ,"查看关键字.."
               ,"关于.."
               ,"序号"
               ,"名称"
               ,"类型"
               ,"描述"
               ,"备注"
            ,"序号"
            ,"名称"
            ,"文件路径"
            ,"选择文件"
                };
            ds.Tables["zh-CN:frmMain"].Rows.Add(strRe);


            #region frmRelationLocalInfo

            // The region is named frmRelationLocalInfo, but the table written is
            // zh-CN:frmCreateLocalInfo, and lookups must use the table name.
            DataTable dtCreateLocalInfo = ds.Tables.Add("zh-CN:frmCreateLocalInfo");
            dtCreateLocalInfo.Columns.Add("frmCreateLocalInfo");
            dtCreateLocalInfo.Columns.Add("butOK");
            dtCreateLocalInfo.Columns.Add("butCancel");
            dtCreateLocalInfo.Columns.Add("groupBox1");
            dtCreateLocalInfo.Columns.Add("label4");
            dtCreateLocalInfo.Columns.Add("label2");
            dtCreateLocalInfo.Columns.Add("label3");
            dtCreateLocalInfo.Columns.Add("label1");
            dtCreateLocalInfo.Columns.Add("groupBox2");
            dtCreateLocalInfo.Columns.Add("groupBox3");
            // Ten values for ten columns; several labels share the same text, so position alone
            // decides which control gets which.
            strRe = new string[]{
                 "关系" //frmCreateLocalInfoText
                ,"确定"
                ,"取消"
                ,"关系类型"//groupbox1
                ,"字段属性"
                ,"字段属性"
                ,"表"
                ,"表"
                ,"表"
                ,"相关表"
            };
            ds.Tables["zh-CN:frmCreateLocalInfo"].Rows.Add(strRe);


            //frmLocalShow
            DataTable dtLocalShow = ds.Tables.Add("zh-CN:frmLocalShow");
            dtLocalShow.Columns.Add("frmLocalShow");
            dtLocalShow.Columns.Add("columnHeader1");
            dtLocalShow.Columns.Add("columnHeader2");
            dtLocalShow.Columns.Add("columnHeader3");
            dtLocalShow.Columns.Add("groupBox1");
            dtLocalShow.Columns.Add("label1");
            dtLocalShow.Columns.Add("label2");
            dtLocalShow.Columns.Add("label3");
            dtLocalShow.Columns.Add("butOK");
            dtLocalShow.Columns.Add("butCancel");
            strRe = new string[]{
                 "关系显示"
                ,"编号"
                ,"表"
                ,"相关表"
                ,"关系信息"
                ,"表"
                ,"相关字段"
                ,"唯一标识"
                ,"删除选定关系"
                ,"取消"
            };
            ds.Tables["zh-CN:frmLocalShow"].Rows.Add(strRe);


            //frmTableLocal
            DataTable dtTableLocal = ds.Tables.Add("zh-CN:frmTableLocal");
            dtTableLocal.Columns.Add("frmTableLocal");
            dtTableLocal.Columns.Add("miSave");
            dtTableLocal.Columns.Add("miAdd");
            dtTableLocal.Columns.Add("miExit");
            dtTableLocal.Columns.Add("miOpen");
            dtTableLocal.Columns.Add("miNew");
            strRe = new string[]{
                 "表关系"
                ,"保存"
                ,"添加"
                ,"退出"
                ,"打开"
                ,"新建"
            };
            ds.Tables["zh-CN:frmTableLocal"].Rows.Add(strRe);


            //frmTables
            DataTable dtTables = ds.Tables.Add("zh-CN:frmTables");
            dtTables.Columns.Add("frmTables");
            dtTables.Columns.Add("butOK");
            dtTables.Columns.Add("butCancel");
            strRe = new string[]{
                 "数据表"
                ,"添加选定项"
                ,"关闭"
            };
            ds.Tables["zh-CN:frmTables"].Rows.Add(strRe);
            #endregion

            //Message   Kind
            DataTable dtMsg = ds.Tables.Add("zh-CN:Message");
            // Message pairs are collected in a list and then added row by row into the name and
            // msg columns, the two columns GetMsg reads.
            ArrayList alRe = new ArrayList();
            dtMsg.Columns.Add("name");
            dtMsg.Columns.Add("msg");
            alRe.Add(new string[]{"sConnSucc","连接成功!"});
            alRe.Add(new string[]{"sConnFail","连接失败!"});
            alRe.Add(new string[]{"sTrust" , "server=[myserver];database=[mydb];Trusted_Connection=yes"});
            alRe.Add(new string[]{"sNoTrust", "server=[myserver];database=[mydb];user id=[sa];pwd=[mypassword]"});
            alRe.Add(new string[]{"sConnStr" , "Please Input ConnStr!"});
            alRe.Add(new string[]{"sStop","出现错误!"});
            alRe.Add(new string[]{"sHasErr" , "打开文件错误!"});
            alRe.Add(new string[]{"sSuccess" , "保存成功!"});
            alRe.Add(new string[]{"sInfo","提示信息"});
            alRe.Add(new string[]{"sExit" , "确定退出吗?"});
            alRe.Add(new string[]{"sSave" , "有文件已打开保存吗?"});
            alRe.Add(new string[]{"sViewLog" , "日志显示"});
            alRe.Add(new string[] { "sFolerName", "dbOperation" });
            alRe.Add(new string[] { "sLoadFileOk", "打开文件->ok" });
            alRe.Add(new string[] { "sLoadFileNo", "打开文件->失败" });
            alRe.Add(new string[] { "sProcedure", "SQL存储过程" });
            alRe.Add(new string[] { "sClass", ".cs文件" });
            // The four relation description keys get full text here, while the inline defaults in
            // GetMsg hold only a space for them.
            alRe.Add(new string[] { "More_OneDes","由表二所引发的多条记录与表一主键的对应关系"});
            alRe.Add(new string[] { "One_MoreDes" , "由表一所引发的唯一记录与表二的多条记录的对应关系"});
            alRe.Add(new string[] { "One_OneDes" , "表一的唯一记录与表二的多条记录相对应"});
            alRe.Add(new string[] { "More_MoreDes","表一的不同记录与表二的不同记录相对应"});

            alRe.Add(new string[] { "sOneOne","一对一"});
            alRe.Add(new string[] { "sOneMore","一对多"});
            alRe.Add(new string[] { "sMoreOne","多对一"});
            alRe.Add(new string[] { "sMoreMore","多对多"});
            alRe.Add(new string[] { "sSaveOk","成功保存."});
            alRe.Add(new string[] { "sPK","主键"});
            alRe.Add(new string[] { "sFK","外键"});
            alRe.Add(new string[] { "sRelRecreate", "两张表间只能产生唯一关系,如果要产生新关系则旧关系将被删除.确定吗?" });
            alRe.Add(new string[] { "sTypeEquation" , "两张表间产生关系,需要相关字段具备相同类型."});
            alRe.Add(new string[] { "sNeedKey","当产生关系时需要指一个或多个表唯一标识在一或多张表中."});
            alRe.Add(new string[] { "sDelAllRel" , "确定删除该表的所有关系吗?"});
            alRe.Add(new string[] { "sDelAllRelAndTab" , "确定删除该表的所有关系和该表吗?"});
            alRe.Add(new string[] { "sNoneSelected" , "你没有选择任何项!"});
            alRe.Add(new string[] { "sInfoConFail" , "连接数据失败,请检查关系文件!"});
            alRe.Add(new string[] { "sInfoFormatFail" , "文件格式错误,请检查关系文件!"});

            // Each pair becomes one row, with element 0 going into name and element 1 into msg.
            foreach (string[] aa in alRe) dtMsg.Rows.Add(aa);

            // WriteSchema embeds the table and column definitions in the file, so GetRes gets back
            // the same table names and columns when it reads it.
            try
            {
                //写XML资源文件
                ds.WriteXml(Application.StartupPath + @"\DorlaNixRes.xml", System.Data.XmlWriteMode.WriteSchema);

            }
            catch (Exception ex)
            {
                // Write errors, such as an unwritable startup folder, are shown to the user
                // instead of thrown; the caller sees only the false result.
                MessageBox.Show(ex.Message);
                bRe = false;
            }




            return bRe;

        }

    }
}
