/*
 * Generates C# source files and SQL stored procedures for database tables by filling text
 * templates. CreateFile first loads every template, then reads a relation file that supplies both
 * the table relations and the connection string, and collects the distinct table ids those
 * relations name. For each table it asks DBOperation for the schema and marks key and identity
 * columns. It then expands each template: it fills name placeholders, keeps or drops marked
 * sections by key and identity shape, repeats item blocks once per column and appends one filled
 * relation block per relation. The results go to WriteFile or CreateProcedure, and both log to the
 * owner form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DorlaNix.Create
{
    /// <summary>
    /// Holds the state that one CreateFile run shares between its helpers: the template list, the
    /// relation list and connection string that CheckRelFile loads, the output folder and
    /// namespace, and the DBOperation used for every schema lookup.
    /// </summary>
    class cCreateClass
    {
        /// <summary>
        /// 命名空间
        /// </summary>
        private const string sUsingSystem = "using System;";
        private const string sUsingXmlSerialization = "using System.Xml.Serialization;";
        private const string sNamespaceWord = " namespace ";

        /// <summary>
        /// Serializable 可串行化
        /// </summary>
        private const string sSerializable = " [Serializable] ";


        /// <summary>
        /// 字段及属性说明符
        /// </summary>
        private const string sPublic = " public ";
        private const string sPrivate = " private ";

        /// <summary>
        /// 体标识
        /// </summary>
        private const string sBodyMark = "{<>}";

        /// <summary>
        /// 属性访问方式标识 get
        /// </summary>
        private const string sGet = " get ";

        /// <summary>
        /// 属性访问方式标识 set
        /// </summary>
        private const string sSet = " set ";

        /// <summary>
        /// 属性返回
        /// </summary>
        private const string sReturn = " return ";

        /// <summary>
        /// 属性赋值
        /// </summary>
        private const string sAssignValue = " =value ";

        /// <summary>
        /// 语句结尾标识
        /// </summary>
        private const string sStatementEnd = ";";


        /// <summary>
        /// 注释
        /// </summary>
        private const string sSummaryStart = "/// <summary>";
        private const string sSummaryText = "/// 摘要说明。";
        private const string sSummaryEnd = "/// </summary>";

        /// <summary>
        /// 空格
        /// </summary>
        private const string sSpace = " ";

        /// <summary>
        /// 左括号
        /// </summary>
        private const string sLeftBrace = "{ ";

        /// <summary>
        /// 右括号
        /// </summary>
        private const string sRightBrace = " }";

        /// <summary>
        /// 替代体标识
        /// </summary>
        private const string sBodyReplaceMark = "<>";

        /// <summary>
        /// 替代体标识
        /// </summary>
        private const string sPercentReplaceMark = "%%";

        /// <summary>
        /// class 完整声明
        /// </summary>
        private const string sClassWord = " class ";

        /// <summary>
        /// 换行符
        /// </summary>
        private const string sNewLine = "\n\r";

        /// <summary>
        /// 方法、函数空括号
        /// </summary>
        private const string sEmptyParentheses = "()";

        /// <summary>
        /// 方法、函数 左括号
        /// </summary>
        private const string sLeftParenthesis = "(";

        /// <summary>
        /// 方法、函数 右括号
        /// </summary>
        private const string sRightParenthesis = ")";

        /// <summary>
        /// 多行文本连接符
        /// </summary>
        private const string sTextJoin = "&&";

        /// <summary>
        /// 赋新对象标识
        /// </summary>
        private const string sAssignNew = "=new ";

        /// <summary>
        /// 双引号
        /// </summary>
        private const string sQuote = "\"";

        /// <summary>
        /// 逗号
        /// </summary>
        private const string sComma = ",";
        /// <summary>
        /// Template placeholder tokens in the &lt;%name%&gt; form; CreateFile fills snamespace with
        /// the Namespace field and sclass with the table name, and writes the other placeholders it
        /// handles as literal patterns in its Regex.Replace calls.
        /// </summary>
        private const string snamespace = "<%namespace%>";
        private const string sclass = "<%class%>";
        private const string sconnection = "<%connection%>";
        private const string stable = "<%table%>";
        private const string sidtype = "<%idtype%>";
        private const string sgetproced = "<%getproced%>";
        private const string saddproced = "<%addproced%>";
        private const string sdeleteproced = "<%deleteproced%>";
        private const string supdateproced = "<%updateproced%>";
        private const string sgetparam = "<%getparam%>";
        private const string saddparam = "<%addparam%>";
        private const string sdeleteparam = "<%deleteparam%>";
        private const string supdateparam = "<%updateparam%>";
        private const string sarraylist = "<%arraylist%>";
        private const string sid = "<%id%>";
        private const string slong = "<%long%>";
        private const string sparam = "<%param%>";
        private const string ssql = "<%sql%>";
        private const string ssqlvalues = "<%sqlvalues%>";
        /// <summary>
        /// Owner form; CreateFile, WriteFile and CreateProcedure cast it to frmMain to move its
        /// pgCreate progress bar and append to its txtLog box, so it must be a frmMain when those
        /// run.
        /// </summary>
        private System.Windows.Forms.Form _FrmFather;
        /// <summary>
        /// Template descriptors. LoadTemplateFile fills each Value and State, CreateFile drops the
        /// ones not marked "suc" and expands the rest once per table, and the Name of each one
        /// decides where its output goes.
        /// </summary>
        private System.Collections.Generic.List<cResFilePath> _lsResFilePath;
        /// <summary>
        /// Schema access; CheckRelFile first assigns an instance built without a connection string
        /// to read the relation file, and CreateFile then replaces it with one built on the
        /// connection string that file supplied.
        /// </summary>
        DBOperation dbo = null;

        /// <summary>
        /// Collects the name of each .cs file that WriteFile writes successfully.
        /// </summary>
        System.Collections.ArrayList alFileNames = new System.Collections.ArrayList();

        /// <summary>
        /// Relation list loaded from the relation file. In each entry, sID holds table ids joined
        /// by '_' (an id may be "none"), eLocal holds the cardinality, and sTableName_F_KeyName and
        /// sTableName_S_KeyName hold the key column names on the first and second table of sID.
        /// </summary>
        DorlaNix.Logic.TableLogic.Collect.LocalArray alLocal = new DorlaNix.Logic.TableLogic.Collect.LocalArray();
        /// <summary>
        /// Connection string; CheckRelFile overwrites it with the one stored in the relation file,
        /// and CreateProcedure opens a fresh connection from it for each batch.
        /// </summary>
        string sConn = "";
        /// <summary>
        /// Output folder for the .cs files WriteFile creates.
        /// </summary>
        string Dir = "";
        /// <summary>
        /// Error code set by TableLocal_GetFromFile; CheckRelFile hands it back to CreateFile,
        /// which shows a message for "1" and "2".
        /// </summary>
        string E = "";
        /// <summary>
        /// Text put in place of &lt;%namespace%&gt; in every template.
        /// </summary>
        private string Namespace = "";
        /// <summary>
        /// Path of the relation file that CheckRelFile reads.
        /// </summary>
        private string _RelFile = "";

        /// <summary>
        /// 外部调用
        /// </summary>
        /// <param name="ConnectionString"></param>
        public cCreateClass(string ConnectionString)
        {
            // Sets only the connection string; CreateFile also needs the template list, the owner
            // form and the relation file path that the other constructor sets, and CheckRelFile
            // overwrites sConn in any case.
            sConn = ConnectionString;

        }

        /// <summary>
        /// 生成文件调用
        /// </summary>
        public cCreateClass(string dir, string NameSpace, string relFile, List<cResFilePath> cres, System.Windows.Forms.Form frmFather)
        {
            // Generation constructor: sets the output folder, namespace, relation file path,
            // templates and owner form. sConn stays empty until CheckRelFile reads it from the
            // relation file.
            Dir = dir;
            Namespace = NameSpace;
            RelFile = relFile;

            lsResFilePath = cres;
            FrmFather = frmFather;

        }


        /// <summary>
        /// Typed as Form, but every method that uses it casts it to frmMain.
        /// </summary>
        public System.Windows.Forms.Form FrmFather
        {
            get { return _FrmFather; }
            set { _FrmFather = value; }
        }

        public System.Collections.Generic.List<cResFilePath> lsResFilePath
        {
            get { return _lsResFilePath; }
            set { _lsResFilePath = value; }
        }

        public string RelFile
        {
            get { return _RelFile; }
            set { _RelFile = value; }
        }

        /// <summary>
        /// 创建实体
        /// </summary>
        /// <returns>创建成功文件</returns>
        public System.Collections.ArrayList CreateFile()
        {
            // Names of the .cs files written; it is returned, or null when no file was written.
            System.Collections.ArrayList os = new System.Collections.ArrayList();
            // Templates are loaded before the filter below, which keeps only those that
            // LoadTemplateFile marked "suc".
            LoadTemplateFile();
            //载入关系文件
            string mRelCheck = CheckRelFile(RelFile);
            // Any result other than "suc" is an error code from loading the relation file; "1" and
            // "2" show a message and any other code returns null without one.
            if (mRelCheck != "suc")
            {
                if (mRelCheck == "1")
                    MessageBox.Show("err:", "info1");
                else if (mRelCheck == "2")
                    MessageBox.Show("err:", "info2");

                return null;
            }

            //清空错误文件
            int sucfilecount = 0;
            // Removing an entry shifts the later items down, so after each removal i is set to -1
            // and the continue's i++ restarts the scan at 0. A restart counts earlier "suc"
            // entries again, so sucfilecount can exceed the number of templates, but it is
            // positive exactly when at least one loaded template remains.
            for (int i = 0; i < lsResFilePath.Count; i++)
            {
                if (lsResFilePath[i].State != "suc")
                {
                    lsResFilePath.Remove(lsResFilePath[i]);
                    i = -1;
                    continue;
                }
                else
                    sucfilecount++;
            }
            // With no loaded template there is nothing to expand, so null is returned before the
            // database is touched.
            if (sucfilecount <= 0)
                return null;


            // Built after CheckRelFile so that it uses the connection string read from the
            // relation file.
            dbo = new DBOperation(sConn);

            // Distinct table ids across all relations, in first-seen order, with "none" skipped.
            // For sIDs "3_5", "5_7" and "none_3" the list is 3, 5, 7.
            System.Collections.ArrayList mtable = new System.Collections.ArrayList();
            for (int i = 0; i < alLocal.Count; i++)
            {
                DorlaNix.Logic.TableLogic.Collect.Local mlo = alLocal[i];
                string[] mIDs = mlo.sID.Split(new char[] { '_' });
                foreach (string sid in mIDs)
                {
                    bool bln = false;
                    for (int j = 0; j < mtable.Count; j++)
                    {


                        // Ids are compared as text, so the duplicate check treats any difference
                        // in spelling as a different table.
                        if (mtable[j].ToString() == sid)
                        {
                            bln = true;
                            break;
                        }
                    }
                    if (!bln && sid != "none")
                        mtable.Add(sid);
                }
            }
            // Progress step per table and per template. With 3 tables and 2 templates, sMain = 100
            // / 3 = 33 and sRe = 33 / 2 = 16, so each step adds 16 and the final assignment sets
            // 100. With more than 100 tables both steps are 0, and the bar only moves at the end.
            int sMain = 0;
            int sRe = 0;
            if (mtable.Count > 0)
            {
                //计算主进度条
                sMain = 100 / mtable.Count;
                if (lsResFilePath.Count > 0)
                {
                    //计算子进度条
                    sRe = sMain / lsResFilePath.Count;
                }
            }

            // One pass per table: read the schema, mark key and identity columns, then expand
            // every loaded template for this table.
            for (int iTable = 0; iTable < mtable.Count; iTable++)
            {
                string tabid = mtable[iTable].ToString();
                // 取得表信息
                System.Data.DataSet ds = new System.Data.DataSet();
                // GetTableInfo returns several result tables, and each one is recognised by the
                // name of its first column, not by its position. Each index starts at -1 and keeps
                // the last result table that matches.
                int rescl = -1;
                int resname = -1;
                int rescolumn = -1;
                int residen = -1;
                ds = dbo.GetTableInfo(dbo.GetTableNameById(tabid));
                for (int i = 0; i < ds.Tables.Count; i++)
                {
                    if (ds.Tables[i].Columns[0].ColumnName == "constraint_type")
                    {
                        rescl = i;
                    }
                    if (ds.Tables[i].Columns[0].ColumnName == "Name")
                    {
                        resname = i;
                    }
                    if (ds.Tables[i].Columns[0].ColumnName == "Column_name")
                    {
                        rescolumn = i;
                    }
                    if (ds.Tables[i].Columns[0].ColumnName == "Identity")
                    {
                        residen = i;
                    }
                }
                // Two scratch text columns are added to the column list. New rows hold DBNull,
                // whose ToString is "", so a column that no primary-key row or identity row
                // reaches is neither "yes" nor "no".
                ds.Tables[rescolumn].Columns.Add("Identity");
                ds.Tables[rescolumn].Columns.Add("Keycolumn");

                // Flags that drive the template choices: isidentity when some column is an
                // identity, sisidentity when some column fails the identity test, isver when some
                // column is neither key nor identity, and isonekey when keycount is above 1.
                bool isidentity = false;//是自增长
                bool iskey = false;//存在主键
                bool isver = false;//有解析的字段
                bool sisidentity = false;//不自增长
                bool isonekey = false;//多个主键
                // keyname, the table name from the Name result, becomes the class name, the output
                // file name and every tabname placeholder. sidenname is the identity column that
                // fills -outputfield-.
                string keyname = "";
                string sidenname = "";
                int keycount = 0;//主键数量
                // Only the first row of the Name result is read.
                keyname = ds.Tables[resname].Rows[0]["Name"].ToString();
                //取得主键及自增长记录
                for (int i = 0; i < ds.Tables[rescolumn].Rows.Count; i++)
                {
                    // rescl is the only index checked for -1; with no constraint result, Keycolumn
                    // stays "" for every column.
                    if (rescl != -1)
                    {
                        for (int j = 0; j < ds.Tables[rescl].Rows.Count; j++)
                        {
                            string s = ds.Tables[rescl].Rows[j]["constraint_type"].ToString();
                            string mText = ds.Tables[rescl].Rows[j]["constraint_keys"].ToString();
                            // A type shorter than 11 characters cannot start with "PRIMARY KEY"
                            // and would make Substring throw, so it is skipped.
                            if (s.Length < 11) continue;
                            if (s.Substring(0, 11) == "PRIMARY KEY")
                            {
                                // A column is marked as key when constraint_keys, a list such as
                                // "A, B" for a two-column key, names it. Rows for other
                                // primary-key constraints mark it "no".
                                if (Array.IndexOf(mText.Split(new string[] { ", " }, StringSplitOptions.None), ds.Tables[rescolumn].Rows[i]["Column_Name"].ToString()) >= 0)
                                {
                                    ds.Tables[rescolumn].Rows[i]["Keycolumn"] = "yes";
                                    keycount++;
                                    iskey = true;
                                }
                                else
                                {
                                    ds.Tables[rescolumn].Rows[i]["Keycolumn"] = "no";
                                }
                            }
                        }
                    }

                    // A column counts as the identity when its name equals a row's Identity value
                    // and that row's Seed is not the text "NULL". Every pair that fails this test
                    // sets sisidentity, so sisidentity means at least one column is not the
                    // identity.
                    for (int j = 0; j < ds.Tables[residen].Rows.Count; j++)
                    {
                        //存在自增长
                        if (ds.Tables[rescolumn].Rows[i]["Column_Name"].ToString() == ds.Tables[residen].Rows[j]["Identity"].ToString() && ds.Tables[residen].Rows[j]["Seed"].ToString() != "NULL")
                        {
                            ds.Tables[rescolumn].Rows[i]["Identity"] = "yes";
                            sidenname = ds.Tables[rescolumn].Rows[i]["Column_Name"].ToString();
                            isidentity = true;
                            continue;
                        }
                        else
                        {
                            ds.Tables[rescolumn].Rows[i]["Identity"] = "no";
                            sisidentity = true;
                        }
                    }
                    //不存在主键且不是自增长
                    if (ds.Tables[rescolumn].Rows[i]["Identity"].ToString() == "no" && ds.Tables[rescolumn].Rows[i]["Keycolumn"].ToString() == "no")
                    {
                        isver = true;
                    }

                }
                // A composite key gives isonekey: with key columns A and B, keycount is 2.
                if (keycount > 1) isonekey = true;

                // Each template is expanded from a fresh copy of its Value, so substitutions made
                // for one template or table never carry into the next.
                for (int ilsResFilePath = 0; ilsResFilePath < lsResFilePath.Count; ilsResFilePath++)
                {
                    ((frmMain)FrmFather).pgCreate.Value += sRe;

                    string relcode = "";
                    string s1 = "";
                    s1 = lsResFilePath[ilsResFilePath].Value;

                    // Regex.Replace treats "$" in the replacement as a group reference. Names and
                    // the connection string are inserted into the template through this rule, so
                    // the "$" of a password is doubled to stay as it is.
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, snamespace, Namespace);
                    // <%tabname%>, <%class%> and -tabname- all take the table name, so the class
                    // and the table share one name.
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "<%tabname%>", keyname);
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, sclass, keyname);
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "<%connstr%>", sConn.Replace("$", "$$"));
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "-tabname-", keyname);
                    // With an identity column, <iden-...-iden> sections keep their content once
                    // their markers are stripped, and -outputfield- becomes the identity column.
                    // Without one, each section is deleted whole. The lazy *? ends each match at
                    // the nearest -iden>, so separate sections are removed one by one and the text
                    // between them stays.
                    if (isidentity)
                    {
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, "-outputfield-", sidenname);
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, "<iden-", "");
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, "-iden>", "");
                    }
                    else
                    {
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<iden-?[ \S\n\r\t\v]*?-iden>", "");
                    }
                    // With no updatable column, every <upd%...%upd> section is deleted; otherwise
                    // the section's markers are stripped near the end and its content stays.
                    if (!isver)
                    {
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<upd%?[ \S\n\r\t\v]*?%upd>", "");
                    }
                    // A table whose only column is the identity has nothing to insert, so the
                    // <add%...%add> sections are removed.
                    if (isidentity)
                    {
                        if (ds.Tables[rescolumn].Rows.Count <= 1)
                        {
                            s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<add%?[ \S\n\r\t\v]*?%add>", "");
                        }
                    }
                    // Exactly one of the three key sections survives: onekey for a single key
                    // column, morekey for a composite key and nokey for a table without a key. The
                    // kept section loses only its markers, and the other two are deleted with
                    // their content.
                    if (iskey && !isonekey)
                    {
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<nokey-?[ \S\n\r\t\v]*?-nokey>", "");
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<morekey-?[ \S\n\r\t\v]*?-morekey>", "");
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<onekey-", "");
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"-onekey>", "");

                    }
                    else if (iskey && isonekey)
                    {
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<nokey-?[ \S\n\r\t\v]*?-nokey>", "");
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<onekey-?[ \S\n\r\t\v]*?-onekey>", "");
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<morekey-", "");
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"-morekey>", "");

                    }
                    else if (!iskey)
                    {
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<onekey-?[ \S\n\r\t\v]*?-onekey>", "");
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<morekey-?[ \S\n\r\t\v]*?-morekey>", "");
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<nokey-", "");
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"-nokey>", "");
                    }


                    //表计算                                   
                    string servaritem = System.Text.RegularExpressions.Regex.Match(s1, @"<servar#[ \S\n\r\t\v]*#servar>").Value;
                    string svi = "";
                    string svis = "";
                    // Strips the 8-character "<servar#" and "#servar>" tags, so a 40-character
                    // match keeps its middle 24 characters. A match of 24 characters or fewer,
                    // including no match (""), stays as it is, and each column then adds just its
                    // CRLF.
                    if (servaritem.Length > (8 + 8 + 8)) servaritem = servaritem.Substring(8, servaritem.Length - 16);

                    string serpr = System.Text.RegularExpressions.Regex.Match(s1, @"<serpr#[ \S\n\r\t\v]*#serpr>").Value;
                    string spr = "";
                    string sprs = "";
                    // The same rule with the 7-character serpr tags; the 11-character relupdren
                    // tags below follow it as well.
                    if (serpr.Length > (7 + 7 + 7)) serpr = serpr.Substring(7, serpr.Length - 14);

                    // getsrc is extracted lazily, and the replace further down puts the same
                    // expansion in place of every getsrc block.
                    string getsrc = System.Text.RegularExpressions.Regex.Match(s1, @"<getsrc#?[ \S\n\r\t\v]*?#getsrc>").Value;
                    string gsrc = "";
                    string gsrcs = "";
                    if (getsrc.Length > (8 + 8 + 8)) getsrc = getsrc.Substring(8, getsrc.Length - 16);

                    string addparm = System.Text.RegularExpressions.Regex.Match(s1, @"<addpar#[ \S\n\r\t\v]*#addpar>").Value;
                    string appa = "";
                    string appas = "";
                    if (addparm.Length > (8 + 8 + 8)) addparm = addparm.Substring(8, addparm.Length - 16);

                    string upddren = System.Text.RegularExpressions.Regex.Match(s1, @"<updren#[ \S\n\r\t\v]*#updren>").Value;
                    string upppn = "";
                    string upppns = "";
                    if (upddren.Length > (8 + 8 + 8)) upddren = upddren.Substring(8, upddren.Length - 16);

                    // parkey and keypar mark their tags with '-' rather than '#', and keep the
                    // same 8-character tag length.
                    string parkey = System.Text.RegularExpressions.Regex.Match(s1, @"<parkey-?[ \S\n\r\t\v]*?-parkey>").Value;
                    string ppk = "";
                    string ppks = "";
                    if (parkey.Length > (8 + 8 + 8)) parkey = parkey.Substring(8, parkey.Length - 16);

                    string keypar = System.Text.RegularExpressions.Regex.Match(s1, @"<keypar-?[ \S\n\r\t\v]*?-keypar>").Value;
                    string pkp = "";
                    string pkps = "";
                    if (keypar.Length > (8 + 8 + 8)) keypar = keypar.Substring(8, keypar.Length - 16);

                    // SQL parameter lists for the generated procedures, written as "@name
                    // type(len)" items separated by ",\r\n".
                    string addsqlpar = "";
                    string updsqlpar = "";
                    string getsqlpar = "";
                    string delsqlpar = "";
                    // The insert column list and the value list start with "(". The ")" is added
                    // after the last row, or in place of the "," left when that row is an identity
                    // column.
                    string addintfield = "(";
                    string addvaluefield = "(";
                    // fieldlist holds every column, separated by commas. morewherefield joins the
                    // key columns as col=@col with AND and fills -morekeywheresql-.
                    string fieldlist = "";
                    string morewherefield = "";

                    // updsetfield holds only the columns that are neither key nor identity, as
                    // col=@col; it fills -updsetsql-.
                    string updsetfield = "";//更新设置部分
                    // delkey ends up as the last key column in table order, or the identity column
                    // when the table has no key; it fills every -key- left in the text.
                    string delkey = "";//主键

                    int ilsTable = 0;
                    int keyseen = 0;//已处理的主键数量
                    // Runs once per column in table order. The item templates are expanded for
                    // each field and appended. Separators are added after every row except the
                    // last; one left by a last row that a list leaves out is trimmed below.
                    while (ilsTable < ds.Tables[rescolumn].Rows.Count)
                    {
                        // A column's name, SQL type name and stored length come from the column
                        // result; Prec and Scale matter only for decimal and numeric.
                        string s1_FieldName = ds.Tables[rescolumn].Rows[ilsTable]["Column_name"].ToString();


                        string s2_Type = ds.Tables[rescolumn].Rows[ilsTable]["Type"].ToString();

                        string s3_Length = ds.Tables[rescolumn].Rows[ilsTable]["Length"].ToString();


                        // The SQL type name is mapped four ways: sCtype is the C# type such as
                        // "Int32", sconstr the converter text such as "Convert.ToInt32", and
                        // S_DBType the SqlDbType name such as "Int". LengthString is the SQL size
                        // suffix such as "(50)", and LengthStringFile the bare number used for
                        // parameter sizes.
                        string sCtype = GetCtypeBySqlType(s2_Type, false);

                        string sCtypeShort = GetCtypeBySqlType(s2_Type, true);
                        string sconstr = GetConvertStrByDBType(s2_Type);

                        string S_DBType = GetSqlTypeBySqlDbType(s2_Type).ToString();
                        string LengthString = GetTypeLength(s2_Type, s3_Length, ds.Tables[rescolumn].Rows[ilsTable]["Prec"].ToString(), ds.Tables[rescolumn].Rows[ilsTable]["Scale"].ToString());

                        string LengthStringFile = GetTypeLengthFile(s2_Type, s3_Length);

                        //servar
                        svi = System.Text.RegularExpressions.Regex.Replace(servaritem, "#fieldtype#", sCtype);
                        svi = System.Text.RegularExpressions.Regex.Replace(svi, "#field#", s1_FieldName) + "\r\n";
                        svis += svi;
                        //serpr
                        spr = System.Text.RegularExpressions.Regex.Replace(serpr, "#fieldtype#", sCtype);
                        spr = System.Text.RegularExpressions.Regex.Replace(spr, "#field#", s1_FieldName) + "\r\n";
                        sprs += spr;
                        //getsrc
                        gsrc = System.Text.RegularExpressions.Regex.Replace(getsrc, "#tabname#", keyname);
                        gsrc = System.Text.RegularExpressions.Regex.Replace(gsrc, "#field#", s1_FieldName);
                        gsrc = System.Text.RegularExpressions.Regex.Replace(gsrc, "#convertstr#", sconstr) + "\r\n";
                        gsrcs += gsrc;
                        //addpar
                        if (sisidentity)
                        {
                            appa = System.Text.RegularExpressions.Regex.Replace(addparm, "#tabname#", keyname);
                            appa = System.Text.RegularExpressions.Regex.Replace(appa, "#field#", s1_FieldName);
                            appa = System.Text.RegularExpressions.Regex.Replace(appa, "#fieldtype#", "SqlDbType." + S_DBType);
                            appa = System.Text.RegularExpressions.Regex.Replace(appa, "#fieldlength#", LengthStringFile);
                            appas += appa;
                        }
                        else
                        {
                            appas = "";
                        }
                        //updren
                        if (isver)
                        {
                            if (ds.Tables[rescolumn].Rows[ilsTable]["Keycolumn"].ToString() == "no" && ds.Tables[rescolumn].Rows[ilsTable]["Identity"].ToString() == "no")
                            {
                                upppn = System.Text.RegularExpressions.Regex.Replace(upddren, "#tabname#", keyname);
                                upppn = System.Text.RegularExpressions.Regex.Replace(upppn, "#field#", s1_FieldName);
                                upppn = System.Text.RegularExpressions.Regex.Replace(upppn, "#fieldtype#", "SqlDbType." + S_DBType);
                                upppn = System.Text.RegularExpressions.Regex.Replace(upppn, "#fieldlength#", LengthStringFile);
                                upppns += upppn;
                            }
                        }
                        else
                        {
                            upppns = "";
                        }
                        //parkey
                        if (iskey)
                        {
                            if (ds.Tables[rescolumn].Rows[ilsTable]["Keycolumn"].ToString() == "yes")
                            {
                                ppk = System.Text.RegularExpressions.Regex.Replace(parkey, "-keytype-", sCtype);
                                ppk = System.Text.RegularExpressions.Regex.Replace(ppk, "-key-", s1_FieldName);
                                pkp = System.Text.RegularExpressions.Regex.Replace(keypar, "#tabname#", keyname);
                                pkp = System.Text.RegularExpressions.Regex.Replace(pkp, "#field#", s1_FieldName);
                                pkp = System.Text.RegularExpressions.Regex.Replace(pkp, "#fieldtype#", "SqlDbType." + S_DBType);
                                pkp = System.Text.RegularExpressions.Regex.Replace(pkp, "#fieldlength#", LengthStringFile) + "\r\n";
                                ppks += ppk;
                                pkps += pkp;
                            }
                        }
                        else
                        {
                            ppks = "";
                            pkps = "";
                        }
                        //<%paddparm%>
                        if (ds.Tables[rescolumn].Rows[ilsTable]["Identity"].ToString() == "no")
                        {
                            addsqlpar += "@" + s1_FieldName + " " + s2_Type + LengthString;
                        }
                        else
                        {
                            addsqlpar += "@" + s1_FieldName + " " + s2_Type + LengthString + " OUTPUT";
                        }
                        if (ilsTable != ds.Tables[rescolumn].Rows.Count - 1)
                        {
                            addsqlpar += ",\r\n";
                        }

                        //<%pupdparm%>
                        if (!isidentity)
                        {
                            updsqlpar += "@" + s1_FieldName + " " + s2_Type + LengthString;
                            if (ilsTable != ds.Tables[rescolumn].Rows.Count - 1)
                            {
                                updsqlpar += ",\r\n";
                            }
                        }
                        else if (ds.Tables[rescolumn].Rows[ilsTable]["Identity"].ToString() == "no" || (ds.Tables[rescolumn].Rows[ilsTable]["Identity"].ToString() == "yes" && ds.Tables[rescolumn].Rows[ilsTable]["Keycolumn"].ToString() == "yes"))
                        {
                            updsqlpar += "@" + s1_FieldName + " " + s2_Type + LengthString;
                            if (ilsTable != ds.Tables[rescolumn].Rows.Count - 1)
                            {
                                updsqlpar += ",\r\n";
                            }
                        }

                        //<%pgetparm%>
                        if (iskey && keycount > 1)
                        {
                            if (ds.Tables[rescolumn].Rows[ilsTable]["Keycolumn"].ToString() == "yes")
                            {
                                delkey = s1_FieldName;
                                keyseen++;
                                // Separators go between the key columns, so none follows the last
                                // key even when other columns come after it.
                                getsqlpar += "@" + s1_FieldName + " " + s2_Type + LengthString;
                                if (keyseen < keycount)
                                {
                                    getsqlpar += ",\r\n";
                                }
                                delsqlpar += "@" + s1_FieldName + " " + s2_Type + LengthString;
                                if (keyseen < keycount)
                                {
                                    delsqlpar += ",\r\n";
                                }
                            }
                        }
                        else if (iskey)
                        {
                            if (ds.Tables[rescolumn].Rows[ilsTable]["Keycolumn"].ToString() == "yes")
                            {
                                delkey = s1_FieldName;
                                getsqlpar += "@" + s1_FieldName + " " + s2_Type + LengthString;
                                delsqlpar += "@" + s1_FieldName + " " + s2_Type + LengthString;
                            }
                        }
                        else if (isidentity)
                        {
                            if (ds.Tables[rescolumn].Rows[ilsTable]["Identity"].ToString() == "yes")
                            {
                                delkey = s1_FieldName;
                                getsqlpar += "@" + s1_FieldName + " " + s2_Type + LengthString;
                                delsqlpar += "@" + s1_FieldName + " " + s2_Type + LengthString;
                            }
                        }

                        //addintfield
                        if (sisidentity)
                        {
                            if (ds.Tables[rescolumn].Rows[ilsTable]["Identity"].ToString() == "no")
                            {
                                addintfield += s1_FieldName;
                                if (ilsTable != ds.Tables[rescolumn].Rows.Count - 1)
                                {
                                    addintfield += ",";
                                }
                                else
                                {
                                    addintfield += ")";
                                }
                            }
                        }
                        else
                        {
                            addintfield = "";
                        }

                        //addvaluefield
                        if (sisidentity)
                        {
                            if (ds.Tables[rescolumn].Rows[ilsTable]["Identity"].ToString() == "no")
                            {
                                addvaluefield += "@" + s1_FieldName;
                                if (ilsTable != ds.Tables[rescolumn].Rows.Count - 1)
                                {
                                    addvaluefield += ",";
                                }
                                else
                                {
                                    addvaluefield += ")";
                                }
                            }
                        }
                        else
                        {
                            addvaluefield = "";
                        }

                        //fieldlist

                        fieldlist += s1_FieldName;
                        if (ilsTable != ds.Tables[rescolumn].Rows.Count - 1)
                        {
                            fieldlist += ",";
                        }

                        // Keys A and B give "A=@A AND B=@B"; the AND goes in front of each key
                        // after the first.
                        if (ds.Tables[rescolumn].Rows[ilsTable]["Keycolumn"].ToString() == "yes")
                        {
                            if (morewherefield != "")
                            {
                                morewherefield += " AND ";
                            }
                            morewherefield += s1_FieldName + "=@" + s1_FieldName;
                        }


                        //updsetsql
                        if (ds.Tables[rescolumn].Rows[ilsTable]["Keycolumn"].ToString() == "no" && ds.Tables[rescolumn].Rows[ilsTable]["Identity"].ToString() == "no")
                        {
                            updsetfield += s1_FieldName + "=@" + s1_FieldName;
                            if (ilsTable != ds.Tables[rescolumn].Rows.Count - 1)
                            {
                                updsetfield += ",";
                            }
                        }
                        ilsTable++;
                    }


                    // Each item block is replaced by its expansion. These patterns match the
                    // extraction patterns above, except parkey, whose body here must contain no
                    // '*' or '>'.
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<servar#[ \S\n\r\t\v]*#servar>", svis);
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<serpr#[ \S\n\r\t\v]*#serpr>", sprs);
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<getsrc#?[ \S\n\r\t\v]*?#getsrc>", gsrcs);
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<addpar#[ \S\n\r\t\v]*#addpar>", appas);
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<updren#[ \S\n\r\t\v]*#updren>", upppns);
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<parkey-[^\*>]*-parkey>", ppks);
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<keypar-?[ \S\n\r\t\v]*?-keypar>", pkps);

                    // addsqlpar includes every column, so its separators never trail. The update
                    // list can end with a separator and is trimmed. The insert lists get their
                    // closing ")" when they end with ",".
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "<%paddparm%>", addsqlpar);
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "<%pupdparm%>", updsqlpar.TrimEnd(',', '\r', '\n'));
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "<%pgetparm%>", getsqlpar);
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "<%pdelparm%>", delsqlpar);
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "<%addintfield%>", addintfield.EndsWith(",") ? addintfield.TrimEnd(',') + ")" : addintfield);
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "<%addvaluefield%>", addvaluefield.EndsWith(",") ? addvaluefield.TrimEnd(',') + ")" : addvaluefield);
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "<%fieldlist%>", fieldlist);
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "-morekeywheresql-", morewherefield);
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "-updsetsql-", updsetfield.TrimEnd(','));
                    // Every -key- remaining in the text becomes delkey, so this runs after the
                    // parkey block, whose own -key- was filled per key column.
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "-key-", delkey);
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "-fieldlist-", fieldlist);


                    //关系计算                 
                    relcode = System.Text.RegularExpressions.Regex.Match(s1, @"<rel-[ \S\n\r\t\v]*-rel>").Value;
                    //清空关系区域
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<rel-[ \S\n\r\t\v]*-rel>", "<#relcode#>");

                    // rettwecode gathers the filled copies. The related-table flags and result
                    // indices are declared outside the relation loop, so a value set for one
                    // related table stays set for the later ones in this template.
                    string retmulcode = "";
                    string rettwecode = "";
                    System.Data.DataSet mds = new System.Data.DataSet();
                    int recl = -1;
                    int rename = -1;
                    int recolumn = -1;
                    int reiden = -1;

                    bool isrelidentity = false;//是自增长
                    bool isrelkey = false;//存在主键
                    bool isrelver = false;//有解析的字段
                    bool relsudentity = false;//不自增长
                    bool isrelonekey = false;//唯1主键

                    // relcount counts the relations involving this table. relsucneedcount records
                    // this table's side in the current relation: 1 when it is first in sID, 0 when
                    // it is second.
                    int relcount = 0;
                    int relsucneedcount = 0;
                    // Visits every relation once per template; the ones that do not involve this
                    // table add nothing to rettwecode.
                    for (int i = 0; i < alLocal.Count; i++)
                    {
                        string mytabon = "";
                        bool TCountok = false;
                        // Continue_ is set once the related table's key column is found, and
                        // Continue_first once this table's key column is found.
                        bool Continue_ = false;//process
                        bool Continue_first = false;//first
                        DorlaNix.Logic.TableLogic.Collect.Local mlo = alLocal[i];
                        string[] mIDs = mlo.sID.Split(new char[] { '_' });
                        // Only two-table relations are expanded, and "none" on either side skips
                        // the relation. The ids are turned into table names so that they can be
                        // compared with keyname.
                        if (mIDs.Length == 2)
                        {
                            if (mIDs[0] == "none" || mIDs[1] == "none")
                            {
                                continue;
                            }

                            mIDs[0] = dbo.GetTableNameById(mIDs[0]);
                            mIDs[1] = dbo.GetTableNameById(mIDs[1]);

                            // 取得表信息
                            if (mIDs[0] == keyname || mIDs[1] == keyname)
                            {
                                // mytabon names the other table. For sID "3_5", with this table
                                // being table 5, mytabon is table 3's name and relsucneedcount is
                                // 0.
                                mytabon = (mIDs[0] == keyname) ? mIDs[1] : mIDs[0];
                                relsucneedcount = (mIDs[0] == keyname) ? 1 : 0;
                                // Each involved relation starts from a fresh copy of the relation
                                // section, markers included.
                                retmulcode = relcode;
                                relcount++;
                                TCountok = true;
                            }

                        }

                        // relupdren is extracted from the current copy. When this relation does
                        // not involve the table, the copy is whatever the last involved relation
                        // left, or "" when none did.
                        string relupdrem2 = System.Text.RegularExpressions.Regex.Match(retmulcode, @"<relupdren#[ \S\n\r\t\v]*#relupdren>").Value;
                        if (relupdrem2.Length > (11 + 11 + 11))
                        {
                            relupdrem2 = relupdrem2.Substring(11, relupdrem2.Length - 22);
                        }
                        if (TCountok)
                        {

                            // The related table's schema is read and indexed by first-column name,
                            // like the main table's schema.
                            mds = dbo.GetTableInfo(mytabon);

                            for (int j = 0; j < mds.Tables.Count; j++)
                            {
                                if (mds.Tables[j].Columns[0].ColumnName == "constraint_type")
                                {
                                    recl = j;
                                }
                                if (mds.Tables[j].Columns[0].ColumnName == "Name")
                                {
                                    rename = j;
                                }
                                if (mds.Tables[j].Columns[0].ColumnName == "Column_name")
                                {
                                    recolumn = j;
                                }
                                if (mds.Tables[j].Columns[0].ColumnName == "Identity")
                                {
                                    reiden = j;
                                }
                            }
                            mds.Tables[rescolumn].Columns.Add("Identity");
                            mds.Tables[rescolumn].Columns.Add("Keycolumn");


                            int relisonekey = 0;
                            // mytabon is refreshed with the name from the related table's Name
                            // result.
                            mytabon = mds.Tables[resname].Rows[0]["Name"].ToString();
                            //取得主键及自增长记录
                            for (int j = 0; j < mds.Tables[rescolumn].Rows.Count; j++)
                            {
                                if (recl != -1)
                                {
                                    for (int k = 0; k < mds.Tables[recl].Rows.Count; k++)
                                    {
                                        string s = mds.Tables[recl].Rows[k]["constraint_type"].ToString();
                                        string mText = mds.Tables[recl].Rows[k]["constraint_keys"].ToString();
                                        if (s.Length < 11) continue;
                                        if (s.Substring(0, 11) == "PRIMARY KEY")
                                        {
                                            // Uses the same PRIMARY KEY and constraint_keys test
                                            // as the main table, and counts the related table's
                                            // key columns in relisonekey.
                                            if (Array.IndexOf(mText.Split(new string[] { ", " }, StringSplitOptions.None), mds.Tables[recolumn].Rows[j]["Column_Name"].ToString()) >= 0)
                                            {
                                                mds.Tables[recolumn].Rows[j]["Keycolumn"] = "yes";
                                                relisonekey++;
                                                isrelkey = true;
                                            }
                                            else
                                            {
                                                mds.Tables[recolumn].Rows[j]["Keycolumn"] = "no";
                                            }
                                        }
                                    }
                                }

                                // Uses the same identity test as the main table; isrelver then
                                // marks a related column that is neither key nor identity.
                                for (int k = 0; k < mds.Tables[reiden].Rows.Count; k++)
                                {
                                    //存在自增长
                                    if (mds.Tables[recolumn].Rows[j]["Column_Name"].ToString() == mds.Tables[reiden].Rows[k]["Identity"].ToString() && mds.Tables[reiden].Rows[k]["Seed"].ToString() != "NULL")
                                    {
                                        mds.Tables[recolumn].Rows[j]["Identity"] = "yes";
                                        isrelidentity = true;
                                        continue;
                                    }
                                    else
                                    {
                                        mds.Tables[recolumn].Rows[j]["Identity"] = "no";
                                        relsudentity = true;
                                    }
                                }
                                //不存在主键且不是自增长
                                if (mds.Tables[recolumn].Rows[j]["Identity"].ToString() == "no" && mds.Tables[recolumn].Rows[j]["Keycolumn"].ToString() == "no")
                                {
                                    isrelver = true;
                                }

                            }
                            // isrelonekey is set when the related table has at least one key
                            // column.
                            if (relisonekey >= 1) isrelonekey = true;

                            // For the two one-to-many kinds, the side decides the blocks. When
                            // this table is first in a More_One relation, or second in a One_More
                            // one, the <one-...-one> blocks go and <more-...-more> stays. In the
                            // mirrored cases, both kinds are deleted.
                            if (mlo.eLocal == DorlaNix.Logic.TableLogic.Collect.Local.eLocals.One_More || mlo.eLocal == DorlaNix.Logic.TableLogic.Collect.Local.eLocals.More_One)
                            {
                                if (
                                (mIDs[0] == keyname && mlo.eLocal == DorlaNix.Logic.TableLogic.Collect.Local.eLocals.More_One) || (mIDs[1] == keyname && mlo.eLocal == DorlaNix.Logic.TableLogic.Collect.Local.eLocals.One_More)
                                )
                                {
                                    retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, @"<one-[ \S\n\r\t\v]*-one>", "");
                                }
                                else if (
                                        (mIDs[0] == keyname && mlo.eLocal == DorlaNix.Logic.TableLogic.Collect.Local.eLocals.One_More) || (mIDs[1] == keyname && mlo.eLocal == DorlaNix.Logic.TableLogic.Collect.Local.eLocals.More_One)
                                    )
                                {
                                    retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, @"<more-[ \S\n\r\t\v]*-more>", "");
                                    retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, @"<one-[ \S\n\r\t\v]*-one>", "");
                                }
                            }
                            else if (mlo.eLocal == DorlaNix.Logic.TableLogic.Collect.Local.eLocals.None || mlo.eLocal == DorlaNix.Logic.TableLogic.Collect.Local.eLocals.One_One)
                            {
                                retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, @"<more-[ \S\n\r\t\v]*-more>", "");
                            }
                        }
                        else
                        {
                            // A relation not involving this table has both kinds of block deleted
                            // from the copy it carries, and that copy is never appended.
                            retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, @"<more-[ \S\n\r\t\v]*-more>", "");
                            retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, @"<one-[ \S\n\r\t\v]*-one>", "");
                        }

                        // Values captured from the two tables to fill the relation placeholders.
                        // The "this" ones come from the current table, and relTwo and relKey from
                        // the related table.
                        string relFirstName = "";
                        string relFirstType = "";
                        string relFirstTypeLen = "";
                        string relFirstTypePar = "";
                        string relFirstCType = "";
                        string relTwoName = "";
                        string relTwoType = "";
                        string relTwoTypeParm = "";
                        string relupdpara = "";
                        string relupdfield = "";
                        string relydbpar = "";
                        string relDBType = "";
                        string relDBTypeOn = "";
                        string relDBLenFile = "";
                        string relKey_key = "";
                        string relKey_type = "";
                        string relKey_typelen = "";

                        // Walks this table's columns. This table's relation key is
                        // sTableName_F_KeyName when relsucneedcount is 1 and sTableName_S_KeyName
                        // when it is 0. Every other non-identity column feeds the set list, the
                        // update items and the parameter list.
                        for (int k = 0; k < ds.Tables[rescolumn].Rows.Count; k++)
                        {
                            string s1_rFieldName = ds.Tables[rescolumn].Rows[k]["Column_name"].ToString();
                            string s2_rType = ds.Tables[rescolumn].Rows[k]["Type"].ToString();
                            string s3_rLength = ds.Tables[rescolumn].Rows[k]["Length"].ToString();
                            string s4_rCtype = GetCtypeBySqlType(s2_rType, false);
                            string s5_rCtypes = GetCtypeBySqlType(s2_rType, true);

                            string s6_rConvstr = GetConvertStrByDBType(s2_rType);
                            string s7_rTypeLength = GetTypeLength(s2_rType, s3_rLength, ds.Tables[rescolumn].Rows[k]["Prec"].ToString(), ds.Tables[rescolumn].Rows[k]["Scale"].ToString());
                            string sTypeDbType = GetSqlTypeBySqlDbType(s2_rType).ToString();
                            string sTypeDbTypeFile = GetTypeLengthFile(s2_rType, s3_rLength);
                            // The set list is built only on the side that keeps the more blocks.
                            // With key column deptId and columns id (identity), name, deptId, it
                            // becomes "name=@name," and the trailing comma is trimmed on replace.
                            if (
                                ((mIDs[0] == keyname && mlo.eLocal == DorlaNix.Logic.TableLogic.Collect.Local.eLocals.More_One) || (mIDs[1] == keyname && mlo.eLocal == DorlaNix.Logic.TableLogic.Collect.Local.eLocals.One_More))
                                )
                            {
                                if (relsucneedcount == 1)
                                {
                                    if (mlo.sTableName_F_KeyName != s1_rFieldName)
                                    {
                                        if (ds.Tables[rescolumn].Rows[k]["Identity"].ToString() == "no")
                                        {
                                            relDBType += s1_rFieldName + "=@" + s1_rFieldName;
                                            if (k != ds.Tables[rescolumn].Rows.Count - 1)
                                            {
                                                relDBType += ",";
                                            }
                                        }
                                    }
                                }
                                else if (relsucneedcount == 0)
                                {
                                    if (mlo.sTableName_S_KeyName != s1_rFieldName)
                                    {
                                        if (ds.Tables[rescolumn].Rows[k]["Identity"].ToString() == "no")
                                        {
                                            relDBType += s1_rFieldName + "=@" + s1_rFieldName;
                                            if (k != ds.Tables[rescolumn].Rows.Count - 1)
                                            {
                                                relDBType += ",";
                                            }
                                        }
                                    }
                                }
                            }

                            // relupdren items cover the same columns, but only while isrelver
                            // holds for the related table. Otherwise the list is cleared.
                            if (relsucneedcount == 1)
                            {
                                if (mlo.sTableName_F_KeyName != s1_rFieldName)
                                {
                                    if (ds.Tables[rescolumn].Rows[k]["Identity"].ToString() == "no")
                                    {
                                        if (isrelver)
                                        {
                                            relupdpara = System.Text.RegularExpressions.Regex.Replace(relupdrem2, "#tabname#", keyname);
                                            relupdpara = System.Text.RegularExpressions.Regex.Replace(relupdpara, "#field#", s1_rFieldName);
                                            relupdpara = System.Text.RegularExpressions.Regex.Replace(relupdpara, "#fieldtype#", "SqlDbType." + sTypeDbType);
                                            relupdpara = System.Text.RegularExpressions.Regex.Replace(relupdpara, "#fieldlength#", sTypeDbTypeFile);
                                            relupdfield += relupdpara;
                                        }
                                        else
                                        {
                                            relupdfield = "";
                                        }
                                    }
                                }

                            }
                            else if (relsucneedcount == 0)
                            {
                                if (mlo.sTableName_S_KeyName != s1_rFieldName)
                                {
                                    if (ds.Tables[rescolumn].Rows[k]["Identity"].ToString() == "no")
                                    {
                                        if (isrelver)
                                        {
                                            relupdpara = System.Text.RegularExpressions.Regex.Replace(relupdrem2, "#tabname#", keyname);
                                            relupdpara = System.Text.RegularExpressions.Regex.Replace(relupdpara, "#field#", s1_rFieldName);
                                            relupdpara = System.Text.RegularExpressions.Regex.Replace(relupdpara, "#fieldtype#", "SqlDbType." + sTypeDbType);
                                            relupdpara = System.Text.RegularExpressions.Regex.Replace(relupdpara, "#fieldlength#", sTypeDbTypeFile);
                                            relupdfield += relupdpara;
                                        }
                                        else
                                        {
                                            relupdfield = "";
                                        }
                                    }
                                }

                            }


                            //relUpdPar
                            if (relsucneedcount == 1)
                            {
                                if (mlo.sTableName_F_KeyName != s1_rFieldName)
                                {
                                    if (ds.Tables[rescolumn].Rows[k]["Identity"].ToString() == "no")
                                    {
                                        relydbpar += "@" + s1_rFieldName + " " + s2_rType + s7_rTypeLength;
                                        if (k != ds.Tables[rescolumn].Rows.Count - 1)
                                        {
                                            relydbpar += ",\r\n";
                                        }
                                    }
                                }
                            }
                            else if (relsucneedcount == 0)
                            {
                                if (mlo.sTableName_S_KeyName != s1_rFieldName)
                                {
                                    if (ds.Tables[rescolumn].Rows[k]["Identity"].ToString() == "no")
                                    {
                                        relydbpar += "@" + s1_rFieldName + " " + s2_rType + s7_rTypeLength;
                                        if (k != ds.Tables[rescolumn].Rows.Count - 1)
                                        {
                                            relydbpar += ",\r\n";
                                        }
                                    }
                                }
                            }

                            //Onekey
                            if (relsucneedcount == 1 && !Continue_first)
                            {
                                if (mlo.sTableName_F_KeyName == s1_rFieldName)
                                {
                                    //relkey
                                    relFirstName = s1_rFieldName;
                                    relFirstType = sTypeDbType;
                                    relFirstTypeLen = s7_rTypeLength;
                                    Continue_first = true;
                                    relFirstCType = s4_rCtype;
                                    relFirstTypePar = sTypeDbType;
                                    relDBLenFile = sTypeDbTypeFile;
                                }
                            }
                            else if (relsucneedcount == 0 && !Continue_first)
                            {
                                if (mlo.sTableName_S_KeyName == s1_rFieldName)
                                {
                                    //relkey
                                    relFirstName = s1_rFieldName;
                                    relFirstType = sTypeDbType;
                                    relFirstTypeLen = s7_rTypeLength;
                                    Continue_first = true;
                                    relFirstCType = s4_rCtype;
                                    relFirstTypePar = sTypeDbType;
                                    relDBLenFile = sTypeDbTypeFile;
                                }
                            }

                        }

                        // Finds the related table's key column by the name on the other side of
                        // the relation: F when this table is second, S when it is first. break
                        // keeps the first match.
                        if (TCountok && !Continue_)
                        {
                            relTwoName = mds.Tables[rename].Rows[0]["Name"].ToString();
                            for (int k = 0; k < mds.Tables[rescolumn].Rows.Count; k++)
                            {
                                if (relsucneedcount == 0)
                                {
                                    if (mlo.sTableName_F_KeyName == mds.Tables[rescolumn].Rows[k]["Column_Name"].ToString())
                                    {
                                        relKey_key = mds.Tables[rescolumn].Rows[k]["Column_Name"].ToString();
                                        relKey_type = mds.Tables[rescolumn].Rows[k]["Type"].ToString();
                                        relKey_typelen = GetTypeLength(mds.Tables[rescolumn].Rows[k]["Type"].ToString(), mds.Tables[rescolumn].Rows[k]["Length"].ToString(), mds.Tables[rescolumn].Rows[k]["Prec"].ToString(), mds.Tables[rescolumn].Rows[k]["Scale"].ToString());
                                        Continue_ = true;
                                        relTwoTypeParm = GetCtypeBySqlType(relKey_type, false);
                                        relTwoType = GetSqlTypeBySqlDbType(relKey_type).ToString();
                                        relDBTypeOn = GetTypeLengthFile(relKey_type, mds.Tables[rescolumn].Rows[k]["Length"].ToString());
                                        break;
                                    }
                                }
                                else if (relsucneedcount == 1)
                                {
                                    if (mlo.sTableName_S_KeyName == mds.Tables[rescolumn].Rows[k]["Column_Name"].ToString())
                                    {
                                        relKey_key = mds.Tables[rescolumn].Rows[k]["Column_Name"].ToString();
                                        relKey_type = mds.Tables[rescolumn].Rows[k]["Type"].ToString();
                                        relKey_typelen = GetTypeLength(mds.Tables[rescolumn].Rows[k]["Type"].ToString(), mds.Tables[rescolumn].Rows[k]["Length"].ToString(), mds.Tables[rescolumn].Rows[k]["Prec"].ToString(), mds.Tables[rescolumn].Rows[k]["Scale"].ToString());
                                        Continue_ = true;
                                        relTwoTypeParm = GetCtypeBySqlType(relKey_type, false);
                                        relTwoType = GetSqlTypeBySqlDbType(relKey_type).ToString();
                                        relDBTypeOn = GetTypeLengthFile(relKey_type, mds.Tables[rescolumn].Rows[k]["Length"].ToString());
                                        break;
                                    }

                                }
                            }


                        }

                        // The copy is filled and appended only when both key columns were found;
                        // otherwise the relation adds nothing, even though relcount counted it.
                        if ((Continue_ && Continue_first))
                        {
                            retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, "<%reltabname%>", relTwoName);
                            retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, "<%relkey%>", relKey_key);
                            // The SamplesOpDBClass template gets key types as SqlDbType names with
                            // bare sizes; the other templates get SQL type text. A related key of
                            // varchar stored length 20 becomes "SqlDbType.VarChar" and "20" in the
                            // first case and "varchar" and "(20)" in the second.
                            if (lsResFilePath[ilsResFilePath].Name == "SamplesOpDBClass")
                            {
                                retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, "<%relkeytype%>", "SqlDbType." + relTwoType);
                                retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, "<%relkeylength%>", relDBTypeOn);
                                retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, "<%thisrelkeytype%>", "SqlDbType." + relFirstTypePar);
                                retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, "<%thisrelkeylength%>", relDBLenFile);
                            }
                            else
                            {
                                retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, "<%relkeytype%>", relKey_type);
                                retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, "<%relkeylength%>", relKey_typelen);
                                retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, "<%thisrelkeytype%>", relFirstType);
                                retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, "<%thisrelkeylength%>", relFirstTypeLen);
                            }

                            retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, @"<relupdren#[ \S\n\r\t\v]*#relupdren>", relupdfield);

                            retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, @"<%relkeytypepar%>", relTwoTypeParm);
                            retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, @"<%thisrelkeytypepar%>", relFirstCType);

                            retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, @"<%thisrelkey%>", relFirstName);

                            retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, @"<%relupdsetsql%>", relDBType.TrimEnd(','));

                            // TrimEnd removes the ",\r\n" left when the last column was the
                            // relation key or an identity column.
                            retmulcode = System.Text.RegularExpressions.Regex.Replace(retmulcode, @"<%relUpdPar%>", relydbpar.TrimEnd(',', '\r', '\n'));
                            rettwecode += retmulcode;
                        }

                    }
                    //保留解析区域
                    relcode = rettwecode;
                    // The placeholder takes all the filled copies joined together, or "" when no
                    // relation involved this table.
                    if (relcount > 0)
                    {
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<#relcode#>", relcode);
                    }
                    else
                    {
                        s1 = System.Text.RegularExpressions.Regex.Replace(s1, @"<#relcode#>", "");
                    }

                    //处理余下的保留区域
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "<upd%", "");
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "%upd>", "");

                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "<add%", "");
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "%add>", "");
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "<one-", "");
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "-one>", "");
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "<more-", "");
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "-more>", "");
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "<rel-", "");
                    s1 = System.Text.RegularExpressions.Regex.Replace(s1, "-rel>", "");

                    // The template's Name picks the output. SamplesOpDBClass is written as
                    // <table>OP.cs and SamplesSerializeClass as <table>.cs, and SqlProcedure is
                    // run against the database. A template with any other name is expanded but not
                    // used.
                    if (lsResFilePath[ilsResFilePath].Name == "SamplesOpDBClass")
                    {
                        if (WriteFile(Dir, keyname + "OP", s1))
                        {
                            os.Add(keyname + "OP.cs");
                        }
                    }
                    else if (lsResFilePath[ilsResFilePath].Name == "SamplesSerializeClass")
                    {
                        if (WriteFile(Dir, keyname, s1))
                        {
                            os.Add(keyname + ".cs");
                        }
                    }
                    else if (lsResFilePath[ilsResFilePath].Name == "SqlProcedure")
                    {
                        CreateProcedure(keyname, s1);
                    }


                }
            }

            ((frmMain)FrmFather).pgCreate.Value = 100;
            // Null when no file was written, for instance when only the SqlProcedure template was
            // loaded.
            if (os.Count <= 0)
                os = null;
            return os;
        }

        /// <summary>
        /// 获取长度
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public string GetTypeLengthFile(string Type, string length)
        {
            // Gives the size text used for parameters in generated code. Most types return the
            // stored length as it is. nvarchar halves it because the stored length counts two
            // bytes per character: 100 gives "50", and -1 gives "0" after integer division. A type
            // not listed returns the marker text.
            switch (Type)
            {
                case "varbinary": return ("" + length + "");
                case "varchar": return ("" + length + "");
                case "nvarchar": return Convert.ToString(Convert.ToInt64(length) / 2);
                case "binary": return ("" + length + "");
                case "bigint":
                    return ("" + length + "");

                case "bit":
                    return ("" + length + "");

                case "char": return ("" + length + "");
                case "datetime":
                    return ("" + length + "");

                case "decimal":
                    return ("" + length + "");

                case "float":
                    return ("" + length + "");

                case "image":
                    return ("" + length + "");

                case "int":
                    return ("" + length + "");

                case "money":
                    return ("" + length + "");

                case "nchar":
                    return ("" + length + "");

                case "ntext":
                    return ("" + length + "");

                case "numeric":
                    return ("" + length + "");

                case "real":
                    return ("" + length + "");

                case "smalldatetime":
                    return ("" + length + "");

                case "smallint":
                    return ("" + length + "");

                case "smallmoney":
                    return ("" + length + "");

                case "text":
                    return ("" + length + "");

                case "timestamp":
                    return ("" + length + "");

                case "tinyint":
                    return ("" + length + "");

                case "uniqueidentifier":
                    return ("" + length + "");

                default:
                    return ("[非数据库系统定义类型]");
            }
        }



        /// <summary>
        /// 获取长度
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public string GetTypeLength(string Type, string length, string prec, string scale)
        {


            // A length of -1 is a (max) column. nvarchar and nchar lengths are in bytes, two a
            // character; decimal and numeric take their precision and scale.
            switch (Type)
            {
                // Stored length 50 gives varchar "(50)", stored length 100 gives nvarchar "(50)",
                // and -1 gives "(max)". nchar 20 gives "(10)". decimal with Prec "18" and Scale
                // "2" gives "(18,2)", and Trim drops any padding. Types without a size, and
                // unknown types, give "".
                case "varbinary": return ("(" + (length == "-1" ? "max" : length) + ")");
                case "varchar": return ("(" + (length == "-1" ? "max" : length) + ")");
                case "nvarchar": return ("(" + (length == "-1" ? "max" : Convert.ToString(Convert.ToInt64(length) / 2)) + ")");
                case "binary": return ("(" + length + ")");
                case "bigint":
                    return ("");

                case "bit":
                    return ("");

                case "char": return ("(" + length + ")");
                case "datetime":
                    return ("");

                case "decimal":
                    return ("(" + prec.Trim() + "," + scale.Trim() + ")");

                case "float":
                    return ("");

                case "image":
                    return ("");

                case "int":
                    return ("");

                case "money":
                    return ("");

                case "nchar":
                    return ("(" + Convert.ToString(Convert.ToInt64(length) / 2) + ")");

                case "ntext":
                    return ("");

                case "numeric":
                    return ("(" + prec.Trim() + "," + scale.Trim() + ")");

                case "real":
                    return ("");

                case "smalldatetime":
                    return ("");

                case "smallint":
                    return ("");

                case "smallmoney":
                    return ("");

                case "text":
                    return ("");

                case "timestamp":
                    return ("");

                case "tinyint":
                    return ("");

                case "uniqueidentifier":
                    return ("");

                default:
                    return ("");
            }
        }
        /// <summary>
        /// 取得c#类型
        /// </summary>
        /// <returns></returns>
        public string GetCtypeBySqlType(string Type, bool ShortTitle)
        {
            // Both results start as "-1", so a type not listed returns "-1" as the full or the
            // short name. ShortTitle picks the short prefix, e.g. "s" for nvarchar and "dt" for
            // datetime, over the full C# type name.
            string val = "-1";
            string vals = "-1";
            switch (Type)
            {

                case "nvarchar":
                    {
                        val = "string";
                        vals = "s";
                        break;
                    }
                case "bigint":
                    {
                        val = "Int64";
                        vals = "i";
                        break;
                    }
                case "binary":
                    {
                        val = "System.Byte[]";
                        vals = "bt";
                        break;
                    }
                case "bit":
                    {
                        val = "bool";
                        vals = "b";
                        break;
                    }
                case "char":
                    {
                        val = "string";
                        vals = "c";
                        break;
                    }
                case "datetime":
                    {
                        val = "DateTime";
                        vals = "dt";
                        break;
                    }
                case "decimal":
                    {
                        val = "Decimal";
                        vals = "dec";
                        break;
                    }
                case "float":
                    {
                        val = "Double";
                        vals = "dub";
                        break;
                    }
                case "image":
                    {
                        val = "object";
                        vals = "obj";
                        break;
                    }
                case "int":
                    {
                        val = "Int32";
                        vals = "i";
                        break;
                    }
                case "money":
                    {
                        val = "Decimal";
                        vals = "dec";
                        break;
                    }
                case "nchar":
                    {
                        val = "string";
                        vals = "s";
                        break;
                    }
                case "ntext":
                    {
                        val = "string";
                        vals = "s";
                        break;
                    }
                case "numeric":
                    {
                        val = "Decimal";
                        vals = "dec";
                        break;
                    }
                case "real":
                    {
                        val = "Single";
                        vals = "sig";
                        break;
                    }
                case "smalldatetime":
                    {
                        val = "DateTime";
                        vals = "dt";
                        break;
                    }
                case "smallint":
                    {
                        val = "Int16";
                        vals = "i";
                        break;
                    }
                case "smallmoney":
                    {
                        val = "Decimal";
                        vals = "dec";
                        break;
                    }
                case "text":
                    {
                        val = "string";
                        vals = "s";
                        break;
                    }
                case "timestamp":
                    {
                        val = "Byte[]";
                        vals = "bt";
                        break;
                    }
                case "tinyint":
                    {
                        val = "Byte";
                        vals = "bt";
                        break;
                    }
                case "uniqueidentifier":
                    {
                        val = "Guid";
                        vals = "gui";
                        break;
                    }
                case "varbinary":
                    {
                        val = "Byte[]";
                        vals = "bt";
                        break;
                    }
                case "varchar":
                    {
                        val = "string";
                        vals = "s";
                        break;
                    }
            }
            if (ShortTitle) return vals;
            else return val;
        }

        /// <summary>
        /// 取得sqldb类型
        /// </summary>
        /// <returns></returns>
        public System.Data.SqlDbType GetSqlTypeBySqlDbType(string Type)
        {

            // Maps a SQL type name to SqlDbType; numeric maps to Decimal. nvarchar has no case of
            // its own and, like any unknown name, falls to the NVarChar default. Callers use
            // ToString to write names such as "SqlDbType.VarChar".
            switch (Type)
            {
                case "bigint": return System.Data.SqlDbType.BigInt;

                case "binary": return System.Data.SqlDbType.Binary;

                case "bit": return System.Data.SqlDbType.Bit;

                case "char": return System.Data.SqlDbType.Char;

                case "datetime": return System.Data.SqlDbType.DateTime;

                case "decimal": return System.Data.SqlDbType.Decimal;

                case "float": return System.Data.SqlDbType.Float;
                case "image": return System.Data.SqlDbType.Image;
                case "int": return System.Data.SqlDbType.Int;
                case "money": return System.Data.SqlDbType.Money;
                case "nchar": return System.Data.SqlDbType.NChar;
                case "ntext": return System.Data.SqlDbType.NText;
                case "numeric": return System.Data.SqlDbType.Decimal;
                case "real": return System.Data.SqlDbType.Real;
                case "smalldatetime": return System.Data.SqlDbType.SmallDateTime;
                case "smallint": return System.Data.SqlDbType.SmallInt;

                case "smallmoney": return System.Data.SqlDbType.SmallMoney;

                case "text": return System.Data.SqlDbType.Text;

                case "timestamp": return System.Data.SqlDbType.Timestamp;

                case "tinyint": return System.Data.SqlDbType.TinyInt;

                case "uniqueidentifier": return System.Data.SqlDbType.UniqueIdentifier;

                case "varbinary": return System.Data.SqlDbType.VarBinary;

                case "varchar": return System.Data.SqlDbType.VarChar;

                default: return System.Data.SqlDbType.NVarChar;

            }
        }

        /// <summary>
        /// 取得转换字符串
        /// </summary>
        /// <param name="Type"></param>
        /// <returns></returns>
        public string GetConvertStrByDBType(string Type)
        {
            // Returns the text written before a reader value in generated code for #convertstr#: a
            // Convert method for numbers, text, dates and bool, and a cast for binary types and
            // Guid. A type not listed keeps "(object)".
            string val = "(object)";

            switch (Type)
            {
                case "nvarchar": val = "Convert.ToString"; break;

                case "bigint": val = "Convert.ToInt64"; break;

                case "binary":

                    val = "(byte[])";
                    break;
                case "bit":

                    val = "Convert.ToBoolean";
                    break;
                case "char":

                    val = "Convert.ToString";
                    break;
                case "datetime":

                    val = "Convert.ToDateTime";
                    break;
                case "decimal":

                    val = "Convert.ToDecimal";
                    break;
                case "float":

                    val = "Convert.ToDouble";
                    break;
                case "image":

                    val = "(object)";
                    break;
                case "int":

                    val = "Convert.ToInt32";
                    break;
                case "money":

                    val = "Convert.ToDecimal";
                    break;
                case "nchar":
                    val = "Convert.ToString";
                    break;
                case "ntext":
                    val = "Convert.ToString";
                    break;
                case "numeric":

                    val = "Convert.ToDecimal";
                    break;
                case "real":

                    val = "Convert.ToSingle";
                    break;
                case "smalldatetime":

                    val = "Convert.ToDateTime";
                    break;
                case "smallint":

                    val = "Convert.ToInt16";
                    break;
                case "smallmoney":
                    val = "Convert.ToDecimal";
                    break;
                case "text":

                    val = "Convert.ToString";
                    break;
                case "timestamp":

                    val = "(byte[])";
                    break;
                case "tinyint":

                    val = "Convert.ToByte";
                    break;
                case "uniqueidentifier":

                    val = "(Guid)";
                    break;
                case "varbinary":

                    val = "(byte[])";
                    break;
                case "varchar":
                    val = "Convert.ToString";
                    break;

            }

            return val;
        }

        /// <summary>
        /// 加载模板文件
        /// </summary>
        /// <returns></returns>
        public void LoadTemplateFile()
        {
            // Fills each descriptor's Value. DefineFlag "false" reads the file at FilePath. "true"
            // reads the resource named by Name from the DorlaNix.CommandBar resources of this
            // assembly, and Convert.ToString turns a missing resource into "". Any other flag, and
            // any exception, marks the entry "fal" so that CreateFile drops it.
            for (int i = 0; i < lsResFilePath.Count; i++)
            {
                try
                {
                    if (lsResFilePath[i].DefineFlag == "false")
                    {
                        System.IO.StreamReader mSR = System.IO.File.OpenText(lsResFilePath[i].FilePath);
                        lsResFilePath[i].Value = mSR.ReadToEnd();
                        lsResFilePath[i].State = "suc";
                        mSR.Close();
                    }
                    else if (lsResFilePath[i].DefineFlag == "true")
                    {
                        System.Resources.ResourceManager mrm = new System.Resources.ResourceManager("DorlaNix.CommandBar", System.Reflection.Assembly.GetExecutingAssembly());
                        object mo = mrm.GetObject(lsResFilePath[i].Name);
                        lsResFilePath[i].Value = Convert.ToString(mo);
                        lsResFilePath[i].State = "suc";
                    }
                    else
                    {
                        lsResFilePath[i].State = "fal";
                    }
                }
                catch
                {
                    lsResFilePath[i].State = "fal";
                }
            }
        }


        /// <summary>
        /// 写文件
        /// </summary>
        /// <param name="Dir"></param>
        /// <param name="FileName"></param>
        /// <param name="FileContent"></param>
        /// <returns></returns>
        public bool WriteFile(string Dir, string FileName, string FileContent)
        {
            // Writes the content as Dir\FileName.cs and appends a log entry to the owner form. The
            // return value reports whether the write succeeded, and CreateFile lists the file only
            // when it is true.
            bool OK = true;
            try
            {
                // CreateText replaces an existing file, so generating again into the same folder
                // writes the content once.
                System.IO.StreamWriter sw = System.IO.File.CreateText(Dir + "\\" + FileName + ".cs");
                sw.Write(FileContent);
                sw.Close();
                // Recorded only after the content is written and the writer closed.
                alFileNames.Add(FileName + ".cs");

                string txt = "";
                txt += "Name:" + FileName + ".cs" + "\r\n";
                txt += "Type:source code file" + "\r\n";
                txt += "Descr:create->success" + "\r\n";
                txt += "Memo:" + DateTime.Now.ToString() + "\r\n";
                txt += "______________________________________________" + "\r\n";
                ((frmMain)FrmFather).txtLog.Text += txt;
            }
            catch (System.Exception e)
            {
                // A failed write is reported in the log and through the return value, and the
                // exception is not passed on, so generation continues with the next file.
                string txt = "";
                txt += "Name:" + FileName + ".cs" + "\r\n";
                txt += "Type:source code file" + "\r\n";
                txt += "Descr:create->fail" + "\r\n";
                txt += "Memo:" + e.Message + " " + System.DateTime.Now.ToString() + "\r\n";
                txt += "______________________________________________" + "\r\n";
                ((frmMain)FrmFather).txtLog.Text += txt;
                OK = false;
            }
            return OK;
        }

        /// <summary>
        /// 执行存储过程
        /// </summary>
        /// <param name="name"></param>
        /// <param name="comm"></param>
        private void CreateProcedure(string name, string comm)
        {
            // The lazy pattern cuts the text into batches, each ending at the next <%GO%> marker,
            // and the marker is removed before the batch is sent. Text after the last marker is
            // never matched, so it is not run.
            System.Text.RegularExpressions.MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(comm, @"[ \S\n\r\t\v]*?<%GO%>");
            System.Collections.IEnumerator mm = mc.GetEnumerator();
            while (mm.MoveNext())
            {
                string mm1 = mm.Current.ToString();
                mm1 = System.Text.RegularExpressions.Regex.Replace(mm1, "<%GO%>", "");

                // Each batch gets its own connection and command, so one failing batch is logged
                // with its source text and the next batch still runs.
                System.Data.SqlClient.SqlConnection sConn1 = new System.Data.SqlClient.SqlConnection(sConn);

                System.Data.SqlClient.SqlCommand mconn1 = new System.Data.SqlClient.SqlCommand(mm1, sConn1);
                mconn1.CommandType = System.Data.CommandType.Text;
                try
                {
                    sConn1.Open();
                    // The batch only needs to execute; the scalar result is ignored.
                    mconn1.ExecuteScalar();

                    string txt = "";
                    txt += "Name:" + name + "\r\n";
                    txt += "Type:sql procedure" + "\r\n";
                    txt += "Descr:create->success" + "\r\n";
                    txt += "Memo:" + DateTime.Now.ToString() + "\r\n";
                    txt += "______________________________________________" + "\r\n";
                    ((frmMain)FrmFather).txtLog.Text += txt;
                }
                catch (Exception ex)
                {
                    string txt = "";
                    txt += "Name:" + name + "\r\n";
                    txt += "Type:sql procedure" + "\r\n";
                    txt += "Descr:create->fail" + "\r\n";
                    txt += "Memo:" + ex.Message + " " + System.DateTime.Now.ToString() + "\r\n";
                    txt += "Source:" + mm1;
                    txt += "______________________________________________" + "\r\n";
                    ((frmMain)FrmFather).txtLog.Text += txt;
                }
                sConn1.Close();
            }
        }

        /// <summary>
        /// 检查关系文件
        /// </summary>
        /// <returns></returns>
        private string CheckRelFile(string file)
        {
            // Reads the relation list and its connection string from the file. On failure it
            // returns the error code from the loader, and on success it returns "suc". sConn takes
            // the file's connection string in both cases, and CreateFile later builds its
            // DBOperation on it.
            string mrt = "suc";
            dbo = new DBOperation();
            string rconn = "";
            alLocal = dbo.TableLocal_GetFromFile(file, out E, out rconn);
            // A null list means the file could not be read as relations, and E then holds the
            // reason code.
            if (alLocal == null)
            {
                mrt = E;
            }
            sConn = rconn;

            return mrt;
        }
    }
}
