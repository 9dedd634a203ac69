/*
 * Reads and rewrites PersonelTransaction rows for one personnel id by building SQL text and
 * running it through GLDocument. getList and getListControl return a person's rows with Aktif = 0
 * in a date range, and getListControl flags neighbouring rows that share a Yon. Load turns an XML
 * layout description into a TransactionTransferFormat. The Yon methods compute or rewrite Yon so
 * rows alternate between 1 and 2, AraHareketlereAktar sets Aktif to 2 on a day's inner rows,
 * MukkerHareketleriSil deletes rows that sit close in time, and HareketAktar copies a day's rows
 * to a personnel record in another company. Apart from getList, the methods use a GLDocument
 * passed in by the caller and never close it, and each personnel id written into SQL text here
 * goes through SqlId first.
 */
using System;
using System.Text;
using System.Data;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;

namespace Brabevia 
{
    /// <summary>
    /// Summary description for TransactionUtil.
    /// </summary>
    public class TransactionUtil
    {
        /// <summary>
        /// Returns rows with Aktif = 0 for the person between basTarih and the day after bitTarih,
        /// ordered by Tarih and then Yon. When bitTarih is at midnight, every row on bitTarih's own
        /// day is still included.
        /// </summary>
        public static DataTable getList( string personelId, DateTime basTarih, DateTime bitTarih )
        {
        DataTable r = new DataTable();
		// Only the empty string returns early, with an empty table and no connection opened; any
		// other text that is not a whole number throws from SqlId.
		if ( personelId == string.Empty )
			return r;

		// This method opens its own GLDocument and closes it after the query, unlike the methods
		// below, which borrow one from the caller.
		GLDocument transactionTb = new GLDocument( "PersonelTransaction", TopClass.SI.ConnectionString );

        StringBuilder sql = new StringBuilder();

        sql.Append("SELECT TransactionId, Tarih, Yon FROM PersonelTransaction with (index=IX_PersonelTransaction) WHERE PersonelId = " +
                    SqlId(personelId) + 
                    " AND Tarih >= " + DateTimeUtil.D2t(basTarih) +
                    " AND Tarih < " + DateTimeUtil.D2t(bitTarih.AddDays(1)) +
                    " AND Aktif = 0 Order By Tarih, Yon"); 

        r = transactionTb.GetDataTableSQL(sql.ToString());
        transactionTb.Close();

        return r;
        }

        /// <summary>
        /// Adds a Bilgi column and fills it with a warning when a row's Yon equals the previous
        /// row's Yon; the first row and rows that alternate get an empty string. Example: Yon
        /// values 1, 2, 2, 1 flag only the third row.
        /// </summary>
        public static DataTable getListControl( string personelId, DateTime basTarih, DateTime bitTarih )
        {
        DataTable r = getList(personelId, basTarih, bitTarih);

        r.Columns.Add( new DataColumn( "Bilgi", typeof(System.String)));
	    // -1 means no previous row has been seen yet, so the first row can never be flagged.
	    int ilkYon = -1;
	    int yon;

	    foreach ( DataRow hit in r.Rows )
	    {
		    // Yon is parsed from its text form, so a DBNull Yon gives an empty string and
		    // int.Parse throws.
		    yon = int.Parse(hit["Yon"].ToString());
				
		    string bilgi = "";
		    if ( ilkYon != -1 )
		    {
			    if ( ilkYon == yon )
				    bilgi = "Eksik hareket veya hatalı yön!!";
		    }
		    ilkYon = yon;

            hit["Bilgi"] = bilgi;
	    }

        return r;
        }

