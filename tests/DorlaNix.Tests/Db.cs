using System;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using DorlaNix.Create;
using DorlaNix.Logic.TableLogic.Collect;

namespace DorlaNix.Tests
{
	/// <summary>Databases in the SQL Server stand-in that tests/run starts on 127.0.0.1,14330.</summary>
	static class Db
	{
		public static string Root
		{
			get
			{
				string dir = AppDomain.CurrentDomain.BaseDirectory;
				while (!Directory.Exists(Path.Combine(dir, "stubs")))
					dir = Path.GetDirectoryName(dir);
				return dir;
			}
		}

		/// <summary>A new database holding the README's sample (shop.sql) and the extra batches; its connection string.</summary>
		public static string Create(params string[] extra)
		{
			string conn = "server=127.0.0.1,14330;database=t" + Guid.NewGuid().ToString("N").Substring(0, 12) + ";user id=sa;pwd=x";
			string script = File.ReadAllText(Path.Combine(Root, "stubs", "SqlServer", "shop.sql"));
			using (SqlConnection c = new SqlConnection(conn))
			{
				c.Open();
				foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline))
					if (batch.Trim() != "")
						new SqlCommand(batch, c).ExecuteNonQuery();
				foreach (string batch in extra)
					new SqlCommand(batch, c).ExecuteNonQuery();
			}
			return conn;
		}

		/// <summary>The sysobjects id of a table, as the relation tool stores it.</summary>
		public static string Id(string conn, string table)
		{
			return new DBOperation(conn).GetTableInfo(table, "name").Tables[0].Rows[0]["Id"].ToString();
		}

		/// <summary>A relation as the relation tool makes it: a key column of first dragged onto a column of second.</summary>
		public static Local Relation(string conn, string first, string firstKey, string second, string secondKey, Local.eLocals kind)
		{
			Local local = Table(conn, first);
			local.sID = Id(conn, first) + "_" + Id(conn, second);
			local.sTableName_S = Id(conn, second);
			local.sTableName_F_KeyName = firstKey;
			local.sTableName_S_KeyName = secondKey;
			local.eLocal = kind;
			return local;
		}

		/// <summary>A table on its own, as Add Table records it.</summary>
		public static Local Table(string conn, string table)
		{
			Local local = new Local();
			local.sID = Id(conn, table) + "_none";
			local.sTableName_F = Id(conn, table);
			local.sTableName_S = "none";
			return local;
		}

		/// <summary>Writes a relation file of the given layout for the database.</summary>
		public static string RelationFile(string conn, params Local[] locals)
		{
			LocalArray array = new LocalArray();
			foreach (Local local in locals)
				array.AddLocal(local);
			string file = Path.Combine(Path.GetTempPath(), "rel" + Guid.NewGuid().ToString("N") + ".xml");
			new DBOperation().TableLocalView_RefreshForFile(array, file, conn);
			return file;
		}
	}
}
