using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using eSQL;
using System.Data;

namespace LearnCell
{
	/// <summary>
	/// Classe de récupération des identifiant des cellules
	/// </summary>
	public class Cell
	{
		/// <summary>
		/// Interception de la fonction CTGetCurrentCell dans cell track
		/// </summary>
		/// <param name="pDest">chaine correpondant au MMC,MNC,LAC,CID</param>
		/// <returns>false si impossible de récupérer la cellule</returns>
		[DllImport("CellTrack.dll", EntryPoint="CTGetCurrentCell")]
		static extern bool CTGetCurrentCell(StringBuilder pDest);

		/// <summary>
		/// Interception de la fonction CTGetCellInfo dans cell track
		/// </summary>
		/// <param name="nCellNo">nombre de cellule voisine; 0=cellule actuelle</param>
		/// <param name="pDest">chaine correpondant au MMC,MNC,LAC,CID</param>
		/// <returns>fale si impossible de récupérer la cellule</returns>
		[DllImport("CellTrack.dll", EntryPoint="CTGetCellInfo")]
		static extern bool CTGetCellInfo(Int32 nCellNo, StringBuilder pDest);

		/// <summary>
		/// Structure d'information  sur la cellule actuelle
		/// </summary>
		public struct sCell
		{
			public string Mmc;
			public string Mnc;
			public string Lac;
			public string Id;
		}

