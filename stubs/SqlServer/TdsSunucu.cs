// A stand-in for SQL Server that runs the libraries' T-SQL on SQLite: the TCP listener on 127.0.0.1 and its shared database.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn
{
    /// <summary>
    /// Listens on 127.0.0.1:Port and answers SqlClient connections; every session of one instance shares one
    /// SQLite database (a temporary file, removed on Dispose), whatever InitialCatalog the client names.
    /// </summary>
    public sealed class TdsSunucu : IDisposable
    {
        readonly TcpListener dinleyici;
        readonly SqliteConnection yonetici; // keeps the database alive and runs setup SQL
        readonly List<TdsOturum> oturumlar = new List<TdsOturum>();
        readonly string sifre;
        Thread kabul;
        volatile bool bitti;

        static TdsSunucu() => Batteries_V2.Init();

        /// <summary>
        /// Binds 127.0.0.1:port at once (0 = a free port, see Port); Start() begins answering. With a password
        /// set, a login with any other password is refused as SQL Server refuses it; with none, any login is taken.
        /// </summary>
        public TdsSunucu(int port = 0, string sifre = null)
        {
            this.sifre = sifre;
            VeritabaniYolu = Path.Combine(Path.GetTempPath(), "sqlserver-standin-" + Guid.NewGuid().ToString("N") + ".db");
            yonetici = SqliteAc();
            SqliteMotoru.Calistir(yonetici, "PRAGMA journal_mode=WAL", null);
            dinleyici = new TcpListener(IPAddress.Loopback, port);
            dinleyici.Start();
            Port = ((IPEndPoint)dinleyici.LocalEndpoint).Port;
        }

        public int Port { get; }

        /// <summary>The SQLite file that holds the data of this instance.</summary>
        public string VeritabaniYolu { get; }

        /// <summary>Runs T-SQL (rewritten as for clients) on the shared database, e.g. a test's CREATE TABLE and INSERTs.</summary>
        public void Calistir(string tsql) => SqliteMotoru.Calistir(yonetici, SqlCevirici.Cevir(tsql), null);

        /// <summary>Opens a new SQLite connection to the shared database; the caller disposes it.</summary>
        public SqliteConnection SqliteAc()
        {
            var c = new SqliteConnection("Data Source=" + VeritabaniYolu + ";Pooling=False");
            c.Open();
            raw.sqlite3_busy_timeout(c.Handle, 10000);
            return c;
        }

        public void Start()
        {
            if (kabul != null) return;
            kabul = new Thread(Kabul) { IsBackground = true, Name = "TdsSunucu " + Port };
            kabul.Start();
        }

        void Kabul()
        {
            while (!bitti)
            {
                TcpClient c;
                try { c = dinleyici.AcceptTcpClient(); } catch { return; }
                try
                {
                    c.NoDelay = true;
                    var o = new TdsOturum(c, SqliteAc(), sifre);
                    lock (oturumlar) oturumlar.Add(o);
                    new Thread(() => { o.Calis(); lock (oturumlar) oturumlar.Remove(o); }) { IsBackground = true }.Start();
                }
                catch { c.Close(); }
            }
        }

        public void Dispose()
        {
            if (bitti) return;
            bitti = true;
            try { dinleyici.Stop(); } catch { }
            kabul?.Join(2000);
            TdsOturum[] acik;
            lock (oturumlar) acik = oturumlar.ToArray();
            foreach (var o in acik) o.Dispose();
            yonetici.Dispose();
            foreach (var ek in new[] { "", "-wal", "-shm" }) try { File.Delete(VeritabaniYolu + ek); } catch { }
        }

        /// <summary>
        /// SqlServer.exe [port [password]]: the port comes from the argument, else SQLSERVER_STANDIN_PORT; the
        /// password from the argument, else SQLSERVER_STANDIN_PASSWORD (none: any login).
        /// </summary>
        public static int Main(string[] args)
        {
            string p = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_PORT");
            if (!int.TryParse(p, out int port)) { Console.Error.WriteLine("usage: SqlServer.exe PORT [PASSWORD] (or set SQLSERVER_STANDIN_PORT, SQLSERVER_STANDIN_PASSWORD)"); return 2; }
            string sifre = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_PASSWORD");
            using (var s = new TdsSunucu(port, sifre))
            {
                s.Start();
                Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + s.Port + " (SQLite " + s.VeritabaniYolu + ")");
                var dur = new ManualResetEvent(false);
                Console.CancelKeyPress += (a, e) => { e.Cancel = true; dur.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (a, e) => s.Dispose();
                dur.WaitOne();
            }
            return 0;
        }
    }
}
