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
	/// Plain data holder. In the shown code MyPicturebox reads only NomVille, as the label text for
	/// a town.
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
	}
	#endregion
}
