/*
 * Reads rows of the Mesai table for the company in TopClass.SI.CompanyId and reshapes them into
 * DataTables or lookup dictionaries keyed by MesaiId or NedenKartId. Each query opens its own
 * GLDocument on TopClass.SI.ConnectionString, fetches a DataTable and closes the GLDocument before
 * the rows are walked. The last four dictionary builders all call getListAll, so each runs a fresh
 * full query rather than reusing an earlier result. Column values are converted with ToString, so
 * a database null becomes an empty string.
 */
using System.Data;
using System.Collections.Generic;

namespace Brabevia
{
	/// <summary>
	/// Summary description for MesaiUtil.
	/// </summary>
	internal class MesaiUtil
	{
		public static DataTable getListAll()
		{
			GLDocument mesaiTb = new GLDocument( TopClass.SI.ConnectionString );
            // Ordering by Tipi and then KisaAdi gives callers rows grouped by type; the dictionary
            // builders below do not depend on this order.
            DataTable dt = mesaiTb.GetDataTableSQL("SELECT * FROM Mesai WHERE CompanyId = " + TopClass.SI.CompanyId + " ORDER BY Tipi, KisaAdi");
			mesaiTb.Close();
			return dt;
		}
        public static DataTable getFazlaMesaiAll()
        {
            GLDocument mesaiTb = new GLDocument(TopClass.SI.ConnectionString);
            // Unlike getListAll, this query keeps only Tipi 1 rows and has no ORDER BY, so the row
            // order is whatever the database returns.
            DataTable dt = mesaiTb.GetDataTableSQL("SELECT * FROM Mesai WHERE Tipi = 1 AND CompanyId = " + TopClass.SI.CompanyId);
            mesaiTb.Close();
            return dt;
        }

        public static Dictionary<string, int> getNedenkartId()
        {
            Dictionary<string, int> d = new Dictionary<string, int>();
            GLDocument mesaiTb = new GLDocument(TopClass.SI.ConnectionString);
            DataTable dt = mesaiTb.GetDataTableSQL("SELECT * FROM Mesai WHERE Tipi = 3 AND CompanyId = " + TopClass.SI.CompanyId);
            mesaiTb.Close();

            int mesaiId;
            string nedenkartId;
            foreach (DataRow r in dt.Rows)
            {
                // int.Parse throws if MesaiId does not read as an integer.
                mesaiId = int.Parse(r["MesaiId"].ToString());
                nedenkartId = r["NedenKartId"].ToString();
                // Rows whose NedenKartId is empty, which includes a database null, are skipped.
                if (nedenkartId.Length > 0)
                {
                    // When several rows share a NedenKartId, only the first one seen keeps its
                    // MesaiId. Because the query is unsorted, which row that is depends on the
                    // database.
                    if (!d.ContainsKey(nedenkartId))
                    {
                        d.Add(nedenkartId, mesaiId);
                    }
                }
            }

            return d;
        }

        public static Dictionary<string, string> getMesaiAdi()
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            GLDocument mesaiTb = new GLDocument(TopClass.SI.ConnectionString);
            DataTable dt = mesaiTb.GetDataTableSQL("SELECT * FROM Mesai WHERE CompanyId = " + TopClass.SI.CompanyId);
            mesaiTb.Close();

            foreach (DataRow r in dt.Rows)
            {
                // Dictionary.Add throws if two rows share a MesaiId, so this relies on MesaiId
                // being unique within the company.
                d.Add(r["MesaiId"].ToString(), r["Baslik"].ToString());
            }

            return d;
        }

        public static Dictionary<int, bool> getFazlaMesaiOnayDic()
        {
            Dictionary<int, bool> d = new Dictionary<int, bool>();
            GLDocument mesaiTb = new GLDocument(TopClass.SI.ConnectionString);
            DataTable dt = mesaiTb.GetDataTableSQL("SELECT * FROM Mesai WHERE Tipi = 1 AND Onaylama = 1 AND CompanyId = " + TopClass.SI.CompanyId);
            mesaiTb.Close();

            int mesaiId; 
            foreach (DataRow r in dt.Rows)
            {
                mesaiId = int.Parse(r["MesaiId"].ToString());
                // The value is always true, so the dictionary works as a set: the presence of a
                // MesaiId means its row has Tipi 1 with Onaylama set.
                d.Add(mesaiId, true);
            }

            return d;
        }


		public static Dictionary<string, string> getMesaiTipi()
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			// Reuses getListAll, so each call to this method and to the three below repeats the
			// whole query. A duplicate MesaiId makes Add throw here as well.
			DataTable dt = getListAll();
			foreach (DataRow r in dt.Rows)
			{
				d.Add(r["MesaiId"].ToString(), r["Tipi"].ToString());
			}

			return d;
		}

		public static Dictionary<string, string> getMesaiKisaAdi()
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			DataTable dt = getListAll();
			foreach (DataRow r in dt.Rows)
			{
				d.Add(r["MesaiId"].ToString(), r["KisaAdi"].ToString());
			}

			return d;
		}

        public static Dictionary<string, string> getApToplamaDahil()
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            DataTable dt = getListAll();
            foreach (DataRow r in dt.Rows)
            {
                d.Add(r["MesaiId"].ToString(), r["ApToplamaDahil"].ToString());
            }

            return d;
        }

        public static Dictionary<string, string> getColor()
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            DataTable dt = getListAll();
            foreach (DataRow r in dt.Rows)
            {
                d.Add(r["MesaiId"].ToString(), r["Renk"].ToString());
            }

            return d;
        }
	}

	/// <summary>
	/// TableField for descripts a database table field
	/// </summary>
	public class TableField
	{
		/// <summary>
		/// Name of the Table Field
		/// </summary>
		public string NAME;
		/// <summary>
		/// Default value of the field
		/// </summary>
		public string DEFAULT;
		/// <summary>
		/// Wheter field allows null
		/// </summary>
		public bool NULLABLE;
		/// <summary>
		/// Data type of the field, such as VARCHAR
		/// </summary>
		public string DATATYPE;
		/// <summary>
		/// Max length of the field
		/// </summary>
		public int MAXLENGTH;
		/// <summary>
		/// Database table internal value
		/// </summary>
		public string _value;
		/// <summary>
		/// Database table internal value
		/// </summary>
		public bool _ubdated;

		/// <summary>
		/// Constructor
		/// </summary>
		public TableField()
		{
		}
	}
}