        #region Transfer Load
		/// <summary>
		/// Parses the XML text returned by TransferUtil.GetXmlData, then reads each Input node
		/// under the InputInterface root and uses its ItemName to decide which
		/// TransactionTransferFormat fields to fill. Unknown ItemName values are skipped, and
		/// fields with no matching node keep their defaults. When two nodes share an ItemName, the
		/// later one wins. A missing root, a missing attribute or a non-numeric Start or Lengt
		/// throws.
		/// </summary>
		public static TransactionTransferFormat Load( string xmlData )
		{
			TransactionTransferFormat tf = new TransactionTransferFormat();
			XmlDocument formatXml = new XmlDocument();
            formatXml.LoadXml(TransferUtil.GetXmlData(xmlData));

			XmlNode root = formatXml.SelectSingleNode("/InputInterface");
            XmlNodeList inputNodeList = root.SelectNodes("Input");
			foreach( XmlNode node in inputNodeList )
			{
				switch (node.Attributes.GetNamedItem("ItemName").Value)
				{
					case "Info":
						tf.Company = node.Attributes.GetNamedItem("Company").Value;
						tf.DesignBy = node.Attributes.GetNamedItem("DesignBy").Value;
						tf.Culture = node.Attributes.GetNamedItem("Culture").Value;
						break;
					case "DateTime":
						tf.DateTime_Start = int.Parse(node.Attributes.GetNamedItem("Start").Value);
						tf.DateTime_Lengt = int.Parse(node.Attributes.GetNamedItem("Lengt").Value);
						break;
					case "Year":
						tf.Year_Start = int.Parse(node.Attributes.GetNamedItem("Start").Value);
						tf.Year_Lengt = int.Parse(node.Attributes.GetNamedItem("Lengt").Value);
						// Only the exact, case-sensitive text "True" sets the flag; any other
						// value leaves it false.
						tf.Year_AddPrefix20 = node.Attributes.GetNamedItem("AddPrefix20").Value == "True";
						break;
					case "Month":
						tf.Month_Start = int.Parse(node.Attributes.GetNamedItem("Start").Value);
						tf.Month_Lengt = int.Parse(node.Attributes.GetNamedItem("Lengt").Value);
						break;
					case "Day":
						tf.Day_Start = int.Parse(node.Attributes.GetNamedItem("Start").Value);
						tf.Day_Lengt = int.Parse(node.Attributes.GetNamedItem("Lengt").Value);
						break;
					case "Hour":
						tf.Hour_Start = int.Parse(node.Attributes.GetNamedItem("Start").Value);
						tf.Hour_Lengt = int.Parse(node.Attributes.GetNamedItem("Lengt").Value);
						break;
					case "Minute":
						tf.Minute_Start = int.Parse(node.Attributes.GetNamedItem("Start").Value);
						tf.Minute_Lengt = int.Parse(node.Attributes.GetNamedItem("Lengt").Value);
						break;
					case "Id":
						tf.Id_Start = int.Parse(node.Attributes.GetNamedItem("Start").Value);
						tf.Id_Lengt = int.Parse(node.Attributes.GetNamedItem("Lengt").Value);
						break;
					case "Function":
						tf.Function_Start = int.Parse(node.Attributes.GetNamedItem("Start").Value);
						tf.Function_Lengt = int.Parse(node.Attributes.GetNamedItem("Lengt").Value);
						tf.Function_In = node.Attributes.GetNamedItem("In").Value;
						tf.Function_Out = node.Attributes.GetNamedItem("Out").Value;
						break;
					case "TerminalId":
						tf.TerminalId_Start = int.Parse(node.Attributes.GetNamedItem("Start").Value);
						tf.TerminalId_Lengt = int.Parse(node.Attributes.GetNamedItem("Lengt").Value);
						break;
					case "Direction":
						tf.Direction_Start = int.Parse(node.Attributes.GetNamedItem("Start").Value);
						tf.Direction_Lengt = int.Parse(node.Attributes.GetNamedItem("Lengt").Value);
						tf.Direction_In = node.Attributes.GetNamedItem("In").Value;
						tf.Direction_Out = node.Attributes.GetNamedItem("Out").Value;
						break;
				}
			}

			return tf;
		}
        #endregion Transfer Load

        #region Yön Düzeltme Fonksiyonları

        /// <summary>
        /// Reads the latest earlier row with Aktif = 0 and returns the opposite of its Yon: 2 after
        /// a 1, and 1 after a 2, when there is no row, or when the Yon is any other value. Tip 1
        /// looks back only to the start of tarih's day, while tips 0 and 2 have no lower bound. Tip
        /// 2 also returns 1 when the previous row has Yon 1 and lies at least MaxCalismaSaati hours
        /// before tarih. Example: MaxCalismaSaati 12, previous Yon 1 at 07:00, tarih at 20:00 gives
        /// 13 hours, so the result is 1 instead of 2.
        /// </summary>
        public static int YonBul(GLDocument transactionTb, string personelId, DateTime tarih, int HareketYonlendirmeTip, int MaxCalismaSaati)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append("SELECT TOP 1 Tarih, Yon FROM PersonelTransaction WHERE PersonelId = " + SqlId(personelId) + "  AND Aktif = 0 ");
            if (HareketYonlendirmeTip == 0 || HareketYonlendirmeTip == 2)
            {
                sql.Append(" AND Tarih < " + DateTimeUtil.D2t(tarih) + " Order by Tarih DESC");
            }
            if (HareketYonlendirmeTip == 1)
            {
                sql.Append(" AND Tarih < " + DateTimeUtil.D2t(tarih) + " AND Tarih >= " + DateTimeUtil.D2t(tarih.Date) + " Order by Tarih DESC");                
            }

