/*
 * Shows a movable window, RecZone, onto a larger map image and steers it in one of two modes. In
 * map mode, Up, Down, Left and Right shift RecZone by a step scaled from VitesseDefile and clamp
 * it inside the image. In town mode the same calls cycle _currentIndex through Villes, and Center
 * moves RecZone onto the current town. SwapMode flips the mode and recenters, and each move ends
 * with CalcVilleZone and Refresh.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace Calderio
{
	/// <summary>
	/// Description résumée de MyPicturebox.
	/// </summary>
	public partial class MyPicturebox:PictureBox
	{
		/// <summary>
		/// Step factor: a step is RecZone's share of the image times this value. A 200-pixel-high
		/// window on a 1000-pixel image moves 200/1000*100 = 20 pixels.
		/// </summary>
		private const int VitesseDefile=100;
		public partial class PBInfoVille
		{
			private InfoVille _infoVille;
			private Point _xy;
			private Point _xya;
			private Rectangle _zone;
			private Rectangle _zonea;
			#region Accesseurs
			public InfoVille InfoVille
			{
				get {return _infoVille;}
			}
			public Point XY
			{
				get {return _xy;}
			}
			public Point XYA
			{
				get {return _xya;}
			}
			public Rectangle Zone
			{
				get {return _zone;}
				// Setting Zone reruns Calc, whereas Zonea is stored as given. DrawVille and Center
				// assign Zonea first, then Zone.
				set {_zone=value;Calc();}
			}
			public Rectangle Zonea
			{
				get {return _zonea;}
				set {_zonea=value;}
			}
			#endregion
			public PBInfoVille(InfoVille iv)
			{
				_infoVille=iv;
				Calc();
			}
		}

		private bool _modeville;
		private ArrayList _villes;
		private int _currentIndex;		
		private Rectangle RecZone;
		private Rectangle VilleZone;
		private string[][][] DepPoint=new string[100][][];
		private bool[] DepDrawed=new bool[100];
		private bool _showDep;

		public bool ModeVille
		{
			get {return _modeville;}
		}
		public bool ShowDep
		{
			get {return _showDep;}
			set {_showDep=value;Refresh();}
		}
		public int CurrentIndex
		{
			get {return _currentIndex;}
			set {_currentIndex=value;}
		}
		public ArrayList Villes
		{
			get {return _villes;}
			set {_villes=value;}
		}
		public PBInfoVille CurrentVille
		{
			get 
			{
				// With no current town or an empty list, a new PBInfoVille(null) is built on every
				// call instead of returning a stored entry.
				if (_currentIndex!=-1 && _villes.Count>0)
				{
					return (PBInfoVille)_villes[_currentIndex];
				}
				else
					return new PBInfoVille(null);
			}
		}

		public MyPicturebox()
		{
			_currentIndex=-1;
			_villes=new ArrayList();			
			RecZone=new Rectangle();			
			_modeville=false;
			_showDep=false;
		}
		protected override void OnPaintBackground( PaintEventArgs e )
		{
		}

		/// <summary>
		/// Draws a 6x6 dot with its corner at XY and a boxed NomVille label. The label is centered
		/// under the dot and clamped between VilleZone.X and VilleZone.Width. It moves above the
		/// dot when it would pass VilleZone.Height. With XY.X=50 and a 40-pixel label, ToCenterX is
		/// 50-20=30, raised to 40 if VilleZone.X is 40.
		/// </summary>
		protected void DrawVille(ref Graphics g, PBInfoVille iv, Color c)
		{
			Brush b = new SolidBrush(c);
			Pen p = new Pen(c);
			iv.Zonea=new Rectangle(0,0,Image.Width,Image.Height);
			iv.Zone=VilleZone;
			// Point.Empty marks a town with no position; then only the brush and pen are made and
			// disposed.
			if (iv.XY!=Point.Empty)
			{
				Font f=new Font("Nina", 8F, FontStyle.Bold);
				Brush blanc=new SolidBrush(Color.White);
				System.Drawing.SizeF sfVille=g.MeasureString(iv.InfoVille.NomVille,f);
				g.FillEllipse(b,iv.XY.X,iv.XY.Y,6,6);
				int ToCenterX = iv.XY.X-(int)(sfVille.Width/2);
				if (ToCenterX<VilleZone.X)
					ToCenterX=VilleZone.X;
				if (ToCenterX+sfVille.Width>VilleZone.Width)
					ToCenterX=VilleZone.Width-(int)sfVille.Width;
				int ToCenterY=iv.XY.Y+10;
				if (ToCenterY+sfVille.Height>VilleZone.Height)
					ToCenterY=iv.XY.Y-10-(int)sfVille.Height;
				g.FillRectangle(blanc,ToCenterX-2,ToCenterY-2,(int)sfVille.Width+4,(int)sfVille.Height+4);
				g.DrawRectangle(p,ToCenterX-2,ToCenterY-2,(int)sfVille.Width+4,(int)sfVille.Height+4);
				g.DrawString(iv.InfoVille.NomVille,f,b,ToCenterX,ToCenterY);
				f.Dispose();
				blanc.Dispose();
			}
			b.Dispose();
			p.Dispose();
		}
		public void Up()
		{
			if (!ModeVille)
			{
				float PasHauteur=(float)RecZone.Height/Image.Height*VitesseDefile;			
				int newheigth=RecZone.Y-(int)PasHauteur;
				if (newheigth<0)
					newheigth=0;
			
				if (newheigth!=RecZone.Y)
				{
					RecZone.Y=newheigth;
					CalcVilleZone();
					Refresh();
				}
			}
			else
			{
				// Up and Left step forward through Villes, wrapping past the end to 0. Down and
				// Right step back, wrapping below 0 to the last town.
				_currentIndex++;
				if (_currentIndex>=_villes.Count)
					_currentIndex=0;
				Center();
				Refresh();
			}
		}
		//SensGauche
		public void Left()
		{
			if (!ModeVille)
			{
				float PasLargeur=(float)RecZone.Width/Image.Width*VitesseDefile;
				int newwidth=RecZone.X-(int)PasLargeur;
				if (newwidth<0)
					newwidth=0;
				if (newwidth!=RecZone.X)
				{
					RecZone.X=newwidth;
					CalcVilleZone();
					Refresh();
				}
			}
			else
			{
				_currentIndex++;
				if (_currentIndex>=_villes.Count)
					_currentIndex=0;
				Center();
				Refresh();
			}
		}
		public void Down()
		{
			if (!ModeVille)
			{
				float PasHauteur=(float)RecZone.Height/Image.Height*VitesseDefile;			
				int newheigth=RecZone.Y+(int)PasHauteur;
				// Keeps the window's bottom on the image. With Image.Height 1000, RecZone.Height
				// 200 and Y 790, a 20-pixel step gives 810, which is cut back to 800.
				if (newheigth+RecZone.Height>Image.Height)
					newheigth=Image.Height-RecZone.Height;
				
				if (newheigth!=RecZone.Y)
				{			
					RecZone.Y=newheigth;
					CalcVilleZone();
					Refresh();
				}
			}
			else
			{
				_currentIndex--;
				if (_currentIndex<0)
					_currentIndex=Villes.Count-1;
				Center();
				Refresh();
			}
		}
		//SensDroit
		public void Right()
		{
			if (!ModeVille)
			{
				float PasLargeur=(float)RecZone.Width/Image.Width*VitesseDefile;
				int newwidth=RecZone.X+(int)PasLargeur;
				if (newwidth+RecZone.Width>Image.Width)
					newwidth=Image.Width-RecZone.Width;
				
				if (newwidth!=RecZone.X)
				{
					RecZone.X=newwidth;
					CalcVilleZone();
					Refresh();
				}
			}
			else
			{
				_currentIndex--;
				if (_currentIndex<0)
					_currentIndex=Villes.Count-1;
				Center();
				Refresh();
			}
		}
		public void Center()
		{
			int newwidth=0;
			int newheigth=0;
			// A town whose Zone is still empty gets the full image as Zonea and RecZone as Zone
			// before XYA is read.
			if (CurrentVille.Zone==Rectangle.Empty)
			{
				CurrentVille.Zonea=new Rectangle(0,0,Image.Width,Image.Height);
				CurrentVille.Zone=RecZone;
			}
			if (CurrentVille.XYA!=Point.Empty)
			{
				// Puts XYA at the window's middle, then clamps to 0 and to image size minus window
				// size. XYA (100,50) with a 240x300 window gives (-20,-100), clamped to (0,0).
				newwidth=CurrentVille.XYA.X-RecZone.Width/2;
				newheigth=CurrentVille.XYA.Y-RecZone.Height/2;
			}
			else
			{
				newwidth=RecZone.X;
				newheigth=RecZone.Y;
			}
			if (newwidth<0)
				newwidth=0;
			if (newheigth<0)
				newheigth=0;
			if (newwidth+RecZone.Width>Image.Width)
				newwidth=Image.Width-RecZone.Width;
			if (newheigth+RecZone.Height>Image.Height)
				newheigth=Image.Height-RecZone.Height;
			if (newwidth!=RecZone.X || newheigth!=RecZone.Y)
			{
				RecZone.X=newwidth;
				RecZone.Y=newheigth;
			}
			CalcVilleZone();
		}
		public void SwapMode()
		{
			_modeville=!_modeville;
			Center();
			Refresh();
		}

	}
}
