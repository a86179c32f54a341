/*
 * Hosts a town map and a town detail sheet, and ties them to the current phone cell. Towns reach
 * pictureBox1.Villes in two ways: from the search dialog in chercher, or from the current cell,
 * which GetInfoVilleByCell resolves through two database files. Each path then sets CurrentIndex,
 * centers, refreshes and calls SetInformation, which copies the current town into both the full
 * panel1 labels and the compact panel2 labels. A two-second timer polls the cell into lbCell, and
 * a flag guards it against re-entry. Form1_Resize lays out controls for fixed screen sizes. Menu
 * items and digit keys call the same helper methods.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Calderio
{
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MainMenu mainMenu1;

		/// <summary>
		/// Shown in the constructor before InitializeComponent and hidden in Form1_Load, so it
		/// stays up while the controls are built.
		/// </summary>
		private Splash spl = new Splash();
		/// <summary>
		/// Re-entrancy guard for timer1_Tick. GetInfoVilleByCell calls Application.DoEvents, which
		/// can dispatch another Tick while the first is still running. That nested tick sees true
		/// and returns without work.
		/// </summary>
		private bool TimerRuning = false;

		private bool SwapVille = true;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label TbVille;
		private System.Windows.Forms.Label lbCP;
		private System.Windows.Forms.Label TbCp;
		private System.Windows.Forms.Label lbCI;
		private System.Windows.Forms.Label TbCi;
		private System.Windows.Forms.Label lbPop90;
		private System.Windows.Forms.Label TbPop90;
		private System.Windows.Forms.Label lbLat;
		private System.Windows.Forms.Label TbLatitude;
		private System.Windows.Forms.Label lbLong;
		private System.Windows.Forms.Label tbLongitude;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItem11;
		/// <summary>
		/// Map control that owns the town list (Villes), the selection (CurrentIndex,
		/// CurrentVille), the Carte/Ville mode and the department overlay flag that this form
		/// toggles.
		/// </summary>
		private MyPicturebox pictureBox1;
		private System.Windows.Forms.Label tbDpt;
		private System.Windows.Forms.Label lbDpt;
		private System.Windows.Forms.Label tbPop99;
		private System.Windows.Forms.Label lbPop99;
		private int centrex;
		private int centrey;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.MenuItem menuItem17;
		/// <summary>
		/// Filled by LearnCell.Cell.GetCurrentCell on each tick, and read by GetInfoVilleByCell
		/// through its Id.
		/// </summary>
		private LearnCell.Cell.sCell currCell;
		/// <summary>
		/// Holds the last cell handled by the timer. A database lookup runs only when currCell.Id
		/// differs from this Id.
		/// </summary>
		private LearnCell.Cell.sCell OldcurrCell;
		private System.Windows.Forms.Label lbCell;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem18;
		/// <summary>
		/// True while the map is shown and false while panel1's detail sheet is shown. It decides
		/// whether Up and Down pan the map or scroll the sheet, and cell updates happen only while
		/// it is true.
		/// </summary>
		private bool isMap;
		private System.Windows.Forms.Label tbSuperficie;
		private System.Windows.Forms.Label lbSuperficie;
		private System.Windows.Forms.Label tbHmin;
		private System.Windows.Forms.Label lbHmin;
		private System.Windows.Forms.Label tbHmax;
		private System.Windows.Forms.Label lbHmax;
		private System.Windows.Forms.MenuItem menuItem19;
		private System.Windows.Forms.MenuItem menuItem20;
		/// <summary>
		/// Whether lbCell is shown after a successful cell read. CellVisible toggles it, and
		/// menuItem20's check mirrors it.
		/// </summary>
		private bool AffCellule = true;
		/// <summary>
		/// Compact detail column beside the 182-pixel-wide map. Form1_Resize and menuItem1_Click
		/// show it only when the client height is 186.
		/// </summary>
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label lbPop901;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label lbInsee1;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label lbCp1;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label lbVille;
		private System.Windows.Forms.Label lbDpt1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lbPop991;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lbLat1;
		private System.Windows.Forms.Label lbLong1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label2;
    
		/// <summary>
		/// The splash is shown first, and DoEvents lets it paint before the slow
		/// InitializeComponent call. InitializeComponent attaches the Resize handler, so the size
		/// change from maximizing can run Form1_Resize for the actual screen.
		/// </summary>
		public Form1()
		{
			spl.Show();
			Application.DoEvents();
			InitializeComponent();
			WindowState = FormWindowState.Maximized;
			SwapVille = true;
			isMap = true;
			pictureBox1.Location = new Point(0,0);

			centrex = ClientSize.Width/2;
			centrey = ClientSize.Height/2;
			this.currCell = new LearnCell.Cell.sCell();
			// Enabling the timer before OldcurrCell is created does no harm. Ticks are only
			// delivered once Application.Run starts the message loop, which happens after the
			// constructor returns.
			this.timer1.Enabled = true;
			this.OldcurrCell = new LearnCell.Cell.sCell();

		}
  
		protected override void  Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem19 = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuItem20 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem18 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.TbLatitude = new System.Windows.Forms.Label();
			this.tbLongitude = new System.Windows.Forms.Label();
			this.lbLong = new System.Windows.Forms.Label();
			this.lbLat = new System.Windows.Forms.Label();
			this.lbPop99 = new System.Windows.Forms.Label();
			this.tbPop99 = new System.Windows.Forms.Label();
			this.lbDpt = new System.Windows.Forms.Label();
			this.tbDpt = new System.Windows.Forms.Label();
			this.TbVille = new System.Windows.Forms.Label();
			this.lbCP = new System.Windows.Forms.Label();
			this.TbCp = new System.Windows.Forms.Label();
			this.lbCI = new System.Windows.Forms.Label();
			this.TbCi = new System.Windows.Forms.Label();
			this.lbPop90 = new System.Windows.Forms.Label();
			this.TbPop90 = new System.Windows.Forms.Label();
			this.tbSuperficie = new System.Windows.Forms.Label();
			this.lbSuperficie = new System.Windows.Forms.Label();
			this.tbHmin = new System.Windows.Forms.Label();
			this.lbHmin = new System.Windows.Forms.Label();
			this.tbHmax = new System.Windows.Forms.Label();
			this.lbHmax = new System.Windows.Forms.Label();
			this.lbCell = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer();
			this.panel2 = new System.Windows.Forms.Panel();
			this.lbPop901 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.lbInsee1 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.lbCp1 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.lbVille = new System.Windows.Forms.Label();
			this.lbDpt1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.lbPop991 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lbLat1 = new System.Windows.Forms.Label();
			this.lbLong1 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.pictureBox1 = new Calderio.MyPicturebox();
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			this.menuItem1.Text = "Infos";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			this.menuItem2.MenuItems.Add(this.menuItem3);
			this.menuItem2.MenuItems.Add(this.menuItem19);
			this.menuItem2.MenuItems.Add(this.menuItem8);
			this.menuItem2.MenuItems.Add(this.menuItem4);
			this.menuItem2.MenuItems.Add(this.menuItem18);
			this.menuItem2.MenuItems.Add(this.menuItem14);
			this.menuItem2.MenuItems.Add(this.menuItem6);
			this.menuItem2.MenuItems.Add(this.menuItem13);
			this.menuItem2.MenuItems.Add(this.menuItem9);
			this.menuItem2.MenuItems.Add(this.menuItem11);
			this.menuItem2.MenuItems.Add(this.menuItem12);
			this.menuItem2.MenuItems.Add(this.menuItem10);
			this.menuItem2.Text = "Menu";
			this.menuItem3.Text = "Chercher...	1";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			this.menuItem19.MenuItems.Add(this.menuItem17);
			this.menuItem19.MenuItems.Add(this.menuItem20);
			this.menuItem19.Text = "Cellule";
			this.menuItem17.Text = "MéOuKChui	2";
			this.menuItem17.Click += new System.EventHandler(this.menuItem17_Click);
			this.menuItem20.Checked = true;
			this.menuItem20.Text = "Visible	8";
			this.menuItem20.Click += new System.EventHandler(this.menuItem20_Click);
			this.menuItem8.Text = "Réinit.	3";
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
			this.menuItem4.Text = "-";
			this.menuItem18.MenuItems.Add(this.menuItem5);
			this.menuItem18.MenuItems.Add(this.menuItem7);
			this.menuItem18.Text = "Zoom";
			this.menuItem5.Text = "Zoom -	4";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			this.menuItem7.Text = "Zoom +	5";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			this.menuItem14.MenuItems.Add(this.menuItem15);
			this.menuItem14.MenuItems.Add(this.menuItem16);
			this.menuItem14.Text = "Direction	Click";
			this.menuItem15.Checked = true;
			this.menuItem15.Text = "Carte";
			this.menuItem15.Click += new System.EventHandler(this.menuItem15_Click);
			this.menuItem16.Text = "Ville";
			this.menuItem16.Click += new System.EventHandler(this.menuItem16_Click);
			this.menuItem6.Text = "-";
			this.menuItem13.Text = "Dept.	6";
			this.menuItem13.Click += new System.EventHandler(this.menuItem13_Click);
			this.menuItem9.Text = "Distances...	7";
			this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click);
			this.menuItem11.Text = "-";
			this.menuItem12.Text = "A propos ...";
			this.menuItem12.Click += new System.EventHandler(this.menuItem12_Click);
			this.menuItem10.Text = "Quitter";
			this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
			this.panel1.Controls.Add(this.lbHmax);
			this.panel1.Controls.Add(this.tbHmax);
			this.panel1.Controls.Add(this.lbHmin);
			this.panel1.Controls.Add(this.tbHmin);
			this.panel1.Controls.Add(this.lbSuperficie);
			this.panel1.Controls.Add(this.tbSuperficie);
			this.panel1.Controls.Add(this.TbPop90);
			this.panel1.Controls.Add(this.lbPop90);
			this.panel1.Controls.Add(this.TbCi);
			this.panel1.Controls.Add(this.lbCI);
			this.panel1.Controls.Add(this.TbCp);
			this.panel1.Controls.Add(this.lbCP);
			this.panel1.Controls.Add(this.TbVille);
			this.panel1.Controls.Add(this.tbDpt);
			this.panel1.Controls.Add(this.lbDpt);
			this.panel1.Controls.Add(this.tbPop99);
			this.panel1.Controls.Add(this.lbPop99);
			this.panel1.Controls.Add(this.lbLat);
			this.panel1.Controls.Add(this.lbLong);
			this.panel1.Controls.Add(this.tbLongitude);
			this.panel1.Controls.Add(this.TbLatitude);
			this.panel1.Controls.Add(this.pictureBox2);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Size = new System.Drawing.Size(320, 323);
			this.panel1.Visible = false;
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(0, 0);
			this.pictureBox2.Size = new System.Drawing.Size(320, 186);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.TbLatitude.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.TbLatitude.Location = new System.Drawing.Point(121, 194);
			this.TbLatitude.Size = new System.Drawing.Size(115, 22);
			this.TbLatitude.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.tbLongitude.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.tbLongitude.Location = new System.Drawing.Point(121, 225);
			this.tbLongitude.Size = new System.Drawing.Size(115, 22);
			this.tbLongitude.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lbLong.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.lbLong.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lbLong.Location = new System.Drawing.Point(4, 225);
			this.lbLong.Size = new System.Drawing.Size(90, 22);
			this.lbLong.Text = "Longitude :";
			this.lbLat.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.lbLat.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lbLat.Location = new System.Drawing.Point(4, 194);
			this.lbLat.Size = new System.Drawing.Size(76, 22);
			this.lbLat.Text = "Latitude :";
			this.lbPop99.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.lbPop99.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lbPop99.Location = new System.Drawing.Point(4, 163);
			this.lbPop99.Size = new System.Drawing.Size(104, 22);
			this.lbPop99.Text = "Pop. (1999) :";
			this.tbPop99.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.tbPop99.Location = new System.Drawing.Point(121, 163);
			this.tbPop99.Size = new System.Drawing.Size(115, 22);
			this.tbPop99.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lbDpt.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.lbDpt.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lbDpt.Location = new System.Drawing.Point(4, 101);
			this.lbDpt.Size = new System.Drawing.Size(113, 22);
			this.lbDpt.Text = "Département :";
			this.tbDpt.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.tbDpt.Location = new System.Drawing.Point(121, 101);
			this.tbDpt.Size = new System.Drawing.Size(115, 22);
			this.tbDpt.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.TbVille.Font = new System.Drawing.Font("Nina", 10F, System.Drawing.FontStyle.Bold);
			this.TbVille.Location = new System.Drawing.Point(4, 0);
			this.TbVille.Size = new System.Drawing.Size(233, 24);
			this.TbVille.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lbCP.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.lbCP.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lbCP.Location = new System.Drawing.Point(4, 39);
			this.lbCP.Size = new System.Drawing.Size(102, 22);
			this.lbCP.Text = "Code postal :";
			this.TbCp.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.TbCp.Location = new System.Drawing.Point(121, 39);
			this.TbCp.Size = new System.Drawing.Size(172, 22);
			this.TbCp.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lbCI.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.lbCI.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lbCI.Location = new System.Drawing.Point(4, 70);
			this.lbCI.Size = new System.Drawing.Size(104, 22);
			this.lbCI.Text = "Code INSEE :";
			this.TbCi.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.TbCi.Location = new System.Drawing.Point(121, 70);
			this.TbCi.Size = new System.Drawing.Size(115, 22);
			this.TbCi.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lbPop90.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.lbPop90.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lbPop90.Location = new System.Drawing.Point(4, 132);
			this.lbPop90.Size = new System.Drawing.Size(104, 22);
			this.lbPop90.Text = "Pop. (1990) :";
			this.TbPop90.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.TbPop90.Location = new System.Drawing.Point(121, 132);
			this.TbPop90.Size = new System.Drawing.Size(115, 22);
			this.TbPop90.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.tbSuperficie.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.tbSuperficie.Location = new System.Drawing.Point(121, 256);
			this.tbSuperficie.Size = new System.Drawing.Size(115, 22);
			this.tbSuperficie.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lbSuperficie.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.lbSuperficie.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lbSuperficie.Location = new System.Drawing.Point(4, 256);
			this.lbSuperficie.Size = new System.Drawing.Size(70, 22);
			this.lbSuperficie.Text = "Superficie :";
			this.tbHmin.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.tbHmin.Location = new System.Drawing.Point(121, 287);
			this.tbHmin.Size = new System.Drawing.Size(115, 22);
			this.tbHmin.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lbHmin.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.lbHmin.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lbHmin.Location = new System.Drawing.Point(4, 287);
			this.lbHmin.Size = new System.Drawing.Size(87, 22);
			this.lbHmin.Text = "Altitude Min. :";
			this.tbHmax.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.tbHmax.Location = new System.Drawing.Point(121, 315);
			this.tbHmax.Size = new System.Drawing.Size(115, 22);
			this.tbHmax.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lbHmax.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.lbHmax.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lbHmax.Location = new System.Drawing.Point(4, 315);
			this.lbHmax.Size = new System.Drawing.Size(84, 22);
			this.lbHmax.Text = "Altitude Max. :";
			this.lbCell.BackColor = System.Drawing.SystemColors.InactiveCaption;
			this.lbCell.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Regular);
			this.lbCell.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lbCell.Location = new System.Drawing.Point(0, 246);
			this.lbCell.Size = new System.Drawing.Size(240, 20);
			this.lbCell.Text = "Init cellule ...";
			this.timer1.Interval = 2000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			this.panel2.BackColor = System.Drawing.SystemColors.Control;
			this.panel2.Controls.Add(this.label2);
			this.panel2.Controls.Add(this.label4);
			this.panel2.Controls.Add(this.lbLong1);
			this.panel2.Controls.Add(this.lbLat1);
			this.panel2.Controls.Add(this.label1);
			this.panel2.Controls.Add(this.lbPop991);
			this.panel2.Controls.Add(this.label3);
			this.panel2.Controls.Add(this.lbDpt1);
			this.panel2.Controls.Add(this.lbVille);
			this.panel2.Controls.Add(this.label6);
			this.panel2.Controls.Add(this.lbCp1);
			this.panel2.Controls.Add(this.label8);
			this.panel2.Controls.Add(this.lbInsee1);
			this.panel2.Controls.Add(this.label10);
			this.panel2.Controls.Add(this.lbPop901);
			this.panel2.Location = new System.Drawing.Point(183, 0);
			this.panel2.Size = new System.Drawing.Size(137, 186);
			this.lbPop901.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Regular);
			this.lbPop901.Location = new System.Drawing.Point(59, 92);
			this.lbPop901.Size = new System.Drawing.Size(78, 22);
			this.lbPop901.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.label10.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Bold);
			this.label10.ForeColor = System.Drawing.SystemColors.Highlight;
			this.label10.Location = new System.Drawing.Point(0, 92);
			this.label10.Size = new System.Drawing.Size(67, 22);
			this.label10.Text = "Pop. 90 :";
			this.lbInsee1.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Regular);
			this.lbInsee1.Location = new System.Drawing.Point(59, 46);
			this.lbInsee1.Size = new System.Drawing.Size(78, 22);
			this.lbInsee1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.label8.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Bold);
			this.label8.ForeColor = System.Drawing.SystemColors.Highlight;
			this.label8.Location = new System.Drawing.Point(0, 48);
			this.label8.Size = new System.Drawing.Size(55, 22);
			this.label8.Text = "INSEE :";
			this.lbCp1.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Regular);
			this.lbCp1.Location = new System.Drawing.Point(35, 24);
			this.lbCp1.Size = new System.Drawing.Size(102, 22);
			this.lbCp1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.label6.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Bold);
			this.label6.ForeColor = System.Drawing.SystemColors.Highlight;
			this.label6.Location = new System.Drawing.Point(0, 24);
			this.label6.Size = new System.Drawing.Size(40, 22);
			this.label6.Text = "CP :";
			this.lbVille.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Regular);
			this.lbVille.Location = new System.Drawing.Point(0, 0);
			this.lbVille.Size = new System.Drawing.Size(137, 24);
			this.lbVille.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lbDpt1.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Regular);
			this.lbDpt1.Location = new System.Drawing.Point(35, 68);
			this.lbDpt1.Size = new System.Drawing.Size(102, 22);
			this.lbDpt1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.label3.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Bold);
			this.label3.ForeColor = System.Drawing.SystemColors.Highlight;
			this.label3.Location = new System.Drawing.Point(0, 70);
			this.label3.Size = new System.Drawing.Size(40, 22);
			this.label3.Text = "Dpt :";
			this.lbPop991.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Regular);
			this.lbPop991.Location = new System.Drawing.Point(59, 114);
			this.lbPop991.Size = new System.Drawing.Size(78, 22);
			this.lbPop991.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.label1.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Bold);
			this.label1.ForeColor = System.Drawing.SystemColors.Highlight;
			this.label1.Location = new System.Drawing.Point(0, 114);
			this.label1.Size = new System.Drawing.Size(67, 22);
			this.label1.Text = "Pop. 99:";
			this.lbLat1.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Regular);
			this.lbLat1.Location = new System.Drawing.Point(35, 132);
			this.lbLat1.Size = new System.Drawing.Size(102, 22);
			this.lbLat1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lbLong1.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Regular);
			this.lbLong1.Location = new System.Drawing.Point(44, 154);
			this.lbLong1.Size = new System.Drawing.Size(93, 22);
			this.lbLong1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.label4.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Bold);
			this.label4.ForeColor = System.Drawing.SystemColors.Highlight;
			this.label4.Location = new System.Drawing.Point(-2, 154);
			this.label4.Size = new System.Drawing.Size(55, 22);
			this.label4.Text = "Long. :";
			this.label2.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Bold);
			this.label2.ForeColor = System.Drawing.SystemColors.Highlight;
			this.label2.Location = new System.Drawing.Point(0, 132);
			this.label2.Size = new System.Drawing.Size(40, 22);
			this.label2.Text = "Lat. :";
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.ShowDep = false;
			this.pictureBox1.Size = new System.Drawing.Size(182, 186);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.lbCell);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Text = "MéOuKCé";
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
			this.Load += new System.EventHandler(this.Form1_Load);
		}
		#endregion

		#region Point d'entrée

		/// <summary>
		/// Entry point: runs the message loop with a new main form until Application.Exit is called
		/// from menuItem10.
		/// </summary>
		static void Main() 
		{
			Application.Run(new Form1());
		}

		#endregion
    
		#region Menu
    
		/// <summary>
		/// Toggles between map view and detail sheet. The menu text always names the view the next
		/// click will switch to. On return to the map, panel2 comes back only at client height 186,
		/// the same rule Form1_Resize uses.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			if (isMap)
			{
				isMap = false;
				menuItem1.Text = "Carte";
				this.pictureBox1.Visible = false;
				this.panel2.Visible = false;
				this.panel1.Visible = true;
				return;
			}
      
			isMap = true;
			menuItem1.Text = "Infos";
			this.panel1.Visible = false;
			this.pictureBox1.Visible = true;
			if (ClientSize.Height == 186)
				this.panel2.Visible = true;
		}

		/// <summary>
		/// Digit keys 1 to 8 mirror the shortcuts shown after the tab in the menu texts, and call
		/// the same helpers as the menu clicks. Each key is tested separately, and only one can
		/// match per event.
		/// </summary>
		private void Form1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.D1) 
				this.chercher();
			if (e.KeyCode == Keys.D2) 
				this.Meoukchui();
			if (e.KeyCode == Keys.D4) 
				pictureBox1.ZoomMoins();
			if (e.KeyCode == Keys.D5) 
				pictureBox1.ZoomPlus();
			if (e.KeyCode == Keys.D3) 
				nettoyer();
			if (e.KeyCode == Keys.D6) 
				ShowDep();
			if (e.KeyCode == Keys.D7) 
				this.Distance();
			if (e.KeyCode == Keys.D8) 
				this.CellVisible();

			if (e.KeyCode == Keys.Up) 
			{
				if (isMap)
				{
					pictureBox1.Up();
					SetInformation();
				}
				else
				{
					// In the detail view, Up moves panel1 10 pixels down, clamped so its top never
					// goes below the form's top. For example, Y -25 becomes -15, and Y -5 would
					// become 5, which is clamped to 0.
					int newpos;
					newpos = this.panel1.Location.Y;
					newpos = newpos + 10;
					if (newpos>0)
						newpos = 0;
					this.panel1.Location = new System.Drawing.Point(0, newpos);
					// pictureBox2 is a child of panel1. Moving it by the opposite amount keeps its
					// on-screen position at 0, so the background image stays fixed while the
					// labels scroll over it.
					this.pictureBox2.Location = new System.Drawing.Point(0, -newpos);
				}
			}
			if (e.KeyCode == Keys.Down) 
			{
				if (isMap)
				{
					pictureBox1.Down();
					SetInformation();
				}
				else
				{
					// Down scrolls the other way, with a floor of client height minus panel
					// height. For example, with height 266 and panel 343 the floor is -77, so Y
					// -70 goes to -80 and is clamped to -77.
					int newpos;
					newpos = this.panel1.Location.Y;
					newpos = newpos - 10;
					if (newpos<this.ClientSize.Height - this.panel1.Size.Height)
						newpos = this.ClientSize.Height - this.panel1.Size.Height;
					this.panel1.Location = new System.Drawing.Point(0, newpos);
					this.pictureBox2.Location = new System.Drawing.Point(0, -newpos);
				}
			}
			// Left and Right pan the map in either view, then refresh the labels from whatever
			// town is current.
			if (e.KeyCode == Keys.Left) 
			{
				pictureBox1.Left();
				SetInformation();
			}
			if (e.KeyCode == Keys.Right) 
			{
				pictureBox1.Right();
				SetInformation();
			}
			if (e.KeyCode == Keys.Enter) 
			{
				SwapMode();
			}
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			this.chercher();
		}

		/// <summary>
		/// DoEvents lets the menu or key repaint finish before the modal search opens. Each
		/// returned town is compared by Ci with towns already on the map, and only towns not yet
		/// present are added. CurrentIndex ends on the last new town. Centering and refresh happen
		/// only if at least one was added. For example, if the results are A and B and A is already
		/// present, only B is added, selected and centered. If every result is present, nothing
		/// changes.
		/// </summary>
		private void chercher()
		{
			Application.DoEvents();
			chercher search = new chercher();
			if (search.ShowDialog() == DialogResult.OK)
			{
				bool DoCenter = false;
				foreach(InfoVille iv in search.Villes)
				{
					bool exist = false;
					foreach(MyPicturebox.PBInfoVille pi in pictureBox1.Villes)
					{
						if (pi.InfoVille.Ci == iv.Ci)
						{
							exist = true;
							break;
						}
					}
					if (!exist)
					{
						int index =	pictureBox1.Villes.Add(new MyPicturebox.PBInfoVille(iv));
						pictureBox1.CurrentIndex = index;
						DoCenter = true;
					}
				}
				if (DoCenter)
				{
					pictureBox1.Center();
					pictureBox1.Refresh();
					SetInformation();
				}
			}
		}
    
		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			pictureBox1.ZoomMoins();
		}

		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			pictureBox1.ZoomPlus();
		}

		/// <summary>
		/// Resets the map and both detail panels. The town list is emptied, every label in panel1
		/// and panel2 is blanked, the map goes back to the origin, and CurrentIndex -1 leaves no
		/// current town. lbCell is not touched, so the cell status line stays visible.
		/// </summary>
		private void nettoyer()
		{
			pictureBox1.Villes.Clear();
			TbVille.Text = "";
			TbCp.Text = "";
			TbCi.Text = "";
			tbDpt.Text = "";
			TbPop90.Text = "";
			tbPop99.Text = "";
			TbLatitude.Text = "";
			tbLongitude.Text = "";
			tbSuperficie.Text = "";
			tbHmin.Text="";
			tbHmax.Text="";
  
			lbVille.Text = "";
			lbCp1.Text = "";
			lbInsee1.Text = "";
			lbDpt1.Text = "";
			lbPop901.Text = "";
			lbPop991.Text = "";
			lbLat1.Text = "";
			lbLong1.Text = ""; 

			pictureBox1.Location = new Point(0,0);
			pictureBox1.CurrentIndex = -1;
			pictureBox1.Refresh();
			// Recomputed from the map size here, while the constructor uses the client size.
			centrex = pictureBox1.Size.Width /2;
			centrey = pictureBox1.Size.Height /2;
		}

		private void menuItem8_Click(object sender, System.EventArgs e)
		{
			nettoyer();
		}

		private void menuItem10_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}


		/// <summary>
		/// Hides the splash opened in the constructor once the form has loaded.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			spl.Hide();
		}
    
		/// <summary>
		/// The About item reuses the splash class as a modal dialog with a fresh instance, separate
		/// from the startup one.
		/// </summary>
		private void menuItem12_Click(object sender, System.EventArgs e)
		{
			new Splash().ShowDialog();
		}
    
		/// <summary>
		/// Does nothing when the current town has no InfoVille, so the labels keep the previous
		/// town's values. The full panel gets eleven fields. The compact panel copies eight of the
		/// already formatted texts, without area or altitudes, so both panels always show identical
		/// strings.
		/// </summary>
		private void SetInformation()
		{
			if (pictureBox1.CurrentVille.InfoVille!=null)
			{
				// superficie is divided by 100 before being formatted with the km² suffix. For
				// example, 4150 becomes 41.5.
				float ha = (float)pictureBox1.CurrentVille.InfoVille.superficie / 100;
				
				
				TbVille.Text = pictureBox1.CurrentVille.InfoVille.NomVille;
				TbCp.Text = pictureBox1.CurrentVille.InfoVille.Cp;
				TbCi.Text = pictureBox1.CurrentVille.InfoVille.Ci;
				tbDpt.Text = pictureBox1.CurrentVille.InfoVille.Dpt.ToString();
				TbPop90.Text = pictureBox1.CurrentVille.InfoVille.Pop90.ToString("### ### ###");
				tbPop99.Text =pictureBox1.CurrentVille.InfoVille.Pop99.ToString("### ### ###");
				TbLatitude.Text = pictureBox1.CurrentVille.InfoVille.Coordonnees.Latitude.ToString();
				tbLongitude.Text = pictureBox1.CurrentVille.InfoVille.Coordonnees.Longitude.ToString();
				tbSuperficie.Text = ha.ToString("### ### ##0.00 km²");
				tbHmin.Text=pictureBox1.CurrentVille.InfoVille.HMin.ToString("### ### ##0 m");
				tbHmax.Text=pictureBox1.CurrentVille.InfoVille.HMax.ToString("### ### ##0 m");

				lbVille.Text = TbVille.Text;
				lbCp1.Text = TbCp.Text;
				lbInsee1.Text = TbCi.Text;
				lbDpt1.Text = tbDpt.Text;
				lbPop901.Text = TbPop90.Text;
				lbPop991.Text = tbPop99.Text; 
				lbLat1.Text = TbLatitude.Text;
				lbLong1.Text = tbLongitude.Text; 
			}
		}

		/// <summary>
		/// Flips the map's department overlay and keeps menuItem13's check in step. Key 6 and the
		/// menu item both come here, so the two cannot drift apart.
		/// </summary>
		private void ShowDep()
		{
			pictureBox1.ShowDep = !pictureBox1.ShowDep;
			this.menuItem13.Checked = pictureBox1.ShowDep;
		}
    
		private void menuItem13_Click(object sender, System.EventArgs e)
		{
			ShowDep();
		}

		/// <summary>
		/// Asks the map to switch mode, refreshes the labels, then checks exactly one of Carte and
		/// Ville to match ModeVille.
		/// </summary>
		private void SwapMode()
		{
			pictureBox1.SwapMode();
			SetInformation();
			if (pictureBox1.ModeVille)
			{
				this.menuItem15.Checked = false;
				this.menuItem16.Checked = true;
			}
			else
			{
				this.menuItem15.Checked = true;
				this.menuItem16.Checked = false;
			}
		}

		/// <summary>
		/// Clicking the mode that is already checked does nothing. Only choosing the other mode
		/// calls SwapMode, so these items act like radio buttons.
		/// </summary>
		private void menuItem15_Click(object sender, System.EventArgs e)
		{
			if (!(menuItem15.Checked))
				SwapMode();
		}

		private void menuItem16_Click(object sender, System.EventArgs e)
		{
			if (!(menuItem16.Checked))
				SwapMode();
		}

		/// <summary>
		/// Resolves the current cell to a town. Returns 0 when found (iv replaced), -1 when the
		/// cell is known but its INSEE code is not in calderio.dat (iv.Ci set), -2 when the id is
		/// not numeric or not in cell.dat (iv null), and -3 when the id is "0" (iv null). The
		/// caller must pass a non-null iv, because the -1 path writes into it.
		/// </summary>
		private int GetInfoVilleByCell(ref InfoVille iv)
		{
			// Pumps pending messages before the synchronous database work. This is also why
			// timer1_Tick needs its TimerRuning guard.
			Application.DoEvents();
			int res=0;
			if (this.currCell.Id != "0")
			{
				long cellId;
				// Only the parsed number is placed into the query text, never the raw Id string.
				if (!long.TryParse(this.currCell.Id, out cellId))
				{
					iv = null;
					return -2;
				}
				// cell.dat maps a cell_id to a town code (c_com). calderio.dat holds the towns and
				// is read with a join below. Both files are in InputMod.GetDirectory().
				LearnCell.eSql eSqlite = new LearnCell.eSql("Database=" + InputMod.InputMod.GetDirectory() + @"\cell.dat" );
				eSQL.SqlDataReader dr = eSqlite.Select("select c_com from cell where cell_id = " + cellId.ToString() + ";");
				// The second query joins calderio with reg and dpt. A town whose region or
				// department row is missing reads as not found and gives -1.
				if (dr.Read())
				{
					LearnCell.eSql eSqlite2 = new LearnCell.eSql("Database=" + InputMod.InputMod.GetDirectory() + @"\calderio.dat");
					eSQL.SqlDataReader dr2 = eSqlite2.Select("SELECT " +
						"n_com_min,cp,c_com,pop90,pop99,lat,long,lambx,lamby,lib_reg,lib_dpt, calderio.c_dpt,superficie,alt_min,alt_max "+
						"FROM calderio, reg, dpt " +
						"where calderio.C_Com = "+ dr.GetInt32(0).ToString() + 
						" and reg.c_reg = calderio.c_reg and dpt.c_dpt = calderio.c_dpt;");
					if (dr2.Read())
					{
						iv = new InfoVille(dr2);
						res = 0;
					}
					else
					{
						iv.Ci = dr.GetInt32(0).ToString();
						res=-1; 
					}
					// Each reader is closed before its connection, and the inner pair before the
					// outer reader.
					dr2.Close();
					eSqlite2.Close();
				}
				else
				{
					iv = null; 
					res=-2; 
				}
				dr.Close();
				eSqlite.Close();
			}
			else
			{
				iv = null; 
				res=-3; 
			}
			return res;
		}

		/// <summary>
		/// menuItem17.Enabled is cleared by timer1_Tick when the cell cannot be read, so key 2 is
		/// blocked as well as the menu. The wait cursor covers both database lookups.
		/// </summary>
		private void Meoukchui()
		{
			if (this.menuItem17.Enabled)
			{
				InfoVille iv = new InfoVille();
				Cursor.Current = Cursors.WaitCursor;
				int retour = this.GetInfoVilleByCell(ref iv);
				Cursor.Current = Cursors.Default;
				switch(retour)
				{
					// Unlike chercher, this adds the town without comparing Ci with towns already
					// on the map, then selects, centers and shows it.
					case 0:
						int index =	pictureBox1.Villes.Add(new MyPicturebox.PBInfoVille(iv));
						pictureBox1.CurrentIndex = index;
						pictureBox1.Center();
						pictureBox1.Refresh();
						SetInformation();
						break;
					// Each return code from GetInfoVilleByCell gets its own message box. Only -1
					// can read iv, because that path sets iv.Ci.
					case -1:
						MessageBox.Show("Code INSEE : " + iv.Ci + " inconnu dans la base");
						break;
					case -2:
						MessageBox.Show("Cellule : " + this.currCell.Id + " inconnue dans la base");
						break;
					case -3:
						MessageBox.Show("Erreur sur CellTrack.dll, peut-être un problème de signature ?");
						break;
				}
			}
		}

		private void menuItem17_Click(object sender, System.EventArgs e)
		{
			Meoukchui();
		}

		/// <summary>
		/// Chooses a layout from the client width: 176, 240, or otherwise by height. Height 186
		/// gets the narrow map plus panel2, and any other size gets the 320-wide layout.
		/// pictureBox2 always fills the client area. panel2 is hidden first and shown again only in
		/// the 186 branch. Each branch places every panel1 label, so no position from a previous
		/// layout survives.
		/// </summary>
		private void Form1_Resize(object sender, System.EventArgs e)
		{
			this.pictureBox2.Size = this.ClientSize;
			this.panel2.Visible = false;
			switch(this.ClientSize.Width)
			{
				case 176: // QVGA
					this.panel1.Size = new System.Drawing.Size(176, 243);
					this.pictureBox1.Size = this.ClientSize;

					this.TbVille.Size = new System.Drawing.Size(169, 21);

					// Compact rows sit 22 pixels apart from 27 (27 + 9 × 22 = 225 for the tenth
					// row, Altitude Max.), with values at x 91. The other layouts use 31-pixel
					// rows from 39 (39 + 9 × 31 = 318), with values at x 121.
					this.lbCP.Location = new System.Drawing.Point(4, 27);
					this.lbCP.Size = new System.Drawing.Size(76, 15);
					this.lbCI.Location = new System.Drawing.Point(4, 49);
					this.lbCI.Size = new System.Drawing.Size(76, 15);
					this.lbDpt.Location = new System.Drawing.Point(4, 71);
					this.lbDpt.Size = new System.Drawing.Size(85, 15);
					this.lbPop90.Location = new System.Drawing.Point(4, 93);
					this.lbPop90.Size = new System.Drawing.Size(80, 15);
					this.lbPop99.Location = new System.Drawing.Point(4, 115);
					this.lbPop99.Size = new System.Drawing.Size(80, 15);
					this.lbLat.Location = new System.Drawing.Point(4, 137);
					this.lbLat.Size = new System.Drawing.Size(60, 15);
					this.lbLong.Location = new System.Drawing.Point(4, 159);
					this.lbLong.Size = new System.Drawing.Size(68, 15);
					this.lbSuperficie.Location = new System.Drawing.Point(4, 181);
					this.lbSuperficie.Size = new System.Drawing.Size(84, 15);
					this.lbHmin.Location = new System.Drawing.Point(4, 203);
					this.lbHmin.Size = new System.Drawing.Size(84, 15);
					this.lbHmax.Location = new System.Drawing.Point(4, 225);
					this.lbHmax.Size = new System.Drawing.Size(84, 15);

					this.TbCp.Location = new System.Drawing.Point(91, 27);
					this.TbCp.Size = new System.Drawing.Size(79, 15);
					this.TbCi.Location = new System.Drawing.Point(91, 49);
					this.TbCi.Size = new System.Drawing.Size(79, 15);
					this.tbDpt.Location = new System.Drawing.Point(91, 71);
					this.tbDpt.Size = new System.Drawing.Size(79, 15);
					this.TbPop90.Location = new System.Drawing.Point(91, 93);
					this.TbPop90.Size = new System.Drawing.Size(79, 15);
					this.tbPop99.Location = new System.Drawing.Point(91, 115);
					this.tbPop99.Size = new System.Drawing.Size(79, 15);
					this.TbLatitude.Location = new System.Drawing.Point(91, 137);
					this.TbLatitude.Size = new System.Drawing.Size(79, 15);
					this.tbLongitude.Location = new System.Drawing.Point(91, 159);
					this.tbLongitude.Size = new System.Drawing.Size(79, 15);
					this.tbSuperficie.Location = new System.Drawing.Point(91, 181);
					this.tbSuperficie.Size = new System.Drawing.Size(79, 15);
					this.tbHmin.Location = new System.Drawing.Point(91, 203);
					this.tbHmin.Size = new System.Drawing.Size(79, 15);
					this.tbHmax.Location = new System.Drawing.Point(91, 225);
					this.tbHmax.Size = new System.Drawing.Size(79, 15);
					this.lbCell.Visible = true;
					this.lbCell.Size = new System.Drawing.Size(176, 15);
					this.lbCell.Location = new System.Drawing.Point(0, 185);
					break;
				case 240: // QVGA 90°
					this.panel1.Size = new System.Drawing.Size(240, 343);
					// The map is 240 × 245 and lbCell sits at y 246, just below it.
					this.pictureBox1.Size = new System.Drawing.Size(240, 245);

					this.TbVille.Size = new System.Drawing.Size(233, 24);

					this.lbCP.Location = new System.Drawing.Point(4, 39);
					this.lbCP.Size = new System.Drawing.Size(102, 22);
					this.lbCI.Location = new System.Drawing.Point(4, 70);
					this.lbCI.Size = new System.Drawing.Size(104, 22);
					this.lbDpt.Location = new System.Drawing.Point(4, 101);
					this.lbDpt.Size = new System.Drawing.Size(113, 22);
					this.lbPop90.Location = new System.Drawing.Point(4, 132);
					this.lbPop90.Size = new System.Drawing.Size(104, 22);
					this.lbPop99.Location = new System.Drawing.Point(4, 163);
					this.lbPop99.Size = new System.Drawing.Size(104, 22);
					this.lbLat.Location = new System.Drawing.Point(4, 194);
					this.lbLat.Size = new System.Drawing.Size(76, 22);
					this.lbLong.Location = new System.Drawing.Point(4, 225);
					this.lbLong.Size = new System.Drawing.Size(90, 22);
					this.lbSuperficie.Location = new System.Drawing.Point(4, 256);
					this.lbSuperficie.Size = new System.Drawing.Size(90, 22);
					this.lbHmin.Location = new System.Drawing.Point(4, 287);
					this.lbHmin.Size = new System.Drawing.Size(113, 22);
					this.lbHmax.Location = new System.Drawing.Point(4, 318);
					this.lbHmax.Size = new System.Drawing.Size(113, 22);

					this.TbCp.Location = new System.Drawing.Point(121, 39);
					this.TbCp.Size = new System.Drawing.Size(115, 22);
					this.TbCi.Location = new System.Drawing.Point(121, 70);
					this.TbCi.Size = new System.Drawing.Size(115, 22);
					this.tbDpt.Location = new System.Drawing.Point(121, 101);
					this.tbDpt.Size = new System.Drawing.Size(115, 22);
					this.TbPop90.Location = new System.Drawing.Point(121, 132);
					this.TbPop90.Size = new System.Drawing.Size(115, 22);
					this.tbPop99.Location = new System.Drawing.Point(121, 163);
					this.tbPop99.Size = new System.Drawing.Size(115, 22);
					this.TbLatitude.Location = new System.Drawing.Point(121, 194);
					this.TbLatitude.Size = new System.Drawing.Size(115, 22);
					this.tbLongitude.Location = new System.Drawing.Point(121, 225);
					this.tbLongitude.Size = new System.Drawing.Size(115, 22);
					this.tbSuperficie.Location = new System.Drawing.Point(121, 256);
					this.tbSuperficie.Size = new System.Drawing.Size(115, 22);
					this.tbHmin.Location = new System.Drawing.Point(121, 287);
					this.tbHmin.Size = new System.Drawing.Size(115, 22);
					this.tbHmax.Location = new System.Drawing.Point(121, 318);
					this.tbHmax.Size = new System.Drawing.Size(115, 22);
					this.lbCell.Size = new System.Drawing.Size(240, 20);
					this.lbCell.Location = new System.Drawing.Point(0, 246);
					this.lbCell.Visible = true;
					break;
				// Any width other than 176 or 240 falls here. Height 186 selects the side-panel
				// layout. Every other height uses the 320 × 327 map, and both place lbCell at y
				// 166.
				default:
					if (this.ClientSize.Height==186) // VGA 90°
					{
						this.panel1.Size = new System.Drawing.Size(320, 343);
						this.pictureBox1.Size = new System.Drawing.Size(182, 186);
						this.panel2.Visible = true;

						this.TbVille.Size = new System.Drawing.Size(233, 24);

						this.lbCP.Location = new System.Drawing.Point(4, 39);
						this.lbCP.Size = new System.Drawing.Size(102, 22);
						this.lbCI.Location = new System.Drawing.Point(4, 70);
						this.lbCI.Size = new System.Drawing.Size(104, 22);
						this.lbDpt.Location = new System.Drawing.Point(4, 101);
						this.lbDpt.Size = new System.Drawing.Size(113, 22);
						this.lbPop90.Location = new System.Drawing.Point(4, 132);
						this.lbPop90.Size = new System.Drawing.Size(104, 22);
						this.lbPop99.Location = new System.Drawing.Point(4, 163);
						this.lbPop99.Size = new System.Drawing.Size(104, 22);
						this.lbLat.Location = new System.Drawing.Point(4, 194);
						this.lbLat.Size = new System.Drawing.Size(76, 22);
						this.lbLong.Location = new System.Drawing.Point(4, 225);
						this.lbLong.Size = new System.Drawing.Size(90, 22);
						this.lbSuperficie.Location = new System.Drawing.Point(4, 256);
						this.lbSuperficie.Size = new System.Drawing.Size(90, 22);
						this.lbHmin.Location = new System.Drawing.Point(4, 287);
						this.lbHmin.Size = new System.Drawing.Size(113, 22);
						this.lbHmax.Location = new System.Drawing.Point(4, 318);
						this.lbHmax.Size = new System.Drawing.Size(113, 22);

						this.TbCp.Location = new System.Drawing.Point(121, 39);
						this.TbCp.Size = new System.Drawing.Size(176, 22);
						this.TbCi.Location = new System.Drawing.Point(121, 70);
						this.TbCi.Size = new System.Drawing.Size(176, 22);
						this.tbDpt.Location = new System.Drawing.Point(121, 101);
						this.tbDpt.Size = new System.Drawing.Size(176, 22);
						this.TbPop90.Location = new System.Drawing.Point(121, 132);
						this.TbPop90.Size = new System.Drawing.Size(176, 22);
						this.tbPop99.Location = new System.Drawing.Point(121, 163);
						this.tbPop99.Size = new System.Drawing.Size(176, 22);
						this.TbLatitude.Location = new System.Drawing.Point(121, 194);
						this.TbLatitude.Size = new System.Drawing.Size(176, 22);
						this.tbLongitude.Location = new System.Drawing.Point(121, 225);
						this.tbLongitude.Size = new System.Drawing.Size(176, 22);
						this.tbSuperficie.Location = new System.Drawing.Point(121, 256);
						this.tbSuperficie.Size = new System.Drawing.Size(176, 22);
						this.tbHmin.Location = new System.Drawing.Point(121, 287);
						this.tbHmin.Size = new System.Drawing.Size(176, 22);
						this.tbHmax.Location = new System.Drawing.Point(121, 318);
						this.tbHmax.Size = new System.Drawing.Size(176, 22);
						this.lbCell.Size = new System.Drawing.Size(320, 20);
						this.lbCell.Location = new System.Drawing.Point(0, 166);
						this.lbCell.Visible = true;
					}
					else	//VGA
					{
						this.panel1.Size = new System.Drawing.Size(320, 343);
						this.pictureBox1.Size = new System.Drawing.Size(320, 327);

						this.TbVille.Size = new System.Drawing.Size(233, 24);

						this.lbCP.Location = new System.Drawing.Point(4, 39);
						this.lbCP.Size = new System.Drawing.Size(102, 22);
						this.lbCI.Location = new System.Drawing.Point(4, 70);
						this.lbCI.Size = new System.Drawing.Size(104, 22);
						this.lbDpt.Location = new System.Drawing.Point(4, 101);
						this.lbDpt.Size = new System.Drawing.Size(113, 22);
						this.lbPop90.Location = new System.Drawing.Point(4, 132);
						this.lbPop90.Size = new System.Drawing.Size(104, 22);
						this.lbPop99.Location = new System.Drawing.Point(4, 163);
						this.lbPop99.Size = new System.Drawing.Size(104, 22);
						this.lbLat.Location = new System.Drawing.Point(4, 194);
						this.lbLat.Size = new System.Drawing.Size(76, 22);
						this.lbLong.Location = new System.Drawing.Point(4, 225);
						this.lbLong.Size = new System.Drawing.Size(90, 22);
						this.lbSuperficie.Location = new System.Drawing.Point(4, 256);
						this.lbSuperficie.Size = new System.Drawing.Size(90, 22);
						this.lbHmin.Location = new System.Drawing.Point(4, 287);
						this.lbHmin.Size = new System.Drawing.Size(113, 22);
						this.lbHmax.Location = new System.Drawing.Point(4, 318);
						this.lbHmax.Size = new System.Drawing.Size(113, 22);

						this.TbCp.Location = new System.Drawing.Point(121, 39);
						this.TbCp.Size = new System.Drawing.Size(176, 22);
						this.TbCi.Location = new System.Drawing.Point(121, 70);
						this.TbCi.Size = new System.Drawing.Size(176, 22);
						this.tbDpt.Location = new System.Drawing.Point(121, 101);
						this.tbDpt.Size = new System.Drawing.Size(176, 22);
						this.TbPop90.Location = new System.Drawing.Point(121, 132);
						this.TbPop90.Size = new System.Drawing.Size(176, 22);
						this.tbPop99.Location = new System.Drawing.Point(121, 163);
						this.tbPop99.Size = new System.Drawing.Size(176, 22);
						this.TbLatitude.Location = new System.Drawing.Point(121, 194);
						this.TbLatitude.Size = new System.Drawing.Size(176, 22);
						this.tbLongitude.Location = new System.Drawing.Point(121, 225);
						this.tbLongitude.Size = new System.Drawing.Size(176, 22);
						this.tbSuperficie.Location = new System.Drawing.Point(121, 256);
						this.tbSuperficie.Size = new System.Drawing.Size(176, 22);
						this.tbHmin.Location = new System.Drawing.Point(121, 287);
						this.tbHmin.Size = new System.Drawing.Size(176, 22);
						this.tbHmax.Location = new System.Drawing.Point(121, 318);
						this.tbHmax.Size = new System.Drawing.Size(176, 22);
						this.lbCell.Size = new System.Drawing.Size(320, 20);
						this.lbCell.Location = new System.Drawing.Point(0, 166);
						this.lbCell.Visible = true;
					}
					break;
			}
		}

		/// <summary>
		/// Runs every 2000 ms. On a successful read with the map shown, it applies AffCellule to
		/// lbCell and enables menuItem17. It queries the databases only when the Id changes.
		/// OldcurrCell is updated before the lookup, so a cell that fails to resolve is not looked
		/// up again on every tick. Id "0" gives a fixed status text instead.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if (!TimerRuning)
			{
				TimerRuning = true;
				if (LearnCell.Cell.GetCurrentCell(ref this.currCell) && isMap)
				{
					this.lbCell.Visible = this.AffCellule;
					this.menuItem17.Enabled = true;

					if (this.currCell.Id != "0")
					{
						if (this.currCell.Id != this.OldcurrCell.Id)
						{
							this.OldcurrCell = this.currCell;
							InfoVille iv = new InfoVille();
							if (this.GetInfoVilleByCell(ref iv)==0)
							{
								this.lbCell.Text = string.Format("Lac : {0} - Cellule : {1} -> {2}", this.currCell.Lac, this.currCell.Id, iv.NomVille);
							}
							else
								this.lbCell.Text = string.Format("Lac : {0} - Cellule : {1}", this.currCell.Lac, this.currCell.Id);
						}
					}
					else
					{
						this.lbCell.Text = "Impossible de trouver la cellule";
						this.OldcurrCell = this.currCell;
					}
				}
				else
				{
					// Reached both when the map is hidden and when the read fails. GetCurrentCell
					// is called again to tell these two cases apart. On failure, Id is forced to
					// "0" and stored as the old cell, so any valid cell later differs and triggers
					// a fresh lookup.
					this.lbCell.Visible = false;
					if (!LearnCell.Cell.GetCurrentCell(ref this.currCell))
					{
						this.lbCell.Text = "Erreur celltrack.dll";
						this.currCell.Id= "0";
						this.OldcurrCell = this.currCell;
						this.menuItem17.Enabled = false;
					}
				}
				TimerRuning = false;
			}
		}

		/// <summary>
		/// Opens the modal distance dialog on the map control, so it works with the towns currently
		/// placed on the map.
		/// </summary>
		private void Distance()
		{
			Distance d = new Distance(pictureBox1);
			d.ShowDialog();
		}

		private void menuItem9_Click(object sender, System.EventArgs e)
		{
			this.Distance();
		}

		/// <summary>
		/// Only flips the flag and the menu check. lbCell's visibility changes on the next
		/// successful timer tick, not straight away.
		/// </summary>
		private void CellVisible()
		{
			this.AffCellule = !this.AffCellule;
			this.menuItem20.Checked = this.AffCellule;
		}

		private void menuItem20_Click(object sender, System.EventArgs e)
		{
			CellVisible();
		}
	}

	#endregion
}