            DataTable dtHareketYon = transactionTb.GetDataTableSQL(sql.ToString());

            // y stays 0 when the query returns nothing, which leaves yon at its default of 1.
            int yon = 1, y = 0;
            // TOP 1 limits this loop to one pass at most, so y holds that single row's Yon.
            foreach (DataRow r in dtHareketYon.Rows)
            {
                y = int.Parse(r["Yon"].ToString());
                if (HareketYonlendirmeTip == 2)
                {
                    if (y == 1)
                    {
                        DateTime time = (DateTime)r["Tarih"];
                        TimeSpan span = tarih - time;
                        if (span.TotalHours >= MaxCalismaSaati)
                        {
                            return 1;
                        }
                    }
                }
            }
            
            if (y == 1) 
                yon = 2;
            else if (y == 2)
                yon = 1;
            
            return yon;
        }

        /// <summary>
        /// Rewrites Yon on later rows so they alternate, starting from the value opposite to
        /// ilkYon. An UPDATE is sent only for rows whose stored Yon differs. Example: ilkYon 1 with
        /// stored Yon values 1, 1, 2 gives targets 2, 1, 2, so only the first two rows change.
        /// ilkYon 0 leaves everything untouched.
        /// </summary>
        public static void YonDuzelt(GLDocument transactionTb, string personelId, DateTime tarih, int ilkYon, int HareketYonlendirmeTip)
        {
            if (ilkYon == 0)
                return;

            StringBuilder sql = new StringBuilder();

            sql.Append("SELECT TransactionId, Yon FROM PersonelTransaction WHERE PersonelId = " + SqlId(personelId));
            // Tips 0 and 2 take every row strictly after tarih, with no end bound.
            if (HareketYonlendirmeTip == 0 || HareketYonlendirmeTip == 2)
            {
                sql.Append(" AND Aktif = 0 AND Tarih > " + DateTimeUtil.Dt(tarih) + " Order by Tarih, Yon"); 
            }
            // Tip 1 instead takes the whole of tarih's day, including rows at or before tarih, and
            // restarts the sequence at 1.
            if (HareketYonlendirmeTip == 1)
            {
                DateTime sonTarih = tarih.Date.AddDays(1);
                sql.Append(" AND Aktif = 0 AND Tarih >= " + DateTimeUtil.D2t(tarih.Date) + " AND Tarih < " + DateTimeUtil.D2t(sonTarih.Date) + " Order by Tarih, Yon");
                // Setting ilkYon to 0 makes neither branch in the loop match for the first row, so
                // yon keeps its default of 1 and the day starts at 1.
                ilkYon = 0;
            }
            DataTable dtHareketYon = transactionTb.GetDataTableSQL(sql.ToString());
            
            int ilki = ilkYon;
            int yon = 1, t;

            foreach (DataRow r in dtHareketYon.Rows)
            {
                if (ilki == 1)
                    yon = 2;
                else if (ilki == 2)
                    yon = 1;
                
                t = int.Parse(r["Yon"].ToString());
                if (yon != t)
                {
                    transactionTb.SqlExecute("UPDATE PersonelTransaction SET Yon= " + yon + " WHERE TransactionId = " + r["TransactionId"].ToString());
                }
                ilki = yon;
            }
        }

