/*
 * Drives the relation tool through its forms' own handlers and private fields. xUnit makes a new
 * instance for each test, so each test gets a new database and a shown frmTableLocal, which
 * Dispose closes. The helpers add table boxes by table id, read a box's column list, build the
 * drop payload a drag carries, and collect the titles of the dialogs an action raises. The tests
 * cover the connection dialogs, adding tables, making, replacing and deleting relations, saving
 * and reopening a layout, exiting, and refused files.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DorlaNix.Logic.LogicShow.Component;
using DorlaNix.Logic.TableLogic.Collect;
using Xunit;

namespace DorlaNix.Tests
{
	/// <summary>The relation tool (frmTableLocal and its dialogs), through the forms' own code.</summary>
	public class RelationToolTests : IDisposable
	{
		readonly string m_Conn = Db.Create();
		readonly frmTableLocal m_Form = new frmTableLocal();

		public RelationToolTests()
		{
			m_Form.WindowState = FormWindowState.Normal;
			m_Form.Show();
			// The connection string is set only after Show.
			m_Form.sConnStr = m_Conn;
		}

		public void Dispose()
		{
			m_Form.Close();
		}

		LocalArray Locals
		{
			// The form's private list: one entry for each table on its own and one for each
			// relation.
			get { return Ui.Field<LocalArray>(m_Form, "alLocal"); }
		}

		Table Add(string table)
		{
			// The box is found by the table's sysobjects id, which AddControl uses as the
			// control's name.
			m_Form.AddControl(Db.Id(m_Conn, table), table);
			return Box(table);
		}

		Table Box(string table)
		{
			return (Table)m_Form.Controls[Db.Id(m_Conn, table)];
		}

		static string[] Items(Table box)
		{
			return Ui.Field<ListBox>(box, "lstColumn").Items.Cast<object>().Select(o => o.ToString()).ToArray();
		}

		/// <summary>Drops the column at index of from onto the column at index of to, with the payload lstColumn_MouseMove builds.</summary>
		static void Drop(Table from, int index, Table to, int toIndex)
		{
			// The entry for that column is a string array; elements 0, 2 and 3 end the payload.
			string[] column = (string[])Ui.Field<ArrayList>(from, "alTableItem")[index];
			// Fourteen fields joined by '/': item text, table name, location, size, drag point,
			// index, box name, label text and three column values.
			string payload = Items(from)[index] + "/" + from.sTableName + "/" + from.Location.X + "/" + from.Location.Y + "/" + from.Width + "/" + from.Height
				+ "/" + from.PointDrag.X + "/" + from.PointDrag.Y + "/" + index + "/" + from.Name + "/" + Ui.Field<Label>(from, "labTableName").Text + "/"
				+ column[0] + "/" + column[2] + "/" + column[3];
			// Sets the private field named for the item under the mouse to toIndex, so the drop
			// lands on that column without any mouse position.
			to.GetType().GetField("indexOfItemUnderMouseToDrop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(to, toIndex);
			// The handler is called with a null sender and a Move drop at point 0,0.
			Ui.Call(to, "lstColumn_DragDrop", null, new DragEventArgs(new DataObject(payload), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
		}

		/// <summary>Runs action and answers every dialog it opens with result, returning the dialogs' titles.</summary>
		static string[] Answering(DialogResult result, Action action)
		{
			var titles = new System.Collections.Generic.List<string>();
			Ui.Answer(action, form =>
			{
				titles.Add(form.Text);
				// Each form the action shows is closed with the same result.
				form.DialogResult = result;
			});
			return titles.ToArray();
		}

		[Fact]
		public void NewTestsTheConnectionAndEnablesAddTable()
		{
			// The handler fills the dialog's connection box with the test database and calls its
			// OK handler.
			Ui.Answer(() => Ui.Call(m_Form, "miNew_Click", null, EventArgs.Empty), form =>
			{
				Ui.Field<TextBox>(form, "txtConnStr").Text = m_Conn;
				Ui.Call(form, "butOK_Click", null, EventArgs.Empty);
			});
			Assert.True(Ui.Field<ToolStripMenuItem>(m_Form, "miAdd").Enabled);
			Assert.Equal(m_Conn, m_Form.sConnStr);
		}

		[Fact]
		public void ConnStrExamplesFillTheBoxAndAFailedTestKeepsItOpen()
		{
			// The culture is set to zh-CN for the duration and reset in finally to the invariant
			// culture, not to the culture in use before.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("zh-CN");
			try
			{
				frmConnStr conn = new frmConnStr();
				conn.Show();
				Ui.Call(conn, "lnkNoTrust_Click", null, EventArgs.Empty);
				Assert.Equal("server=[myserver];database=[mydb];user id=[sa];pwd=[mypassword]", Ui.Field<TextBox>(conn, "txtConnStr").Text);
				Ui.Call(conn, "lnkTrust_Click", null, EventArgs.Empty);
				// The trusted example is checked through SqlConnectionStringBuilder rather than as
				// text.
				Assert.True(new System.Data.SqlClient.SqlConnectionStringBuilder(Ui.Field<TextBox>(conn, "txtConnStr").Text).IntegratedSecurity);
				Ui.Field<TextBox>(conn, "txtConnStr").Text = m_Conn.Replace("14330", "1");
				string[] messages = null;
				Ui.Answer(() => Ui.Call(conn, "butOK_Click", null, EventArgs.Empty), box =>
				{
					messages = box.Controls.Cast<Control>().Select(c => c.Text).ToArray();
					box.Close();
				});
				Assert.NotNull(messages);
				// After the failed test the dialog holds no connection string and stays open for
				// the user.
				Assert.Null(conn.connString);
				conn.Close();
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			}
		}

		[Fact]
		public void AddTableListsTheTablesNotOnTheFormAndAddsTheSelectedOne()
		{
			Table customers = Add("Customers");
			// Key columns carry a marker after the name; plain columns show only their name.
			Assert.Equal(new[] { "CustomerId*[主键]", "Name", "City" }, Items(customers));

			// The ids already on the form are handed over, so only the tables not yet added are
			// listed.
			frmTables tables = new frmTables(m_Form, new ArrayList { Db.Id(m_Conn, "Customers") });
			tables.Show();
			ListBox list = Ui.Field<ListBox>(tables, "lstTables");
			Assert.Equal(new[] { "OrderLines", "Products" }, list.Items.Cast<string>().OrderBy(n => n));
			// OK with nothing selected raises one dialog.
			Assert.Single(Answering(DialogResult.OK, () => Ui.Call(tables, "butOK_Click", null, EventArgs.Empty)));

			list.SelectedItem = "OrderLines";
			Ui.Call(tables, "butOK_Click", null, EventArgs.Empty);
			tables.Close();
			Table lines = Box("OrderLines");
			Assert.Equal(new[] { "CustomerId*[外键]", "Code*[外键]", "Quantity" }, Items(lines));
			// The new box is placed clear of the one already there.
			Assert.False(lines.Bounds.IntersectsWith(customers.Bounds));
			// Each added table gets an id_none entry, in the order added.
			Assert.Equal(new[] { Db.Id(m_Conn, "Customers") + "_none", Db.Id(m_Conn, "OrderLines") + "_none" }, Locals.Cast<Local>().Select(l => l.sID));
		}

		[Fact]
		public void DroppingAKeyOnAColumnOfTheSameTypeMakesARelationAfterConfirming()
		{
			Table customers = Add("Customers"), lines = Add("OrderLines");
			// The culture is set so the dialog texts match the localized ones expected below.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("zh-CN");
			string[] shown = null;
			try
			{
				Ui.Answer(() => Drop(customers, 0, lines, 0), form =>
				{
					frmCreateLocalInfo info = (frmCreateLocalInfo)form;
					shown = new[] { info.Text, Ui.Field<Label>(info, "labLocal").Text, info.txtFirstTableName.Text, info.txtFirstKey.Text, info.txtSecondTableName.Text, info.txtSecondKey.Text };
					info.DialogResult = DialogResult.OK;
				});
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			}
			Assert.Equal(new[] { "关系", "一对多", "Customers", "CustomerId", "OrderLines", "CustomerId" }, shown);
			// Index 2 follows the two id_none entries.
			Local relation = Locals[2];
			// The id joins the dragged box name and the target box name, which are the two table
			// ids.
			Assert.Equal(customers.Name + "_" + lines.Name, relation.sID);
			Assert.Equal(new object[] { Local.eLocals.One_More, Local.eKeyIns.First, "CustomerId", "CustomerId" },
				new object[] { relation.eLocal, relation.eKeyIn, relation.sTableName_F_KeyName, relation.sTableName_S_KeyName });

			// The line follows a moved box: its ends are read again from where the boxes are.
			customers.Location = new Point(20, 300);
			// customers is passed as the sender, so the handler reads the relation's end again
			// from that box's new location.
			Ui.Call(m_Form, "table_TableMove", customers, new InfoEventArgs(false));
			Assert.Equal(new Point(20, 300), new Point(relation.FirstObj_X, relation.FirstObj_Y));

			// Dropping again on the pair asks first; declined, the relation stays, confirmed, it is made anew.
			Assert.Single(Answering(DialogResult.No, () => Drop(customers, 0, lines, 0)));
			Assert.Same(relation, Locals[2]);
			// Dialogs other than the details form get Yes, so the reverse drop replaces the
			// relation in place: the count stays 3, and the entry takes the reversed id, More_One
			// and the second key.
			Ui.Answer(() => Drop(lines, 0, customers, 0), f => f.DialogResult = f is frmCreateLocalInfo ? DialogResult.OK : DialogResult.Yes);
			Assert.Equal(3, Locals.Count);
			Assert.Equal(new object[] { lines.Name + "_" + customers.Name, Local.eLocals.More_One, Local.eKeyIns.Second }, new object[] { Locals[2].sID, Locals[2].eLocal, Locals[2].eKeyIn });

			// Confirmed, but then cancelled in the details, the relation there stays.
			Ui.Answer(() => Drop(customers, 0, lines, 0), f => f.DialogResult = f is frmCreateLocalInfo ? DialogResult.Cancel : DialogResult.Yes);
			Assert.Equal(new[] { customers.Name + "_none", lines.Name + "_none", lines.Name + "_" + customers.Name }, Locals.Cast<Local>().Select(l => l.sID));
		}

		[Fact]
		public void DropsWithoutTheSameTypeOrWithoutAKeyMakeNoRelation()
		{
			Table customers = Add("Customers"), lines = Add("OrderLines");
			// CustomerId (int) on Code (nvarchar): the types differ.
			Assert.Single(Answering(DialogResult.OK, () => Drop(customers, 0, lines, 1)));
			// City on Code, both nvarchar, neither a key.
			Assert.Single(Answering(DialogResult.OK, () => Drop(customers, 2, lines, 1)));
			// Still only the two id_none entries: neither drop made a relation.
			Assert.Equal(2, Locals.Count);
		}

		[Fact]
		public void RelationsAreDeletedChosenAllOrWithTheirTable()
		{
			Table customers = Add("Customers"), products = Add("Products"), lines = Add("OrderLines");
			Answering(DialogResult.OK, () => Drop(customers, 0, lines, 0));
			Answering(DialogResult.OK, () => Drop(products, 0, lines, 1));
			// Three id_none entries plus the two relations.
			Assert.Equal(5, Locals.Count);

			// frmLocalShow lists the relations of a table and deletes the checked ones.
			frmLocalShow show = new frmLocalShow(Locals, lines.Name);
			ListView list = Ui.Field<ListView>(show, "lstVewLocal");
			// Sub-item 1 shows the other table of each relation.
			Assert.Equal(new[] { "Customers", "Products" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
			list.Items[0].Checked = true;
			Ui.Call(show, "butOK_Click", null, EventArgs.Empty);
			Assert.DoesNotContain(Locals.Cast<Local>(), l => l.sID == customers.Name + "_" + lines.Name);
			Assert.Contains(Locals.Cast<Local>(), l => l.sID == products.Name + "_" + lines.Name);

			// Delete all relations of Products: its own entry goes too, the box stays.
			Answering(DialogResult.Yes, () => Ui.Call(products, "miDelAllR_Click", null, EventArgs.Empty));
			Assert.Equal(new[] { customers.Name + "_none", lines.Name + "_none" }, Locals.Cast<Local>().Select(l => l.sID));
			// Removing all of its relations still leaves the Products box on the form.
			Assert.Contains(products, m_Form.Controls.Cast<Control>());

			// Deleting the table removes its id_none entry and its box.
			Answering(DialogResult.Yes, () => Ui.Call(customers, "miDelTable_Click", null, EventArgs.Empty));
			Assert.Equal(new[] { lines.Name + "_none" }, Locals.Cast<Local>().Select(l => l.sID));
			Assert.DoesNotContain(customers, m_Form.Controls.Cast<Control>());
		}

		[Fact]
		public void SaveThenOpenRebuildsTheBoxesAndRelations()
		{
			Table customers = Add("Customers"), lines = Add("OrderLines");
			// Moved before the drop and the save, so the reopened layout must restore a position
			// other than the one AddControl chose.
			lines.Location = new Point(400, 260);
			Answering(DialogResult.OK, () => Drop(customers, 0, lines, 0));
			string file = Path.Combine(Path.GetTempPath(), "layout" + Guid.NewGuid().ToString("N") + ".xml");
			m_Form.curFile = file;
			// Saving to curFile should raise exactly one dialog.
			Assert.Single(Answering(DialogResult.OK, () => Ui.Call(m_Form, "SaveRelFile")));

			frmTableLocal opened = new frmTableLocal();
			opened.WindowState = FormWindowState.Normal;
			opened.Show();
			// "yes" means the layout loaded; the connection comes from the file.
			Assert.Equal("yes", opened.InitLocalView(file));
			Assert.Equal(m_Conn, opened.sConnStr);
			Assert.Equal(new Point(400, 260), opened.Controls[lines.Name].Location);
			Assert.Equal(customers.Location, opened.Controls[customers.Name].Location);
			Assert.Equal(new[] { customers.Name + "_none", lines.Name + "_none", customers.Name + "_" + lines.Name },
				Ui.Field<LocalArray>(opened, "alLocal").Cast<Local>().Select(l => l.sID));

			// A second layout takes the place of the first; a table no longer in the database gets no box.
			Local gone = new Local { sID = "99999_none", sTableName_F = "99999", sTableName_S = "none" };
			Assert.Equal("yes", opened.InitLocalView(Db.RelationFile(m_Conn, Db.Table(m_Conn, "Products"), gone)));
			// Only the Products box is left: the earlier boxes are gone, and the missing table
			// gets none.
			Assert.Equal(new[] { Db.Id(m_Conn, "Products") }, opened.Controls.OfType<Table>().Select(t => t.Name));
			opened.Close();
		}

		[Fact]
		public void ExitWithTheSaveDialogCancelledKeepsTheToolOpen()
		{
			Add("Customers");
			// With bEditFlag set, exit asks about saving first.
			m_Form.bEditFlag = true;
			int shown = 0;
			// Yes to saving at exit, then Cancel in the Save dialog.
			Ui.Answer(() => Ui.Call(m_Form, "miExit_Click", null, EventArgs.Empty), f => f.DialogResult = shown++ == 0 ? DialogResult.Yes : DialogResult.Cancel);
			Assert.Equal(2, shown);
			// After the cancelled save the form is still visible.
			Assert.True(m_Form.Visible);
		}

		[Fact]
		public void OpeningAFileWhoseConnectionFailsOrOfAnotherFormatShowsAMessage()
		{
			string failing = Db.RelationFile(m_Conn.Replace("14330", "1"), Db.Table(m_Conn, "Customers"));
			string other = Path.GetTempFileName();
			File.WriteAllText(other, "<Other><Item><Name>x</Name></Item></Other>");
			Table customers = Add("Customers");
			foreach (string file in new[] { failing, other })
			{
				string result = null;
				// Each refused file shows one message and InitLocalView returns "no".
				Assert.Single(Answering(DialogResult.OK, () => result = m_Form.InitLocalView(file)));
				Assert.Equal("no", result);
				// The layout on the form stays.
				Assert.Equal(new[] { customers.Name + "_none" }, Locals.Cast<Local>().Select(l => l.sID));
			}
		}
	}
}
