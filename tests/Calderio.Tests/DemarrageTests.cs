/*
 * Checks through Pilote that the main window opens on a visible 600 by 600 map image with spl
 * hidden, and that the map and panel2 follow each new client size.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Calderio.Tests
{
	public class DemarrageTests
	{
		[Fact]
		public void LaFenetrePrincipaleOuvreSurLaCarte()
		{
			using (Form1 f = Pilote.Principale())
			{
				MyPicturebox carte = Pilote.Carte(f);
				Assert.NotNull(carte.Image);
				Assert.Equal(new Size(600, 600), carte.Image.Size);
				Assert.True(carte.Visible);
				Assert.False(Pilote.Champ<Form>(f, "spl").Visible);
			}
		}

		[Fact]
		public void LaDispositionSuitLaTailleDeLaFenetre()
		{
			using (Form1 f = Pilote.Principale())
			{
				MyPicturebox carte = Pilote.Carte(f);
				Panel panel2 = Pilote.Champ<Panel>(f, "panel2");
				// Each size is asserted right after it is set, so the layout must follow
				// ClientSize at once.
				f.ClientSize = new Size(176, 180);
				Assert.Equal(f.ClientSize, carte.Size);
				f.ClientSize = new Size(240, 294);
				Assert.Equal(new Size(240, 245), carte.Size);
				Assert.False(panel2.Visible);
				// Only this wide window shows panel2, leaving the map 182 wide.
				f.ClientSize = new Size(320, 186);
				Assert.Equal(new Size(182, 186), carte.Size);
				Assert.True(panel2.Visible);
				f.ClientSize = new Size(320, 400);
				Assert.Equal(new Size(320, 327), carte.Size);
				Assert.False(panel2.Visible);
			}
		}
	}
}
