/*
 * Plain mutable holder for one terminal's connection and identity settings; every field has a
 * default, so a new instance carries values before anything is assigned.
 */
using PdksLib;
using System;
using zkemkeeper;

namespace Brabevia
{
    public class TermInfo
    {
       public Boolean Gecerli = true;
       public String Adres = "192.168.1.201";
       public Int32 DeviceID = 1;
       public Int32 Port = 1100;
       public String Password = "";
       public String Aciklama = "";
       public Boolean Bagli = false;
       public String Model = "RF400";
       public String CompanyNo = "1";
       public String TerminalNo = "1";
       public Boolean Status = false;
    }
}
