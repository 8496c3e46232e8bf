/*
 * Tests DBOperation's schema queries and its relation-file round trip, all against one database
 * shared by the whole class. Tables, columns, keys and identity come from GetTableInfo, and the
 * layout goes out through Db.RelationFile and comes back through TableLocal_GetFromFile.
 */
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using DorlaNix.Create;
using DorlaNix.Logic.TableLogic.Collect;
using Xunit;

namespace DorlaNix.Tests
{
	/// <summary>DBOperation as the program calls it, against the SQL Server stand-in.</summary>
	public class DBOperationTests
	{
		/// <summary>
		/// Static, so the database is made once, on first use of the class, and shared by every
		/// test.
		/// </summary>
		static readonly string s_Conn = Db.Create();

		[Fact]
		public void TestConnectionStringIsTrueForTheServerAndFalseForAClosedPort()
		{
			Assert.True(DBOperation.TestConnectionString(s_Conn));
			// Port 14330 in the connection string becomes 1, where the test expects the connection
			// to fail.
			Assert.False(DBOperation.TestConnectionString(s_Conn.Replace("14330", "1")));
		}

		[Fact]
		public void GetTableInfoGivesTheColumnsAndTheirKeys()
		{
			DataSet ds = new DBOperation(s_Conn).GetTableInfo("OrderLines");
			// The first result set holds the table's object id, the same value Db.Id reads by
			// name.
			Assert.Equal(Db.Id(s_Conn, "OrderLines"), ds.Tables[0].Rows[0]["Id"].ToString());
			// frmTableLocal.AddControl reads the columns from the second set and the keys from the
			// set that starts with constraint_type.
			Assert.Equal(new[] { "CustomerId|int|4", "Code|nvarchar|40", "Quantity|int|4" },
				ds.Tables[1].Rows.Cast<DataRow>().Select(r => r["Column_Name"] + "|" + r["Type"] + "|" + r["Length"]));
			DataTable keys = ds.Tables.Cast<DataTable>().Single(t => t.Columns[0].ColumnName == "constraint_type");
			// "database=" is 9 characters, so Substring(9) on the second part of the connection
			// string leaves the database name that the REFERENCES rows carry.
			Assert.Equal(new[] { "PRIMARY KEY (clustered)|CustomerId, Code", "FOREIGN KEY|CustomerId", " |REFERENCES " + s_Conn.Split(';')[1].Substring(9) + ".dbo.Customers (CustomerId)",
				"FOREIGN KEY|Code", " |REFERENCES " + s_Conn.Split(';')[1].Substring(9) + ".dbo.Products (Code)" },
				keys.Rows.Cast<DataRow>().Select(r => r["constraint_type"] + "|" + r["constraint_keys"]));
			// The identity set is found by its first column's name, not by its position.
			DataTable identity = new DBOperation(s_Conn).GetTableInfo("Customers").Tables.Cast<DataTable>().Single(t => t.Columns[0].ColumnName == "Identity");
			Assert.Equal("CustomerId", identity.Rows[0]["Identity"]);
		}

		[Fact]
		public void UserTablesAreListedAndFoundByIdAndName()
		{
			// "-1" with an empty field name lists all user tables.
			DataTable tables = new DBOperation(s_Conn).GetTableInfo("-1", "").Tables[0];
			Assert.Equal(new[] { "Customers", "OrderLines", "Products" }, tables.Rows.Cast<DataRow>().Select(r => (string)r["Name"]).OrderBy(n => n));
			string id = tables.Rows.Cast<DataRow>().Single(r => (string)r["Name"] == "Products")["Id"].ToString();
			Assert.Equal("Products", new DBOperation(s_Conn).GetTableInfo(id, "id").Tables[0].Rows[0]["name"]);
			Assert.Equal("Products", new DBOperation(s_Conn).GetTableNameById(id));
			// An unknown id gives an empty string, not an exception.
			Assert.Equal("", new DBOperation(s_Conn).GetTableNameById("99999"));
		}

		[Fact]
		public void ALayoutSavedToFileIsReadBackTheSame()
		{
			// Every layout field is set away from its default, so a field that was not saved would
			// show in the comparison.
			Local local = Db.Relation(s_Conn, "Customers", "CustomerId", "OrderLines", "CustomerId", Local.eLocals.One_More);
			local.eKeyIn = Local.eKeyIns.First;
			local.FirstObj_X = 100;
			local.SecondObj_Y = 260;
			local.Drag = new Point(5, 40);
			local.IndexDrop = 1;
			local.DragTableName = local.sTableName_F;
			string file = Db.RelationFile(s_Conn, local);
			string e, conn;
			// The DBOperation is made without a connection; the connection string comes back out
			// of the file.
			LocalArray read = new DBOperation().TableLocal_GetFromFile(file, out e, out conn);
			Assert.Equal(s_Conn, conn);
			Local back = read[0];
			Assert.Equal(new object[] { local.sID, local.sTableName_F_KeyName, local.sTableName_S_KeyName, Local.eKeyIns.First, Local.eLocals.One_More, 100, 260, new Point(5, 40), 1, local.sTableName_F },
				new object[] { back.sID, back.sTableName_F_KeyName, back.sTableName_S_KeyName, back.eKeyIn, back.eLocal, back.FirstObj_X, back.SecondObj_Y, back.Drag, back.IndexDrop, back.DragTableName });
		}

		[Fact]
		public void ALayoutWhoseConnectionFailsOrOfAnotherFormatIsRefused()
		{
			string e, conn;
			string failing = Db.RelationFile(s_Conn.Replace("14330", "1"), Db.Table(s_Conn, "Customers"));
			Assert.Null(new DBOperation().TableLocal_GetFromFile(failing, out e, out conn));
			// Both refusals give a null result and "1" in e.
			Assert.Equal("1", e);

			string other = Path.GetTempFileName();
			File.WriteAllText(other, "<Other><Item><Name>x</Name></Item></Other>");
			Assert.Null(new DBOperation().TableLocal_GetFromFile(other, out e, out conn));
			Assert.Equal("1", e);
		}
	}
}
