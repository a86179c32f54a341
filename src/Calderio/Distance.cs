/*
 * Shows a table of great-circle distances in kilometres between every pair of cities held by the
 * given picture box. The constructor measures text with a Graphics of the form to size the
 * columns, then adds one row per city whose cells follow the same city order as the columns, so
 * the table is square. Both menu items close the form with DialogResult OK, and resizing keeps the
 * list filling the client area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Calderio
{
	public class Distance : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;

		private MyPicturebox _myPB;
		private System.Windows.Forms.MainMenu mainMenu1;

		public Distance(MyPicturebox myPB)
		{
			int PX_INTER_COLONNES = 12;
			Graphics g = this.CreateGraphics ();

			InitializeComponent();
			this.WindowState = FormWindowState.Maximized;

			_myPB = myPB;
			
			// Clear drops the designer's placeholder row and any columns, so the column 0 added
			// next lines up with the row names.
			listView1.Clear();

			ColumnHeader colName;

			// La colonne 0 ne contient pas de nom de ville
			colName = new ColumnHeader();
			colName.Text = "    ";
			colName.Width = 50;
			listView1.Columns.Add(colName);

			int maxWidthName = 50;
			ListViewItem item;
			double lon1;
			double lat1;
			double lon2;
			double lat2;
			double dist;
			double radius = 6378.0;
			Font police = new Font("Nina", 9.0f, FontStyle.Regular);

			// On calcule pour chaque ville
			foreach (MyPicturebox.PBInfoVille villeMarker in _myPB.Villes)
			{
				SizeF size = g.MeasureString ("000.000", police);
				// Each city column is at least as wide as a three-decimal distance plus the gap.
				int minWidth = (int) size.Width + PX_INTER_COLONNES;
				colName = new ColumnHeader();
				colName.Text = villeMarker.InfoVille.NomVille;
				colName.Width  = (int) (g.MeasureString(colName.Text, police)).Width
					             + PX_INTER_COLONNES;
				
				if (colName.Width < minWidth)
					colName.Width = minWidth;
				listView1.Columns.Add(colName);
				
				// On crée la ligne (1ere colonne = nom de la ville)
				item = new ListViewItem(villeMarker.InfoVille.NomVille);
				
				// On rajoute en colonne les distances
				foreach (MyPicturebox.PBInfoVille anotherVille in _myPB.Villes)
				{
					// Degrees times pi/180 give radians.
					lon1 = anotherVille.InfoVille.Coordonnees.Longitude*0.017453292519943295;
					lon2 = villeMarker.InfoVille.Coordonnees.Longitude*0.017453292519943295;
					lat1 = villeMarker.InfoVille.Coordonnees.Latitude*0.017453292519943295;
					lat2 = anotherVille.InfoVille.Coordonnees.Latitude*0.017453292519943295;
	
					dist = 0;
					// Identical points get 0 without calling ArcCos.
					if ((lat1 != lat2) || ((lon2-lon1) != 0.0))
					{
						// Spherical law of cosines on a 6378 km sphere, e.g. two equator points 1
						// degree of longitude apart give cos 0.01745, ArcCos 0.01745 rad, about
						// 111.3 km.
						dist = radius*MyMath.ArcCos(Math.Cos(lat1)*Math.Cos(lat2)*Math.Cos(lon2-lon1)+Math.Sin(lat1)*Math.Sin(lat2));
					}
					item.SubItems.Add(dist.ToString("0.###"));
				}
				listView1.Items.Add(item);

				size = g.MeasureString (item.Text, police);
				int nameWidth = (int) size.Width + PX_INTER_COLONNES;
				
				if (nameWidth > maxWidthName)
					maxWidthName = nameWidth;
			}
			
			// Column 0 takes the widest measured name plus the gap, never under 50 pixels.
			listView1.Columns[0].Width = maxWidthName;
			police.Dispose();
			g.Dispose();

		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		private void InitializeComponent()
		{
			ListViewItem item1 = new ListViewItem();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.listView1 = new System.Windows.Forms.ListView();
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			this.menuItem1.Text = "Fermer";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			this.menuItem2.MenuItems.Add(this.menuItem3);
			this.menuItem2.Text = "Menu";
			this.menuItem3.Text = "Fermer";
			this.menuItem3.Click += new System.EventHandler(this.menuItem1_Click);
			this.listView1.Font = new Font("Nina", 8, FontStyle.Regular);
			this.listView1.FullRowSelect = true;
			item1.Text = "toto";
			item1.SubItems.Add ("titi");
			this.listView1.Items.Add (item1);
			this.listView1.Location = new System.Drawing.Point(0, 0);
			this.listView1.Size = new System.Drawing.Size(176, 180);
			this.listView1.View = System.Windows.Forms.View.Details;
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Controls.Add(this.listView1);
			this.Menu = this.mainMenu1;
			this.Text = "Distance (km)";
			this.Resize += new System.EventHandler(this.Distance_Resize);
		}
		#endregion

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void Distance_Resize(object sender, System.EventArgs e)
		{
			listView1.Size = this.ClientSize;
		}


	}
}
