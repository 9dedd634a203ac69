/*
 * Builds the shared setting for the Pdks test collection: a fresh database served over TDS on a
 * free port, a fresh BrabeviaSvr.DB settings file pointing at it, and helpers that insert
 * companies and people. Test parallelization is off for the whole assembly because the helpers
 * read new ids back with MAX() and because tests share TopClass static state. xUnit creates one
 * fixture for all classes in the collection.
 */
using System;
using System.IO;
using Brabevia;
using Microsoft.Data.Sqlite;
using SqlServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Brabevia.Tests
{
    /// <summary>
    /// The SQL Server stand-in on a free port over a new PDKS database, and BrabeviaSvr.DB beside the
    /// program pointing at it, as the program finds them.
    /// </summary>
    public class PdksFixture
    {
        /// <summary>
        /// The program's base folder, which holds the database files, the settings file and the
        /// terminal log files.
        /// </summary>
        public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        public string ConnectionString;

        public PdksFixture()
        {
            // Deleting the file makes every run start from only the schema in PdksDB.sql.
            File.Delete(Dir + "pdks-test.db");
            // Port 0 lets the server choose a free port, which server.Port then reports.
            TdsServer server = TdsServer.Start(Dir + "pdks-test.db", 0, Dir + "PdksDB.sql");
            ConnectionString = "Data Source=127.0.0.1," + server.Port + ";User ID=sa;Password=pdks;Encrypt=False";

            // BrabeviaSvr.DB is rebuilt from BrabeviaSvr.sql, so settings written by an earlier
            // run are gone.
            File.Delete(Dir + "BrabeviaSvr.DB");
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Dir + "BrabeviaSvr.DB"))
            {
                c.Open();
                SqliteCommand cmd = c.CreateCommand();
                cmd.CommandText = File.ReadAllText(Dir + "BrabeviaSvr.sql");
                cmd.ExecuteNonQuery();
            }
            SQLiteDb db = new SQLiteDb("BrabeviaSvr.DB", "AppSeting");
            // The program finds the database through this setting.
            SetingUtil.AddUpdate(db, "ConnectionString", ConnectionString);
            db.Close();
            // TopClass.Instance is touched only after the connection string has been stored.
            TopClass t = TopClass.Instance;
        }

        /// <summary>A new company; its id becomes TopClass.SI.CompanyId.</summary>
        public string NewCompany(int hareketYonlendirmeTip, string ekAlanlar)
        {
            GLDocument gld = new GLDocument(ConnectionString);
            gld.SqlExecute("INSERT INTO Company (Unvan, HareketYonlendirmeTip, EkAlanlar) VALUES ('Firma', " + hareketYonlendirmeTip + ", '" + ekAlanlar + "')");
            // The new id is read back with MAX and made current, and TopClass.Update runs after
            // it.
            TopClass.SI.CompanyId = gld.GetDataTableSQL("SELECT MAX(CompanyId) AS Id FROM Company").Rows[0]["Id"].ToString();
            gld.Close();
            TopClass.Update();
            return TopClass.SI.CompanyId;
        }

        /// <summary>A new person of the company, returning its PersonelId.</summary>
        public string NewPersonel(string companyId, string kartId, string giris, string ayrilmis, string cikis)
        {
            GLDocument gld = new GLDocument(ConnectionString);
            // A null cikis stores NULL; giris and cikis are yyyyMMdd text, and every person gets
            // the name Ali and MaxCalismaSaati 12.
            gld.SqlExecute("INSERT INTO Personel (CompanyId, Adi, KartId, IsGirisTarihi, Ayrilmis, IsCikisTarihi, MaxCalismaSaati) VALUES (" +
                companyId + ", 'Ali', '" + kartId + "', '" + giris + "', " + ayrilmis + ", " + (cikis == null ? "NULL" : "'" + cikis + "'") + ", 12)");
            string id = gld.GetDataTableSQL("SELECT MAX(PersonelId) AS Id FROM Personel").Rows[0]["Id"].ToString();
            gld.Close();
            return id;
        }
    }

    /// <summary>
    /// Test classes marked [Collection("Pdks")] share the one PdksFixture.
    /// </summary>
    [CollectionDefinition("Pdks")]
    public class PdksCollection : ICollectionFixture<PdksFixture>
    {
    }
}
