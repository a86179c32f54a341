/*
 * Exercises the helper libraries the program calls: the eSql database wrapper against a scratch
 * SQLite file, the Cell reader fed through the CELLTRACK_CELLS environment variable, the InputMod
 * window helpers on a live form, and MyMath.ArcCos. The database and cell classes implement
 * IDisposable, so xUnit restores the file or the variable after every test.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using LearnCell;
using Xunit;

namespace Calderio.Tests
{
	public class ESqlTests : IDisposable
	{
		/// <summary>
		/// The database lives in a fixed file in the temp directory. The constructor and Dispose
		/// both delete it, so each test starts from an empty file and leaves none behind, because
		/// xUnit runs every test on a new instance.
		/// </summary>
		readonly string fichier = Path.Combine(Path.GetTempPath(), "esql-test.dat");
		readonly eSql bd;

		public ESqlTests()
		{
			File.Delete(fichier);
			bd = new eSql("Database=" + fichier);
			// nom is NOT NULL UNIQUE. The error test relies on a second 'Lyon' breaking that
			// constraint.
			bd.Exec("CREATE TABLE ville (nom TEXT(30) NOT NULL UNIQUE, pop INTEGER)");
		}

		public void Dispose()
		{
			bd.Close();
			File.Delete(fichier);
		}

		[Fact]
		public void InsererLireMettreAJourEffacer()
		{
			// Insert returns the count of affected rows, which is 1 for a single-row INSERT.
			Assert.Equal(1, bd.Insert("INSERT INTO ville VALUES ('Lyon', 445452)"));
			Assert.Equal(1, bd.Insert("INSERT INTO ville VALUES ('Nice', 342738)"));
			// Only Lyon (445452) is above 400000 and neither city is above 500000, so Exists is
			// true exactly when the query returns a row.
			Assert.True(bd.Exists("SELECT nom FROM ville WHERE pop > 400000"));
			Assert.False(bd.Exists("SELECT nom FROM ville WHERE pop > 500000"));
			eSQL.SqlDataReader dr = bd.Select("SELECT nom, pop FROM ville ORDER BY nom");
			Assert.True(dr.Read());
			Assert.Equal("Lyon", dr.GetValue(0));
			Assert.Equal(445452, dr.GetInt32(1));
			// The reader is closed before the UPDATE, because an open reader keeps its command,
			// and with it the file, in use.
			dr.Close();
			bd.UpdateCommand = "UPDATE ville SET pop = pop + 1";
			// Update takes no argument and runs the UpdateCommand property. That command touches
			// both rows, hence 2.
			Assert.Equal(2, bd.Update());
			Assert.Equal(1, bd.Delete("DELETE FROM ville WHERE nom = 'Nice'"));
			Assert.False(bd.Exists("SELECT nom FROM ville WHERE nom = 'Nice'"));
			// Exists ferme son lecteur : la table n'est plus verrouillée.
			Assert.True(bd.Exists("SELECT nom FROM ville"));
			bd.Exec("DROP TABLE ville");
		}

		[Fact]
		public void LesErreurs()
		{
			Assert.Equal(1, bd.Insert("INSERT INTO ville VALUES ('Lyon', 1)"));
			// Insert rend -1, Update et Delete laissent passer l'erreur, Select la montre et rend null.
			Assert.Equal(-1, bd.Insert("INSERT INTO ville VALUES ('Lyon', 2)"));
			bd.UpdateCommand = "UPDATE inconnue SET pop = 0";
			Assert.ThrowsAny<Exception>(delegate { bd.Update(); });
			Assert.ThrowsAny<Exception>(delegate { bd.Delete("DELETE FROM inconnue"); });
			string message = null;
			// A valid Select first gives dr a non-null reader. The Null check below then proves
			// the failing Select replaced it with null instead of leaving it as it was.
			eSQL.SqlDataReader dr = bd.Select("SELECT nom FROM ville");
			// The failing Select shows its error in a message box. The handler captures that text,
			// which must name the missing table.
			Pilote.Dialogues(delegate { dr = bd.Select("SELECT rien FROM inconnue"); }, Pilote.Message(delegate(string m) { message = m; }));
			Assert.Null(dr);
			Assert.Contains("inconnue", message);
			// Exists, GetDataTable et Fill sur une sélection qui échoue : faux, null, liste intacte.
			bool existe = true;
			DataTable dt = new DataTable();
			ListView lv = new ListView();
			lv.Items.Add("avant");
			// The same closing handler is passed three times, once for each message box raised by
			// the failing Exists, GetDataTable and Fill calls.
			Action<Form> ferme = Pilote.Message(delegate(string m) { });
			Pilote.Dialogues(delegate
			{
				existe = bd.Exists("SELECT rien FROM inconnue");
				dt = bd.GetDataTable();
				bd.Fill(lv);
			}, ferme, ferme, ferme);
			Assert.False(existe);
			Assert.Null(dt);
			// Fill on a failing query leaves the list as it was, so only the "avant" item remains.
			Assert.Single(lv.Items);
		}

		[Fact]
		public void TableEtListe()
		{
			bd.Insert("INSERT INTO ville VALUES ('Lyon', 445452)");
			// pop is left out, so Nice's pop is NULL and reads back as DBNull.Value.
			bd.Insert("INSERT INTO ville (nom) VALUES ('Nice')");
			// ORDER BY nom puts Lyon in row 0 and Nice in row 1. The row and item checks below
			// rely on that order.
			bd.SelectCommand = "SELECT nom, pop FROM ville ORDER BY nom";
			DataTable dt = bd.GetDataTable();
			Assert.Equal(2, dt.Rows.Count);
			Assert.Equal("nom", dt.Columns[0].ColumnName);
			Assert.Equal(typeof(string), dt.Columns[0].DataType);
			// The column flags follow the CREATE TABLE. nom NOT NULL UNIQUE gives AllowDBNull
			// false and Unique true, while pop has no constraint.
			Assert.False(dt.Columns[0].AllowDBNull);
			Assert.True(dt.Columns[0].Unique);
			Assert.True(dt.Columns[1].AllowDBNull);
			// Going through Convert.ToInt64 makes the check hold whatever integer type the column
			// value comes back as.
			Assert.Equal(445452L, Convert.ToInt64(dt.Rows[0]["pop"]));
			Assert.Equal(DBNull.Value, dt.Rows[1]["pop"]);
			ListView lv = new ListView();
			// Fill builds one column per selected field, headed by its name. It adds one item per
			// row, with the fields after the first as sub-items.
			bd.Fill(lv);
			Assert.Equal(2, lv.Columns.Count);
			Assert.Equal("pop", lv.Columns[1].Text);
			Assert.Equal(2, lv.Items.Count);
			Assert.Equal("445452", lv.Items[0].SubItems[1].Text);
			Assert.Equal("Nice", lv.Items[1].Text);
		}
	}

	public class CellTests : IDisposable
	{
		public void Dispose()
		{
			// Clearing the variable keeps the fake cell list from reaching other tests.
			Environment.SetEnvironmentVariable("CELLTRACK_CELLS", null);
		}

		[Fact]
		public void CelluleCouranteEtVoisines()
		{
			// Cells are separated by ';', each written MMC-MNC-LAC-Id, and the first one is the
			// current cell. Here the first has an empty Id, which reads back as "0".
			Environment.SetEnvironmentVariable("CELLTRACK_CELLS", "208-01-77-;208-10-78-4321");
			string texte = "avant";
			Assert.True(Cell.GetCurrentCell(ref texte));
			Assert.Equal("208-01-77-", texte);
			Cell.sCell c = new Cell.sCell();
			Assert.True(Cell.GetCurrentCell(ref c));
			Assert.Equal("208", c.Mmc);
			Assert.Equal("01", c.Mnc);
			Assert.Equal("77", c.Lac);
			Assert.Equal("0", c.Id);
			// GetCellInfo(i) reads entry i of the list. Index 1 is the second cell, and index 2 is
			// past the end of a two-cell list.
			Assert.True(Cell.GetCellInfo(1, ref c));
			Assert.Equal("10", c.Mnc);
			Assert.Equal("4321", c.Id);
			Assert.False(Cell.GetCellInfo(2, ref c));
			// Une cellule UMTS dépasse 16 caractères et arrive entière.
			Environment.SetEnvironmentVariable("CELLTRACK_CELLS", "208-10-12345-123456789;208-10-12345-987654321");
			Assert.True(Cell.GetCurrentCell(ref c));
			Assert.Equal("123456789", c.Id);
			Assert.True(Cell.GetCellInfo(1, ref c));
			Assert.Equal("987654321", c.Id);
			// With the variable unset, GetCurrentCell fails and leaves the string from the last
			// successful call unchanged.
			Environment.SetEnvironmentVariable("CELLTRACK_CELLS", null);
			Assert.False(Cell.GetCurrentCell(ref texte));
			Assert.Equal("208-01-77-", texte);
		}
	}

	public class InputModTests
	{
		[Fact]
		public void RepertoireEtFenetres()
		{
			// GetDirectory is the folder of the InputMod assembly. The map reads its department
			// outlines from the dep folder under it.
			Assert.Equal(Path.GetDirectoryName(typeof(InputMod.InputMod).Assembly.Location), InputMod.InputMod.GetDirectory());
			using (Form f = new Form())
			{
				TextBox tb = new TextBox();
				TreeView tv = new TreeView();
				f.Controls.Add(tb);
				f.Controls.Add(tv);
				// The form is shown so that the controls have real window handles for the calls
				// below.
				f.Show();
				InputMod.InputMod.GetHandle(tb);
				InputMod.InputMod.SetInputMode(tb, InputMod.InputMod.InputMode.Numbers);
				InputMod.InputMod.ScrollTreeView(tv, InputMod.InputMod.ScrollMode.SB_PAGEDOWN);
				InputMod.InputMod.SetWindowsState(f, InputMod.InputMod.WindowsState.SC_MAXIMIZE);
				InputMod.InputMod.SetForground(f);
				InputMod.InputMod.SetActiveWindow(IntPtr.Zero);
				// The calls only have to run on a live form without throwing. The single assertion
				// checks that the text box is not left holding the mouse capture.
				Assert.False(tb.Capture);
			}
		}
	}

	public class MyMathTests
	{
		[Fact]
		public void ArcCos()
		{
			// Values are compared to 12 decimal places: 1, -1, 0 and 0.5 give 0, pi, pi/2 and
			// pi/3.
			Assert.Equal(0, MyMath.ArcCos(1), 12);
			Assert.Equal(Math.PI, MyMath.ArcCos(-1), 12);
			Assert.Equal(Math.PI / 2, MyMath.ArcCos(0), 12);
			Assert.Equal(Math.PI / 3, MyMath.ArcCos(0.5), 12);
			// An input outside [-1, 1] gives NaN instead of throwing.
			Assert.True(double.IsNaN(MyMath.ArcCos(1.5)));
		}
	}
}
