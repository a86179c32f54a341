/*
 * Searches the calderio database for towns by name, postal code or INSEE code, and returns the
 * chosen InfoVille results through Villes with an OK dialog result. The Chercher menu item runs a
 * search while bchercher is true. Once the result list gets focus it turns into an Ok button that
 * keeps only the checked rows. Before the form closes, the results are sorted by Lambert Y and the
 * town text is appended to the "saisie" file, unless that file already holds it. The resize
 * handler rearranges the controls for 176, 240 or other client widths.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using LearnCell;
using System.IO;
using InputMod;
using eSQL;

namespace Calderio
{
	/// <summary>
	/// Formulaire de recherche des villes.
	/// </summary>
	public class chercher : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label LbVille;
		private System.Windows.Forms.TextBox TbVille;
		private System.Windows.Forms.TextBox TbCp;
		private System.Windows.Forms.Label LbCp;
		private System.Windows.Forms.TextBox TbCode;
		private System.Windows.Forms.Label LbCode;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader Ville;
		private System.Windows.Forms.ColumnHeader ncp;
		private System.Windows.Forms.ColumnHeader nci;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		/// <summary>
		/// Results in reading order; while the list is shown, index i here matches row i of
		/// listView1, which the confirm branch relies on when removing unchecked entries.
		/// </summary>
		private  ArrayList _villes;
		/// <summary>
		/// True: menuItem1 runs a query. False after the list gets focus, so menuItem1 confirms the
		/// checked rows; menuItem3 and menuItem6 set it back.
		/// </summary>
		private bool bchercher=true;
		private IComparer myComparer = new myReverserClass();
		private System.Windows.Forms.PictureBox pictureBox1;

		/// <summary>
		/// Information sur les résultats de la recherche
		/// </summary>
		public ArrayList Villes
		{
			get{return _villes;}
			set{_villes=value;}
		}
		#region initialisation
		public chercher()
		{
			//
			// requis pour la prise en charge du concepteur Windows Forms
			//
			InitializeComponent();
			WindowState=FormWindowState.Maximized;
			
			// The Cp field takes numeric input. The INSEE field is spelled, as Corsican codes hold
			// a letter (2A004), and its value is uppercased when queried.
			InputMod.InputMod.SetInputMode(TbCp,InputMod.InputMod.InputMode.Numbers);
			InputMod.InputMod.SetInputMode(TbCode,InputMod.InputMod.InputMode.Spell);
			
			_villes=new ArrayList();
		}
		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion
		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(chercher));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.LbVille = new System.Windows.Forms.Label();
			this.TbVille = new System.Windows.Forms.TextBox();
			this.TbCp = new System.Windows.Forms.TextBox();
			this.LbCp = new System.Windows.Forms.Label();
			this.TbCode = new System.Windows.Forms.TextBox();
			this.LbCode = new System.Windows.Forms.Label();
			this.listView1 = new System.Windows.Forms.ListView();
			this.Ville = new System.Windows.Forms.ColumnHeader();
			this.ncp = new System.Windows.Forms.ColumnHeader();
			this.nci = new System.Windows.Forms.ColumnHeader();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			this.menuItem1.Text = "Chercher";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			this.menuItem2.MenuItems.Add(this.menuItem3);
			this.menuItem2.MenuItems.Add(this.menuItem6);
			this.menuItem2.MenuItems.Add(this.menuItem4);
			this.menuItem2.MenuItems.Add(this.menuItem5);
			this.menuItem2.Text = "Menu";
			this.menuItem3.Text = "Nouvelle saisie";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			this.menuItem6.Text = "Modifier la saisie";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			this.menuItem4.Text = "-";
			this.menuItem5.Text = "Annuler";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			this.LbVille.BackColor = System.Drawing.Color.White;
			this.LbVille.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.LbVille.ForeColor = System.Drawing.SystemColors.Highlight;
			this.LbVille.Location = new System.Drawing.Point(0, 5);
			this.LbVille.Size = new System.Drawing.Size(53, 21);
			this.LbVille.Text = "Ville :";
			this.TbVille.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.TbVille.Location = new System.Drawing.Point(59, 5);
			this.TbVille.Size = new System.Drawing.Size(242, 28);
			this.TbVille.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TbVille_KeyUp);
			this.TbVille.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TbVille_KeyDown);
			this.TbCp.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.TbCp.Location = new System.Drawing.Point(59, 39);
			this.TbCp.Size = new System.Drawing.Size(69, 28);
			this.LbCp.BackColor = System.Drawing.Color.White;
			this.LbCp.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.LbCp.ForeColor = System.Drawing.SystemColors.Highlight;
			this.LbCp.Location = new System.Drawing.Point(0, 39);
			this.LbCp.Size = new System.Drawing.Size(35, 21);
			this.LbCp.Text = "Cp :";
			this.TbCode.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.TbCode.Location = new System.Drawing.Point(232, 39);
			this.TbCode.Size = new System.Drawing.Size(69, 28);
			this.LbCode.BackColor = System.Drawing.Color.White;
			this.LbCode.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.LbCode.ForeColor = System.Drawing.SystemColors.Highlight;
			this.LbCode.Location = new System.Drawing.Point(162, 39);
			this.LbCode.Size = new System.Drawing.Size(64, 19);
			this.LbCode.Text = "INSEE :";
			this.listView1.CheckBoxes = true;
			this.listView1.Columns.Add(this.Ville);
			this.listView1.Columns.Add(this.ncp);
			this.listView1.Columns.Add(this.nci);
			this.listView1.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Regular);
			this.listView1.FullRowSelect = true;
			this.listView1.Location = new System.Drawing.Point(0, 83);
			this.listView1.Size = new System.Drawing.Size(320, 105);
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.Visible = false;
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			this.listView1.GotFocus += new System.EventHandler(this.listView1_GotFocus);
			this.Ville.Text = "Ville";
			this.Ville.Width = 124;
			this.ncp.Text = "cp";
			this.ncp.Width = 50;
			this.nci.Text = "INSEE";
			this.nci.Width = 50;
			this.pictureBox1.BackColor = System.Drawing.Color.White;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(40, 163);
			this.pictureBox1.Size = new System.Drawing.Size(176, 103);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.TbVille);
			this.Controls.Add(this.TbCp);
			this.Controls.Add(this.TbCode);
			this.Controls.Add(this.LbVille);
			this.Controls.Add(this.LbCp);
			this.Controls.Add(this.LbCode);
			this.Controls.Add(this.listView1);
			this.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Text = "Chercher";
			this.Resize += new System.EventHandler(this.chercher_Resize);
		}
#endregion

#region actions
		
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// Number of town names asked for: 1, or the count of ';'-separated parts. If exactly
			// that many rows come back, the form closes without showing the list.
			int nElemCherche=1;
			Application.DoEvents();
			if (bchercher)
			{
				string sVille=TbVille.Text.ToLower();
				string sCp=TbCp.Text;
				string sCode=TbCode.Text;
			
				TbVille.Enabled=false;
				TbCp.Enabled=false;
				TbCode.Enabled=false;


				// The fields were already disabled above, so Active() is needed here to give them
				// back before returning.
				if (sVille==""&&sCp==""&&sCode=="")
				{
					MessageBox.Show("Veuillez renseigner au moins un critères","Erreur",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
					Active();
					return;
				}
			
				Cursor.Current=Cursors.WaitCursor;
				LearnCell.eSql s=new LearnCell.eSql("Database="+InputMod.InputMod.GetDirectory()+"\\calderio.dat");
				string sSql="SELECT n_com_min,cp,c_com,pop90,pop99,lat,long,lambx,lamby,lib_reg,lib_dpt,calderio.c_dpt,superficie,alt_min,alt_max "+
								"FROM calderio, reg, dpt "+
								"where reg.c_reg = calderio.c_reg and dpt.c_dpt = calderio.c_dpt and ";
				string sOp=" = ";
				string sCondLa="";
				
				//Traitement de la ville

				sVille=sVille.Replace(",",";");
				// Commas become name separators, quotes are doubled for the SQL literal, hyphens
				// become spaces and some lower-case accents are stripped; the text was lowered
				// first so capitals are caught too. Example: "Saint-Étienne" becomes "saint
				// etienne", then "SAINT ETIENNE" to match N_Com_maj.
				sVille=sVille.Replace("'","''");
				sVille=sVille.Replace("-"," ");
				sVille=sVille.Replace("é","e");
				sVille=sVille.Replace("ê","e");
				sVille=sVille.Replace("ë","e");
				sVille=sVille.Replace("è","e");
				sVille=sVille.Replace("ä","a");
				sVille=sVille.Replace("ï","i");
				sVille=sVille.Replace("ç","c");
				sVille=sVille.Replace("ô","o");

				sVille=sVille.ToUpper();				
				if(sVille!="")
				{
					// Greater than zero, so a leading ';' falls to the single-name branch.
					// Example: "NICE;CANNES" gives (N_Com_maj = 'NICE' or N_Com_maj = 'CANNES' ),
					// with nElemCherche 2.
					if(sVille.IndexOf(';')>0)
					{
						string[] sTabVille=sVille.Split(';');
						sSql+="(";
						nElemCherche=sTabVille.Length;
						foreach(string s1 in sTabVille)
						{
							string s2=s1;
							// In each part, '?' becomes the SQL wildcard '%' and switches that
							// part to like; the operator is reset per part.
							if(s2.IndexOf('?')>=0){s2=s1.Replace('?','%');sOp=" like ";}else{sOp=" = ";}
							sSql+="N_Com_maj"+sOp+"'"+s2+"' or ";
						}
						// Removes the trailing " or ", which is 4 characters.
						sSql=sSql.Remove(sSql.Length-4,4);
						sSql+=") ";
					}else
					{
						if(sVille.IndexOf('?')>=0){sVille=sVille.Replace('?','%');sOp=" like ";}
						sSql+="N_Com_maj"+sOp+"'"+sVille+"'";
					}
					// The WHERE text already ends in "and ", so the first condition needs no
					// prefix and later ones need " and ".
					sCondLa=" and ";
				}


				//Traitement du cp
				if(sCp!="")
				{
					// Prefix match: "06" becomes like '06%'.
					sSql+=sCondLa+"calderio.Cp like '"+sCp.Replace("'","''")+"%'";
					sCondLa=" and ";
				}
				
				//Traitement du code insee
				if(sCode!="")
				{
					sSql+=sCondLa+"calderio.C_Com = '"+sCode.ToUpper().Replace("'","''")+"'";
				}

				sSql+=";";

				SqlDataReader sqlDR=s.Select(sSql);
				// At most 100 rows are kept; any further rows are dropped when the reader closes.
				while(sqlDR.Read() && _villes.Count<100)
				{
					InfoVille iv=new InfoVille(sqlDR);
					_villes.Add(iv);
				}
				sqlDR.Close();
				s.Close();

				//Gestion de la liste des resultats
				if(_villes.Count>0)
				{
					//Si un résultat , rendu à la fiche!
					if(_villes.Count==nElemCherche)
					{
						_villes.Sort(myComparer);
						SaveVille();
						DialogResult=DialogResult.OK;
					}else// Sinon, affichage du résultat de recherche multiple
					{	
						listView1.BeginUpdate();
						listView1.Items.Clear();

						foreach(InfoVille iv in _villes)
						{
							ListViewItem lvi=new ListViewItem(iv.NomVille);
							lvi.SubItems.Add(iv.Cp);
							lvi.SubItems.Add(iv.Ci);
							listView1.Items.Add(lvi);
						}
						listView1.EndUpdate();
						// DeActive shows the list; focusing it fires listView1_GotFocus, which
						// switches to confirm mode. The first row is then copied into the text
						// boxes.
						DeActive();
						listView1.Focus();
						listView1.Items[0].Selected=true;
						listView1.Items[0].Focused = true;
						TbVille.Text=listView1.Items[0].SubItems[0].Text;
						TbCp.Text=listView1.Items[0].SubItems[1].Text;
						TbCode.Text=listView1.Items[0].SubItems[2].Text;
					}
				}else //sinon retour au formulaire de saisie
				{
				Active();
				}

				
				Cursor.Current=Cursors.Default;
			}
			else
			{
				if(this.listView1.Items.Count>0)
				{
					// Walks backwards so that RemoveAt does not shift the indexes still to be
					// checked. Sorting comes after, so the _villes and list orders still agree
					// here. With an empty list nothing happens and the form stays open.
					for (int i=this.listView1.Items.Count-1;i>=0;i--)
					{
						ListViewItem lvi=listView1.Items[i];
						if (!lvi.Checked)
						{
							_villes.RemoveAt(i);
						}
					}
					_villes.Sort(myComparer);
					SaveVille();
					DialogResult=DialogResult.OK;
				}

			}


		}

		private void listView1_GotFocus(object sender, System.EventArgs e)
		{
			
			// After this, the next click of menuItem1 confirms the checked rows instead of
			// searching.
			menuItem1.Text="Ok";
			bchercher=false;

		}

#region Menu commun
		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			DialogResult=DialogResult.Cancel;
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			// Clears the results and text boxes, then returns to search mode.
			ClearList();
			bchercher=true;
			menuItem1.Text="Chercher";
			Active();
			this.TbVille.Text="";
			this.TbCp.Text="";
			this.TbCode.Text="";
			TbVille.Focus();
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			// Returns to search mode but keeps the typed criteria, selected for overtyping.
			ClearList();
			bchercher=true;
			menuItem1.Text="Chercher";
			Active();
			TbVille.SelectAll();
			TbVille.Focus();

		}

		private void ClearList()
		{
			_villes.Clear();
			listView1.BeginUpdate();
			listView1.Items.Clear();
			listView1.EndUpdate();
		}
		private void DeActive()
		{
			
			TbVille.Enabled=false;
			TbCp.Enabled=false;
			TbCode.Enabled=false;
			listView1.Visible=true;
			listView1.BringToFront();
		}

		private void Active()
		{
			TbVille.Enabled=true;
			TbCp.Enabled=true;
			TbCode.Enabled=true;
			listView1.Visible=false;
			TbVille.Focus();
		}
#endregion
		
		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// FocusedItem is null when no row has focus, and then the fields are left unchanged.
			ListViewItem lvi=listView1.FocusedItem;
			if(lvi!=null)
			{
				this.TbVille.Text=lvi.SubItems[0].Text;
				this.TbCp.Text=lvi.SubItems[1].Text;
				this.TbCode.Text=lvi.SubItems[2].Text;
			}
		}

		private void chercher_Resize(object sender, System.EventArgs e)
		{
			
			// Centres the picture horizontally and sets its bottom edge on the bottom of the
			// client area.
			this.pictureBox1.Location = new Point((this.ClientSize.Width - this.pictureBox1.Size.Width) /2, this.ClientSize.Height - this.pictureBox1.Height) ;

			// At widths 176 and 240 the three fields are stacked in rows with the list below them;
			// any other width gets the designer's two-row layout.
			switch(ClientSize.Width)
			{
				case 176:
					LbVille.Location=new System.Drawing.Point(0, 5);
					LbVille.Size=new System.Drawing.Size(35, 21);
			
					LbCp.Location=new System.Drawing.Point(0, 32);
					LbCp.Size=new System.Drawing.Size(35, 21);

					LbCode.Location=new System.Drawing.Point(0, 59);
					LbCode.Size=new System.Drawing.Size(46, 19);

					TbVille.Location=new System.Drawing.Point(52, 2);
					TbVille.Size=new System.Drawing.Size(119, 21);

					TbCp.Location=new System.Drawing.Point(52, 29);
					TbCp.Size=new System.Drawing.Size(69, 21);

					TbCode.Location=new System.Drawing.Point(52, 56);
					TbCode.Size=new System.Drawing.Size(69, 21);

					listView1.Location=new Point(0,85);
					listView1.Size=new Size(176,95);
					break;
				case 240:
					LbVille.Location=new System.Drawing.Point(0, 5);
					LbVille.Size=new System.Drawing.Size(53, 21);
			
					LbCp.Location=new System.Drawing.Point(0, 39);
					LbCp.Size=new System.Drawing.Size(35, 21);

					LbCode.Location=new System.Drawing.Point(0, 73);
					LbCode.Size=new System.Drawing.Size(64, 19);

					TbVille.Location=new System.Drawing.Point(88, 5);
					TbVille.Size=new System.Drawing.Size(148, 28);

					TbCp.Location=new System.Drawing.Point(89, 39);
					TbCp.Size=new System.Drawing.Size(69, 28);

					TbCode.Location=new System.Drawing.Point(89, 73);
					TbCode.Size=new System.Drawing.Size(69, 28);

					listView1.Location=new Point(0,119);
					listView1.Size=new Size(240,147);
					break;
				default:
					LbVille.Location=new System.Drawing.Point(0, 5);
					LbVille.Size=new System.Drawing.Size(53, 21);
			
					LbCp.Location=new System.Drawing.Point(0, 39);
					LbCp.Size=new System.Drawing.Size(35, 21);

					LbCode.Location=new System.Drawing.Point(162, 39);
					LbCode.Size=new System.Drawing.Size(64, 19);

					TbVille.Location=new System.Drawing.Point(59, 5);
					TbVille.Size=new System.Drawing.Size(242, 28);

					TbCp.Location=new System.Drawing.Point(59, 39);
					TbCp.Size=new System.Drawing.Size(69, 28);

					TbCode.Location=new System.Drawing.Point(232, 39);
					TbCode.Size=new System.Drawing.Size(69, 28);

					listView1.Location=new Point(0,83);
					listView1.Size=new Size(320,105);
					break;
			}
		}
	
		/// <summary>
		/// Stores TbVille.Text, which holds the typed text after a direct match or the last row
		/// copied from the list in confirm mode. The file is opened in append mode, so entries
		/// build up across searches.
		/// </summary>
		private void SaveVille()
		{
		// creation du fichier des saisies
			if(!VilleExistInFile(TbVille.Text))
			{
				using (StreamWriter sw= new StreamWriter(InputMod.InputMod.GetDirectory()+"\\saisie",true))
				{
					sw.WriteLine(this.TbVille.Text);
				}
			}
		}
		/// <summary>
		/// Lines are compared ignoring case. Any read failure, such as a missing file, is swallowed
		/// and gives false, so the first save creates the file.
		/// </summary>
		private bool VilleExistInFile(string s)
		{
			bool bExist=false;
			try
			{
				using (StreamReader sr= new StreamReader(InputMod.InputMod.GetDirectory()+"\\saisie"))
				{
					while(true)
					{
						string sInFile=sr.ReadLine();
						if(sInFile==null)break;
						if(sInFile.ToUpper()==s.ToUpper())
						{
							bExist=true;
							break;
						}
					}
				}
			}catch(Exception){}
			return bExist;
		}

		private void TbVille_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		private void TbVille_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter opens FormList; on OK its LineSelected replaces the town text.
			if (e.KeyCode==Keys.Enter)
			{
				e.Handled=true;
				FormList fl=new FormList();
				if (fl.ShowDialog()==DialogResult.OK)
				{
					TbVille.Text=fl.LineSelected;
				}
			}
		}

	
#endregion
	}

	/// <summary>
	/// Tri des villes selon la coordonnée Lambert Y.
	/// </summary>
	public class myReverserClass: IComparer  
	{

		// Compare les coordonnées Lambert Y des deux villes sans tenir compte de la casse.
		int IComparer.Compare(Object x, Object y)  
		{
			// The casts throw if an item is not an InfoVille; the Y values are then compared by
			// CaseInsensitiveComparer.
			InfoVille iv0=(InfoVille)x;
			InfoVille iv1=(InfoVille)y;
			return( (new CaseInsensitiveComparer()).Compare(iv0.Lambert.Y, iv1.Lambert.Y) );
		}

	}
}
