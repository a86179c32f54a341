/*
 * Checks the search dialog opened by Pilote.Chercher and what it leaves on the map. The tests
 * cover cities found by name, by several names, with accents, by postcode or by INSEE code, and
 * the result list with checked rows. They also cover empty and unmatched searches, the dialog's
 * Modify, New and Cancel commands, duplicate cities, and the history of typed text kept in the
 * saisie file. Each handler receives the dialog while it is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Calderio.Tests
{
	public class ChercherTests
	{
		static InfoVille Courante(Form1 f)
		{
			// Returns the current city's record: name, INSEE code and Lambert position.
			return Pilote.Carte(f).CurrentVille.InfoVille;
		}

		[Fact]
		public void UneVilleTrouveeEstPlaceeSurLaCarte()
		{
			using (Form1 f = Pilote.Principale())
			{
				Pilote.Chercher(f, Pilote.Saisie("lyon", "", ""));
				Assert.Single(Pilote.Carte(f).Villes);
				Assert.Equal("Lyon", Courante(f).NomVille);
				Assert.Equal("Lyon", Pilote.Champ<Label>(f, "TbVille").Text);
				Assert.Equal("69001", Pilote.Champ<Label>(f, "TbCp").Text);
				Assert.Equal("69123", Pilote.Champ<Label>(f, "TbCi").Text);
				Assert.Equal("Rhône", Pilote.Champ<Label>(f, "tbDpt").Text);
				// The typed text is written to the saisie file as it was typed, and the history
				// list reads it back from there.
				Assert.Equal(new[] { "lyon" }, File.ReadAllLines(Pilote.Fichier("saisie")));
			}
		}

		[Fact]
		public void PlusieursNomsSepares()
		{
			using (Form1 f = Pilote.Principale())
			{
				// Names may be separated by ';' or by ','.
				Pilote.Chercher(f, Pilote.Saisie("nice;lyon", "", ""));
				Assert.Equal(2, Pilote.Carte(f).Villes.Count);
				// Triées par Lambert Y : Nice, au sud, d'abord ; Lyon, la dernière, est courante.
				Assert.Equal("Lyon", Courante(f).NomVille);
				// nettoyer clears the map, so the count after the second search comes from the
				// comma-separated text alone.
				Pilote.Appel(f, "nettoyer");
				Pilote.Chercher(f, Pilote.Saisie("nice,lyon", "", ""));
				Assert.Equal(2, Pilote.Carte(f).Villes.Count);
			}
		}

		[Fact]
		public void AccentsTraitsEtCodeInsee()
		{
			using (Form1 f = Pilote.Principale())
			{
				// Accents and the hyphen are matched, and Saint-Étienne gives INSEE 42218.
				Pilote.Chercher(f, Pilote.Saisie("Saint-Étienne", "", ""));
				Assert.Equal("42218", Courante(f).Ci);
				// An INSEE code on its own, 35288, finds Saint-Malo.
				Pilote.Chercher(f, Pilote.Saisie("", "", "35288"));
				Assert.Equal("Saint-Malo", Courante(f).NomVille);
			}
		}

		[Fact]
		public void LaListeGardeLesLignesCochees()
		{
			using (Form1 f = Pilote.Principale())
			{
				List<string> vues = new List<string>();
				Pilote.Chercher(f, delegate(Form d)
				{
					// Postcode 69 alone matches four places, so the dialog shows a list instead of
					// placing a city. The first row fills TbVille.
					Pilote.Saisie("", "69", "")(d);
					ListView liste = Pilote.Champ<ListView>(d, "listView1");
					Assert.True(liste.Visible);
					Assert.Equal(4, liste.Items.Count);
					Assert.Equal(liste.Items[0].Text, Pilote.Champ<TextBox>(d, "TbVille").Text);
					// Focusing row 2 and raising the selection handler copies that row's third
					// column into TbCode. The command reads "Ok" while the list is shown.
					liste.Items[2].Focused = true;
					Pilote.Appel(d, "listView1_SelectedIndexChanged", liste, EventArgs.Empty);
					Assert.Equal(liste.Items[2].SubItems[2].Text, Pilote.Champ<TextBox>(d, "TbCode").Text);
					Assert.Equal("Ok", Pilote.Champ<MenuItem>(d, "menuItem1").Text);
					// On Ok, only the checked rows 0 and 3 are placed.
					liste.Items[0].Checked = true;
					liste.Items[3].Checked = true;
					vues.Add(liste.Items[0].Text);
					vues.Add(liste.Items[3].Text);
					Pilote.Menu(d, "menuItem1");
				});
				ArrayList villes = Pilote.Carte(f).Villes;
				Assert.Equal(2, villes.Count);
				InfoVille a = ((MyPicturebox.PBInfoVille)villes[0]).InfoVille;
				InfoVille b = ((MyPicturebox.PBInfoVille)villes[1]).InfoVille;
				// Placed cities are kept in ascending Lambert Y.
				Assert.True(a.Lambert.Y <= b.Lambert.Y);
				Assert.Contains(a.NomVille, vues);
				Assert.Contains(b.NomVille, vues);

				Pilote.Chercher(f, delegate(Form d)
				{
					// "saint?" lists five matches. Ok with nothing checked adds nothing, so the
					// same list still holds two cities.
					Pilote.Saisie("saint?", "", "")(d);
					Assert.Equal(5, Pilote.Champ<ListView>(d, "listView1").Items.Count);
					Pilote.Menu(d, "menuItem1");
				});
				Assert.Equal(2, villes.Count);
			}
		}

		[Fact]
		public void SansCritereOuSansReponseLesChampsReviennent()
		{
			using (Form1 f = Pilote.Principale())
			{
				string message = null;
				Pilote.Chercher(f, delegate(Form d)
				{
					// Empty criteria raise the warning caught by the message handler and leave the
					// fields editable. A name with no match keeps the list hidden.
					Pilote.Saisie("", "", "")(d);
					Assert.True(Pilote.Champ<TextBox>(d, "TbVille").Enabled);
					Pilote.Saisie("nullepart", "", "")(d);
					Assert.True(Pilote.Champ<TextBox>(d, "TbVille").Enabled);
					Assert.False(Pilote.Champ<ListView>(d, "listView1").Visible);
					d.Close();
				}, Pilote.Message(delegate(string m) { message = m; }));
				Assert.Equal("Veuillez renseigner au moins un critères", message);
				Assert.Empty(Pilote.Carte(f).Villes);
			}
		}

		[Fact]
		public void NouvelleSaisieModifierEtAnnuler()
		{
			using (Form1 f = Pilote.Principale())
			{
				Pilote.Chercher(f, delegate(Form d)
				{
					Pilote.Saisie("", "69", "")(d);
					string cp = Pilote.Champ<TextBox>(d, "TbCp").Text;
					// menuItem6 goes back to entry and keeps the criteria. menuItem3 clears the
					// criteria and the list. menuItem5 cancels without placing anything.
					Pilote.Menu(d, "menuItem6");
					Assert.True(Pilote.Champ<TextBox>(d, "TbVille").Enabled);
					Assert.False(Pilote.Champ<ListView>(d, "listView1").Visible);
					Assert.Equal(cp, Pilote.Champ<TextBox>(d, "TbCp").Text);
					Assert.Equal("Chercher", Pilote.Champ<MenuItem>(d, "menuItem1").Text);
					Pilote.Saisie("", "69", "")(d);
					Pilote.Menu(d, "menuItem3");
					Assert.Equal("", Pilote.Champ<TextBox>(d, "TbCp").Text);
					Assert.Empty(Pilote.Champ<ListView>(d, "listView1").Items);
					Assert.Equal("Chercher", Pilote.Champ<MenuItem>(d, "menuItem1").Text);
					Pilote.Menu(d, "menuItem5");
				});
				Assert.Empty(Pilote.Carte(f).Villes);
			}
		}

		[Fact]
		public void UneVilleDejaPlaceeNEstPasReprise()
		{
			using (Form1 f = Pilote.Principale())
			{
				Pilote.Chercher(f, Pilote.Saisie("paris", "", ""));
				// The same city typed in another case is not placed a second time.
				Pilote.Chercher(f, Pilote.Saisie("PARIS", "", ""));
				Assert.Single(Pilote.Carte(f).Villes);
				// Le texte n'est écrit qu'une fois, quelle que soit sa casse.
				Assert.Equal(new[] { "paris" }, File.ReadAllLines(Pilote.Fichier("saisie")));
			}
		}

		static void Historique(Form1 f, Action<Form> etape, string attendu)
		{
			// Types "avant" in the city field and presses Enter, which opens the history list
			// handled by etape. Once the list closes, it checks what the field holds.
			Pilote.Chercher(f, delegate(Form d)
			{
				Pilote.Texte(d, "TbVille", "avant");
				Pilote.Touche(d, "TbVille_KeyUp", Keys.Enter);
				Assert.Equal(attendu, Pilote.Champ<TextBox>(d, "TbVille").Text);
				d.Close();
			}, etape);
		}

		[Fact]
		public void LHistoriqueRemplitLeChampVille()
		{
			using (Form1 f = Pilote.Principale())
			{
				// The saisie file is written directly. Validating with menuItem1 fills the field
				// with its first line, nice.
				File.WriteAllLines(Pilote.Fichier("saisie"), new[] { "nice", "lyon" });
				Historique(f, delegate(Form l)
				{
					Assert.Equal(2, Pilote.Champ<ListView>(l, "listView1").Items.Count);
					Pilote.Menu(l, "menuItem1");
				}, "nice");
			}
		}

		[Fact]
		public void LHistoriqueAnnuleOuVideLaisseLeChamp()
		{
			using (Form1 f = Pilote.Principale())
			{
				// With no history written in this test, validating picks nothing. After one line
				// is written, menuItem2 cancels. The field keeps "avant" both times.
				Historique(f, delegate(Form l) { Pilote.Menu(l, "menuItem1"); }, "avant");
				File.WriteAllLines(Pilote.Fichier("saisie"), new[] { "nice" });
				Historique(f, delegate(Form l) { Pilote.Menu(l, "menuItem2"); }, "avant");
			}
		}
	}
}
