// SQL Server stand-in (stubs/SqlServer). Not SQL Server: a small TDS server on 127.0.0.1 that
// answers the SQL that DorlaNix sends, with only what the project's calls need, and hands the work
// to SQLite (Microsoft.Data.Sqlite). Each database of a login is a SQLite file in the data folder.
// - PRELOGIN without encryption, LOGIN7 (any login), SQL batches, RPC sp_executesql with nvarchar
//   and int parameters, result sets of nvarchar columns, errors as TDS error tokens.
// - Statements go to SQLite unchanged, with sysobjects (and syscomments) kept there in step with
//   SQLite's own tables; "sp_help <table>" and "CREATE PROC[EDURE] <name>" are answered here.
// Usage: SqlServer <port> <data folder> [<database> <script.sql>]
//   With a script, its batches (split on GO lines) run against the database before serving.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
	class Program
	{
		static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine("usage: SqlServer <port> <data folder> [<database> <script.sql>]");
				return 2;
			}
			int port = int.Parse(args[0], CultureInfo.InvariantCulture);
			string data = Path.GetFullPath(args[1]);
			Directory.CreateDirectory(data);
			if (args.Length >= 4)
			{
				using (Database db = new Database(data, args[2]))
				{
					foreach (string batch in Regex.Split(File.ReadAllText(args[3]), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
					{
						if (batch.Trim().Length == 0)
							continue;
						try
						{
							db.Execute(batch, new List<SqliteParameter>());
						}
						catch (Exception e)
						{
							Console.Error.WriteLine(e.Message);
							return 1;
						}
					}
				}
			}
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("SQL Server stand-in on 127.0.0.1," + port + ", data in " + data);
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread(() => new Session(client, data).Run()) { IsBackground = true }.Start();
			}
		}
	}

	/// <summary>An error that goes to the client as SQL Server's error of that number.</summary>
	class SqlError : Exception
	{
		public readonly int Number;

		public SqlError(int number, string message) : base(message)
		{
			Number = number;
		}
	}

	/// <summary>One answer of a statement: a result set, or only a count of rows.</summary>
	class Result
	{
		public readonly string[] Columns;
		public readonly List<string[]> Rows = new List<string[]>();
		public int Count;

		public Result(params string[] columns)
		{
			Columns = columns;
		}

		public Result Add(params string[] row)
		{
			Rows.Add(row);
			return this;
		}
	}

	/// <summary>One database: a SQLite file, with sysobjects kept in step with its tables.</summary>
	class Database : IDisposable
	{
		static readonly Regex s_Proc = new Regex(@"^(?:\s|--[^\n]*\n|/\*.*?\*/)*CREATE\s+PROC(?:EDURE)?\s+(?:\[?dbo\]?\.)?\[?(\w+)\]?", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		static readonly Regex s_Help = new Regex(@"^\s*(?:EXEC(?:UTE)?\s+)?(?:\[?dbo\]?\.)?\[?sp_help\]?\s+(?:N?'(?<q>(?:[^']|'')*)'|\[(?<b>(?:[^\]]|\]\])*)\]|(?<p>[\w.\[\]]+))\s*;?\s*$", RegexOptions.IgnoreCase);
		static readonly Regex s_Type = new Regex(@"^\s*(\w+)\s*(?:\(\s*(\d+|max)\s*(?:,\s*(\d+)\s*)?\))?", RegexOptions.IgnoreCase);
		static readonly Regex s_Identity = new Regex(@"\bIDENTITY\b(?:\s*\(\s*(-?\d+)\s*,\s*(-?\d+)\s*\))?", RegexOptions.IgnoreCase);
		// Byte length, precision and scale of SQL Server's fixed-size types, as sp_help gives them.
		static readonly Dictionary<string, string[]> s_Fixed = new Dictionary<string, string[]>
		{
			{ "int", new[] { "4", "10", "0" } }, { "bigint", new[] { "8", "19", "0" } },
			{ "smallint", new[] { "2", "5", "0" } }, { "tinyint", new[] { "1", "3", "0" } },
			{ "bit", new[] { "1", "1", "0" } }, { "datetime", new[] { "8", "", "" } },
			{ "smalldatetime", new[] { "4", "", "" } }, { "money", new[] { "8", "19", "4" } },
			{ "smallmoney", new[] { "4", "10", "4" } }, { "float", new[] { "8", "53", "" } },
			{ "real", new[] { "4", "24", "" } }, { "uniqueidentifier", new[] { "16", "", "" } },
			{ "text", new[] { "16", "", "" } }, { "ntext", new[] { "16", "", "" } },
			{ "image", new[] { "16", "", "" } }, { "timestamp", new[] { "8", "", "" } },
		};

		// One statement at a time, so that two sessions never add the same table to sysobjects.
		static readonly object s_Lock = new object();
		readonly SqliteConnection m_Conn;
		readonly string m_Name;

		public Database(string folder, string name)
		{
			m_Name = name;
			m_Conn = new SqliteConnection("Data Source=" + Path.Combine(folder, Path.GetFileName(name) + ".db"));
			m_Conn.Open();
			Run("CREATE TABLE IF NOT EXISTS sysobjects (name nvarchar(128) NOT NULL, id int NOT NULL, xtype char(2) COLLATE NOCASE NOT NULL, uid smallint, info smallint, status int, base_schema_ver int, replinfo int, parent_obj int, crdate datetime, ftcatid smallint, schema_ver int, stats_schema_ver int, type char(2) COLLATE NOCASE)");
			Run("CREATE TABLE IF NOT EXISTS syscomments (id int NOT NULL, text nvarchar(4000))");
		}

		public void Dispose()
		{
			m_Conn.Dispose();
		}

		public List<Result> Execute(string sql, List<SqliteParameter> pars)
		{
			lock (s_Lock)
				return Perform(sql, pars);
		}

		List<Result> Perform(string sql, List<SqliteParameter> pars)
		{
			Sync();
			Match m = s_Proc.Match(sql);
			if (m.Success)
			{
				CreateProcedure(m.Groups[1].Value, sql);
				return new List<Result> { new Result(null) };
			}
			m = s_Help.Match(sql);
			if (m.Success)
			{
				string name = m.Groups["q"].Success ? m.Groups["q"].Value.Replace("''", "'")
					: m.Groups["b"].Success ? m.Groups["b"].Value.Replace("]]", "]")
					: m.Groups["p"].Value.Replace("[", "").Replace("]", "");
				if (name.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase))
					name = name.Substring(4);
				return Help(name);
			}
			List<Result> results = new List<Result>();
			using (SqliteCommand cmd = m_Conn.CreateCommand())
			{
				cmd.CommandText = sql;
				cmd.Parameters.AddRange(pars);
				using (SqliteDataReader reader = cmd.ExecuteReader())
				{
					do
					{
						if (reader.FieldCount == 0)
							continue;
						string[] columns = new string[reader.FieldCount];
						for (int i = 0; i < columns.Length; i++)
							columns[i] = reader.GetName(i);
						Result result = new Result(columns);
						while (reader.Read())
						{
							string[] row = new string[columns.Length];
							for (int i = 0; i < row.Length; i++)
								row[i] = reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
							result.Rows.Add(row);
						}
						results.Add(result);
					}
					while (reader.NextResult());
					// A batch without any result set yields one total of changed rows, and
					// statements without rows are skipped when another statement returns rows,
					// whereas SQL Server sends a DONE for each statement.
					if (results.Count == 0)
						results.Add(new Result(null) { Count = Math.Max(reader.RecordsAffected, 0) });
				}
			}
			Sync();
			return results;
		}

		/// <summary>Adds a sysobjects row ('U') for each new table and drops the rows of dropped ones.</summary>
		void Sync()
		{
			// Only user tables are mirrored here, besides the 'P' rows added by CREATE PROCEDURE,
			// whereas SQL Server's sysobjects also lists system tables, views, constraints and
			// other objects.
			List<string> tables = Column("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%' AND name NOT IN ('sysobjects', 'syscomments')");
			List<string> known = Column("SELECT name FROM sysobjects WHERE xtype = 'U'");
			foreach (string name in known)
				if (!tables.Contains(name))
					Run("DELETE FROM sysobjects WHERE xtype = 'U' AND name = $name", name);
			foreach (string name in tables)
				if (!known.Contains(name))
					AddObject(name, "U");
		}

		long AddObject(string name, string xtype)
		{
			long id = Convert.ToInt64(Column("SELECT COALESCE(MAX(id), 1000) + 1 FROM sysobjects")[0], CultureInfo.InvariantCulture);
			Run("INSERT INTO sysobjects (name, id, xtype, uid, info, status, base_schema_ver, replinfo, parent_obj, crdate, ftcatid, schema_ver, stats_schema_ver, type) VALUES ($name, $id, $xtype, 1, 0, 0, 0, 0, 0, $crdate, 0, 0, 0, $xtype)",
				name, id, xtype, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
			return id;
		}

		void CreateProcedure(string name, string text)
		{
			if (Column("SELECT name FROM sysobjects WHERE name = $name", name).Count > 0)
				throw new SqlError(2714, "There is already an object named '" + name + "' in the database.");
			// The body is kept as text without being parsed or run, unlike SQL Server, which
			// rejects a procedure whose body has syntax errors.
			Run("INSERT INTO syscomments (id, text) VALUES ($id, $text)", AddObject(name, "P"), text);
		}

		/// <summary>sp_help of a table, from SQLite's catalogue, in SQL Server's result sets.</summary>
		List<Result> Help(string name)
		{
			// Only user tables can be described. A call without a name does not match s_Help and
			// goes on to SQLite, whereas SQL Server's sp_help also describes procedures, views and
			// other objects and lists every object when given no name.
			List<string> found = Column("SELECT name, crdate FROM sysobjects WHERE xtype = 'U' AND name = $name COLLATE NOCASE", name);
			if (found.Count == 0)
				throw new SqlError(15009, "The object '" + name + "' does not exist in database '" + m_Name + "' or is invalid for this operation.");
			string table = found[0];
			Result info = new Result("Name", "Owner", "Type", "Created_datetime").Add(table, "dbo", "user table", found[1]);
			Result columns = new Result("Column_name", "Type", "Computed", "Length", "Prec", "Scale", "Nullable");
			Result identity = new Result("Identity", "Seed", "Increment", "Not For Replication");
			Result constraints = new Result("constraint_type", "constraint_name", "constraint_keys");
			SortedList<long, string> keys = new SortedList<long, string>();
			foreach (string[] col in Rows("SELECT name, type, \"notnull\", pk FROM pragma_table_info($name)", table))
			{
				Match t = s_Type.Match(col[1]);
				string type = t.Groups[1].Value.ToLowerInvariant();
				string size = t.Groups[2].Value.ToLowerInvariant();
				string[] fixedSize;
				string length, prec = "", scale = "";
				if (s_Fixed.TryGetValue(type, out fixedSize))
				{
					length = fixedSize[0];
					prec = fixedSize[1];
					scale = fixedSize[2];
				}
				else if (type == "decimal" || type == "numeric")
				{
					int p = size == "" ? 18 : int.Parse(size, CultureInfo.InvariantCulture);
					length = p <= 9 ? "5" : p <= 19 ? "9" : p <= 28 ? "13" : "17";
					prec = p.ToString(CultureInfo.InvariantCulture);
					scale = t.Groups[3].Success ? t.Groups[3].Value : "0";
				}
				else if (size == "max")
					length = "-1";
				else
				{
					int n = size == "" ? 1 : int.Parse(size, CultureInfo.InvariantCulture);
					length = (type == "nchar" || type == "nvarchar" ? 2 * n : n).ToString(CultureInfo.InvariantCulture);
				}
				bool key = col[3] != "0";
				// Computed is always "no", where SQL Server's sp_help gives "yes" for a computed
				// column.
				columns.Add(col[0], type, "no", length, prec, scale, col[2] == "1" || key ? "no" : "yes");
				Match id = s_Identity.Match(col[1]);
				if (id.Success && identity.Rows.Count == 0)
					identity.Add(col[0], id.Groups[1].Success ? id.Groups[1].Value : "1", id.Groups[2].Success ? id.Groups[2].Value : "1", "0");
				if (key)
					keys.Add(long.Parse(col[3], CultureInfo.InvariantCulture), col[0]);
			}
			if (identity.Rows.Count == 0)
				identity.Add("No identity column defined.", null, null, null);
			if (keys.Count > 0)
				constraints.Add("PRIMARY KEY (clustered)", "PK__" + table, string.Join(", ", keys.Values));
			// SQLite numbers the foreign keys from the last one declared; they are listed as declared.
			foreach (string[] fk in Rows("SELECT \"table\", \"from\", \"to\" FROM pragma_foreign_key_list($name) ORDER BY id DESC, seq", table))
			{
				string to = fk[2];
				// A REFERENCES without a column names the referenced table's primary key.
				if (to == null)
					to = string.Join(", ", Column("SELECT name FROM pragma_table_info($name) WHERE pk > 0 ORDER BY pk", fk[0]));
				constraints.Add("FOREIGN KEY", "FK__" + table + "__" + fk[1], fk[1]);
				constraints.Add(" ", " ", "REFERENCES " + m_Name + ".dbo." + fk[0] + " (" + to + ")");
			}
			List<Result> results = new List<Result> { info, columns, identity };
			if (constraints.Rows.Count > 0)
				results.Add(constraints);
			return results;
		}

		SqliteCommand Command(string sql, object[] values)
		{
			SqliteCommand cmd = m_Conn.CreateCommand();
			cmd.CommandText = sql;
			MatchCollection names = Regex.Matches(sql, @"\$\w+");
			for (int i = 0; i < values.Length; i++)
				cmd.Parameters.AddWithValue(names[i].Value, values[i] ?? DBNull.Value);
			return cmd;
		}

		void Run(string sql, params object[] values)
		{
			using (SqliteCommand cmd = Command(sql, values))
				cmd.ExecuteNonQuery();
		}

		/// <summary>Every value of every row, in order.</summary>
		List<string> Column(string sql, params object[] values)
		{
			List<string> list = new List<string>();
			foreach (string[] row in Rows(sql, values))
				list.AddRange(row);
			return list;
		}

		List<string[]> Rows(string sql, params object[] values)
		{
			List<string[]> rows = new List<string[]>();
			using (SqliteCommand cmd = Command(sql, values))
			using (SqliteDataReader reader = cmd.ExecuteReader())
			{
				while (reader.Read())
				{
					string[] row = new string[reader.FieldCount];
					for (int i = 0; i < row.Length; i++)
						row[i] = reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
					rows.Add(row);
				}
			}
			return rows;
		}
	}

	/// <summary>One client connection, speaking TDS 7.4.</summary>
	class Session
	{
		static readonly byte[] s_Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };	// SQL_Latin1_General_CP1_CI_AS
		readonly TcpClient m_Client;
		readonly NetworkStream m_Stream;
		readonly string m_Data;
		Database m_Db;
		int m_PacketSize = 4096;

		public Session(TcpClient client, string data)
		{
			m_Client = client;
			m_Stream = client.GetStream();
			m_Data = data;
		}

		public void Run()
		{
			try
			{
				int type;
				byte[] message;
				while ((message = ReadMessage(out type)) != null)
				{
					switch (type)
					{
						case 0x12: Send(PreLogin()); break;
						case 0x10: Login(message); break;
						case 0x01: Batch(message); break;
						case 0x03: Rpc(message); break;
						// The attention is acknowledged without cancelling anything, because each
						// request is answered in full before the next packet is read; SQL Server
						// cancels the running request.
						case 0x06: Send(new Tokens().Done(0xFD, 0x0020, 0)); break;	// attention
						// Any other packet type, such as a transaction manager request, ends the
						// session, whereas SQL Server serves it.
						default: return;
					}
				}
			}
			catch (IOException)
			{
			}
			finally
			{
				if (m_Db != null)
					m_Db.Dispose();
				m_Client.Close();
			}
		}

		byte[] ReadMessage(out int type)
		{
			MemoryStream message = new MemoryStream();
			type = 0;
			while (true)
			{
				byte[] header = ReadExact(8);
				if (header == null)
					return null;
				type = header[0];
				byte[] body = ReadExact(((header[2] << 8) | header[3]) - 8);
				if (body == null)
					return null;
				message.Write(body, 0, body.Length);
				if ((header[1] & 0x01) != 0)
					return message.ToArray();
			}
		}

		byte[] ReadExact(int count)
		{
			byte[] buffer = new byte[count];
			for (int read = 0, n; read < count; read += n)
				if ((n = m_Stream.Read(buffer, read, count - read)) == 0)
					return null;
			return buffer;
		}

		/// <summary>Sends a tabular answer, split into packets of the negotiated size.</summary>
		void Send(Tokens tokens)
		{
			byte[] payload = tokens.ToArray();
			int chunk = m_PacketSize - 8, id = 1;
			for (int pos = 0; pos == 0 || pos < payload.Length; pos += chunk, id++)
			{
				int len = Math.Min(chunk, payload.Length - pos);
				bool last = pos + len >= payload.Length;
				byte[] packet = new byte[len + 8];
				packet[0] = 0x04;
				packet[1] = (byte)(last ? 0x01 : 0x00);
				packet[2] = (byte)(packet.Length >> 8);
				packet[3] = (byte)packet.Length;
				packet[6] = (byte)id;
				Array.Copy(payload, pos, packet, 8, len);
				m_Stream.Write(packet, 0, packet.Length);
			}
		}

		static Tokens PreLogin()
		{
			// VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, then their data.
			Tokens t = new Tokens();
			byte[][] options = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
			int offset = options.Length * 5 + 1;
			for (int i = 0; i < options.Length; i++)
			{
				t.W.Write((byte)i);
				t.W.Write((byte)(offset >> 8));
				t.W.Write((byte)offset);
				t.W.Write((byte)0);
				t.W.Write((byte)options[i].Length);
				offset += options[i].Length;
			}
			t.W.Write((byte)0xFF);
			foreach (byte[] option in options)
				t.W.Write(option);
			return t;
		}

		void Login(byte[] m)
		{
			// The login name and password are never read, so every login succeeds, whereas SQL
			// Server checks them and fails the login when they do not match.
			int size = BitConverter.ToInt32(m, 8);
			int offset = BitConverter.ToUInt16(m, 68), length = BitConverter.ToUInt16(m, 70);
			string database = length > 0 ? Encoding.Unicode.GetString(m, offset, length * 2) : "master";
			Tokens t = new Tokens();
			try
			{
				// A database name with no file creates a new empty SQLite file, because the
				// connection's default mode creates missing files, whereas SQL Server rejects an
				// unknown database with error 4060.
				m_Db = new Database(m_Data, database);
			}
			catch (Exception e)
			{
				Send(t.Error(4060, "Cannot open database \"" + database + "\" requested by the login. The login failed. " + e.Message).Done(0xFD, 0x0002, 0));
				return;
			}
			if (size >= 512 && size <= 32767)
				m_PacketSize = size;
			t.EnvChange(1, database, "master");
			t.W.Write((byte)0xE3);
			t.W.Write((ushort)8);
			t.W.Write((byte)7);
			t.W.Write((byte)5);
			t.W.Write(s_Collation);
			t.W.Write((byte)0);
			byte[] name = Encoding.Unicode.GetBytes("SQL Server stand-in");
			t.W.Write((byte)0xAD);
			t.W.Write((ushort)(1 + 4 + 1 + name.Length + 4));
			t.W.Write(new byte[] { 1, 0x74, 0x00, 0x00, 0x04, (byte)(name.Length / 2) });
			t.W.Write(name);
			t.W.Write(new byte[] { 15, 0, 0x07, 0xD0 });
			t.EnvChange(4, m_PacketSize.ToString(CultureInfo.InvariantCulture), "4096");
			Send(t.Done(0xFD, 0, 0));
		}

		void Batch(byte[] m)
		{
			int headers = BitConverter.ToInt32(m, 0);
			Reply(Encoding.Unicode.GetString(m, headers, m.Length - headers), new List<SqliteParameter>(), false);
		}

		void Rpc(byte[] m)
		{
			Reader r = new Reader(m, BitConverter.ToInt32(m, 0));
			int nameLength = r.UShort();
			string proc = nameLength == 0xFFFF ? (r.UShort() == 10 ? "sp_executesql" : "") : r.Chars(nameLength);
			r.UShort();	// option flags
			string sql = null;
			List<SqliteParameter> pars = new List<SqliteParameter>();
			try
			{
				for (int index = 0; r.Pos < m.Length; index++)
				{
					string name = r.Chars(r.Byte());
					r.Byte();	// status flags
					object value = r.Value();
					if (index == 0)
						sql = (string)value;
					else if (index > 1)
						pars.Add(new SqliteParameter(name, value ?? DBNull.Value));
				}
				// Only sp_executesql is served, so a procedure made with CREATE PROCEDURE is
				// stored but cannot be called, while SQL Server runs stored procedures by name.
				if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
					throw new SqlError(2812, "Could not find stored procedure '" + proc + "'.");
			}
			catch (Exception e)
			{
				Tokens t = new Tokens();
				Send(t.Error(e is SqlError ? ((SqlError)e).Number : 50000, e.Message).Done(0xFE, 0x0002, 0));
				return;
			}
			Reply(sql, pars, true);
		}

		/// <summary>Runs the SQL and sends its result sets; inside an RPC they end with DONEINPROC.</summary>
		void Reply(string sql, List<SqliteParameter> pars, bool rpc)
		{
			Tokens t = new Tokens();
			try
			{
				List<Result> results = m_Db.Execute(sql, pars);
				for (int i = 0; i < results.Count; i++)
				{
					Result result = results[i];
					if (result.Columns != null)
					{
						t.ColMetaData(result.Columns);
						foreach (string[] row in result.Rows)
							t.Row(row);
						result.Count = result.Rows.Count;
					}
					t.Done(rpc ? (byte)0xFF : (byte)0xFD, (ushort)(0x0010 | (rpc || i < results.Count - 1 ? 0x0001 : 0)), result.Count);
				}
			}
			catch (Exception e)
			{
				t = new Tokens().Error(e is SqlError ? ((SqlError)e).Number : 50000, e.Message);
				t.Done(rpc ? (byte)0xFF : (byte)0xFD, (ushort)(0x0002 | (rpc ? 0x0001 : 0)), 0);
			}
			if (rpc)
			{
				t.W.Write((byte)0x79);
				t.W.Write(0);
				t.Done(0xFE, 0, 0);
			}
			Send(t);
		}

		/// <summary>Writes TDS tokens.</summary>
		class Tokens
		{
			readonly MemoryStream m_Stream = new MemoryStream();
			public readonly BinaryWriter W;

			public Tokens()
			{
				W = new BinaryWriter(m_Stream, Encoding.Unicode);
			}

			public byte[] ToArray()
			{
				W.Flush();
				return m_Stream.ToArray();
			}

			void BVarChar(string s)
			{
				W.Write((byte)s.Length);
				W.Write(Encoding.Unicode.GetBytes(s));
			}

			public Tokens EnvChange(byte type, string value, string old)
			{
				W.Write((byte)0xE3);
				W.Write((ushort)(3 + 2 * (value.Length + old.Length)));
				W.Write(type);
				BVarChar(value);
				BVarChar(old);
				return this;
			}

			public Tokens Done(byte token, ushort status, long count)
			{
				W.Write(token);
				W.Write(status);
				W.Write((ushort)0);
				W.Write(count);
				return this;
			}

			public Tokens Error(int number, string message)
			{
				byte[] text = Encoding.Unicode.GetBytes(message);
				byte[] server = Encoding.Unicode.GetBytes("DORLANIX");
				W.Write((byte)0xAA);
				W.Write((ushort)(4 + 1 + 1 + 2 + text.Length + 1 + server.Length + 1 + 4));
				W.Write(number);
				W.Write((byte)1);
				// Every error is sent with state 1 and severity 16, whatever its number, whereas
				// SQL Server sends each error's own severity and state.
				W.Write((byte)16);
				W.Write((ushort)(text.Length / 2));
				W.Write(text);
				W.Write((byte)(server.Length / 2));
				W.Write(server);
				W.Write((byte)0);
				W.Write(1);
				return this;
			}

			/// <summary>Every column is a nullable nvarchar(4000).</summary>
			public void ColMetaData(string[] columns)
			{
				W.Write((byte)0x81);
				W.Write((ushort)columns.Length);
				foreach (string column in columns)
				{
					W.Write(0);
					W.Write((ushort)0x0001);
					W.Write((byte)0xE7);
					W.Write((ushort)8000);
					W.Write(s_Collation);
					BVarChar(column);
				}
			}

			public void Row(string[] row)
			{
				W.Write((byte)0xD1);
				foreach (string value in row)
				{
					if (value == null)
					{
						W.Write((ushort)0xFFFF);
						continue;
					}
					byte[] bytes = Encoding.Unicode.GetBytes(value.Length > 4000 ? value.Substring(0, 4000) : value);
					W.Write((ushort)bytes.Length);
					W.Write(bytes);
				}
			}
		}

		/// <summary>Reads the parts of an RPC request.</summary>
		class Reader
		{
			readonly byte[] m_Data;
			public int Pos;

			public Reader(byte[] data, int pos)
			{
				m_Data = data;
				Pos = pos;
			}

			public int Byte()
			{
				return m_Data[Pos++];
			}

			public int UShort()
			{
				Pos += 2;
				return BitConverter.ToUInt16(m_Data, Pos - 2);
			}

			byte[] Bytes(int count)
			{
				byte[] bytes = new byte[count];
				Array.Copy(m_Data, Pos, bytes, 0, count);
				Pos += count;
				return bytes;
			}

			public string Chars(int count)
			{
				return Encoding.Unicode.GetString(Bytes(2 * count));
			}

			/// <summary>A parameter's TYPE_INFO and value: nvarchar, varchar and int types.</summary>
			public object Value()
			{
				int type = Byte();
				switch (type)
				{
					case 0xE7: case 0xEF: case 0xA7: case 0xAF:
					{
						int max = UShort();
						Pos += 5;	// collation
						byte[] bytes;
						if (max == 0xFFFF)
						{
							// PLP: a total length (all ones for NULL), then chunks until a zero one.
							long total = BitConverter.ToInt64(m_Data, Pos);
							Pos += 8;
							if (total == -1)
								return null;
							MemoryStream plp = new MemoryStream();
							for (int n; (n = BitConverter.ToInt32(Bytes(4), 0)) != 0; )
								plp.Write(Bytes(n), 0, n);
							bytes = plp.ToArray();
						}
						else
						{
							int n = UShort();
							if (n == 0xFFFF)
								return null;
							bytes = Bytes(n);
						}
						return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
					}
					case 0x26:
					{
						Byte();
						int n = Byte();
						byte[] b = Bytes(n);
						return n == 0 ? null : n == 1 ? b[0] : n == 2 ? BitConverter.ToInt16(b, 0) : n == 4 ? BitConverter.ToInt32(b, 0) : (object)BitConverter.ToInt64(b, 0);
					}
					default:
						throw new SqlError(8016, "The parameter type 0x" + type.ToString("X2") + " is not supported by the stand-in.");
				}
			}
		}
	}
}
