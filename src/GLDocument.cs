/*
 * Gives record-style access to one SQL Server table through a single SqlConnection, which opens on
 * first use and stays open until Close. Get runs a SELECT with caller-written WHERE text and keeps
 * the result, and the GetItem methods read only its first row. SetItem collects column names and
 * ready-made SQL literals, and Add turns them into one INSERT and then empties both lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace Brabevia
{
    public class GLDocument
    {
        /// <summary>
        /// Row count of the last Get, 0 before any Get. The item getters return defaults when it is
        /// 0.
        /// </summary>
        public int FoundCount = 0;

        private SqlConnection conn;
        private String table;
        private DataTable found = new DataTable();
        private List<String> fields = new List<String>();
        private List<String> values = new List<String>();

        public GLDocument(String connectionString) : this("", connectionString)
        {
        }

        public GLDocument(String table, String connectionString)
        {
            this.table = table;
            conn = new SqlConnection(connectionString);
        }

        public bool Get(String where)
        {
            found = GetDataTableSQL("SELECT * FROM " + table + " WHERE " + where);
            FoundCount = found.Rows.Count;
            return FoundCount > 0;
        }

        public bool GetL(String field, String value)
        {
            // Only the value is quoted: GetL("Code", "O'Neil") gives the WHERE text Code =
            // 'O''Neil', while field goes into the SQL as given.
            return Get(field + " = " + SqlValue(value));
        }

        public String GetItem(String field)
        {
            if (FoundCount == 0)
                return "";
            return found.Rows[0][field].ToString();
        }

        public int GetItemInt(String field)
        {
            int i = 0;
            Int32.TryParse(GetItem(field), out i);
            return i;
        }

        public DateTime GetItemDate(String field)
        {
            // A NULL or non-datetime column gives DateTime.MinValue instead of throwing.
            if (FoundCount == 0 || !(found.Rows[0][field] is DateTime))
                return DateTime.MinValue;
            return (DateTime)found.Rows[0][field];
        }

        public void SetItem(String field, object value)
        {
            fields.Add(field);
            values.Add(SqlValue(value));
        }

        public bool Add()
        {
            // The lists are cleared before the statement runs, so the pairs are discarded even
            // when the INSERT throws. A failure surfaces as an exception, never as false.
            String sql = "INSERT INTO " + table + " (" + String.Join(", ", fields) + ") VALUES (" + String.Join(", ", values) + ")";
            fields.Clear();
            values.Clear();
            SqlExecute(sql);
            return true;
        }

        public int SqlExecute(String sql)
        {
            return Command(sql).ExecuteNonQuery();
        }

        public DataTable GetDataTableSQL(String sql)
        {
            DataTable dt = new DataTable();
            new SqlDataAdapter(Command(sql)).Fill(dt);
            return dt;
        }

        public void Close()
        {
            conn.Close();
        }

        private SqlCommand Command(String sql)
        {
            // Opens the shared connection on demand; later calls reuse it.
            if (conn.State != ConnectionState.Open)
                conn.Open();
            return new SqlCommand(sql, conn);
        }

        private static String SqlValue(object value)
        {
            // Numbers are formatted with the invariant culture, so 1.5 stays 1.5 regardless of the
            // machine's culture. DateTime values go through DateTimeUtil.Dt.
            if (value == null)
                return "NULL";
            if (value is DateTime)
                return DateTimeUtil.Dt((DateTime)value);
            if (value is String)
                return "'" + ((String)value).Replace("'", "''") + "'";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
