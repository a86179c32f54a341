/*
 * Drives the main form's map through its key and menu handlers. Most tests check the visible part
 * of the 600 by 600 map image: arrow scrolling in map mode, city-to-city moves in city mode, zoom
 * limits, the info sheet, reset and department outlines. Cities are placed through a search dialog
 * filled by Pilote.Saisie. The last tests cover the projection of a known Lambert point, the About
 * splash and Quit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Calderio.Tests
{
	public class CarteTests
	{
		/// <summary>
		/// RecZone is the part of the image, in image pixels, that is drawn over the whole control.
		/// </summary>
		static Rectangle Vue(MyPicturebox carte)
		{
			return Pilote.Champ<Rectangle>(carte, "RecZone");
		}

		static Form1 AvecVilles(string villes)
		{
			// Opens the main form and runs one search with the given names, leaving those cities
			// on the map.
			Form1 f = Pilote.Principale();
			Pilote.Chercher(f, Pilote.Saisie(villes, "", ""));
			return f;
		}

		[Fact]
		public void EnModeCarteLesFlechesDefilentJusquAuxBords()
		{
			using (Form1 f = Pilote.Principale())
			{
				MyPicturebox carte = Pilote.Carte(f);
				Rectangle depart = Vue(carte);
				// The view starts at the image's top-left corner, so Up and Left cannot move it
				// any further.
				Assert.Equal(Point.Empty, depart.Location);
				Pilote.Touche(f, "Form1_KeyDown", Keys.Up);
				Pilote.Touche(f, "Form1_KeyDown", Keys.Left);
				Assert.Equal(Point.Empty, Vue(carte).Location);
				Pilote.Touche(f, "Form1_KeyDown", Keys.Down);
				Pilote.Touche(f, "Form1_KeyDown", Keys.Right);
				// Le pas est la taille de la vue sur celle de l'image, fois 100.
				Assert.Equal(new Point(depart.Width * 100 / 600, depart.Height * 100 / 600), Vue(carte).Location);
				// Thirty steps are more than enough to reach the far corner. DansImage then pins
				// the view at 600 minus its size on each axis.
				for (int i = 0; i < 30; i++)
				{
					Pilote.Touche(f, "Form1_KeyDown", Keys.Down);
					Pilote.Touche(f, "Form1_KeyDown", Keys.Right);
				}
				Assert.Equal(new Point(600 - depart.Width, 600 - depart.Height), Vue(carte).Location);
			}
		}

		[Fact]
		public void EnModeVilleLesFlechesPassentDeVilleEnVille()
		{
			using (Form1 f = AvecVilles("paris;lyon;nice"))
			{
				MyPicturebox carte = Pilote.Carte(f);
				Label ville = Pilote.Champ<Label>(f, "TbVille");
				// After the search, the last city in south-to-north order, Paris, is current at
				// index 2.
				Assert.Equal(2, carte.CurrentIndex);
				// Enter switches to city mode, and the two menu checkmarks follow that mode.
				Pilote.Touche(f, "Form1_KeyDown", Keys.Enter);
				Assert.True(carte.ModeVille);
				Assert.True(Pilote.Champ<MenuItem>(f, "menuItem16").Checked);
				Assert.False(Pilote.Champ<MenuItem>(f, "menuItem15").Checked);
				// Triées du sud au nord : Nice, Lyon, Paris ; après Paris, on revient à Nice.
				Pilote.Touche(f, "Form1_KeyDown", Keys.Up);
				Assert.Equal(0, carte.CurrentIndex);
				Assert.Equal("Nice", ville.Text);
				// The view is centred so that Nice's image position XYA falls at its middle point.
				Rectangle vue = Vue(carte);
				Point nice = carte.CurrentVille.XYA;
				Assert.Equal(nice, new Point(vue.X + vue.Width / 2, vue.Y + vue.Height / 2));
				// Right and Down step backwards through the list: from index 0 they wrap to Paris,
				// then go back to Lyon.
				Pilote.Touche(f, "Form1_KeyDown", Keys.Right);
				Assert.Equal("Paris", ville.Text);
				Pilote.Touche(f, "Form1_KeyDown", Keys.Down);
				Assert.Equal("Lyon", ville.Text);
				Pilote.Menu(f, "menuItem15");
				Assert.False(carte.ModeVille);
				Assert.True(Pilote.Champ<MenuItem>(f, "menuItem15").Checked);
				// Choosing map mode a second time keeps map mode. menuItem16 is the way back to
				// city mode.
				Pilote.Menu(f, "menuItem15");
				Assert.False(carte.ModeVille);
				Pilote.Menu(f, "menuItem16");
				Assert.True(carte.ModeVille);
			}
		}

		[Fact]
		public void LeZoomGardeLeCentreEtSesBornes()
		{
			using (Form1 f = AvecVilles("lyon"))
			{
				MyPicturebox carte = Pilote.Carte(f);
				Rectangle depart = Vue(carte);
				// Integer division keeps the centre of the halved view within one pixel of this
				// point.
				Point centre = new Point(depart.X + depart.Width / 2, depart.Y + depart.Height / 2);
				Pilote.Touche(f, "Form1_KeyDown", Keys.D5);
				Rectangle vue = Vue(carte);
				Assert.Equal(new Size(depart.Width / 2, depart.Height / 2), vue.Size);
				Assert.True(Math.Abs(vue.X + vue.Width / 2 - centre.X) <= 1);
				// La ville reste à sa place : son point dessiné revient à sa position sur l'image.
				carte.Refresh();
				MyPicturebox.PBInfoVille lyon = carte.CurrentVille;
				// XY is the city's position in control pixels. Scaling it by vue.Width /
				// ClientSize.Width and adding vue.X maps it back to image pixels, which must match
				// XYA within the pixel lost to integer truncation.
				Assert.True(Math.Abs(vue.X + lyon.XY.X * vue.Width / carte.ClientSize.Width - lyon.XYA.X) <= 1);
				Assert.True(Math.Abs(vue.Y + lyon.XY.Y * vue.Height / carte.ClientSize.Height - lyon.XYA.Y) <= 1);
				// From a half view, the first zoom-in reaches a quarter. The second is stopped by
				// Zoomer's floor, a quarter of the scale-1 size.
				Pilote.Menu(f, "menuItem7");
				Pilote.Menu(f, "menuItem7");
				Assert.Equal(new Size(depart.Width / 4, depart.Height / 4), Vue(carte).Size);
				// Each zoom-out doubles the view, up to the full 600 pixels. DansImage then moves
				// it to 0,0.
				for (int i = 0; i < 6; i++)
					Pilote.Menu(f, "menuItem5");
				Assert.Equal(new Rectangle(0, 0, 600, 600), Vue(carte));
			}
		}

		[Fact]
		public void InfosMontreLaFicheQuiDefileDansSesBornes()
		{
			using (Form1 f = AvecVilles("lyon"))
			{
				// panel1 is the city sheet. menuItem1 shows it in place of the map, and the
				// command's text changes to "Carte" for the way back.
				Panel fiche = Pilote.Champ<Panel>(f, "panel1");
				Pilote.Menu(f, "menuItem1");
				Assert.True(fiche.Visible);
				Assert.False(Pilote.Carte(f).Visible);
				Assert.Equal("Carte", Pilote.Champ<MenuItem>(f, "menuItem1").Text);
				Assert.Equal("47.87 km²", Pilote.Champ<Label>(f, "tbSuperficie").Text.Trim());
				Assert.Equal("162 m", Pilote.Champ<Label>(f, "tbHmin").Text.Trim());
				Assert.Equal("69123", Pilote.Champ<Label>(f, "lbInsee1").Text);
				// Down scrolls the sheet until its bottom edge meets the bottom of the form's
				// client area, and stops there. Up brings it back to the top at 0.
				for (int i = 0; i < 20; i++)
					Pilote.Touche(f, "Form1_KeyDown", Keys.Down);
				Assert.Equal(f.ClientSize.Height - fiche.Height, fiche.Location.Y);
				for (int i = 0; i < 20; i++)
					Pilote.Touche(f, "Form1_KeyDown", Keys.Up);
				Assert.Equal(0, fiche.Location.Y);
				Pilote.Menu(f, "menuItem1");
				Assert.False(fiche.Visible);
				Assert.True(Pilote.Carte(f).Visible);
			}
		}

		[Fact]
		public void ReinitEnleveLesVillesEtVideLaFiche()
		{
			using (Form1 f = AvecVilles("paris;lyon"))
			{
				bool redessinee = false;
				// The handler records that the map was invalidated for a repaint after D3.
				Pilote.Carte(f).Invalidated += delegate { redessinee = true; };
				Pilote.Touche(f, "Form1_KeyDown", Keys.D3);
				Assert.True(redessinee);
				Assert.Empty(Pilote.Carte(f).Villes);
				Assert.Equal(-1, Pilote.Carte(f).CurrentIndex);
				// Every label of the sheet and of the main form is emptied.
				foreach (string champ in new[] { "TbVille", "TbCp", "TbCi", "tbDpt", "TbPop90", "tbPop99", "TbLatitude", "tbLongitude", "tbSuperficie", "tbHmin", "tbHmax", "lbVille", "lbCp1", "lbInsee1", "lbDpt1", "lbPop901", "lbPop991", "lbLat1", "lbLong1" })
					Assert.Equal("", Pilote.Champ<Label>(f, champ).Text);
			}
		}

		[Fact]
		public void LesDepartementsSontLusEtDessinesUneFois()
		{
			// Lyon and Villeurbanne are both in department 69. D6 turns outlines on, and the
			// outline must be loaded and marked drawn once, even though two cities need it.
			using (Form1 f = AvecVilles("lyon;villeurbanne"))
			{
				MyPicturebox carte = Pilote.Carte(f);
				Pilote.Touche(f, "Form1_KeyDown", Keys.D6);
				Assert.True(carte.ShowDep);
				Assert.True(Pilote.Champ<MenuItem>(f, "menuItem13").Checked);
				string[][][] points = Pilote.Champ<string[][][]>(carte, "DepPoint");
				string[][] rhone = points[69];
				// The outline file for 69 has seven lines, one point per line.
				Assert.Equal(7, rhone.Length);
				Assert.True(Pilote.Champ<bool[]>(carte, "DepDrawed")[69]);
				// A repaint resets DepDrawed but finds DepPoint[69] already filled. The same array
				// is reused, and the file is not read again.
				carte.Refresh();
				Assert.Same(rhone, points[69]);
				// No placed city is in department 42, so its entry is never loaded.
				Assert.Null(points[42]);
				Pilote.Menu(f, "menuItem13");
				Assert.False(carte.ShowDep);
				Assert.False(Pilote.Champ<MenuItem>(f, "menuItem13").Checked);
			}
		}

		[Fact]
		public void CalcPlaceUnPointLambertConnu()
		{
			// (6500, 21500) is the middle of the Lambert extent, which runs from 500 to 12500 in x
			// and from 15500 to 27500 in y.
			InfoVille iv = new InfoVille();
			iv.Lambert = new Point(6500, 21500);
			MyPicturebox.PBInfoVille pb = new MyPicturebox.PBInfoVille(iv);
			Assert.Equal(Point.Empty, pb.XYA);
			// Within 0,0,600,600 the point maps to x = (6500-500)*600/12000 = 300 and y =
			// (27500-21500)*600/12000 = 300.
			pb.Zonea = new Rectangle(0, 0, 600, 600);
			pb.Zone = new Rectangle(10, 20, 300, 300);
			Assert.Equal(new Point(300, 300), pb.XYA);
			// Within 10,20,300,300 the same halves give 10+150 and 20+150.
			Assert.Equal(new Point(160, 170), pb.XY);
			// A city without an InfoVille keeps Point.Empty, even with both zones set.
			MyPicturebox.PBInfoVille vide = new MyPicturebox.PBInfoVille(null);
			vide.Zonea = pb.Zonea;
			vide.Zone = pb.Zone;
			Assert.Equal(Point.Empty, vide.XY);
		}

		[Fact]
		public void AProposMontreLAccueilQuUneToucheFerme()
		{
			using (Form1 f = Pilote.Principale())
			{
				Form accueil = null;
				bool clavier = false;
				// menuItem12 opens the splash, and the handler inspects it while it is open.
				Pilote.Dialogues(delegate { Pilote.Menu(f, "menuItem12"); }, delegate(Form a)
				{
					accueil = a;
					// Le dialogue doit avoir le clavier pour qu'une touche le ferme.
					clavier = a.Focused;
					Assert.IsType<Splash>(a);
					// The picture is rebuilt to fit the dialog width: a 320-wide dialog gets a 320
					// by 240 image, and a 176-wide one gets 176 by 220.
					a.Width = 320;
					Assert.Equal(new Size(320, 240), Pilote.Champ<PictureBox>(a, "pictureBox1").Image.Size);
					a.Width = 176;
					Assert.Equal(new Size(176, 220), Pilote.Champ<PictureBox>(a, "pictureBox1").Image.Size);
					Pilote.Touche(a, "Splash_KeyDown", Keys.A);
				});
				Assert.True(clavier);
				Assert.False(accueil.Visible);
			}
		}

		[Fact]
		public void QuitterTermineLeProgramme()
		{
			Form1 f = new Form1();
			// Quit is chosen inside the message loop, posted with BeginInvoke once the form has
			// loaded. Application.Run returns only if the command really ends the loop.
			f.Load += delegate { f.BeginInvoke((MethodInvoker)delegate { Pilote.Menu(f, "menuItem10"); }); };
			Application.Run(f);
			Assert.True(f.IsDisposed || !f.Visible);
		}
	}
}
