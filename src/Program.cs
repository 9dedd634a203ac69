/*
 * Reads terminal and database settings from an XML file, then pulls attendance records from each
 * listed terminal once. LoadConfig fills the static connectionString and termList, and Main passes
 * the connection string to TopClass.SI. Aktarim walks termList, skips terminals that fail a ping
 * or report zero records, saves the records through TermTransactionUtil, appends them as text
 * lines to two log files, and calls CleanAll on the device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Xml;
using Brabevia;
using PdksLib;
using zkemkeeper;

namespace Brabevia
{
    class Program
    {
        public static CZKEMClass axCZKEM1 = new CZKEMClass();
        /// <summary>
        /// Filled by LoadConfig with only the terminals marked Gecerli=1, and read by Aktarim.
        /// </summary>
        public static List<TermInfo> termList = new List<TermInfo>();
        public static string connectionString = "";
        public static bool bIsConnected = false;

        static void Main(string[] args)
        {
            TopClass topc = TopClass.Instance;

            // LoadConfig returns -1 when the file is missing or any parse step fails, and the
            // program then exits without contacting a terminal. It must run first because it sets
            // connectionString.
            if (LoadConfig("Ayarlar.txt") == -1)
                return;

            TopClass.SI.ConnectionString = connectionString;

            Aktarim();
        }

        public static void Aktarim()
        {
            Ping p = new Ping();

            String FilePath = AppDomain.CurrentDomain.BaseDirectory;
            String myFileLog = FilePath + "Hareket.txt";
            String myFileLogBackUp = FilePath + "HareketYedek.txt";


            foreach (TermInfo t in termList)
            {
                // The ping timeout is 100 ms, and a terminal that does not answer is skipped
                // without a connect attempt. IPAddress.Parse throws on an Adres that is not a
                // literal IP address.
                PingReply pr = p.Send(System.Net.IPAddress.Parse(t.Adres), 100);
                if (pr.Status != IPStatus.Success)
                {
                    continue;  
                }


                BrabeviaDevice m = new BrabeviaDevice();

                // This local variable is separate from the static bIsConnected field, which stays
                // unchanged here. If Connect fails, both blocks below are skipped.
                Boolean bIsConnected = m.Connect(t.Model, t.DeviceID, t.Adres, t.Port, t.Password);
                if (bIsConnected)
                {
                    int rn = m.GetRecordNumber();
                    if (rn == 0)
                    {
                        m.DisConnect();
                        continue;
                    }
                }



                if (bIsConnected)
                {
                    List<LogTransaction> list = m.GetTransactions();

                    if (list.Count > 0)
                    {
                        // CompanyId is set to this terminal's CompanyNo before the list is saved,
                        // so each save runs under its own terminal's company.
                        TopClass.SI.CompanyId = t.CompanyNo;
                        TermTransactionUtil.AddTransactionList(list);
                        // Both files are opened for appending and are created if absent. They get
                        // the same lines in the same order, so HareketYedek.txt mirrors
                        // Hareket.txt.
                        lock (logFileLock)
                        {
                            StreamWriter wrtT = File.AppendText(myFileLog);
                            StreamWriter wrtTBackUp = File.AppendText(myFileLogBackUp);
                            foreach (LogTransaction lg in list)
                            {
                                String sSatir = LogLine(lg);
                                wrtT.WriteLine(sSatir);
                                wrtTBackUp.WriteLine(sSatir);
                            }
                            wrtT.Close();
                            wrtTBackUp.Close();
                        }
                    }
                    m.CleanAll();

                    m.DisConnect();
                }
            }
        }

        public static int LoadConfig(String file)
        {
            //1-Basarılı, Diğer Terminale geç
            //-1-Şirket bilgileri eksik bu şirketin bulunmadığını gösterir Programın kapanmasına neden olur

            String FilePath = AppDomain.CurrentDomain.BaseDirectory;
            String myFile = FilePath + file;
            FileInfo fi = new FileInfo(myFile);
            if (!fi.Exists)
            {
                return -1;
            }

            try
            {
                StreamReader sr = new StreamReader(myFile);
                String resultDocXML = sr.ReadToEnd();
                sr.Close();

                XmlDocument xmlRet = new XmlDocument();
                xmlRet.LoadXml(resultDocXML);

                // The root element is matched exactly as Setings. A missing node or attribute
                // makes a later .Value call throw, and the catch turns that into -1.
                XmlNode root = xmlRet.SelectSingleNode("/Setings");

                XmlNode dbNode = root.SelectSingleNode("PdksDB");
                connectionString = dbNode.Attributes.GetNamedItem("connectionString").Value;


                XmlNodeList list = root.SelectNodes("Terminal");
                
                foreach (XmlNode node in list)
                {
                    String t_Gecerli = node.Attributes.GetNamedItem("Gecerli").Value;
                    if (t_Gecerli != "1")
                    {
                        continue;
                    }

                    String t_Adres = node.Attributes.GetNamedItem("Adres").Value;
                    String t_Port = node.Attributes.GetNamedItem("Port").Value;
                    String t_DeviceID = node.Attributes.GetNamedItem("DeviceID").Value;
                    String t_Password = node.Attributes.GetNamedItem("Password").Value;
                    String t_Aciklama = node.Attributes.GetNamedItem("Aciklama").Value;
                    String t_Model = node.Attributes.GetNamedItem("Model").Value;
                    String t_CompanyNo = node.Attributes.GetNamedItem("CompanyNo").Value;
                    String t_TerminalNo = node.Attributes.GetNamedItem("TerminalNo").Value;

                    TermInfo term = new TermInfo();
                    term.Gecerli = t_Gecerli == "1";
                    term.Adres = t_Adres;
                    // A non-numeric Port or DeviceID makes Int32.Parse throw. Terminals already
                    // added stay in termList, but LoadConfig still returns -1.
                    term.Port = Int32.Parse(t_Port);
                    term.DeviceID = Int32.Parse(t_DeviceID);
                    term.Password = t_Password;
                    term.Aciklama = t_Aciklama;
                    term.Model = t_Model;
                    term.CompanyNo = t_CompanyNo;
                    term.TerminalNo = t_TerminalNo;

                    termList.Add(term);
                }
            }
            catch
            {
                return -1;
            }

            return 1;
        }

        public static string LogLine(LogTransaction lg)
        {
            String sLogLine = "";
            // The machine number is zero-padded to three digits. The card number is right-aligned
            // to ten places and its spaces become zeros. Machine 5 and card 1234 give
            // 005,0000001234,0, followed by the record time as yyyy-MM-dd HH:mm:ss.
            String MachineNoStr = String.Format("{0:000}", lg.machineNumber);

            String CardNo = String.Format("{0,10}", lg.IndRegID);
            CardNo = CardNo.Replace(" ", "0");
            String Date = lg.DateTimeRecord.ToString("yyyy-MM-dd HH:mm:ss");
            sLogLine = MachineNoStr + "," + CardNo + ",0," + Date;

            return sLogLine;
        }



        private static readonly object logFileLock = new object();

    }
}
