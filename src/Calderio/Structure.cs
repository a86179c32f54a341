namespace Calderio
{
	/// <summary>
	/// Description résumée de Struct.
	/// </summary>
	public struct Coordonnees
	{
		public float Latitude;
		public float Longitude;
	}
	#region InfoVille
	/// <summary>
	/// Plain data holder for one town, as read from calderio.dat.
	/// </summary>
	public class InfoVille
	{
		public string NomVille;
		public string Cp;
		public string Ci;
		public System.Drawing.Point Lambert;
		public int Pop90;
		public int Pop99;
		public string Dpt;
		public string Reg;
		public string Dpti;
		public Coordonnees Coordonnees;
		public int superficie;
		public int HMin;
		public int HMax;

		public InfoVille()
		{
		}
		/// <summary>
		/// Remplit la ville depuis une ligne de la sélection de chercher et de Form1, dans
		/// l'ordre de ses colonnes.
		/// </summary>
		public InfoVille(eSQL.SqlDataReader dr)
		{
			NomVille=dr.GetString(0);
			Cp=dr.GetString(1);
			Ci=dr.GetString(2);
			Pop90=dr.GetInt32(3);
			Pop99=dr.GetInt32(4);
			Coordonnees.Latitude=dr.GetFloat(5);
			Coordonnees.Longitude=dr.GetFloat(6);
			Lambert=new System.Drawing.Point(dr.GetInt32(7),dr.GetInt32(8));
			Reg=dr.GetString(9);
			Dpt=dr.GetString(10);
			Dpti=dr.GetString(11);
			superficie=dr.GetInt32(12);
			HMin=dr.GetInt32(13);
			HMax=dr.GetInt32(14);
		}
	}
	#endregion
}
