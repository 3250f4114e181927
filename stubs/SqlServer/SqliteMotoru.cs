// A stand-in for SQL Server that runs the libraries' T-SQL on SQLite: runs one rewritten batch on a session's SQLite connection.
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn
{
    /// <summary>What one statement gave: a result set (Kolonlar != null) or a row count (Etkilenen, -1 for none).</summary>
    public sealed class Sonuc
    {
        public string[] Kolonlar, Tipler; // column names and declared types (null for expressions)
        public List<object[]> Satirlar;   // long, double, string, byte[] or null
        public long Etkilenen = -1;
        public bool Secim => Kolonlar != null;
    }

    public sealed class SqlHatasi : Exception { public SqlHatasi(string m) : base(m) { } }

    public static class SqliteMotoru
    {
        /// <summary>Runs every statement of the SQLite text in order; throws SqlHatasi at the first one SQLite refuses.</summary>
        public static List<Sonuc> Calistir(SqliteConnection baglanti, string sql, IDictionary<string, object> parametreler, Action<Sonuc> her = null)
        {
            var db = baglanti.Handle;
            var sonuclar = new List<Sonuc>();
            string kalan = sql;
            while (!string.IsNullOrWhiteSpace(kalan))
            {
                int rc = raw.sqlite3_prepare_v2(db, kalan, out sqlite3_stmt st, out string tail);
                if (rc != raw.SQLITE_OK) throw new SqlHatasi(raw.sqlite3_errmsg(db).utf8_to_string());
                kalan = tail;
                if (st == null || st.IsInvalid) break; // only comments or blanks were left
                using (st)
                {
                    Bagla(st, parametreler);
                    var s = new Sonuc();
                    int n = raw.sqlite3_column_count(st);
                    if (n > 0)
                    {
                        s.Kolonlar = new string[n]; s.Tipler = new string[n]; s.Satirlar = new List<object[]>();
                        for (int i = 0; i < n; i++)
                        {
                            s.Kolonlar[i] = raw.sqlite3_column_name(st, i).utf8_to_string();
                            s.Tipler[i] = raw.sqlite3_column_decltype(st, i).utf8_to_string();
                        }
                    }
                    while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
                    {
                        if (n == 0) continue;
                        var satir = new object[n];
                        for (int i = 0; i < n; i++)
                            switch (raw.sqlite3_column_type(st, i))
                            {
                                case raw.SQLITE_INTEGER: satir[i] = raw.sqlite3_column_int64(st, i); break;
                                case raw.SQLITE_FLOAT: satir[i] = raw.sqlite3_column_double(st, i); break;
                                case raw.SQLITE_TEXT: satir[i] = raw.sqlite3_column_text(st, i).utf8_to_string(); break;
                                case raw.SQLITE_BLOB: satir[i] = raw.sqlite3_column_blob(st, i).ToArray(); break;
                            }
                        s.Satirlar.Add(satir);
                    }
                    if (rc != raw.SQLITE_DONE) throw new SqlHatasi(raw.sqlite3_errmsg(db).utf8_to_string());
                    if (n == 0 && raw.sqlite3_stmt_readonly(st) == 0 && DegistirenMi(raw.sqlite3_sql(st).utf8_to_string()))
                        s.Etkilenen = raw.sqlite3_changes(db);
                    sonuclar.Add(s);
                    her?.Invoke(s);
                }
            }
            return sonuclar;
        }

        static bool DegistirenMi(string sql)
        {
            string s = sql.TrimStart().ToUpperInvariant();
            return s.StartsWith("INSERT") || s.StartsWith("UPDATE") || s.StartsWith("DELETE") || s.StartsWith("REPLACE");
        }

        static void Bagla(sqlite3_stmt st, IDictionary<string, object> p)
        {
            int n = raw.sqlite3_bind_parameter_count(st);
            for (int i = 1; i <= n; i++)
            {
                string ad = raw.sqlite3_bind_parameter_name(st, i).utf8_to_string();
                if (ad == null || p == null || !p.TryGetValue(ad, out object v) || v == null) { raw.sqlite3_bind_null(st, i); continue; }
                switch (v)
                {
                    case long l: raw.sqlite3_bind_int64(st, i, l); break;
                    case int x: raw.sqlite3_bind_int64(st, i, x); break;
                    case bool b: raw.sqlite3_bind_int64(st, i, b ? 1 : 0); break;
                    case double d: raw.sqlite3_bind_double(st, i, d); break;
                    // A decimal is bound as a double, so digits beyond double precision are lost,
                    // unlike SQL Server, which keeps decimal parameters exact.
                    case decimal m: raw.sqlite3_bind_double(st, i, (double)m); break;
                    case byte[] b: if (b.Length == 0) raw.sqlite3_bind_zeroblob(st, i, 0); else raw.sqlite3_bind_blob(st, i, b); break;
                    // A DateTime reaches SQLite as text in the SqlCevirici.TarihBicimi format, not
                    // as a typed date value as SQL Server stores it.
                    case DateTime t: raw.sqlite3_bind_text(st, i, t.ToString(SqlCevirici.TarihBicimi, CultureInfo.InvariantCulture)); break;
                    default: raw.sqlite3_bind_text(st, i, Convert.ToString(v, CultureInfo.InvariantCulture)); break;
                }
            }
        }
    }
}
