using System;
using System.IO;

namespace Brabevia
{
    public class TransferUtil
    {
        /// <summary>
        /// Aktarım formatının XML metni: XML verilmişse kendisi, değilse adını verdiği dosyanın metni
        /// </summary>
        public static String GetXmlData(String xmlData)
        {
            if (xmlData.TrimStart().StartsWith("<"))
                return xmlData;
            return File.ReadAllText(xmlData);
        }
    }
}
