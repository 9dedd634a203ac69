/*
 * Gives record-style access like GLDocument, but on a SQLite file that is opened in the
 * constructor and stays open until Close. Get remembers its WHERE text, so a later Update writes
 * the collected SetItem pairs to the same rows that Get selected, while Add inserts them as a new
 * row. Both clear the pairs before their statement runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.Sqlite;

namespace Brabevia
{
    public class SQLiteDb
    {
        public int FoundCount = 0;

        private SqliteConnection conn;
        private String table;
        private String where = "";
        private DataTable found = new DataTable();
        private List<String> fields = new List<String>();
        private List<String> values = new List<String>();

        public SQLiteDb(String file, String table)
        {
            this.table = table;
            SqliteConnectionStringBuilder csb = new SqliteConnectionStringBuilder();
            // The file name is joined to the program's base folder by plain string concatenation.
            csb.DataSource = AppDomain.CurrentDomain.BaseDirectory + file;
            conn = new SqliteConnection(csb.ToString());
            conn.Open();
        }

        public bool Get(String where)
        {
            // Update reuses this text, so call it after the Get that selected the rows to change.
            this.where = where;
            SqliteCommand cmd = new SqliteCommand("SELECT * FROM " + table + " WHERE " + where, conn);
            found = new DataTable();
            using (SqliteDataReader r = cmd.ExecuteReader())
            {
                found.Load(r);
            }
            FoundCount = found.Rows.Count;
            return FoundCount > 0;
        }

        public String GetItem(String field)
        {
            if (FoundCount == 0)
                return "";
            return found.Rows[0][field].ToString();
        }

        public void SetItem(String field, String value)
        {
            fields.Add(field);
            // Every value, numbers included, becomes a quoted text literal with doubled quotes, so
            // O'Neil becomes 'O''Neil'; null becomes NULL.
            values.Add(value == null ? "NULL" : "'" + value.Replace("'", "''") + "'");
        }

        public bool Add()
        {
            Execute("INSERT INTO " + table + " (" + String.Join(", ", fields) + ") VALUES (" + String.Join(", ", values) + ")");
            return true;
        }

        public bool Update()
        {
            List<String> set = new List<String>();
            for (int i = 0; i < fields.Count; i++)
                set.Add(fields[i] + " = " + values[i]);
            Execute("UPDATE " + table + " SET " + String.Join(", ", set) + " WHERE " + where);
            return true;
        }

        public void Close()
        {
            conn.Close();
        }

        private void Execute(String sql)
        {
            // Clearing first means the pairs are gone even if the statement throws.
            fields.Clear();
            values.Clear();
            new SqliteCommand(sql, conn).ExecuteNonQuery();
        }
    }
}