		/// <summary>
		/// Fonction de récupération des identifiants de cellule
		/// </summary>
		/// <param name="curCell">chaine correpondant au MMC,MNC,LAC,CID séparée par '-'</param>
		/// <returns>false si impossible de récupérer la cellule</returns>
		public static bool GetCurrentCell(ref string curCell)
		{
			
			// CellTrack writes the whole cell string. The buffer leaves it 255 characters.
			StringBuilder value=new StringBuilder(256);
			try
			{
				// Any exception from the native call, such as a missing CellTrack.dll, is
				// swallowed and reported as false. curCell keeps its previous value.
				if(CTGetCurrentCell(value))
				{
					curCell=value.ToString();
					return true;
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Fonction de récupération des indentifiant de la cellule
		/// </summary>
		/// <param name="curCell">Strcuture infomrant sur la cellule actuelle</param>
		/// <returns>false si impossible de récupérer la cellule</returns>
		public static bool GetCurrentCell(ref sCell curCell)
		{
			string[] split=new string[]{"0","0","0","0"};
			string result="";

			if(GetCurrentCell(ref result))
			{
				// The native string is split on '-' into MMC, MNC, LAC and cell id, in that order.
				split=result.Split('-');
				curCell.Mmc=split[0];
				curCell.Mnc=split[1];
				curCell.Lac=split[2];
				curCell.Id=split[3];
				// Only this overload turns an empty cell id into "0". GetCellInfo leaves it empty.
				if(curCell.Id==string.Empty) curCell.Id="0";
				return true;
			}
			return false;
		}



		/// <summary>
		/// Fonction de récupération des indentifiant de la cellule
		/// </summary>
		/// <param name="curCell">Strcuture infomrant sur la cellule actuelle</param>
		/// <returns>false si impossible de récupérer la cellule</returns>
		public static bool GetCellInfo(int nCellNo, ref sCell curCell)
		{
			string[] split=new string[]{"","","",""};
			StringBuilder SBuilder=new StringBuilder(256);
			try
			{
				if(CTGetCellInfo(nCellNo,SBuilder))
				{
					split=SBuilder.ToString().Split('-');
					curCell.Mmc=split[0];
					curCell.Mnc=split[1];
					curCell.Lac=split[2];
					curCell.Id=split[3];
					return true;
				}
			}
			catch(Exception exc)
			{
				// Unlike GetCurrentCell, a failing native call is shown to the user before false
				// is returned.
				MessageBox.Show(exc.Message);
			}
			return false;
		}
	}
}

namespace LearnCell
{
	/// <summary>
	/// Classe d'ouverture de base de donnée ne nécessitant pas la pré-installation du driver ODBC
	/// </summary>
	public class eSql
	{
		private SqlConnection _conn=null;
		private string _SelectCommand;
		private string _InsertCommand;
		private string _DeleteCommand;
		private string _UpdateCommand;


		public string SelectCommand{get{return _SelectCommand;}set{_SelectCommand=value;}}
		public string InsertCommand{get{return _InsertCommand;}set{_InsertCommand=value;}}
		public string DeleteCommand{get{return _DeleteCommand;}set{_DeleteCommand=value;}}
		public string UpdateCommand{get{return _UpdateCommand;}set{_UpdateCommand=value;}}
		/// <summary>
		/// Constructeur de la connection
		/// </summary>
		/// <param name="sConnStr">chaine de connection</param>
		public eSql(string sConnStr)
		{
			try
			{
				// If opening fails, the error is only shown. The command strings then stay null.
				_conn = new SqlConnection(sConnStr);
				_conn.Open();
				_SelectCommand="";
				_InsertCommand="";
				_UpdateCommand="";
				_DeleteCommand="";
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message );
			}

		}
		
		/// <summary>
		/// fonction de selection renvoyant un objet SqlDataReader
		/// </summary>
		/// <param name="SelectCommand">requete de selection</param>
		/// <returns>lecteur des résultats, null en cas d'erreur</returns>
		public SqlDataReader Select( string SelectCommand )
		{
			// The overloads that take a command store it first, so a later parameterless call
			// reruns the same statement.
			_SelectCommand=SelectCommand;
			return Select();
		}

		public SqlDataReader Select( )
		{
			try
			{
				// The returned reader is left open, and the caller must close it. After any error
				// the message is shown and null is returned.
				SqlCommand cmd = new SqlCommand(_SelectCommand,_conn);
				return (SqlDataReader) cmd.ExecuteReader();
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message );
			}
			return null;
		}

		/// <summary>
		/// fonction de test d'éxistence d'un champs
		/// </summary>
		/// <param name="SelectCommand">la requete de selection</param>
		/// <returns>boolean indiquant l'existance</returns>
		public bool Exists( string SelectCommand )
		{
			_SelectCommand=SelectCommand;
			return Exists();
		}

		public bool Exists( )
		{
			SqlDataReader sqlDR=Select();
			// True when the query yields at least one row, false when it fails. Only the first
			// row is read, and the reader is closed.
			if (sqlDR==null) return false;
			bool existe=sqlDR.Read();
			sqlDR.Close();
			return existe;
		}

		public int Insert( string InsertCommand )
		{
		   _InsertCommand=InsertCommand;
		   return Insert();
		}

		/// <summary>
		/// fonction d'insersion renvoyant la valeur du retour d'insertion.
		/// un int inférieur à 0 correspond à un code d'erreur
		/// </summary>
		/// <returns>int renvoyé suivant l'état de l'insertion</returns>
		public int Insert( )
		{
			try
			{
				SqlCommand insertsql = new SqlCommand(_InsertCommand,_conn);
				return insertsql.ExecuteNonQuery();
			}
			catch
			{

			}
			// -1 means ExecuteNonQuery threw. Otherwise its own result is returned.
			return -1;
		}
	
		/// <summary>
		/// fonction de mise à jour des champs
		/// </summary>
		/// <returns>int renvoyé suivant l'état de la mise à jour</returns>
		public int Update( )
		{
			// Update, Delete and Exec catch nothing, so exceptions reach the caller.
			SqlCommand updateSql = new SqlCommand(_UpdateCommand,_conn);
			return updateSql.ExecuteNonQuery();

		}

		public int Delete( string DeleteCommand )
		{
			_DeleteCommand=DeleteCommand;
			return Delete();
		}


		public int Delete( )
		{
			SqlCommand deleteSql = new SqlCommand(_DeleteCommand,_conn );
			return deleteSql.ExecuteNonQuery();

		}

		public void Exec( string ExecCommand )
		{
			SqlCommand ExecSql = new SqlCommand(ExecCommand,_conn );
			ExecSql.ExecuteNonQuery();

		}

		public DataTable GetDataTable()
		{
			SqlDataReader SqlDR=Select();
			if (SqlDR==null) return null;
			DataTable dt=new DataTable();
			foreach (DataRow r in SqlDR.GetSchemaTable().Rows)
			{
				DataColumn dtCol=new DataColumn(r["ColumnName"].ToString(),(System.Type)r["DataType"]);
				// A ColumnSize of 0 becomes -1, which DataColumn takes as no length limit. Size 0
				// gives MaxLength -1, and size 50 gives 50.
				if(dtCol.DataType==typeof(System.String)){dtCol.MaxLength=((int)r["ColumnSize"]==0?-1:(int)r["ColumnSize"]);}
				dtCol.AllowDBNull=(bool)r["AllowDBNull"];
				dtCol.ReadOnly=(bool)r["IsReadOnly"];
				dtCol.Unique=(bool)r["IsUnique"];
				dt.Columns.Add(dtCol);
			}
			DataRow drT;
			while(SqlDR.Read())
			{
				drT=dt.NewRow();
				for (int iC=0;iC<dt.Columns.Count;iC++)
				{
					// Values are copied by ordinal, so the table columns follow the reader's
					// schema order.
					drT[iC]=SqlDR.GetValue(iC);
				}
				dt.Rows.Add(drT);
			}
			SqlDR.Close();
			return dt;
		}
		public void Fill(ListView lv)
		{	
			SqlDataReader SqlDR=Select();
			if (SqlDR==null) return;
			lv.BeginUpdate();
			lv.Clear();
			foreach (DataRow r in SqlDR.GetSchemaTable().Rows)
			{
				ColumnHeader colH=new ColumnHeader();
				colH.Text=r["ColumnName"].ToString();
				colH.Width=60;
				lv.Columns.Add(colH);
			}
			while(SqlDR.Read())
			{
				// The first column becomes the item text and the others become sub-items, in
				// schema order.
				ListViewItem lvi=new ListViewItem(SqlDR.GetValue(0).ToString());
				for (int iC=1;iC<lv.Columns.Count;iC++)
				{
					lvi.SubItems.Add(SqlDR.GetValue(iC).ToString());
				}
				lv.Items.Add(lvi);
			}
			SqlDR.Close();
			lv.EndUpdate();
		}

		public void Close()
		{
			_conn.Close();
			_conn.Dispose();

		}
	
	}
}
