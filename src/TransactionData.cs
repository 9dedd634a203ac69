/*
 * Two field-only transaction records: one keyed by KartId with int codes, one by PersonelId.
 */
using System;

namespace Brabevia
{
    public class PersonelTransaction
    {
        public String KartId;
        public String TerminalId;
        public int FonksiyonId;
        public DateTime Date;
        public int Direction;
        public int Source;
        public Int32 Status;
        public Int32 ErrorNo;

    }

    public class PersonelTransaction2
    {
        public string PersonelId;
        public DateTime Tarih;
        /// <summary>
        /// Yon is a string here, while PersonelTransaction.Direction is an int.
        /// </summary>
        public string Yon;
        public String TerminalId;
    }

}
