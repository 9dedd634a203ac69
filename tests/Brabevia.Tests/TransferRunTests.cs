/*
 * Runs the program's entry point against Ayarlar.txt and terminal log files, and checks the
 * database, the terminal logs and the Hareket.txt and HareketYedek.txt text logs. A terminal's log
 * is the file named after its address and port in the program folder, with lines card,yyyy-MM-dd
 * HH:mm:ss.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using Xunit;

namespace Brabevia.Tests
{
    [Collection("Pdks")]
    public class TransferRunTests
    {
        private PdksFixture f;
        private string dir = PdksFixture.Dir;

        public TransferRunTests(PdksFixture f)
        {
            this.f = f;
        }

        /// <summary>
        /// Gecerli "1" marks a terminal to read and "0" one to skip; CompanyNo ties its records to
        /// a company.
        /// </summary>
        private static string Terminal(string gecerli, int port, string companyId)
        {
            return "<Terminal Gecerli=\"" + gecerli + "\" Adres=\"127.0.0.1\" Port=\"" + port + "\" DeviceID=\"1\" Password=\"\" Aciklama=\"\" Model=\"RF400\" CompanyNo=\"" + companyId + "\" TerminalNo=\"1\"/>";
        }

        private static void RunMain()
        {
            // termList is static, so entries from an earlier run are cleared first.
            Program.termList.Clear();
            // Invoked by reflection with empty args, so an exception from Main arrives wrapped in
            // TargetInvocationException.
            typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
        }

        [Fact]
        public void MainStoresKnownCardsAndLogsEveryRecord()
        {
            string c = f.NewCompany(0, "");
            string ali = f.NewPersonel(c, "1234", "20200101", "0", null);
            f.NewPersonel(c, "5555", "20200101", "1", "20210101");
            f.NewPersonel(c, "7777", "20300101", "0", null);
            File.WriteAllText(dir + "Ayarlar.txt", "<Setings><PdksDB connectionString=\"" + f.ConnectionString + "\"/>" +
                Terminal("1", 4370, c) + Terminal("0", 4371, c) + Terminal("1", 4372, c) + "</Setings>");
            // Five records: card 1234 twice, an unknown card, a person who has left, and one who
            // has not started yet.
            File.WriteAllText(dir + "127.0.0.1_4370.txt", "1234,2026-12-10 08:00:15\n9999,2026-12-10 09:00:00\n5555,2026-12-10 09:10:00\n7777,2026-12-10 09:20:00\n1234,2026-12-10 17:30:00\n");
            File.WriteAllText(dir + "127.0.0.1_4371.txt", "1234,2026-12-10 12:00:00\n");
            File.Delete(dir + "127.0.0.1_4372.txt");
            File.Delete(dir + "Hareket.txt");
            File.Delete(dir + "HareketYedek.txt");

            RunMain();

            DataTable dt = new GLDocument(f.ConnectionString).GetDataTableSQL("SELECT * FROM PersonelTransaction WHERE CompanyId = " + c + " ORDER BY Tarih");
            // Only the two 1234 records are stored, with Yon 1 at 08:00:15, then 2.
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(ali, dt.Rows[0]["PersonelId"].ToString());
            Assert.Equal(new DateTime(2026, 12, 10, 8, 0, 15), dt.Rows[0]["Tarih"]);
            Assert.Equal(1, dt.Rows[0]["Yon"]);
            Assert.Equal(2, dt.Rows[1]["Yon"]);
            Assert.Equal(1, dt.Rows[1]["TerminalId"]);
            // The enabled terminal's log is emptied after reading, while the disabled one keeps
            // its record.
            Assert.Equal("", File.ReadAllText(dir + "127.0.0.1_4370.txt"));
            Assert.Equal("1234,2026-12-10 12:00:00\n", File.ReadAllText(dir + "127.0.0.1_4371.txt"));
            string[] log = File.ReadAllLines(dir + "Hareket.txt");
            // Every record read is logged, including those refused by the card check, with the
            // terminal number padded to 3 digits and the card to 10.
            Assert.Equal(5, log.Length);
            Assert.Equal("001,0000001234,0,2026-12-10 08:00:15", log[0]);
            Assert.Equal(log, File.ReadAllLines(dir + "HareketYedek.txt"));
        }

        [Fact]
        public void MainLeavesTheRecordsOnTheTerminalWhenTheDatabaseFails()
        {
            string c = f.NewCompany(0, "");
            // Port 1 with a 2 second timeout makes the database unreachable.
            File.WriteAllText(dir + "Ayarlar.txt", "<Setings><PdksDB connectionString=\"Data Source=127.0.0.1,1;Connect Timeout=2\"/>" + Terminal("1", 4370, c) + "</Setings>");
            File.WriteAllText(dir + "127.0.0.1_4370.txt", "1234,2026-12-10 08:00:00\n");

            Assert.Throws<TargetInvocationException>(() => RunMain());
            // The failed run left its unreachable connection string in TopClass.SI, so it is put
            // back for later tests.
            TopClass.SI.ConnectionString = f.ConnectionString;

            // The terminal log stays uncleared when storing fails, so the records are still on the
            // terminal.
            Assert.Equal("1234,2026-12-10 08:00:00\n", File.ReadAllText(dir + "127.0.0.1_4370.txt"));
        }

        [Fact]
        public void MainEndsAtOnceWithoutAyarlar()
        {
            File.Delete(dir + "Ayarlar.txt");
            File.WriteAllText(dir + "127.0.0.1_4370.txt", "1234,2026-12-10 08:00:00\n");

            RunMain();

            // Without Ayarlar.txt no terminal is loaded and the log file is left untouched.
            Assert.Empty(Program.termList);
            Assert.Equal("1234,2026-12-10 08:00:00\n", File.ReadAllText(dir + "127.0.0.1_4370.txt"));
        }
    }
}
