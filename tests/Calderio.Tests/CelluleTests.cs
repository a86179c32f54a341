/*
 * Checks the main form's cell-phone features. The phone's cells are faked through CELLTRACK_CELLS,
 * and the form's timer tick is called directly. The tests cover the label and city for the current
 * cell, unknown cells, running with no cell reader, and the table of distances between placed
 * cities. Ouverts reads /proc/self/fd, so those checks need Linux. They confirm that lookups leave
 * no database file open.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Calderio.Tests
{
	public class CelluleTests : IDisposable
	{
		public void Dispose()
		{
			Environment.SetEnvironmentVariable("CELLTRACK_CELLS", null);
		}

		/// <summary>
		/// Le téléphone passe sur la cellule donnée, et le minuteur de la fenêtre le voit.
		/// </summary>
		static string Cellule(Form1 f, string cellules)
		{
			// Calling the tick directly makes the label show the new cell at once, without waiting
			// for the timer.
			Environment.SetEnvironmentVariable("CELLTRACK_CELLS", cellules);
			Pilote.Appel(f, "timer1_Tick", f, EventArgs.Empty);
			return Pilote.Champ<Label>(f, "lbCell").Text;
		}

		[DllImport("libc")]
		static extern int readlink(string chemin, byte[] cible, int taille);

		/// <summary>
		/// Combien de fois le programme tient ouvert le fichier nom, d'après /proc/self/fd.
		/// </summary>
		static int Ouverts(string nom)
		{
			int n = 0;
			byte[] cible = new byte[4096];
			foreach (string fd in Directory.GetFiles("/proc/self/fd"))
			{
				// readlink does not add a terminating zero. The byte count it returns is used as
				// the string length.
				int l = readlink(fd, cible, cible.Length);
				// Matching on "/" + nom avoids counting a file whose name merely ends with nom.
				if (l > 0 && Encoding.UTF8.GetString(cible, 0, l).EndsWith("/" + nom))
					n++;
			}
			return n;
		}

		static string MeOuKChui(Form1 f)
		{
			string message = null;
			// menuItem17 reports on the current cell in a message box, and that box's text is
			// returned.
			Pilote.Dialogues(delegate { Pilote.Menu(f, "menuItem17"); }, Pilote.Message(delegate(string m) { message = m; }));
			return message;
		}

		[Fact]
		public void LaVilleDeLaCelluleCouranteEstPlacee()
		{
			using (Form1 f = Pilote.Principale())
			{
				// The count before and after must match, so finding the city for a cell leaves
				// calderio.dat open no more often than before.
				int ouverts = Ouverts("calderio.dat");
				// The first listed cell, 5678 in LAC 77, is the current one and resolves to Lyon.
				Assert.Equal("Lac : 77 - Cellule : 5678 -> Lyon", Cellule(f, "208-01-77-5678;208-01-77-1234"));
				Assert.Equal(ouverts, Ouverts("calderio.dat"));
				// La cellule perdue un instant puis retrouvée redonne sa ville.
				Assert.Equal("Impossible de trouver la cellule", Cellule(f, "208-01-77-0"));
				Assert.Equal("Lac : 77 - Cellule : 5678 -> Lyon", Cellule(f, "208-01-77-5678;208-01-77-1234"));
				// D2 places the current cell's city on the map.
				Pilote.Touche(f, "Form1_KeyDown", Keys.D2);
				MyPicturebox carte = Pilote.Carte(f);
				Assert.Single(carte.Villes);
				Assert.Equal("69123", carte.CurrentVille.InfoVille.Ci);
				Assert.Equal("Lyon", Pilote.Champ<Label>(f, "TbVille").Text);
			}
		}

		[Fact]
		public void CellulesInconnues()
		{
			using (Form1 f = Pilote.Principale())
			{
				int ouverts = Ouverts("cell.dat");
				// Cell 1111 is not in the cell base, so the label names no city.
				Assert.Equal("Lac : 77 - Cellule : 1111", Cellule(f, "208-01-77-1111"));
				Assert.Equal("Cellule : 1111 inconnue dans la base", MeOuKChui(f));
				Assert.Equal(ouverts, Ouverts("cell.dat"));
				// Cell 9999 is found in the cell base, but its INSEE code 99999 is not in the city
				// base.
				Cellule(f, "208-01-77-9999");
				Assert.Equal("Code INSEE : 99999 inconnu dans la base", MeOuKChui(f));
				// A non-numeric Id is reported as an unknown cell.
				Cellule(f, "208-01-77-abc");
				Assert.Equal("Cellule : abc inconnue dans la base", MeOuKChui(f));
				// Id 0 counts as no cell: the label says so, and menuItem17 reports an error.
				Assert.Equal("Impossible de trouver la cellule", Cellule(f, "208-01-77-0"));
				Assert.StartsWith("Erreur sur CellTrack.dll", MeOuKChui(f));
				Assert.Empty(Pilote.Carte(f).Villes);
			}
		}

		[Fact]
		public void SansCelluleLaCommandeEstCoupeeEtLEtiquetteSeCache()
		{
			using (Form1 f = Pilote.Principale())
			{
				Label etiquette = Pilote.Champ<Label>(f, "lbCell");
				// With the variable unset, the reader fails: the command is disabled and the label
				// is hidden.
				Assert.Equal("Erreur celltrack.dll", Cellule(f, null));
				Assert.False(Pilote.Champ<MenuItem>(f, "menuItem17").Enabled);
				Assert.False(etiquette.Visible);
				Cellule(f, "208-01-77-5678");
				Assert.True(etiquette.Visible);
				// Losing the reader again does not stop a later cell from being shown in full.
				Cellule(f, null);
				Assert.Equal("Lac : 77 - Cellule : 5678 -> Lyon", Cellule(f, "208-01-77-5678"));
				// D8 unchecks menuItem20, which keeps the label hidden even with a valid cell
				// until the menu checks it again.
				Pilote.Touche(f, "Form1_KeyDown", Keys.D8);
				Assert.False(Pilote.Champ<MenuItem>(f, "menuItem20").Checked);
				Cellule(f, "208-01-77-5678");
				Assert.False(etiquette.Visible);
				Pilote.Menu(f, "menuItem20");
				Cellule(f, "208-01-77-5678");
				Assert.True(etiquette.Visible);
			}
		}

		static ListView Distances(Form1 f)
		{
			ListView table = null;
			// D7 opens the distance table. The handler keeps its ListView and closes the dialog
			// with menuItem1.
			Pilote.Dialogues(delegate { Pilote.Touche(f, "Form1_KeyDown", Keys.D7); }, delegate(Form d)
			{
				table = Pilote.Champ<ListView>(d, "listView1");
				Pilote.Menu(d, "menuItem1");
			});
			return table;
		}

		[Fact]
		public void LesDistancesEntreLesVillesPlacees()
		{
			using (Form1 f = Pilote.Principale())
			{
				// With no city placed, the table has no rows.
				Assert.Empty(Distances(f).Items);
				Pilote.Chercher(f, Pilote.Saisie("paris;lyon;nice", "", ""));
				ListView table = Distances(f);
				Assert.Equal(3, table.Items.Count);
				// There is one column for the names plus one per city.
				Assert.Equal(4, table.Columns.Count);
				for (int i = 0; i < 3; i++)
				{
					// Each diagonal cell is 0, and the inner loop checks that the table is
					// symmetric.
					Assert.Equal("0", table.Items[i].SubItems[i + 1].Text);
					for (int j = 0; j < 3; j++)
						Assert.Equal(table.Items[i].SubItems[j + 1].Text, table.Items[j].SubItems[i + 1].Text);
				}
				// Nice, Lyon, Paris : de Lyon à Paris, près de 392 km sur la sphère de 6378 km.
				Assert.Equal("Lyon", table.Items[1].Text);
				Assert.Equal("Paris", table.Columns[3].Text);
				// The distance is written in the current culture, so it is parsed with that
				// culture.
				double km = double.Parse(table.Items[1].SubItems[3].Text, CultureInfo.CurrentCulture);
				Assert.InRange(km, 388, 396);
			}
		}
	}
}
