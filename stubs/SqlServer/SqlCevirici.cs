// A stand-in for SQL Server that runs the libraries' T-SQL on SQLite: the T-SQL -> SQLite rewriter.
// Each pass is one small regex or scan; add a pass here when a library query needs one more.
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public static class SqlCevirici
    {
        /// <summary>The one text form every date is kept in, so literals, parameters and columns compare alike.</summary>
        public const string TarihBicimi = "yyyy-MM-dd HH:mm:ss";

        const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
        static readonly Regex NoLock = new Regex(@"\bWITH\s*\(\s*NOLOCK\s*\)", I);
        static readonly Regex Trk = new Regex(@"\bDBO\s*\.\s*TRK\s*\(", I);
        static readonly Regex UcParca = new Regex(@"(\[[^\]\s]+\]|\b\w+)\s*\.\s*(\[dbo\]|dbo)?\s*\.\s*(?=[\[\w])", I);
        static readonly Regex Dbo = new Regex(@"(?<![\w\]\.])(\[dbo\]|dbo)\s*\.\s*(?=[\[\w])", I);
        static readonly Regex Convert = new Regex(@"\bCONVERT\s*\(\s*(small)?datetime\s*,\s*'([^']*)'\s*(?:,\s*(\d+)\s*)?\)", I);
        static readonly Regex KisaTarih = new Regex(@"(?<!')'(\d{4}-\d{2}-\d{2})'(?!')");
        static readonly Regex GetDate = new Regex(@"\bGETDATE\s*\(\s*\)", I);
        static readonly Regex IsNull = new Regex(@"\bISNULL\s*\(", I);
        static readonly Regex Len = new Regex(@"\bLEN\s*\(", I);
        static readonly Regex Identity = new Regex(@"@@IDENTITY\b|\bSCOPE_IDENTITY\s*\(\s*\)", I);
        static readonly Regex NLiteral = new Regex(@"(?<![\w'])N'", I);
        static readonly Regex Max = new Regex(@"\(\s*max\s*\)", I);
        static readonly Regex IdentityCol = new Regex(@"\b(BIG|SMALL)?INT(EGER)?\s+(NOT\s+NULL\s+)?IDENTITY\s*(\(\s*\d+\s*,\s*\d+\s*\))?(\s+NOT\s+NULL)?(\s+PRIMARY\s+KEY)?(\s+(NON)?CLUSTERED)?", I);
        static readonly Regex Clustered = new Regex(@"\b(NON)?CLUSTERED\b", I);
        static readonly Regex Top = new Regex(@"\bSELECT(\s+DISTINCT)?\s+TOP\s*\(?\s*(\d+)\s*\)?", I);
        static readonly Regex Alias = new Regex(@"\[([^\]]+)\]\s*=(?!=)\s*", I);

        /// <summary>Rewrites one T-SQL batch into SQLite SQL.</summary>
        public static string Cevir(string sql)
        {
            sql = NoLock.Replace(sql, " ");
            sql = Trk.Replace(sql, "(");
            sql = UcParca.Replace(sql, m => IsDboPart(m) ? "" : m.Value);
            sql = Dbo.Replace(sql, "");
            sql = Convert.Replace(sql, TarihLiterali);
            sql = KisaTarih.Replace(sql, m => DateTime.TryParseExact(m.Groups[1].Value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _)
                                              ? "'" + m.Groups[1].Value + " 00:00:00'" : m.Value); // the short 'yyyy-MM-dd' in the stored form too
            sql = GetDate.Replace(sql, "datetime('now','localtime')");
            sql = IsNull.Replace(sql, "IFNULL(");
            sql = Len.Replace(sql, "LENGTH(");
            sql = Identity.Replace(sql, "last_insert_rowid()");
            sql = NLiteral.Replace(sql, "'");
            sql = Max.Replace(sql, "(-1)");
            sql = IdentityCol.Replace(sql, "INTEGER PRIMARY KEY AUTOINCREMENT");
            sql = Clustered.Replace(sql, "");
            sql = TopToLimit(sql);
            sql = AliasToAs(sql);
            return sql;
        }

        // db.dbo.X and db..X lose their prefix; a plain alias.column (no dbo, single dot) is kept.
        static bool IsDboPart(Match m) => m.Groups[2].Success || Regex.IsMatch(m.Value, @"\.\s*\.");

        // CONVERT(datetime,'d-m-yyyy',103|104|105) and style 101 (m-d-yyyy) become a literal in the stored text form.
        static string TarihLiterali(Match m)
        {
            string s = m.Groups[2].Value.Trim();
            int stil = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0;
            string[] p = s.Split(new[] { ' ', 'T' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string[] g = p.Length > 0 ? p[0].Split('-', '/', '.') : new string[0];
            DateTime t;
            if (g.Length == 3 && g[0].Length <= 2 && stil != 0)
            {
                int a = int.Parse(g[0]), b = int.Parse(g[1]), y = int.Parse(g[2]);
                if (y < 100) y += 2000;
                t = stil == 101 || stil == 110 ? new DateTime(y, a, b) : new DateTime(y, b, a);
                if (p.Length > 1 && TimeSpan.TryParse(p[1], CultureInfo.InvariantCulture, out var z)) t = t.Add(z);
            }
            else if (!DateTime.TryParseExact(s, new[] { "yyyyMMdd", "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-ddTHH:mm:ss" },
                         CultureInfo.InvariantCulture, DateTimeStyles.None, out t))
                return m.Value; // unknown form: leave it, SQLite will say so
            return "'" + t.ToString(TarihBicimi, CultureInfo.InvariantCulture) + "'";
        }

        // SELECT [DISTINCT] TOP n ... -> SELECT [DISTINCT] ... LIMIT n, the LIMIT placed at the end of
        // that SELECT (its closing parenthesis, a ';', or the end of the batch).
        static string TopToLimit(string sql)
        {
            Match m;
            while ((m = Top.Match(sql)).Success)
            {
                string bas = "SELECT" + m.Groups[1].Value + " ";
                int son = Son(sql, m.Index + m.Length, false);
                sql = sql.Substring(0, m.Index) + bas + sql.Substring(m.Index + m.Length, son - m.Index - m.Length).TrimEnd()
                      + " LIMIT " + m.Groups[2].Value + " " + sql.Substring(son);
            }
            return sql;
        }

        // [alias]= expr in a select list -> expr AS [alias].
        static string AliasToAs(string sql)
        {
            int from = 0;
            Match m;
            while ((m = Alias.Match(sql, from)).Success)
            {
                from = m.Index + 1;
                if (!SecimListesinde(sql, m.Index)) continue;
                int son = Son(sql, m.Index + m.Length, true);
                string ifade = sql.Substring(m.Index + m.Length, son - m.Index - m.Length).TrimEnd();
                string yeni = ifade + " AS [" + m.Groups[1].Value + "]";
                sql = sql.Substring(0, m.Index) + yeni + " " + sql.Substring(son);
                from = m.Index + yeni.Length;
            }
            return sql;
        }

        // True when the position starts an item of a SELECT list (right after SELECT/DISTINCT or a ',' of a select list).
        static bool SecimListesinde(string sql, int i)
        {
            int j = i - 1;
            while (j >= 0 && char.IsWhiteSpace(sql[j])) j--;
            if (j < 0) return false;
            if (sql[j] != ',') return Regex.IsMatch(sql.Substring(0, j + 1), @"\b(SELECT|DISTINCT)$", I);
            int derinlik = 0;
            for (; j >= 0; j--) // walk back over this level to the keyword that opened the list
            {
                char c = sql[j];
                if (c == '\'') { j = sql.LastIndexOf('\'', j - 1); if (j < 0) return false; continue; }
                if (c == ')') derinlik++;
                else if (c == '(') { if (derinlik == 0) return false; derinlik--; }
                else if (derinlik == 0 && char.IsLetter(c) && (j == 0 || !char.IsLetterOrDigit(sql[j - 1])))
                {
                    int k = j; while (k < sql.Length && (char.IsLetterOrDigit(sql[k]) || sql[k] == '_')) k++;
                    string w = sql.Substring(j, k - j).ToUpperInvariant();
                    if (w == "SELECT") return true;
                    if (w == "SET" || w == "FROM" || w == "WHERE" || w == "VALUES" || w == "BY") return false;
                }
            }
            return false;
        }

        // The end of the clause starting at i: a ')' closing this level, a ';', the end of the text,
        // and (for select items) a ',' or FROM at this level.
        static int Son(string sql, int i, bool ogeSonu)
        {
            int derinlik = 0;
            for (; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'') { int k = i + 1; while (k < sql.Length && !(sql[k] == '\'' && (k + 1 >= sql.Length || sql[k + 1] != '\''))) k += sql[k] == '\'' ? 2 : 1; i = k; continue; }
                if (c == '[') { int k = sql.IndexOf(']', i); if (k > 0) { i = k; continue; } }
                if (c == '(') derinlik++;
                else if (c == ')') { if (derinlik == 0) return i; derinlik--; }
                else if (derinlik == 0 && c == ';') return i;
                else if (derinlik == 0 && ogeSonu && c == ',') return i;
                else if (derinlik == 0 && ogeSonu && (c == 'F' || c == 'f') && (i == 0 || !char.IsLetterOrDigit(sql[i - 1]))
                         && string.Compare(sql, i, "FROM", 0, 4, StringComparison.OrdinalIgnoreCase) == 0
                         && (i + 4 >= sql.Length || !char.IsLetterOrDigit(sql[i + 4]))) return i;
            }
            return sql.Length;
        }
    }
}
