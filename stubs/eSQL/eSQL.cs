// Remplaçant de la bibliothèque eSQL (code extérieur, absent ici) : seuls les membres appelés
// par LearnCell.eSql, Form1 et chercher, le travail étant confié à Mono.Data.Sqlite.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace eSQL
{
	/// <summary>
	/// Connexion sur une chaîne "Database=fichier".
	/// </summary>
	public class SqlConnection : IDisposable
	{
		internal SqliteConnection _conn;

		public SqlConnection(string sConnStr)
		{
			// Le chemin est celui de l'appareil : SQLite ne voit pas MONO_IOMAP, les "\" y
			// deviennent donc des "/".
			string sFichier=sConnStr.Substring(sConnStr.IndexOf('=')+1).Replace('\\','/');
			_conn=new SqliteConnection("Data Source="+sFichier);
		}
		public void Open()
		{
			_conn.Open();
		}
		public void Close()
		{
			_conn.Close();
		}
		public void Dispose()
		{
			_conn.Dispose();
		}
	}

	/// <summary>
	/// Commande SQL sur une connexion.
	/// </summary>
	public class SqlCommand
	{
		private SqliteCommand _cmd;

		public SqlCommand(string sSql, SqlConnection conn)
		{
			_cmd=new SqliteCommand(sSql,conn._conn);
		}
		// La commande est libérée une fois lancée : sans cela, SQLite garderait le fichier ouvert
		// après la fermeture de la connexion. Un lecteur ouvert la garde jusqu'à sa fermeture.
		public SqlDataReader ExecuteReader()
		{
			using (_cmd)
				return new SqlDataReader(_cmd.ExecuteReader());
		}
		public int ExecuteNonQuery()
		{
			using (_cmd)
				return _cmd.ExecuteNonQuery();
		}
	}

	/// <summary>
	/// Lecteur des lignes d'une sélection.
	/// </summary>
	public class SqlDataReader
	{
		private SqliteDataReader _dr;

		internal SqlDataReader(SqliteDataReader dr)
		{
			_dr=dr;
		}
		public bool Read()
		{
			return _dr.Read();
		}
		public void Close()
		{
			_dr.Close();
		}
		public DataTable GetSchemaTable()
		{
			return _dr.GetSchemaTable();
		}
		public object GetValue(int i)
		{
			return _dr.GetValue(i);
		}
		public int GetInt32(int i)
		{
			return _dr.GetInt32(i);
		}
		public string GetString(int i)
		{
			return _dr.GetString(i);
		}
		public float GetFloat(int i)
		{
			return _dr.GetFloat(i);
		}
	}
}
