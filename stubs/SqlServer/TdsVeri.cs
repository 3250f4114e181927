// A stand-in for SQL Server that runs the libraries' T-SQL on SQLite: TDS tokens, result sets and RPC parameter values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Little-endian TDS token writer.</summary>
    sealed class Yazici
    {
        readonly MemoryStream ms = new MemoryStream();
        public byte[] ToArray() => ms.ToArray();
        public void B(byte b) => ms.WriteByte(b);
        public void Yaz(byte[] b) => ms.Write(b, 0, b.Length);
        public void U16(int v) { B((byte)v); B((byte)(v >> 8)); }
        public void U16BE(int v) { B((byte)(v >> 8)); B((byte)v); }
        public void I32(int v) => Yaz(BitConverter.GetBytes(v));
        public void I64(long v) => Yaz(BitConverter.GetBytes(v));
        public void BVarchar(string s) { B((byte)s.Length); Yaz(Encoding.Unicode.GetBytes(s)); }
        public void UsVarchar(string s) { U16(s.Length); Yaz(Encoding.Unicode.GetBytes(s)); }

        public void Uzunluklu(byte token, Action<Yazici> f)
        {
            var t = new Yazici(); f(t);
            byte[] b = t.ToArray();
            B(token); U16(b.Length); Yaz(b);
        }

        public void EnvChange(byte tip, Action<Yazici> f) => Uzunluklu(0xE3, t => { t.B(tip); f(t); });

        public void Done(byte token, ushort durum, ushort komut, long adet) { B(token); U16(durum); U16(komut); I64(adet); }

        // class 16: a user error, SqlException on the client; a refused login is 18456, class 14
        public void Hata(string mesaj, int no = 50000, byte sinif = 16) => Uzunluklu(0xAA, t =>
        {
            t.I32(no); t.B(1); t.B(sinif); // number, state, class
            t.UsVarchar(mesaj.Length > 4000 ? mesaj.Substring(0, 4000) : mesaj);
            t.BVarchar("SQLSERVER-STANDIN"); t.BVarchar(""); t.I32(1);
        });

        public void Plp(byte[] b)
        {
            if (b == null) { I64(-1); return; }
            I64(b.Length);
            if (b.Length > 0) { I32(b.Length); Yaz(b); }
            I32(0);
        }
    }

    /// <summary>Writes a result set: COLMETADATA, then one ROW per row. Each column gets one TDS type from its declared type and values.</summary>
    static class Sonuclar
    {
        static readonly byte[] Harmanlama = { 0x1F, 0x04, 0xD0, 0x00, 0x00 };
        static readonly DateTime Taban = new DateTime(1900, 1, 1);
        static readonly string[] TarihBicimleri = { SqlCevirici.TarihBicimi, "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm" };

        // kinds: i = INTN (size 1/2/4/8), f = FLTN(8), d = DATETIMN(8), x = BITN, s = NVARCHAR(4000), S = NVARCHAR(max), b = VARBINARY(max)
        public static void Yaz(Yazici w, Sonuc s)
        {
            int n = s.Kolonlar.Length;
            var tur = new char[n]; var boy = new int[n];
            for (int i = 0; i < n; i++) TurBelirle(s.Tipler[i], s.Satirlar.Select(r => r[i]).Where(v => v != null).ToList(), out tur[i], out boy[i]);
            w.B(0x81); w.U16(n);
            for (int i = 0; i < n; i++)
            {
                // Every column is flagged nullable, even one declared NOT NULL, which SQL Server
                // reports as not nullable.
                w.I32(0); w.U16(0x0001); // user type, flags: nullable
                switch (tur[i])
                {
                    case 'i': w.B(0x26); w.B((byte)boy[i]); break;
                    // DECIMAL, NUMERIC and MONEY columns also go out as 8-byte FLTN (see
                    // TurBelirle), so the client reads a double, where SQL Server sends decimal or
                    // money types that SqlClient reads as decimal.
                    case 'f': w.B(0x6D); w.B(8); break;
                    // Every date column goes out as 8-byte DATETIME, time rounded to 1/300 second,
                    // where SQL Server keeps DATE, DATETIME2 and the other date types as declared.
                    case 'd': w.B(0x6F); w.B(8); break;
                    case 'x': w.B(0x68); w.B(1); break;
                    case 's': w.B(0xE7); w.U16(8000); w.Yaz(Harmanlama); break;
                    case 'S': w.B(0xE7); w.U16(0xFFFF); w.Yaz(Harmanlama); break;
                    case 'b': w.B(0xA5); w.U16(0xFFFF); break;
                }
                w.BVarchar(KolonAdi(s.Kolonlar[i], s.Tipler[i]));
            }
            foreach (var r in s.Satirlar)
            {
                w.B(0xD1);
                for (int i = 0; i < n; i++) Deger(w, tur[i], boy[i], r[i]);
            }
        }

        // SQL Server names an unaliased expression column "" (DataTable makes it Column1); SQLite names it by its text.
        static string KolonAdi(string ad, string tip) =>
            tip == null && (ad.IndexOfAny("()+-*/'\"".ToCharArray()) >= 0 || ad.Length == 0 || char.IsDigit(ad[0])) ? "" : ad;

        static void TurBelirle(string tip, List<object> v, out char tur, out int boy)
        {
            string d = (tip ?? "").ToUpperInvariant();
            int p = d.IndexOf('('); if (p >= 0) d = d.Substring(0, p);
            d = d.Trim();
            boy = 8;
            bool tam = v.All(x => x is long), sayi = v.All(x => x is long || x is double), ikili = v.All(x => x is byte[]);
            bool tarih = v.All(x => x is string t && TarihOku(t) != null);
            if (d.Contains("DATE") && tarih) tur = 'd';
            else if (d == "BIT" && tam) tur = 'x';
            else if (d.Contains("INT") && tam) { tur = 'i'; boy = d.StartsWith("BIG") ? 8 : d.StartsWith("SMALL") ? 2 : d.StartsWith("TINY") ? 1 : 4; boy = TamBoy(v, boy); }
            else if ((d.Contains("FLOA") || d.Contains("REAL") || d.Contains("DOUB") || d.Contains("DEC") || d.Contains("NUM") || d.Contains("MONEY")) && sayi) tur = 'f';
            else if (d.Contains("CHAR") || d.Contains("TEXT") || d.Contains("CLOB")) tur = 's';
            else if ((d.Contains("BIN") || d.Contains("IMAGE") || d.Contains("BLOB")) && ikili) tur = 'b';
            else if (v.Count == 0) tur = 's';
            else if (tam) { tur = 'i'; boy = TamBoy(v, 4); }
            else if (sayi) tur = 'f';
            else if (ikili) tur = 'b';
            else if (d.Length == 0 && tarih) tur = 'd';
            else tur = 's';
            // Text over 4000 characters turns the whole column into NVARCHAR(max), so the reported
            // type follows the data, while SQL Server reports a column's declared type whatever
            // its values.
            if (tur == 's' && v.Any(x => Metin(x).Length > 4000)) tur = 'S';
        }

        // the smallest of the declared size or 4/8 bytes that holds every value
        static int TamBoy(List<object> v, int boy)
        {
            foreach (long x in v)
            {
                if (boy == 1 && (x < 0 || x > 255)) boy = 2;
                if (boy == 2 && (x < short.MinValue || x > short.MaxValue)) boy = 4;
                if (boy == 4 && (x < int.MinValue || x > int.MaxValue)) boy = 8;
            }
            return boy;
        }

        static DateTime? TarihOku(string s) =>
            DateTime.TryParseExact(s.Trim(), TarihBicimleri, CultureInfo.InvariantCulture, DateTimeStyles.None, out var t) ? t : (DateTime?)null;

        static string Metin(object x) => x is byte[] b ? Encoding.UTF8.GetString(b) : Convert.ToString(x, CultureInfo.InvariantCulture);

        static void Deger(Yazici w, char tur, int boy, object v)
        {
            switch (tur)
            {
                case 'i':
                    if (v == null) { w.B(0); break; }
                    long l = (long)v; w.B((byte)boy);
                    if (boy == 1) w.B((byte)l); else if (boy == 2) w.U16((int)l); else if (boy == 4) w.I32((int)l); else w.I64(l);
                    break;
                case 'x': if (v == null) w.B(0); else { w.B(1); w.B((byte)((long)v != 0 ? 1 : 0)); } break;
                case 'f': if (v == null) w.B(0); else { w.B(8); w.Yaz(BitConverter.GetBytes(Convert.ToDouble(v, CultureInfo.InvariantCulture))); } break;
                case 'd':
                    if (v == null) { w.B(0); break; }
                    DateTime t = TarihOku((string)v).Value;
                    w.B(8); w.I32((t.Date - Taban).Days); w.I32((int)Math.Round(t.TimeOfDay.Ticks / 10000 * 0.3));
                    break;
                case 's':
                    if (v == null) { w.U16(0xFFFF); break; }
                    byte[] b = Encoding.Unicode.GetBytes(Metin(v)); w.U16(b.Length); w.Yaz(b);
                    break;
                case 'S': w.Plp(v == null ? null : Encoding.Unicode.GetBytes(Metin(v))); break;
                case 'b': w.Plp((byte[])v); break;
            }
        }
    }

    /// <summary>Reads one RPC parameter value (TYPE_INFO, then the value) as long, double, decimal, bool, string, byte[], DateTime or null.</summary>
    static class TdsDeger
    {
        public static object Oku(byte[] m, ref int o, Encoding ansi)
        {
            byte tip = m[o++];
            int l;
            switch (tip)
            {
                case 0x26: // INTN
                    o++; l = m[o++];
                    object n = l == 0 ? null : l == 1 ? m[o] : l == 2 ? BitConverter.ToInt16(m, o) : l == 4 ? BitConverter.ToInt32(m, o) : (object)BitConverter.ToInt64(m, o);
                    o += l; return n == null ? null : (object)Convert.ToInt64(n);
                case 0x6D: // FLTN
                    o++; l = m[o++]; o += l;
                    return l == 0 ? null : l == 4 ? BitConverter.ToSingle(m, o - 4) : (object)BitConverter.ToDouble(m, o - 8);
                case 0x68: o++; l = m[o++]; o += l; return l == 0 ? null : (object)(m[o - 1] != 0); // BITN
                case 0x6F: // DATETIMN
                    o++; l = m[o++]; o += l;
                    if (l == 4) return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(m, o - 4)).AddMinutes(BitConverter.ToUInt16(m, o - 2));
                    if (l == 8) return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(m, o - 8)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(m, o - 4) / 0.3));
                    return null;
                case 0x6A: case 0x6C: // DECIMALN, NUMERICN
                    {
                        o++; o++; byte olcek = m[o++]; l = m[o++];
                        if (l == 0) return null;
                        var b = new byte[16]; Buffer.BlockCopy(m, o + 1, b, 0, Math.Min(l - 1, 12));
                        var d = new decimal(BitConverter.ToInt32(b, 0), BitConverter.ToInt32(b, 4), BitConverter.ToInt32(b, 8), m[o] == 0, olcek);
                        o += l; return d;
                    }
                case 0x6E: // MONEYN
                    o++; l = m[o++]; o += l;
                    if (l == 4) return BitConverter.ToInt32(m, o - 4) / 10000m;
                    if (l == 8) return (((long)BitConverter.ToInt32(m, o - 8) << 32) | BitConverter.ToUInt32(m, o - 4)) / 10000m;
                    return null;
                case 0x28: o++; l = m[o++]; o += l; return l == 0 ? null : (object)Gun(m, o - 3); // DATE
                case 0x2A: // DATETIME2
                    {
                        int olcek = m[o++]; l = m[o++]; o += l;
                        if (l == 0) return null;
                        long z = 0; for (int i = l - 4; i >= 0; i--) z = z * 256 + m[o - l + i];
                        return Gun(m, o - 3).AddTicks(z * (long)Math.Pow(10, 7 - olcek));
                    }
                case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD: // (N)VARCHAR, (N)CHAR, VARBINARY, BINARY
                    {
                        int max = BitConverter.ToUInt16(m, o); o += 2;
                        bool metin = tip != 0xA5 && tip != 0xAD;
                        if (metin) o += 5; // collation
                        byte[] b;
                        if (max == 0xFFFF) b = Plp(m, ref o);
                        else { l = BitConverter.ToUInt16(m, o); o += 2; b = l == 0xFFFF ? null : Parca(m, o, l); if (b != null) o += l; }
                        return b == null || !metin ? (object)b : (tip == 0xE7 || tip == 0xEF ? Encoding.Unicode : ansi).GetString(b);
                    }
                case 0x22: case 0x23: case 0x63: // IMAGE, TEXT, NTEXT
                    {
                        o += 4; if (tip != 0x22) o += 5;
                        l = BitConverter.ToInt32(m, o); o += 4;
                        if (l < 0) return null;
                        byte[] b = Parca(m, o, l); o += l;
                        return tip == 0x22 ? (object)b : (tip == 0x63 ? Encoding.Unicode : ansi).GetString(b);
                    }
                // Parameters of other types, such as uniqueidentifier, time or datetimeoffset,
                // throw here, although SQL Server accepts them.
                default: throw new NotSupportedException("The SQL Server stand-in does not read parameters of TDS type 0x" + tip.ToString("X2"));
            }
        }

        static DateTime Gun(byte[] m, int o) => new DateTime(1, 1, 1).AddDays(m[o] | (m[o + 1] << 8) | (m[o + 2] << 16));

        static byte[] Parca(byte[] m, int o, int l) { var b = new byte[l]; Buffer.BlockCopy(m, o, b, 0, l); return b; }

        static byte[] Plp(byte[] m, ref int o)
        {
            ulong toplam = BitConverter.ToUInt64(m, o); o += 8;
            if (toplam == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            while (true)
            {
                int l = BitConverter.ToInt32(m, o); o += 4;
                if (l == 0) return ms.ToArray();
                ms.Write(m, o, l); o += l;
            }
        }
    }
}
