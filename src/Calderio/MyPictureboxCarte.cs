using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Calderio
{
	/// <summary>
	/// Placement des villes, zoom, dessin de la carte et des départements.
	/// </summary>
	public partial class MyPicturebox
	{
		/// <summary>
		/// Étendue Lambert II étendu de l'image, en hectomètres comme lambx et lamby, nord en haut.
		/// </summary>
		private const int LambertXMin=500;
		private const int LambertXMax=12500;
		private const int LambertYMin=15500;
		private const int LambertYMax=27500;

		public partial class PBInfoVille
		{
			/// <summary>
			/// Projette la position Lambert de la ville dans Zonea (XYA) et dans Zone (XY).
			/// </summary>
			public void Calc()
			{
				_xya=Point.Empty;
				_xy=Point.Empty;
				if (_infoVille!=null)
				{
					if (_zonea!=Rectangle.Empty)
						_xya=Projeter(_infoVille.Lambert,_zonea);
					if (_zone!=Rectangle.Empty)
						_xy=Projeter(_infoVille.Lambert,_zone);
				}
			}
		}

		/// <summary>
		/// Point d'une position Lambert dans une zone couvrant toute l'image.
		/// </summary>
		private static Point Projeter(Point lambert, Rectangle zone)
		{
			return new Point(zone.X+(int)((long)(lambert.X-LambertXMin)*zone.Width/(LambertXMax-LambertXMin)),
				zone.Y+(int)((long)(LambertYMax-lambert.Y)*zone.Height/(LambertYMax-LambertYMin)));
		}

		/// <summary>
		/// VilleZone : le rectangle de toute l'image dans le contrôle, pour la RecZone affichée.
		/// </summary>
		public void CalcVilleZone()
		{
			float echelleX=(float)ClientSize.Width/RecZone.Width;
			float echelleY=(float)ClientSize.Height/RecZone.Height;
			VilleZone=new Rectangle((int)(-RecZone.X*echelleX),(int)(-RecZone.Y*echelleY),
				(int)(Image.Width*echelleX),(int)(Image.Height*echelleY));
		}

		/// <summary>
		/// Garde RecZone dans l'image.
		/// </summary>
		private void DansImage()
		{
			if (RecZone.X+RecZone.Width>Image.Width)
				RecZone.X=Image.Width-RecZone.Width;
			if (RecZone.Y+RecZone.Height>Image.Height)
				RecZone.Y=Image.Height-RecZone.Height;
			if (RecZone.X<0)
				RecZone.X=0;
			if (RecZone.Y<0)
				RecZone.Y=0;
		}

		/// <summary>
		/// Au redimensionnement, la partie affichée reprend la taille du contrôle, à l'échelle 1.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (Image==null || ClientSize.Width==0 || ClientSize.Height==0)
				return;
			RecZone.Width=Math.Min(ClientSize.Width,Image.Width);
			RecZone.Height=Math.Min(ClientSize.Height,Image.Height);
			DansImage();
			CalcVilleZone();
		}

		/// <summary>
		/// Zoom + : la partie affichée est divisée par deux autour de son centre, jusqu'au quart
		/// de l'échelle 1.
		/// </summary>
		public void ZoomPlus()
		{
			Zoomer(RecZone.Width/2,RecZone.Height/2);
		}

		/// <summary>
		/// Zoom - : la partie affichée double autour de son centre, jusqu'à toute l'image.
		/// </summary>
		public void ZoomMoins()
		{
			Zoomer(RecZone.Width*2,RecZone.Height*2);
		}

		private void Zoomer(int largeur, int hauteur)
		{
			largeur=Math.Max(Math.Min(largeur,Image.Width),Math.Min(ClientSize.Width,Image.Width)/4);
			hauteur=Math.Max(Math.Min(hauteur,Image.Height),Math.Min(ClientSize.Height,Image.Height)/4);
			RecZone=new Rectangle(RecZone.X+(RecZone.Width-largeur)/2,RecZone.Y+(RecZone.Height-hauteur)/2,largeur,hauteur);
			DansImage();
			CalcVilleZone();
			Refresh();
		}

		/// <summary>
		/// La partie affichée de la carte, les départements des villes puis les villes, la ville
		/// courante en rouge.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g=e.Graphics;
			g.DrawImage(Image,ClientRectangle,RecZone,GraphicsUnit.Pixel);
			if (_showDep)
			{
				DepDrawed=new bool[100];
				foreach (PBInfoVille pb in _villes)
					DrawDep(g,pb.InfoVille.Dpti);
			}
			for (int i=0;i<_villes.Count;i++)
				DrawVille(ref g,(PBInfoVille)_villes[i],i==_currentIndex?Color.Red:Color.Blue);
		}

		/// <summary>
		/// Contour d'un département, lu au premier usage dans le fichier dep\code du répertoire du
		/// programme, un point "lambx;lamby" par ligne. Sans fichier, rien n'est dessiné.
		/// </summary>
		private void DrawDep(Graphics g, string dpti)
		{
			// 2A et 2B ne sont pas des nombres : 2A prend 20, l'ancien code de la Corse, et 2B 0,
			// qu'aucun département ne porte.
			int index=dpti=="2A"?20:dpti=="2B"?0:int.Parse(dpti);
			if (DepDrawed[index])
				return;
			DepDrawed[index]=true;
			if (DepPoint[index]==null)
			{
				string fichier=InputMod.InputMod.GetDirectory()+"\\dep\\"+dpti;
				if (File.Exists(fichier))
				{
					string[] lignes=File.ReadAllLines(fichier);
					DepPoint[index]=new string[lignes.Length][];
					for (int i=0;i<lignes.Length;i++)
						DepPoint[index][i]=lignes[i].Split(';');
				}
				else
					DepPoint[index]=new string[0][];
			}
			if (DepPoint[index].Length<2)
				return;
			Point[] points=new Point[DepPoint[index].Length];
			for (int i=0;i<points.Length;i++)
				points[i]=Projeter(new Point(int.Parse(DepPoint[index][i][0]),int.Parse(DepPoint[index][i][1])),VilleZone);
			Pen p=new Pen(Color.Green,2);
			g.DrawPolygon(p,points);
			p.Dispose();
		}
	}
}
