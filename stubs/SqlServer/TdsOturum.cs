// A stand-in for SQL Server that runs the libraries' T-SQL on SQLite: one client connection speaking the server side of TDS 7.4.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    sealed class TdsOturum : IDisposable
    {
        // Turkish_CI_AS: LCID 0x041F (code page 1254 for VARCHAR parameters), case-insensitive.
        static readonly byte[] Harmanlama = { 0x1F, 0x04, 0xD0, 0x00, 0x00 };
        static readonly Encoding AnsiKod = AnsiKodlama();
        readonly TcpClient istemci;
        readonly Stream ag;
        readonly SqliteConnection db;
        readonly string sifre;
        readonly TdsOturum ana; // the connection's own session: its packet size, transaction number and SQLite connection serve every MARS session
        int paketBoyu = 4096;
        long islemNo;
        bool mars;

        public TdsOturum(TcpClient istemci, SqliteConnection db, string sifre)
        {
            this.istemci = istemci; this.db = db; this.sifre = sifre; ana = this; ag = istemci.GetStream();
        }

        // One MARS session of the connection ana, reading and writing through its SMP stream.
        public TdsOturum(SmpAkisi akis, TdsOturum ana) { ag = akis; db = ana.db; this.ana = ana; paketBoyu = ana.paketBoyu; }

        static Encoding AnsiKodlama() { try { return Encoding.GetEncoding(1254); } catch { return Encoding.GetEncoding(28591); } }

        public void Calis()
        {
            try
            {
                while (true)
                {
                    byte[] m = MesajOku(out byte tip, out byte durum);
                    if (m == null) return;
                    byte[] cevap;
                    lock (db) // the sessions of one connection take turns on its SQLite connection
                    {
                        // RESETCONNECTION on a pooled connection's first request: like sp_reset_connection, drop an open transaction
                        if ((durum & 0x08) != 0 && SQLitePCL.raw.sqlite3_get_autocommit(db.Handle) == 0) try { Komut("ROLLBACK"); } catch (SqlHatasi) { }
                        cevap = Cevap(tip, m);
                    }
                    Gonder(cevap);
                    // after a LOGINACK with MARS agreed in PRELOGIN the client speaks SMP: this thread reads its sessions from now on
                    if (tip == 0x10 && mars && cevap[0] != 0xAA) { new SmpBaglanti(ag, this).Calis(); return; }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
            finally { Dispose(); }
        }

        byte[] Cevap(byte tip, byte[] m)
        {
            switch (tip)
            {
                case 0x12: return OnGiris(m);
                case 0x10: return Giris(m);
                case 0x01: return Yurut(Encoding.Unicode.GetString(m, BitConverter.ToInt32(m, 0), m.Length - BitConverter.ToInt32(m, 0)), null, false);
                case 0x03: return Rpc(m);
                case 0x0E: return Islem(m);
                // Attention: acknowledged. Mono 6.8 sends none on Cancel()/timeout (it drops the connection instead).
                case 0x06: var w = new Yazici(); w.Done(0xFD, 0x20, 0, 0); return w.ToArray();
                // Message types not handled above, such as bulk load, get an error reply here,
                // where SQL Server would process them.
                default: var e = new Yazici(); e.Hata("Unsupported TDS message type " + tip); e.Done(0xFD, 0x02, 0, 0); return e.ToArray();
            }
        }

        // A MARS session leaves the connection and its SQLite connection to the connection's own session.
        public void Dispose()
        {
            if (ana != this) return;
            try { istemci.Close(); } catch { }
            lock (db) try { db.Dispose(); } catch { }
        }

        // ---- packets ----
        byte[] MesajOku(out byte tip, out byte durum)
        {
            tip = 0; durum = 0;
            var ms = new MemoryStream();
            while (true)
            {
                byte[] h = TamOku(ag, 8);
                if (h == null) return null;
                if (ms.Length == 0) { tip = h[0]; durum = h[1]; }
                byte[] g = TamOku(ag, ((h[2] << 8) | h[3]) - 8);
                if (g == null) return null;
                ms.Write(g, 0, g.Length);
                if ((h[1] & 1) != 0) return ms.ToArray();
            }
        }

        /// <summary>Reads exactly n bytes, or null when the stream ends first (or n is negative).</summary>
        internal static byte[] TamOku(Stream ag, int n)
        {
            if (n < 0) return null;
            var b = new byte[n];
            for (int o = 0; o < n;) { int k = ag.Read(b, o, n - o); if (k <= 0) return null; o += k; }
            return b;
        }

        void Gonder(byte[] veri)
        {
            int parca = paketBoyu - 8;
            byte no = 1;
            for (int o = 0; o == 0 || o < veri.Length; o += parca)
            {
                int n = Math.Min(parca, veri.Length - o);
                var p = new byte[n + 8];
                p[0] = 0x04; p[1] = (byte)(o + n >= veri.Length ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = no++;
                Buffer.BlockCopy(veri, o, p, 8, n);
                ag.Write(p, 0, p.Length);
                if (n == 0) break;
            }
        }

        // ---- PRELOGIN / LOGIN7 ----
        byte[] OnGiris(byte[] m)
        {
            // MARS is spoken when the client asks for it (option 4 = 1)
            for (int i = 0; i + 4 < m.Length && m[i] != 0xFF; i += 5)
                if (m[i] == 4) { int o = (m[i + 1] << 8) | m[i + 2]; mars = o < m.Length && m[o] == 1; }
            // options: VERSION(6) ENCRYPT(1)=NOT_SUP INSTOPT(1) THREADID(0) MARS(1)
            var w = new Yazici();
            byte[][] veri = { new byte[] { 11, 0, 0x08, 0x34, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { (byte)(mars ? 1 : 0) } };
            int ofs = veri.Length * 5 + 1;
            for (int i = 0; i < veri.Length; i++) { w.B((byte)i); w.U16BE(ofs); w.U16BE(veri[i].Length); ofs += veri[i].Length; }
            w.B(0xFF);
            foreach (var v in veri) w.Yaz(v);
            return w.ToArray();
        }

        byte[] Giris(byte[] m)
        {
            uint paket = BitConverter.ToUInt32(m, 8);
            if (paket >= 512 && paket <= 32767) paketBoyu = (int)paket;
            string vt = Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, 68), BitConverter.ToUInt16(m, 70) * 2);
            var w = new Yazici();
            // One password is checked for every login, and the user name only goes into the error
            // message, unlike SQL Server, which checks each login's own credentials; when sifre is
            // null, any login is accepted.
            if (sifre != null && Sifre(m) != sifre)
            {
                string kullanici = Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, 40), BitConverter.ToUInt16(m, 42) * 2);
                w.Hata("Login failed for user '" + kullanici + "'.", 18456, 14);
                w.Done(0xFD, 0x02, 0, 0);
                return w.ToArray();
            }
            // Any database name in LOGIN7, even an empty one, is accepted and reported as the new
            // database, with master as the old one, where SQL Server refuses a login to a database
            // that does not exist.
            w.EnvChange(1, t => { t.BVarchar(vt); t.BVarchar("master"); });
            w.EnvChange(7, t => { t.B(5); t.Yaz(Harmanlama); t.B(0); });
            w.Uzunluklu(0xAD, t => { t.B(1); t.Yaz(new byte[] { 0x74, 0, 0, 0x04 }); t.BVarchar("Microsoft SQL Server"); t.Yaz(new byte[] { 11, 0, 0x08, 0x34 }); });
            w.EnvChange(4, t => { t.BVarchar(paketBoyu.ToString(CultureInfo.InvariantCulture)); t.BVarchar("4096"); });
            w.Done(0xFD, 0, 0, 0);
            return w.ToArray();
        }

        // LOGIN7 sends the password with each byte's nibbles swapped and XORed with 0xA5 (MS-TDS 2.2.6.4).
        static string Sifre(byte[] m)
        {
            var b = new byte[BitConverter.ToUInt16(m, 46) * 2];
            for (int i = 0; i < b.Length; i++) { int x = m[BitConverter.ToUInt16(m, 44) + i] ^ 0xA5; b[i] = (byte)((x >> 4) | ((x & 0xF) << 4)); }
            return Encoding.Unicode.GetString(b);
        }

        // ---- RPC (sp_executesql) ----
        byte[] Rpc(byte[] m)
        {
            int o = BitConverter.ToInt32(m, 0);
            ushort nl = BitConverter.ToUInt16(m, o); o += 2;
            string ad;
            if (nl == 0xFFFF) { ad = BitConverter.ToUInt16(m, o) == 10 ? "sp_executesql" : "procid " + BitConverter.ToUInt16(m, o); o += 2; }
            else { ad = Encoding.Unicode.GetString(m, o, nl * 2); o += nl * 2; }
            o += 2; // option flags
            var degerler = new List<KeyValuePair<string, object>>();
            try
            {
                while (o < m.Length && m[o] != 0x80 && m[o] != 0xFF)
                {
                    int cl = m[o++];
                    string pad = Encoding.Unicode.GetString(m, o, cl * 2); o += cl * 2 + 1; // name, status flags
                    degerler.Add(new KeyValuePair<string, object>(pad, TdsDeger.Oku(m, ref o, AnsiKod)));
                }
            }
            catch (NotSupportedException e) { return HataCevabi(e.Message, true); }
            // Only sp_executesql runs; any other procedure, whether named or given by id, gets an
            // error, unlike SQL Server, which runs the procedure called.
            if (!ad.EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase) || degerler.Count == 0 || !(degerler[0].Value is string sql))
                return HataCevabi("The SQL Server stand-in runs only sp_executesql, not " + ad, true);
            var p = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            // The second argument, the parameter declaration list, is skipped, so values are not
            // checked or converted against declared types as SQL Server does.
            foreach (var kv in degerler.Skip(2)) p[kv.Key] = kv.Value;
            return Yurut(sql, p, true);
        }

        static byte[] HataCevabi(string mesaj, bool rpc)
        {
            var w = new Yazici();
            w.Hata(mesaj);
            if (rpc) { w.B(0x79); w.I32(0); }
            w.Done(rpc ? (byte)0xFE : (byte)0xFD, 0x02, 0, 0);
            return w.ToArray();
        }

        // ---- running a batch ----
        byte[] Yurut(string tsql, Dictionary<string, object> p, bool rpc)
        {
            var w = new Yazici();
            string hata = null;
            byte[] sonDone = null; // the previous statement's DONE, written once it is known whether more follows
            try
            {
                SqliteMotoru.Calistir(db, SqlCevirici.Cevir(tsql), p, s =>
                {
                    if (sonDone != null) { sonDone[1] |= 0x01; w.Yaz(sonDone); }
                    if (s.Secim) Sonuclar.Yaz(w, s);
                    sonDone = DoneOf(s, rpc);
                });
            }
            catch (SqlHatasi e) { hata = e.Message; }
            catch (Exception e) { hata = e.GetType().Name + ": " + e.Message; }
            if (sonDone != null)
            {
                if (hata != null || rpc) sonDone[1] |= 0x01; // MORE
                w.Yaz(sonDone);
            }
            if (hata != null) w.Hata(hata);
            if (rpc) { w.B(0x79); w.I32(0); w.Done(0xFE, (ushort)(hata != null ? 0x02 : 0), 0, 0); }
            else if (hata != null || sonDone == null) w.Done(0xFD, (ushort)(hata != null ? 0x02 : 0), 0, 0);
            return w.ToArray();
        }

        static byte[] DoneOf(Sonuc s, bool rpc)
        {
            var d = new Yazici();
            long n = s.Secim ? s.Satirlar.Count : s.Etkilenen;
            d.Done(rpc ? (byte)0xFF : (byte)0xFD, (ushort)((n >= 0 ? 0x10 : 0) | (rpc ? 1 : 0)), (ushort)(s.Secim ? 0xC1 : 0xC3), Math.Max(n, 0));
            return d.ToArray();
        }

        // ---- transaction manager requests ----
        byte[] Islem(byte[] m)
        {
            int o = BitConverter.ToInt32(m, 0);
            ushort istek = BitConverter.ToUInt16(m, o); o += 2;
            var w = new Yazici();
            try
            {
                switch (istek)
                {
                    case 5: // begin
                        Komut("BEGIN");
                        w.EnvChange(8, t => { t.B(8); t.I64(++ana.islemNo); t.B(0); });
                        break;
                    case 7: case 8: // commit, rollback
                        {
                            string ad = Encoding.Unicode.GetString(m, o + 1, m[o] * 2); o += 1 + m[o] * 2;
                            bool yeniden = o < m.Length && (m[o] & 1) != 0;
                            if (istek == 8 && ad.Length > 0) { Komut("ROLLBACK TO \"" + ad.Replace("\"", "\"\"") + "\""); break; }
                            if (istek == 7) Komut("COMMIT");
                            else try { Komut("ROLLBACK"); } catch (SqlHatasi) { } // SQLite may have rolled it back already
                            w.EnvChange((byte)(istek == 7 ? 9 : 10), t => { t.B(0); t.B(8); t.I64(ana.islemNo); });
                            if (yeniden) { Komut("BEGIN"); w.EnvChange(8, t => { t.B(8); t.I64(++ana.islemNo); t.B(0); }); }
                            break;
                        }
                    case 9: // save
                        Komut("SAVEPOINT \"" + Encoding.Unicode.GetString(m, o + 1, m[o] * 2).Replace("\"", "\"\"") + "\"");
                        break;
                    // Only begin, commit, rollback and save requests are handled; other
                    // transaction manager requests, such as distributed ones, fail here.
                    default: throw new SqlHatasi("The SQL Server stand-in does not support transaction request " + istek);
                }
            }
            catch (SqlHatasi e) { w.Hata(e.Message); w.Done(0xFD, 0x02, 0, 0); return w.ToArray(); }
            w.Done(0xFD, 0, 0, 0);
            return w.ToArray();
        }

        void Komut(string sql) => SqliteMotoru.Calistir(db, sql, null);
    }
}
