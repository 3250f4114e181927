/*
 * xUnit tests that run the Netsis library's SQL helpers against a fresh TdsSunucu and check what
 * they return and what they store. Each test first calls SqlOrtami.NetsisBaglan with table
 * definitions and rows, which replaces the server and rebuilds the static mytype.SqlBaglanti, so
 * that call must come before any helper. The helpers in sqlsorgularım, Datatable_islem and
 * NetsisIslemlerSql are then called. Results are checked as strings through Tablo, which reads the
 * server's SQLite store directly, or through Sutun, which reads a filled DataTable. MesajKutulari
 * collects the error texts the helpers show when their last bool argument is true.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using Netsis_Kutuphanesi;
using SqlServerStandIn;
using Xunit;

namespace Kutuphaneler.Tests
{
    /// <summary>
    /// Every test replaces the static server and connection that the other tests also use, which
    /// works because xUnit runs the methods of one class one at a time.
    /// </summary>
    public class NetsisSqlTests
    {
        /// <summary>
        /// The column order matters: N5 inserts rows by position and checks them with SELECT *, so
        /// the expected string follows this order.
        /// </summary>
        const string Stok = "CREATE TABLE TBLSTSABIT (STOK_KODU VARCHAR(35), SATIS_FIAT1 FLOAT, SATIS_FIAT2 FLOAT, SATIS_FIAT3 FLOAT, SATIS_FIAT4 FLOAT, ALIS_FIAT1 FLOAT, ALIS_FIAT2 FLOAT, ALIS_FIAT3 FLOAT, ALIS_FIAT4 FLOAT)";
        const string Doviz = "CREATE TABLE DOVIZ (TARIH DATETIME, SIRA INT, DOV_ALIS FLOAT, DOV_SATIS FLOAT, EFF_ALIS FLOAT, EFF_SATIS FLOAT, F_YEDEK1 FLOAT, F_YEDEK2 FLOAT, I_YEDEK1 INT)";
        /// <summary>
        /// HarSatir relies on these five columns: S2 has a NULL ADI and S3 a NULL ESKI, which the
        /// NULL cases below depend on.
        /// </summary>
        const string Har = "CREATE TABLE TBLSTHAR (STOK_KODU VARCHAR(35), ADI VARCHAR(50), MIKTAR FLOAT, ESKI FLOAT, YENI FLOAT)";
        // 0xDE and 0xFE are Ş/ş in Turkish code page 1254; a 1252 column shows them as Þ/þ.
        const string HarSatir = "INSERT INTO TBLSTHAR VALUES ('S1', 'Þeker', 2, 80, 100), ('S2', NULL, 4, 50, 40), ('S3', 'UN', 1, NULL, 30)";

        static SqlCommand Komut(string sql, params object[] p)
        {
            var k = new SqlCommand(sql);
            for (int i = 0; i < p.Length; i++) k.Parameters.AddWithValue("@P" + i, p[i]);
            return k;
        }

        // The rows as the stand-in's database holds them: cells joined by '|', rows by ';'.
        static string Tablo(TdsSunucu s, string sql)
        {
            // Opens the store behind the server rather than going through SqlClient, so a check
            // sees what a write actually stored.
            using (var c = s.SqliteAc())
            using (var k = c.CreateCommand())
            {
                k.CommandText = sql;
                var r = k.ExecuteReader();
                var sb = new StringBuilder();
                // Cells use the invariant culture, so 32.5 prints with a dot; two rows (S1,15) and
                // (S2,20) give "S1|15;S2|20".
                while (r.Read())
                    sb.Append(sb.Length > 0 ? ";" : "").Append(string.Join("|", Enumerable.Range(0, r.FieldCount).Select(i => Convert.ToString(r.GetValue(i), CultureInfo.InvariantCulture))));
                return sb.ToString();
            }
        }

        /// <summary>
        /// DBNull converts to "", so a NULL cell leaves an empty slot, as in "25|-20|" in N3.
        /// </summary>
        static string Sutun(DataTable t, int i) => string.Join("|", t.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[i], CultureInfo.InvariantCulture)));

        [Fact] // N1
        public void BaglantilarKurulurIlkKullanimdaAcilir()
        {
            SqlOrtami.NetsisBaglan(Stok, "INSERT INTO TBLSTSABIT (STOK_KODU) VALUES ('S1')");
            // NetsisBaglan only builds the connection; the assertions show it is still closed and
            // that the first helper call opens it.
            SqlConnection ilk = mytype.SqlBaglanti;
            Assert.Equal(ConnectionState.Closed, ilk.State);
            Assert.Equal("NETSIS", ilk.Database);
            Assert.Equal("S1", sqlsorgularım.sqloku_sorgu("SELECT STOK_KODU FROM TBLSTSABIT", false));

            // A second connection is built for the same server, while the first connection object
            // stays in place.
            mytype.sqlbaglantiayarla2(SqlOrtami.SunucuAdi, "sa", "NETSIS", "sifre");
            Assert.Same(ilk, mytype.SqlBaglanti);
            Assert.Equal(ConnectionState.Closed, mytype.SqlBaglanti2.State);
            // No helper opens this second connection, so the test opens and closes it itself.
            mytype.SqlBaglanti2.Open();
            Assert.Equal("NETSIS", mytype.SqlBaglanti2.Database);
            Assert.Equal("S1", new SqlCommand("SELECT STOK_KODU FROM TBLSTSABIT", mytype.SqlBaglanti2).ExecuteScalar());
            mytype.SqlBaglanti2.Close();
        }

        [Fact] // N2
        public void SqlYardimcilariOkurVeYazar()
        {
            var s = SqlOrtami.NetsisBaglan(Stok, "INSERT INTO TBLSTSABIT (STOK_KODU, SATIS_FIAT1) VALUES ('S1', 10), ('S2', 20)");
            Assert.Equal("2", sqlsorgularım.sqloku_sorgu("SELECT COUNT(*) FROM TBLSTSABIT", false));
            Assert.Equal(ConnectionState.Closed, mytype.SqlBaglanti.State); // sqloku_sorgu closes; the next helper reopens
            Assert.True(sqlsorgularım.kayıtkont_komut_nesne(Komut("SELECT STOK_KODU FROM TBLSTSABIT WHERE STOK_KODU=@P0", "S2"), false));
            sqlsorgularım.sqlkomutcalistir_komut_nesne(Komut("UPDATE TBLSTSABIT SET SATIS_FIAT1=@P0 WHERE STOK_KODU=@P1", 15, "S1"), false);
            // This variant reports success as a bool instead of returning nothing.
            Assert.True(sqlsorgularım.sqlkomutcalistir_komut_nesne_islem_durumu(Komut("DELETE FROM TBLSTSABIT WHERE STOK_KODU=@P0", "S2"), false));
            // Reading 15 back confirms that the UPDATE above bound @P0=15 to the price and @P1 to
            // S1.
            Assert.Equal("15", sqlsorgularım.sqloku_komut_nesne(Komut("SELECT SATIS_FIAT1 FROM TBLSTSABIT WHERE STOK_KODU=@P0", "S1"), false));
            Assert.Equal("S1|15", Tablo(s, "SELECT STOK_KODU, SATIS_FIAT1 FROM TBLSTSABIT"));
        }

        [Fact] // N3
        public void TablolarDolarSutunlarHesaplanir()
        {
            SqlOrtami.NetsisBaglan(Har, HarSatir);
            const string q = "SELECT STOK_KODU, ADI, MIKTAR, ESKI, YENI FROM TBLSTHAR ORDER BY STOK_KODU";
            DataTable a = Datatable_islem.data_tablo_doldur_sql_d_source_sqlcon_met(q, mytype.SqlBaglanti);
            Assert.Equal("S1|S2|S3", Sutun(a, 0));
            Assert.Equal(7, Datatable_islem.datatable_sutun_alttopla(a, 2));              // 2+4+1
            Assert.Equal(360, Datatable_islem.datatable_iki_sutun_carp_alttopla(a, 2, 3)); // 2*80+4*50, NULL row adds nothing
            a.Columns.Add("FARK", typeof(double));
            // Column 5 gets the change from column 3 to column 4 in percent: (100-80)/80*100=25
            // and (40-50)/50*100=-20. S3 has no ESKI, so its cell stays empty.
            Datatable_islem.datatable_iki_sutun_fark_(a, 3, 4, 5);
            Assert.Equal("25|-20|", Sutun(a, 5));                                         // 100/80, 40/50; NULL left empty

            var b = new DataTable();
            Datatable_islem.data_tablo_doldur_sql_d_source_met(b, q);
            Datatable_islem.data_tablo_doldur_sql_d_source_met(b, "SELECT STOK_KODU FROM TBLSTHAR WHERE MIKTAR>2");
            Assert.Equal("S2", Sutun(b, 0));                                              // cleared before the refill
            // This overload returns a new table filled from a parameterised command. MIKTAR<3
            // keeps S1 (2) and S3 (1).
            DataTable c = Datatable_islem.data_tablo_doldur_sql_d_source_met(Komut("SELECT STOK_KODU FROM TBLSTHAR WHERE MIKTAR<@P0 ORDER BY STOK_KODU", 3));
            Assert.Equal("S1|S3", Sutun(c, 0));

            var d = new DataTable();
            // Unlike the plain fill, this fill rereads text through the machine's default encoding
            // and writes "" for NULL.
            Datatable_islem.data_tablo_doldur_sql_d_source_met_NetsisTurkceSorunu(d, q);
            string s = Encoding.Default.GetString(new byte[] { 0xDE }); // Ş where the machine's code page is 1254
            Assert.Equal(s + "eker||UN", Sutun(d, 1));                                    // DBNull becomes ""
            Assert.Equal("2|4|1", Sutun(d, 2));

            var e = new DataTable();
            e.Columns.Add("KOD"); e.Columns.Add("MIKTAR", typeof(double));
            e.Rows.Add("X", 9);
            // The expected result shows that the X row is cleared and the query's columns are
            // copied by position into the first two columns of e, leaving YENI out. ESKI IS NOT
            // NULL drops S3.
            Datatable_islem.data_table_doldur_sql_manual_liste(e, "SELECT STOK_KODU, MIKTAR, YENI FROM TBLSTHAR WHERE ESKI IS NOT NULL ORDER BY STOK_KODU", 2);
            Assert.Equal("S1|S2", Sutun(e, 0));
            Assert.Equal("2|4", Sutun(e, 1));

            SqlTransaction tr = mytype.SqlBaglanti.BeginTransaction();
            new SqlCommand("INSERT INTO TBLSTHAR (STOK_KODU) VALUES ('S4')", mytype.SqlBaglanti, tr).ExecuteNonQuery();
            var f = new DataTable();
            // The fill runs inside the open transaction, so it sees the uncommitted S4. Because
            // the table is filled before the rollback, it keeps S4 afterwards.
            Datatable_islem.data_tablo_doldur_sql_d_source_sqlcon_transaction(f, "SELECT STOK_KODU FROM TBLSTHAR ORDER BY STOK_KODU", mytype.SqlBaglanti, tr);
            tr.Rollback();
            Assert.Equal("S1|S2|S3|S4", Sutun(f, 0));
        }

        [Fact] // N5
        public void KurVeKartFiyatlariYazilir()
        {
            var s = SqlOrtami.NetsisBaglan(Doviz, "INSERT INTO DOVIZ VALUES ('2024-03-01 00:00:00', 1, 30, 31, 29, 32, 0, 0, 0)",
                Stok, "INSERT INTO TBLSTSABIT VALUES ('S1', 0, 0, 0, 0, 0, 0, 0, 0), ('S2', 0, 0, 0, 0, 0, 0, 0, 0)");
            // KurKaydet matches rows on the day and SIRA, and the time of day is dropped (stored
            // as 00:00:00). The expected row also shows EFF_ALIS and EFF_SATIS as 0 after the
            // update, not the 29 and 32 that were inserted.
            NetsisIslemlerSql.KurKaydet(new DateTime(2024, 3, 1, 14, 30, 0), 1, 32.5, 33); // same day: update
            NetsisIslemlerSql.KurKaydet(new DateTime(2024, 3, 2, 9, 0, 0), 1, 34, 35);     // new day: insert
            NetsisIslemlerSql.KurKaydet(new DateTime(2024, 3, 1), 2, 36, 37);              // other currency: insert
            Assert.Equal("2024-03-01 00:00:00|1|32.5|33|0|0;2024-03-01 00:00:00|2|36|37|0|0;2024-03-02 00:00:00|1|34|35|0|0",
                Tablo(s, "SELECT TARIH, SIRA, DOV_ALIS, DOV_SATIS, EFF_ALIS, EFF_SATIS FROM DOVIZ ORDER BY TARIH, SIRA"));

            // Each price updater writes only its own column of the named stock, so S2 stays all
            // zeros.
            NetsisIslemlerSql.SatisFiyat1Guncelle(11, "S1");
            NetsisIslemlerSql.SatisFiyat2Guncelle(12, "S1");
            NetsisIslemlerSql.SatisFiyat3Guncelle(13, "S1");
            NetsisIslemlerSql.SatisFiyat4Guncelle(14.5, "S1");
            NetsisIslemlerSql.AlisFiyat1Guncelle(21, "S1");
            NetsisIslemlerSql.AlisFiyat2Guncelle(22, "S1");
            NetsisIslemlerSql.AlisFiyat3Guncelle(23, "S1");
            NetsisIslemlerSql.AlisFiyat4Guncelle(24, "S1");
            Assert.Equal("S1|11|12|13|14.5|21|22|23|24;S2|0|0|0|0|0|0|0|0", Tablo(s, "SELECT * FROM TBLSTSABIT ORDER BY STOK_KODU"));
        }

        [Fact] // no row and NULL value: only kayıtkont and sqloku_sorgu tell them apart
        public void SatirYokVeNullDeger()
        {
            SqlOrtami.NetsisBaglan(Har, HarSatir);
            const string q = "SELECT ADI FROM TBLSTHAR WHERE STOK_KODU=@P0";
            Assert.True(sqlsorgularım.kayıtkont_komut_nesne(Komut(q, "S2"), false));
            Assert.False(sqlsorgularım.kayıtkont_komut_nesne(Komut(q, "S9"), false));
            // sqloku_komut_nesne gives null both for a NULL cell and for a missing row, while
            // sqloku_sorgu gives "" for the NULL cell and null only when there is no row.
            Assert.Null(sqlsorgularım.sqloku_komut_nesne(Komut(q, "S2"), false));
            Assert.Equal("", sqlsorgularım.sqloku_sorgu("SELECT ADI FROM TBLSTHAR WHERE STOK_KODU='S2'", false));
            Assert.Null(sqlsorgularım.sqloku_komut_nesne(Komut(q, "S9"), false));
            Assert.Null(sqlsorgularım.sqloku_sorgu("SELECT ADI FROM TBLSTHAR WHERE STOK_KODU='S9'", false));
        }

        [Fact] // no row: the reader is closed, so the same command runs again and sqloku_sorgu closes as on success
        public void SatirYokOkuyucuKapanir()
        {
            SqlOrtami.NetsisBaglan(Har, HarSatir);
            SqlCommand k = Komut("SELECT MIKTAR FROM TBLSTHAR WHERE STOK_KODU=@P0", "S9");
            Assert.Null(sqlsorgularım.sqloku_komut_nesne(k, false));
            // The same command object is run again with only the parameter value changed.
            k.Parameters[0].Value = "S1";
            Assert.Equal("2", sqlsorgularım.sqloku_komut_nesne(k, false));
            Assert.Null(sqlsorgularım.sqloku_sorgu("SELECT ADI FROM TBLSTHAR WHERE STOK_KODU='S9'", false));
            Assert.Equal(ConnectionState.Closed, mytype.SqlBaglanti.State);
        }

        [Fact] // a SQL error is shown only when asked; the results say it failed
        public void SqlHatasiIstenirseGosterilir()
        {
            SqlOrtami.NetsisBaglan(Har, HarSatir);
            MesajKutulari.Baslat();
            // Every helper runs twice, first with showing off (no messages) and then on (one
            // message each, five in all). The count is not reset between the passes.
            for (int goster = 0; goster < 2; goster++)
            {
                bool g = goster == 1;
                Assert.False(sqlsorgularım.kayıtkont_komut_nesne(Komut("SELECT X FROM YOK"), g));
                Assert.Equal(ConnectionState.Closed, mytype.SqlBaglanti.State);
                sqlsorgularım.sqlkomutcalistir_komut_nesne(Komut("DELETE FROM YOK"), g);
                Assert.False(sqlsorgularım.sqlkomutcalistir_komut_nesne_islem_durumu(Komut("DELETE FROM YOK"), g));
                Assert.Null(sqlsorgularım.sqloku_komut_nesne(Komut("SELECT X FROM YOK"), g));
                Assert.Null(sqlsorgularım.sqloku_sorgu("SELECT X FROM YOK", g));
                Assert.Equal(g ? 5 : 0, MesajKutulari.Metinler.Count);
            }
            // Each shown text starts with ": " followed by the server's error, which names the
            // missing table.
            Assert.All(MesajKutulari.Metinler, m => Assert.StartsWith(": ", m));
            Assert.All(MesajKutulari.Metinler, m => Assert.Contains("YOK", m));

            // Clears the collected texts so the count below covers only the DataTable fills and
            // KurKaydet.
            MesajKutulari.Baslat();
            var t = new DataTable();
            Datatable_islem.data_tablo_doldur_sql_d_source_met(t, "SELECT STOK_KODU FROM TBLSTHAR");
            Datatable_islem.data_tablo_doldur_sql_d_source_met(t, "SELECT X FROM YOK");
            Assert.Equal(0, t.Rows.Count);                                                   // cleared, error shown
            Assert.Equal(0, Datatable_islem.data_tablo_doldur_sql_d_source_met(Komut("SELECT X FROM YOK")).Rows.Count);
            Datatable_islem.data_tablo_doldur_sql_d_source_met_NetsisTurkceSorunu(t, "SELECT X FROM YOK");
            Datatable_islem.data_table_doldur_sql_manual_liste(t, "SELECT X FROM YOK", 1);   // always shown
            NetsisIslemlerSql.KurKaydet(new DateTime(2024, 3, 1), 1, 30, 31);                // no DOVIZ: check and insert both shown
            // Six texts: the three failed fills, the manual list fill, and KurKaydet's check and
            // insert. The first fill succeeds and adds nothing.
            Assert.Equal(6, MesajKutulari.Metinler.Count);
            Assert.All(MesajKutulari.Metinler.Take(3), m => Assert.Matches("^: .*YOK", m));  // the three fills
            Assert.StartsWith("Hata Table To Sql for met. mod Manual: ", MesajKutulari.Metinler[3]);
            Assert.Contains("DOVIZ", MesajKutulari.Metinler[5]);
        }
    }
}
