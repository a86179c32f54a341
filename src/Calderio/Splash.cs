/*
 * Shows a full-screen splash image stretched over the form and closes on any key press. Each
 * resize refits the picture to the client area. It also swaps in the resource image matching a
 * form width of 176, 240 or 320 pixels, while other widths keep the current image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using eSQL;
using System.Resources;
namespace Calderio
{
	/// <summary>
	/// Description résumée de Splash.
	/// </summary>
	public class Splash : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;

		public Splash()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
			WindowState = FormWindowState.Maximized;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Splash));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("SplashQVGA")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Size = new System.Drawing.Size(240, 320);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			// 
			// Splash
			// 
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(this.pictureBox1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Text = "Splash";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Resize += new System.EventHandler(this.Splash_Resize);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Splash_KeyDown);

		}
		#endregion
		private void Splash_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Close();
		}

		private void Splash_Resize(object sender, System.EventArgs e)
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Splash));
			pictureBox1.Size=ClientSize;
			Image ancienne=pictureBox1.Image;
			// The match is on the form's Width, not its ClientSize.
			switch (Width)
			{
				case 176 : pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("Splash")));break;
				case 240 : pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("SplashQVGA")));break;
				case 320 : pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("SplashQVGAl")));break;
			}
			// The previous image is disposed only when a different object replaced it, so the
			// image on display is never disposed.
			if (ancienne!=null && ancienne!=pictureBox1.Image) ancienne.Dispose();
		}
	}
}
