/*
 * Field-only layout description. Each part of a record (date-time, year, month, day, hour, minute,
 * id, function, terminal id, direction) has a _Start and a _Lengt int, and function and direction
 * also carry In and Out strings.
 */
namespace Brabevia
{
    public class TransactionTransferFormat
    {
        public string Company;
        public string DesignBy;
        public string Culture;
        public int DateTime_Start;
        public int DateTime_Lengt;
        public int Year_Start;
        public int Year_Lengt;
        /// <summary>
        /// Year_AddPrefix20 is the only bool; this type does not fix whether start positions count
        /// from zero or one.
        /// </summary>
        public bool Year_AddPrefix20;
        public int Month_Start;
        public int Month_Lengt;
        public int Day_Start;
        public int Day_Lengt;
        public int Hour_Start;
        public int Hour_Lengt;
        public int Minute_Start;
        public int Minute_Lengt;
        public int Id_Start;
        public int Id_Lengt;
        public int Function_Start;
        public int Function_Lengt;
        public string Function_In;
        public string Function_Out;
        public int TerminalId_Start;
        public int TerminalId_Lengt;
        public int Direction_Start;
        public int Direction_Lengt;
        public string Direction_In;
        public string Direction_Out;

    }
}