        /// <summary>
        /// Rewrites Yon for rows from the start of tarihBas's day up to, but not including,
        /// tarihSon, which is used with its time part. Tip 0 alternates from ilkYon as YonDuzelt
        /// does. Tip 2 also starts a new 1 after any long gap. With any other tip value the query
        /// runs but nothing is written.
        /// </summary>
        public static void YonDuzelTarihArasi(GLDocument transactionTb, string personelId, DateTime tarihBas, DateTime tarihSon, int ilkYon, int HareketYonlendirmeTip, int MaxCalismaSaati)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append("SELECT TransactionId, Yon, Tarih FROM PersonelTransaction WHERE PersonelId = " + SqlId(personelId));
            sql.Append(" AND Aktif = 0 AND Tarih >= " + DateTimeUtil.D2t(tarihBas.Date) + " AND Tarih < " + DateTimeUtil.D2t(tarihSon) + " Order by Tarih, Yon");
            DataTable dtHareketYon = transactionTb.GetDataTableSQL(sql.ToString());

            int ilki = ilkYon;
            int yon = 1, t;
            // first marks that no previous row exists, so the gap test is not run against the
            // default DateTime held in time.
            bool first = true;
            DateTime time = new DateTime();
            
            if (HareketYonlendirmeTip == 0)
            {
                foreach (DataRow r in dtHareketYon.Rows)
                {
                    if (ilki == 1)
                        yon = 2;
                    else if (ilki == 2)
                        yon = 1;

                    t = int.Parse(r["Yon"].ToString());
                    if (yon != t)
                    {
                        transactionTb.SqlExecute("UPDATE PersonelTransaction SET Yon= " + yon + " WHERE TransactionId = " + r["TransactionId"].ToString());
                    }
                    ilki = yon;
                }
            }
            if (HareketYonlendirmeTip == 2)
            {
                foreach (DataRow r in dtHareketYon.Rows)
                {
                    DateTime now = (DateTime)r["Tarih"];
                    t = int.Parse(r["Yon"].ToString());

                    if (!first)
                    {
                        TimeSpan span = now - time;
                        // Example: MaxCalismaSaati 10, previous row at 18:00 and this row at 08:00
                        // the next day gives 14 hours, so ilki becomes 2 and this row is written
                        // as 1 whatever came before it.
                        if (span.TotalHours >= MaxCalismaSaati)
                        {
                            ilki = 2;
                        }
                    }

                    if (ilki == 1)
                        yon = 2;
                    else if (ilki == 2)
                        yon = 1;
                    if (yon != t)
                    {
                        transactionTb.SqlExecute("UPDATE PersonelTransaction SET Yon= " + yon + " WHERE TransactionId = " + r["TransactionId"].ToString());
                    }

                    ilki = yon;
                    // time tracks each row's stored Tarih, so the next gap is always measured from
                    // the row just before it.
                    time = now;
                    first = false;
                }
            }           
        }
        #endregion Yön Düzeltme Fonksiyonları

        #region Tekrarlan Transactionları Temizle

        /// <summary>
        /// Sets Aktif = 2 on every row strictly between a chosen first and last row of tarih's day.
        /// Those rows then drop out of the queries here, which all filter on Aktif = 0. With
        /// HataOnemseme false, the bounds are the first Yon 1 row and the last Yon 2 row after it,
        /// and the method does nothing if either is missing. With HataOnemseme true, the bounds are
        /// simply the day's first and last rows. Example: Yon 1, 2, 1, 2 with false marks the two
        /// middle rows.
        /// </summary>
        public static void AraHareketlereAktar(GLDocument transactionTb, string personelId, DateTime tarih, bool HataOnemseme)
        {
	        DateTime ertesiGun = tarih.Date.AddDays(1);
            StringBuilder sql = new StringBuilder();

            sql.Append("SELECT TransactionId, Yon, Tarih FROM PersonelTransaction WHERE PersonelId = " + SqlId(personelId));
            sql.Append(" AND Aktif = 0 AND Tarih >= " + DateTimeUtil.D2t(tarih.Date) + " AND Tarih < " + DateTimeUtil.D2t(ertesiGun.Date) + " Order by Tarih, Yon");
            DataTable dtHareketYon = transactionTb.GetDataTableSQL(sql.ToString());

            List<TmpTransaction> list = new List<TmpTransaction>();
            foreach (DataRow r in dtHareketYon.Rows)
            {
                TmpTransaction r2 = new TmpTransaction();
                r2.TransactionId = r["TransactionId"].ToString();
                r2.Yon = int.Parse(r["Yon"].ToString());

                list.Add(r2);
            }

            // With fewer than three rows there can be no row strictly between a first and a last.
            if (list.Count < 3)
                return;

            int ilkYon = -1; // 1. Giris
            int sonYon = -1; // son cikis

            if (!HataOnemseme)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].Yon == 1)
                    {
                        ilkYon = i;
                        break;
                    }
                }
                if (ilkYon == -1)
                    return;

                // The loop does not break, so sonYon ends on the last Yon 2 row. When the bounds
                // are adjacent, as with Yon 2, 1, 2, the final loop changes nothing.
                for (int i = ilkYon + 1; i < list.Count; i++)
                {
                    if (list[i].Yon == 2)
                    {
                        sonYon = i;
                    }
                }
                if (sonYon == -1)
                    return;
            }
            if (HataOnemseme)
            {
                ilkYon = 0;
                sonYon = list.Count - 1;
            }

            for (int i = ilkYon + 1; i < sonYon; i++)
            {    
                transactionTb.SqlExecute("UPDATE PersonelTransaction SET Aktif = 2 WHERE TransactionId = " + list[i].TransactionId);
            }
        }
        #endregion Tekrarlan Transactionları Temizle

        #region Mukker Hareketleri Sil
        /// <summary>
        /// Walks the day's rows in Tarih order and deletes the earlier row of any neighbouring pair
        /// that lies at most maxFark minutes apart, so the last row of each close run survives.
        /// Each row is compared with the row just before it in the loaded table, even when that row
        /// has already been deleted. Example: maxFark 2 with rows at 08:00, 08:01 and 08:02 deletes
        /// the first two rows and keeps the one at 08:02.
        /// </summary>
        public static void MukkerHareketleriSil(GLDocument transactionTb, string personelId, DateTime tarih, double maxFark)
        {
            DateTime ertesiGun = tarih.Date.AddDays(1);
            StringBuilder sql = new StringBuilder();

            sql.Append("SELECT TransactionId, Tarih FROM PersonelTransaction WHERE PersonelId = " + SqlId(personelId));
            sql.Append(" AND Aktif = 0 AND Tarih >= " + DateTimeUtil.D2t(tarih.Date) + " AND Tarih < " + DateTimeUtil.D2t(ertesiGun.Date) + " Order by Tarih, Yon");
            DataTable dtHareketYon = transactionTb.GetDataTableSQL(sql.ToString());

            DateTime mesajTarihi = new DateTime();
            string id = "";
            int row = 0;

            foreach (DataRow r in dtHareketYon.Rows)
            {
                if (row > 0)
                {
                    DateTime tarih2;
                    // If TryParse fails, tarih2 becomes DateTime.MinValue, which gives a large
                    // negative difference and therefore a delete.
                    DateTime.TryParse(r["Tarih"].ToString(), out tarih2);
                    TimeSpan fark = tarih2.Subtract(mesajTarihi);
                    if (fark.TotalMinutes <= maxFark)
                    {
                        // id still holds the previous row's TransactionId, because it is updated
                        // only after this check.
                        transactionTb.SqlExecute("DELETE FROM PersonelTransaction WHERE TransactionId = " + id);
                    }
                }

                DateTime.TryParse(r["Tarih"].ToString(), out mesajTarihi);
                id = r["TransactionId"].ToString();
                row++;
            }
        }
        #endregion Mukker Hareketleri Sil

        #region Hareketleri Başka Firmaya Aktar
        /// <summary>
        /// Hareketleri Başka Firmaya Aktar
        /// </summary>
        public static int HareketAktar(GLDocument transactionTb, GLDocument personelTb, string personelId, DateTime tarih, string tranParam)
        { 
            // Counts how many source rows were marked with Fonksiyon 8, which is also the return
            // value. Settings come from tranParam through FieldUtil. The target personnel id comes
            // from KartIdKontrol2 on the person's KartId, and a non-zero errno returns 0 before
            // any write. SureDuzelt 0 copies each row on tarih's date unchanged. SureDuzelt 1
            // copies only the first Yon 1 row and its matching later row, moving that later row to
            // cap the span. In both branches the copies go to HedefFirma and the source rows get
            // Fonksiyon 8.
            int sayi = 0;
            Random rnd = new Random();
            FieldUtil fu = new FieldUtil();
            int HedefFirma = fu.GetInt(tranParam, "HedefFirma"); 
            int SureyiDuzelt = fu.GetInt(tranParam, "SureDuzelt"); 
	        int HareketEkle = fu.GetInt(tranParam, "HareketEkle"); 
            int CalismaSuresi = fu.GetInt(tranParam, "CalismaSuresi"); 
            int RaslantiSuresi = fu.GetInt(tranParam, "RaslantiSuresi");

            DateTime onceki_gun = tarih.Date.AddDays(-1);
	        // When tarih is at midnight, gun_sonu is 23:59 that day and ertesi_gun is 23:59 the
	        // next day, so the query spans from the start of the previous day to the end of the
	        // next day.
	        DateTime gun_sonu = tarih.AddHours(23).AddMinutes(59);
	        DateTime ertesi_gun = gun_sonu.AddDays(1);

            List<TmpTransaction> list = new List<TmpTransaction>();
	        personelTb.GetL("PersonelId", personelId);

            string kartId = personelTb.GetItem("KartId");
            string HedefPersonelId = "";
            int errno = KartIdUtil.KartIdKontrol2(kartId, personelTb, HedefFirma, out HedefPersonelId);
            if (errno != 0)
		        return sayi; 

            #region DataTabledan Listeye Çevir
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT * FROM PersonelTransaction with (index=IX_PersonelTransaction) WHERE PersonelId = " + SqlId(personelId));
            // Excluding Fonksiyon 8 keeps rows that were already transferred from being copied
            // again, because both branches set that value on each source row they copy.
            sql.Append(" AND Tarih >= " + DateTimeUtil.Dt(onceki_gun) + " AND Tarih <= " + DateTimeUtil.Dt(ertesi_gun) + " AND Aktif = 0 AND Fonksiyon <> 8 Order By Tarih, Yon");
            DataTable dtHareketYon = transactionTb.GetDataTableSQL(sql.ToString());
	                			
            list.Clear();
            foreach (DataRow r in dtHareketYon.Rows)
            {
                TmpTransaction r2 = new TmpTransaction();
                r2.TransactionId = r["TransactionId"].ToString();
                r2.Tarih = DateTime.Parse(r["Tarih"].ToString()); 
                r2.Yon = int.Parse(r["Yon"].ToString());
                r2.TerminalId = r["TerminalId"].ToString();
                r2.islem = 0;

                list.Add(r2);
            }
            #endregion DataTabledan Listeye Çevir

            #region Hareketleri Devirme

            #region HareketleriDevir
            // Only rows on tarih's own date are copied; rows from the previous and next day loaded
            // above are skipped here.
            if (SureyiDuzelt == 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].Tarih.Date != tarih.Date)
                        continue;

                    transactionTb.SetItem("CompanyId", HedefFirma);
                    transactionTb.SetItem("Tarih", list[i].Tarih);
                    transactionTb.SetItem("PersonelId", HedefPersonelId);
                    transactionTb.SetItem("Kaynak", "1");
                    transactionTb.SetItem("TerminalId", list[i].TerminalId);
                    transactionTb.SetItem("Yon", list[i].Yon.ToString());
                    transactionTb.SetItem("Fonksiyon", "8");

                    transactionTb.Add();

                    transactionTb.SqlExecute("UPDATE PersonelTransaction SET Fonksiyon = '8' WHERE TransactionId = " + list[i].TransactionId);

                    sayi++;
                }
            }
            #endregion HareketleriDevir

            #region SuresiniDuzelt
            if (SureyiDuzelt == 1)
            {
                // ind1 is the first Yon 1 row on tarih's date; if there is none, the method
                // returns 0 without writing anything.
                int ind1 = -1;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].Tarih.Date != tarih.Date)
                        continue;
                    if (list[i].Yon != 1)
                        continue;

                    ind1 = i;
                    break;
                }
                if (ind1 == -1)
                    return sayi;

                int i1 = ind1;
                // Random.Next excludes its upper bound, so RaslantiSuresi 5 gives an offset from
                // -5 to 4 minutes, 0 gives 0, and a negative value throws.
                int raslanti = rnd.Next(-RaslantiSuresi, RaslantiSuresi);
                int ind2 = -1;

                // With no break, ind2 ends on the last row of tarih's date after ind1, whatever
                // its Yon.
                for (int i = i1 + 1; i < list.Count; i++)
                {
                    if (list[i].Tarih.Date != tarih.Date)
                        continue;

                    ind2 = i;
                }

                // Failing that, only the first row on the next day's date is considered, and it is
                // taken only if its Yon is 2.
                if (ind2 == -1)
                {
                    for (int i = i1 + 1; i < list.Count; i++)
                    {
                        if (list[i].Tarih.Date != ertesi_gun.Date)
                            continue;

                        if (list[i].Yon == 2)
                            ind2 = i;
                        break;
                    }
                }
                if (ind2 != -1)
                {
                    // Example: CalismaSuresi 480, entry at 08:00 and exit at 18:30 gives 630
                    // minutes, so the exit becomes 16:00 plus the offset, for instance 15:57 with
                    // an offset of -3. Shorter spans keep both stored times.
                    TimeSpan span = (list[ind2].Tarih - list[i1].Tarih);
                    if (CalismaSuresi < span.TotalMinutes)
                    {
                        list[ind2].Tarih = list[i1].Tarih.AddMinutes(CalismaSuresi).AddMinutes(raslanti);
                        list[ind2].islem = 1;
                        list[i1].islem = 1;
                    }
                    else
                    {
                        list[ind2].islem = 1;
                        list[i1].islem = 1;
	                }
                }

                // A new Yon 2 row is added only when no matching row was found and the entry time
                // plus CalismaSuresi and the offset stays on tarih's date. The entry row is marked
                // for copying even when the new row is not added.
                if (HareketEkle == 1)
                {
                    if (list[i1].Yon == 1 && ind2 == -1)
                    {
		                TmpTransaction r2 = new TmpTransaction();

                        DateTime tt = list[i1].Tarih.AddMinutes(CalismaSuresi).AddMinutes(raslanti);
                        list[i1].islem = 1;
                        if (tt.Date == tarih.Date)
                        {
                            r2.TransactionId = "";
                            r2.Tarih = list[i1].Tarih.AddMinutes(CalismaSuresi).AddMinutes(raslanti);
                            r2.Yon = 2;
                            r2.islem = 1;
                            r2.TerminalId = "";
                            list.Add(r2);
                        }
                    }
                }

                // count is read after the possible append, so the added row is copied too.
                // Starting at i1 skips earlier rows, and rows between i1 and ind2 keep islem 0 and
                // are not copied.
                int count = list.Count;
                for (int i = i1; i < count; i++)
                {
                    if (list[i].islem == 1)
                    {
                        // An exception from any step for one row skips only that row and the loop
                        // continues.
                        try
                        {
                            transactionTb.SetItem("CompanyId", HedefFirma);
                            transactionTb.SetItem("Tarih", list[i].Tarih);
                            transactionTb.SetItem("PersonelId", HedefPersonelId);
                            transactionTb.SetItem("Kaynak", "1");
                            transactionTb.SetItem("TerminalId", list[i].TerminalId);
                            transactionTb.SetItem("Yon", list[i].Yon.ToString());
                            transactionTb.SetItem("Fonksiyon", "0");

                            transactionTb.Add();
                            // The added row has an empty TransactionId, so it has no source row to
                            // mark and is not counted in sayi.
                            if (list[i].TransactionId == "")
                                continue;

                            transactionTb.SqlExecute("UPDATE PersonelTransaction SET Fonksiyon = '8' WHERE TransactionId = " + list[i].TransactionId);

                            sayi++;
                        }
                        catch { }
                    }
                }
            }
            #endregion SuresiniDuzelt
            #endregion Hareketleri Devirme

            return sayi;
        }
        #endregion Hareketleri Başka Firmaya Aktar

        /// <summary>
        /// Parses the id as a long using the invariant culture and returns its plain digits.
        /// Leading and trailing spaces and a sign are allowed, so " 0042" becomes "42". Non-numeric
        /// text, null or an out-of-range value throws instead of returning.
        /// </summary>
        private static string SqlId(string id)
        {
            return long.Parse(id, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// In-memory copy of a PersonelTransaction row. In HareketAktar, islem set to 1 marks the
        /// rows to copy, and an empty TransactionId marks an added row that has no source row.
        /// </summary>
        private class TmpTransaction
        {
            public string TransactionId;
            public DateTime Tarih;
            public int Yon;
            public int islem;
            public string TerminalId;
        }
    }
}
