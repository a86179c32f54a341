/*
 * Lets the user pick one line from a list. On construction, every line of the file "saisie" in the
 * InputMod.GetDirectory folder becomes a row, and the first row is selected and focused. "Ok"
 * stores the focused row's text in LineSelected and ends with DialogResult.OK. "Annuler", or Ok
 * with no focused row, ends with Cancel. Any read error is swallowed, which leaves an empty list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using InputMod;
namespace Calderio
{
	/// <summary>
	/// Description résumée de FormList.
	/// </summary>
	public class FormList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private string _lineSelected;
		private System.Windows.Forms.MainMenu mainMenu1;
		public string LineSelected
		{
			get
			{
				return _lineSelected;
			}
		}
		public FormList()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
			WindowState = FormWindowState.Maximized;
			FillListview();
		}


		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose (disposing);
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// listView1
			// 
			this.listView1.Columns.Add(this.columnHeader1);
			this.listView1.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.listView1.ForeColor = System.Drawing.SystemColors.Highlight;
			this.listView1.FullRowSelect = true;
			this.listView1.Location = new System.Drawing.Point(0, -20);
			this.listView1.Size = new System.Drawing.Size(176, 201);
			this.listView1.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "ColumnHeader";
			this.columnHeader1.Width = 176;
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Ok";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Annuler";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// FormList
			// 
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Controls.Add(this.listView1);
			this.Menu = this.mainMenu1;
			this.Text = "Ville";
			this.Resize += new System.EventHandler(this.FormList_Resize);

		}
		#endregion

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			validate();
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void FormList_Resize(object sender, System.EventArgs e)
		{
			// The list is pushed above the client top so its column header is out of view. Its
			// height grows by the same amount, so its bottom edge stays at the client bottom. For
			// a 240x294 client this gives location (0,-25) and size 240x319.
			int toadd=-25;
			if (ClientSize.Width == 176)
				toadd=-20;
			listView1.Location=new Point(0,toadd);
			listView1.Size=new Size(ClientSize.Width,ClientSize.Height-toadd);
			columnHeader1.Width=listView1.ClientSize.Width;
		}
		private void validate()
		{
			if (listView1.FocusedItem!=null)
			{
				// The focused row is taken, not the selected one. FillListview focuses row 0, so
				// Ok works without a tap.
				_lineSelected=listView1.FocusedItem.Text;
				DialogResult=DialogResult.OK;
			}
			else
			{
				DialogResult=DialogResult.Cancel;
			}
		}
		private void FillListview()
		{
			listView1.Items.Clear();
			try
			{
				using (StreamReader sr=new StreamReader(InputMod.InputMod.GetDirectory()+"\\saisie"))
				{
					string line;
					while ((line=sr.ReadLine())!=null)
					{
						ListViewItem lvi=new ListViewItem(line);
						listView1.Items.Add(lvi);
					}
				}
			}
			catch (Exception)
			{
			}
			if (listView1.Items.Count>0)
			{
				listView1.Items[0].Selected=true;
				listView1.Items[0].Focused=true;
			}
		}
	}
}
