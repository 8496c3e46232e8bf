/*
 * Runs the Create window end to end and checks what it leaves behind. Run makes a fresh folder,
 * gets the one project a VsHost.Host builds for a Shop.csproj path inside it, and gives that
 * project to frmMain. It then fills the relation file box and the template grid, calls the Create
 * click handler, and returns the form, the dbOperation subfolder and the paths passed to
 * AddFromFile. The tests check the written files, compile them with CSharpCodeProvider, and read
 * procedures back from sysobjects and syscomments. PlaceholderRuleTests shares one Run through an
 * xUnit class fixture and checks single marked lines of its output.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DorlaNix.Create;
using DorlaNix.Logic.TableLogic.Collect;
using EnvDTE;
using Xunit;

namespace DorlaNix.Tests
{
	/// <summary>Create in frmMain, end to end, against the SQL Server stand-in.</summary>
	public class CreateTests
	{
		/// <summary>What one Create in frmMain left: its window, the output folder and the project's added files.</summary>
		public class Created
		{
			/// <summary>
			/// The form is already closed when tests read it, but its progress bar and log text can
			/// still be read.
			/// </summary>
			public frmMain Form;
			/// <summary>
			/// Always dir plus dbOperation, computed without checking, so it may not exist when
			/// Create refused its input.
			/// </summary>
			public string Folder;
			/// <summary>
			/// The host's own AddedFiles list object, so it holds every path Create passed to
			/// AddFromFile.
			/// </summary>
			public List<string> Added;

			public string File(string name)
			{
				// File.ReadAllText throws if Create did not write the file, which fails the test
				// at the read.
				return System.IO.File.ReadAllText(Path.Combine(Folder, name));
			}
		}

		/// <summary>
		/// Runs Create as a user does: the relation file, the output folder name, a path (or
		/// "Default") in each template row, then Create.
		/// </summary>
		public static Created Run(string relFile, params string[] templates)
		{
			// The "N" GUID format gives 32 hex digits with no dashes, so each run gets its own
			// empty folder.
			string dir = Path.Combine(Path.GetTempPath(), "shop" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			// The .csproj need not exist: Host only builds a full path from it, and the project
			// name it reports is Shop, the namespace the compile checks look in.
			VsHost.Host host = new VsHost.Host(Path.Combine(dir, "Shop.csproj"));
			// For a non-null project path Host returns a one-element object array, so index 0 is
			// always that project.
			Project project = (Project)((object[])host.Dte.ActiveSolutionProjects)[0];
			// The folder as DoShowMain cuts it from the project's file name.
			frmMain form = new frmMain(project, dir.Replace('/', '\\'));
			form.Show();
			Ui.Field<TextBox>(form, "txtRelFile").Text = relFile;
			DataGridView grid = Ui.Field<DataGridView>(form, "dgTmpFile");
			// Template i goes into column 2 of row i; the grid must already have that many rows,
			// or the indexer throws.
			for (int i = 0; i < templates.Length; i++)
				grid[2, i].Value = templates[i];
			Ui.Call(form, "butCreate_Click", null, EventArgs.Empty);
			form.Close();
			return new Created { Form = form, Folder = Path.Combine(dir, "dbOperation"), Added = host.AddedFiles };
		}

		[Fact]
		public void CreateWithDefaultTemplatesWritesClassesThatCompileAndProcedures()
		{
			// A new database with the shop sample schema, so earlier tests leave nothing behind.
			string conn = Db.Create();
			// Three tables on their own plus two one-to-many relations, Customers and Products
			// each into OrderLines.
			string rel = Db.RelationFile(conn, Db.Table(conn, "Customers"), Db.Table(conn, "Products"), Db.Table(conn, "OrderLines"),
				Db.Relation(conn, "Customers", "CustomerId", "OrderLines", "CustomerId", Local.eLocals.One_More),
				Db.Relation(conn, "Products", "Code", "OrderLines", "Code", Local.eLocals.One_More));
			Created created = Run(rel, "Default", "Default", "Default");

			string[] files = { "Customers.cs", "CustomersOP.cs", "Products.cs", "ProductsOP.cs", "OrderLines.cs", "OrderLinesOP.cs" };
			// Exactly two files per table, the class and its OP class; both lists are sorted, so
			// the order of writing does not matter.
			Assert.Equal(files.OrderBy(f => f), Directory.GetFiles(created.Folder).Select(Path.GetFileName).OrderBy(f => f));
			// Every written file, and nothing else, must have reached the project as a full path.
			Assert.Equal(files.Select(f => Path.Combine(created.Folder, f)).OrderBy(f => f), created.Added.OrderBy(f => f));
			Assert.Equal(100, created.Form.pgCreate.Value);
			Assert.DoesNotContain("create->fail", created.Form.txtLog.Text);

			// Compile asserts there are no errors before the type is looked up.
			Type op = Compile(created.Folder).GetType("Shop.OrderLinesOP");
			// OrderLines has a two-column key, CustomerId int and Code nvarchar, so Get should
			// take Int32 and String, followed by a SqlTransaction.
			Assert.Equal(new[] { "Int32", "String", "SqlTransaction" }, op.GetMethod("Get").GetParameters().Select(p => p.ParameterType.Name));
			Assert.NotNull(op.GetMethod("UpdateByCustomers"));

			DataSet procs = new DataSet();
			// xtype 'P' selects stored procedures only.
			new System.Data.SqlClient.SqlDataAdapter("select name from sysobjects where xtype='P'", conn).Fill(procs);
			string[] names = procs.Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["name"]).ToArray();
			// Contains is checked one name at a time, so Create may also make procedures not
			// listed here.
			foreach (string name in new[] { "Customers_Add", "Customers_Get", "Customers_Update", "Customers_Delete", "Customers_GetAll",
				"Customers_ListOrderLines", "OrderLines_Get", "OrderLines_UpdateByCustomers", "OrderLines_UpdateByProducts", "Products_Update" })
				Assert.Contains(name, names);
		}

		/// <summary>Compiles the classes written into folder, which must build without errors.</summary>
		static System.Reflection.Assembly Compile(string folder)
		{
			CompilerParameters options = new CompilerParameters(new[] { "System.dll", "System.Data.dll", "System.Xml.dll" }) { GenerateInMemory = true };
			CompilerResults result = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromFile(options, Directory.GetFiles(folder));
			// Warnings are dropped; each error's text is what the assertion shows when the build
			// fails.
			Assert.Empty(result.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => e.ToString()));
			return result.CompiledAssembly;
		}

		/// <summary>The text of a stored procedure that Create made.</summary>
		static string Procedure(string conn, string name)
		{
			// SqlDataAdapter.Fill opens and closes the connection, so it is never opened here.
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(
				"select c.text from syscomments c join sysobjects o on o.id = c.id where o.name = @name", new System.Data.SqlClient.SqlConnection(conn));
			cmd.Parameters.AddWithValue("@name", name);
			DataTable table = new DataTable();
			new System.Data.SqlClient.SqlDataAdapter(cmd).Fill(table);
			return (string)table.Rows[0][0];
		}

		[Fact]
		public void ColumnTypesAndAKeyColumnLastGiveWholeProceduresAndClasses()
		{
			// PriceId is an identity key placed last, after columns with length, precision and
			// scale, and binary data.
			string conn = Db.Create("CREATE TABLE Prices (Label nchar(10) NOT NULL, Amount decimal(10,2) NOT NULL, Rate numeric(12,4), "
				+ "Photo varbinary(16), PriceId int IDENTITY(1,1) PRIMARY KEY)");
			Created created = Run(Db.RelationFile(conn, Db.Table(conn, "Prices")), "Default", "Default", "Default");
			string add = Procedure(conn, "Prices_Add"), update = Procedure(conn, "Prices_Update");
			// Searching the two texts joined checks that each declaration keeps its size or
			// precision and ends with a comma in one of them.
			foreach (string declared in new[] { "@Label nchar(10),", "@Amount decimal(10,2),", "@Rate numeric(12,4)," })
				Assert.Contains(declared, add + update);
			// The identity key PriceId appears neither in the INSERT column list nor in the SET
			// list, and Photo, the last column left, ends both lists without a trailing comma.
			Assert.Contains("INSERT INTO [Prices] (Label,Amount,Rate,Photo) VALUES (@Label,@Amount,@Rate,@Photo)", add);
			Assert.Contains("SET Label=@Label,Amount=@Amount,Rate=@Rate,Photo=@Photo WHERE", update);

			Type prices = Compile(created.Folder).GetType("Shop.Prices");
			// decimal and numeric should both map to decimal, and varbinary to byte[].
			Assert.Equal(new[] { typeof(decimal), typeof(decimal), typeof(byte[]) }, new[] { "Amount", "Rate", "Photo" }.Select(n => prices.GetProperty(n).PropertyType));
			Assert.Contains("\"@Rate\", SqlDbType.Decimal", created.File("PricesOP.cs"));
		}

		[Fact]
		public void ARelationFileWhoseDatabaseCannotBeReachedWritesNothing()
		{
			string conn = Db.Create();
			// Only the connection written into the file points at port 1; the table ids still come
			// from the reachable database.
			string rel = Db.RelationFile(conn.Replace("14330", "1"), Db.Table(conn, "Customers"));
			string caption = null;
			Created created = null;
			// The handler records the caption of the form it gets and closes it.
			Ui.Answer(() => created = Run(rel, "Default", "Default", "Default"), box =>
			{
				caption = box.Text;
				box.Close();
			});
			Assert.Equal("info1", caption);
			// Directory.GetFiles throws on a missing folder, so this also shows the folder was
			// made but left empty.
			Assert.Empty(Directory.GetFiles(created.Folder));
		}

		[Fact]
		public void CreateWithoutARelationFileOrATemplatePathMakesNoFolder()
		{
			// Two cases: no relation file with Default templates, then a file name with three
			// empty template paths.
			foreach (string[] input in new[] { new[] { "", "Default" }, new[] { "rel.xml", "" } })
			{
				Created created = null;
				int boxes = 0;
				Ui.Answer(() => created = Run(input[0], input[1], input[1], input[1]), box =>
				{
					boxes++;
					box.Close();
				});
				// Exactly one message per case, and unlike the unreachable case no output folder
				// at all.
				Assert.Equal(1, boxes);
				Assert.False(Directory.Exists(created.Folder));
			}
		}
	}

	/// <summary>The placeholder rules of CreateFile, each seen in the output of a template file given in the grid.</summary>
	public class PlaceholderRuleTests : IClassFixture<PlaceholderRuleTests.Fixture>
	{
		/// <summary>
		/// xUnit builds this fixture once and shares it by every test in the class, so the one
		/// Create run serves all three tests.
		/// </summary>
		public class Fixture
		{
			public readonly CreateTests.Created Created;

			public Fixture()
			{
				// Notes has no key at all; Stock's key Code references Products, which makes a
				// one-to-one pair.
				string conn = Db.Create("CREATE TABLE Notes (Line nvarchar(100))",
					"CREATE TABLE Stock (Code nvarchar(20) PRIMARY KEY REFERENCES Products(Code), Amount int NOT NULL)");
				// Only Customers and Notes are added on their own; OrderLines, Products and Stock
				// enter through the relations. The second relation is dragged from the many side.
				string rel = Db.RelationFile(conn, Db.Table(conn, "Customers"), Db.Table(conn, "Notes"),
					Db.Relation(conn, "Customers", "CustomerId", "OrderLines", "CustomerId", Local.eLocals.One_More),
					Db.Relation(conn, "OrderLines", "Code", "Products", "Code", Local.eLocals.More_One),
					Db.Relation(conn, "Products", "Code", "Stock", "Code", Local.eLocals.One_One));
				string template = Path.GetTempFileName();
				File.WriteAllText(template, "I:<iden-[-outputfield-]-iden>\nK:<onekey-one-onekey><morekey-more-morekey><nokey-none-nokey>\n"
					+ "R:<rel-[<%reltabname%><one- 1:1-one><more- n:1-more>]-rel>\n");
				// The first two rows are left empty and only the third gets the template; its
				// output is read from the files named table.cs.
				Created = CreateTests.Run(rel, "", "", template);
			}
		}

		readonly CreateTests.Created m_Created;

		public PlaceholderRuleTests(Fixture fixture)
		{
			m_Created = fixture.Created;
		}

		string Line(string table, string mark)
		{
			// The text is split on '\n' only, and First throws when no line starts with mark.
			return m_Created.File(table + ".cs").Split('\n').First(l => l.StartsWith(mark));
		}

		[Fact]
		public void TheIdentityBlockStaysWithTheIdentityColumnOnly()
		{
			// Customers has the identity column CustomerId; Products has none, so its block is
			// empty.
			Assert.Equal("I:[CustomerId]", Line("Customers", "I:"));
			Assert.Equal("I:", Line("Products", "I:"));
		}

		[Fact]
		public void OneKeyVariantStaysForOneTwoOrNoKeyColumns()
		{
			// Products has one key column, OrderLines the two-column key, Notes none.
			Assert.Equal("K:one", Line("Products", "K:"));
			Assert.Equal("K:more", Line("OrderLines", "K:"));
			Assert.Equal("K:none", Line("Notes", "K:"));
		}

		[Fact]
		public void RelationBlocksFollowTheSideOfTheTable()
		{
			// The one side of one-to-many keeps neither block, the many side keeps "more"
			// whichever table was dragged, and one-to-one keeps "one".
			Assert.Equal("R:[OrderLines]", Line("Customers", "R:"));
			// OrderLines is the many side of both relations, including the one dragged from
			// OrderLines itself.
			Assert.Equal("R:[Customers n:1][Products n:1]", Line("OrderLines", "R:"));
			// Products is the one side toward OrderLines, so that block is bare, and has a 1:1
			// relation with Stock.
			Assert.Equal("R:[OrderLines][Stock 1:1]", Line("Products", "R:"));
			Assert.Equal("R:", Line("Notes", "R:"));
		}
	}
}
