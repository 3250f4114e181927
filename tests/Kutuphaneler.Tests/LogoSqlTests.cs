/*
 * Checks the Logo library's static SQL helpers against a database that SqlOrtami.LogoBaglan
 * prepares in each test from the given create and insert statements, leaving
 * mytype_logo.SqlBaglanti open for the helpers to share. The tests cover connecting, reading,
 * writing, transactions, picture columns and DataTable filling. The last test covers the error
 * paths, with MesajKutulari capturing message boxes so it can count which calls show a box and
 * which throw instead.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Logo_Kutuphanesi;
using Xunit;

namespace Kutuphaneler.Tests
{
    // Jobs L1-L4: the Logo library's SQL calls on the SQL Server stand-in.
    public class LogoSqlTests
    {
        /// <summary>
        /// The table starts with two rows: ID 1 with TUTAR 2.5 and ID 2 with TUTAR 4.
        /// </summary>
        const string Tablo = "CREATE TABLE T (ID INT, AD VARCHAR(10), TUTAR FLOAT)";
        const string Satirlar = "INSERT INTO T VALUES (1, 'A', 2.5), (2, 'B', 4)";

        [Fact]
        public void L1_BaglantiAcilirYanlisSunucuAtar()
        {
            SqlOrtami.LogoBaglan(Tablo, Satirlar);
            Assert.Equal(ConnectionState.Open, mytype_logo.SqlBaglanti.State);
            Assert.Contains("Data Source=" + SqlOrtami.SunucuAdi, mytype_logo.sqlbaglantistring);
            Assert.Equal("B", sqlsorgularım_logo.sqloku_sorgu("SELECT AD FROM T WITH(NOLOCK) WHERE ID=2", false));
            // Nothing answers on port 1 of the local address, so sqlbaglantiayarla throws
            // SqlException instead of showing a box. The next line checks that the shared
            // connection is not left open after the failed switch.
            Assert.Throws<SqlException>(() => mytype_logo.sqlbaglantiayarla("127.0.0.1,1", "sa", "sifre", "LOGO"));
            Assert.NotEqual(ConnectionState.Open, mytype_logo.SqlBaglanti.State);
        }

        [Fact]
        public void L2_SqlYardimcilari()
        {
            SqlOrtami.LogoBaglan(Tablo, Satirlar);
            Assert.True(sqlsorgularım_logo.kayıtkont("ID", "T", "ID=2"));
            sqlsorgularım_logo.sqlinsert("T", "ID,AD,TUTAR", "3,'C',1.5");
            sqlsorgularım_logo.sqldelete("T", "ID=1");
            Assert.Equal("C", sqlsorgularım_logo.sqloku("AD", "T", "ID=3", true));
            // After inserting ID 3 and deleting ID 1, the rows are ID 2 with 4 and ID 3 with 1.5,
            // so the sum is 5.5.
            Assert.Equal("5.5", sqlsorgularım_logo.sqloku_sorgu("SELECT SUM(TUTAR) FROM T", true));
            // Only ID 3 has TUTAR below 2. The count argument 2 matches the two requested columns,
            // so the array holds its ID and AD in that order.
            Assert.Equal(new[] { "3", "C" }, sqlsorgularım_logo.sql_arry_getir_parelel("ID,AD", "T", "TUTAR<2", 2));
            Assert.Equal(new[] { "B", "C" }, sqlsorgularım_logo.sql_arry_getir_seri("AD", "T", "ID>0 ORDER BY ID"));
            // This doubles ID 2 to 8, and the next call raises ID 3 to 2.5. The true flag on that
            // call only keeps errors silent, as the error test shows.
            sqlsorgularım_logo.sqlkomutcalistir("UPDATE T SET TUTAR=TUTAR*2 WHERE ID=2");
            sqlsorgularım_logo.sqlkomutcalistir("UPDATE T SET TUTAR=TUTAR+1 WHERE ID=3", true);
            var k = new SqlCommand("INSERT INTO T (ID,AD,TUTAR) VALUES (@i,@a,@t)");
            k.Parameters.Add("@i", SqlDbType.Int).Value = 4;
            k.Parameters.AddWithValue("@a", "Ğ");
            k.Parameters.Add("@t", SqlDbType.Float).Value = 0.25;
            sqlsorgularım_logo.sqlkomutcalistir(k);
            Assert.Equal(new[] { "B", "C", "Ğ" }, sqlsorgularım_logo.sql_arry_getir_seri("AD", "T", "ID>0 ORDER BY ID"));
            Assert.Equal("10.75", sqlsorgularım_logo.sqloku_sorgu("SELECT SUM(TUTAR) FROM T", true)); // 8 + 2.5 + 0.25
        }

        [Fact]
        public void L2_IslemCagiraninTransactionindaKalir()
        {
            var sunucu = SqlOrtami.LogoBaglan(Tablo, Satirlar);
            // The rollback pass runs first, so the row is back at 2.5 when the commit pass starts,
            // and both passes read 12.5 inside the transaction.
            foreach (bool onayla in new[] { false, true })
            {
                SqlTransaction tr = mytype_logo.SqlBaglanti.BeginTransaction();
                sqlsorgularım_logo.sqlkomutcalistir_transaction("UPDATE T SET TUTAR=TUTAR+10 WHERE ID=1", tr);
                // The update is still uncommitted, so sqloku_transaction must read through tr to
                // see 2.5 + 10.
                Assert.Equal("12.5", sqlsorgularım_logo.sqloku_transaction("TUTAR", "T", "ID=1", true, tr));
                if (onayla) tr.Commit(); else tr.Rollback();
                Assert.Equal(onayla ? "12.5" : "2.5", sqlsorgularım_logo.sqloku("TUTAR", "T", "ID=1", true));
            }
            // This reads the row through SqliteAc, outside the library's connection, to show that
            // the committed 12.5 was stored.
            using (var c = sunucu.SqliteAc()) { var k = c.CreateCommand(); k.CommandText = "SELECT TUTAR FROM T WHERE ID=1"; Assert.Equal(12.5, k.ExecuteScalar()); }
        }

        [Fact]
        public void L3_ResimYazilirGuncellenirOkunur()
        {
            SqlOrtami.LogoBaglan("CREATE TABLE R (ID INT, RESIM IMAGE)", "INSERT INTO R VALUES (2, NULL)");
            string yol = Path.GetTempFileName();
            try
            {
                byte[] ilk = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0xFF };
                File.WriteAllBytes(yol, ilk);
                // sql_resim_insert reads the bytes of the file at yol and writes them as RESIM of
                // a new row with ID 1. The zero and 0xFF bytes check a round trip of bytes that
                // are not text.
                sqlsorgularım_logo.sql_resim_insert("R", "ID", "1", "RESIM", yol);
                Assert.Equal(ilk, sqlsorgularım_logo.sql_resim_oku("RESIM", "R", "ID=1"));
                var ikinci = new byte[10000]; // more than one TDS packet, as a real picture
                new Random(3).NextBytes(ikinci);
                File.WriteAllBytes(yol, ikinci);
                sqlsorgularım_logo.sql_resim_update("R", "RESIM", "ID=1", yol);
                Assert.Equal(ikinci, sqlsorgularım_logo.sql_resim_oku("RESIM", "R", "ID=1"));
                Assert.Null(sqlsorgularım_logo.sql_resim_oku("RESIM", "R", "ID=2")); // NULL picture
                Assert.Null(sqlsorgularım_logo.sql_resim_oku("RESIM", "R", "ID=9")); // no row
            }
            finally { File.Delete(yol); }
        }

        [Fact]
        public void L4_TablolarDoldurulur()
        {
            SqlOrtami.LogoBaglan(Tablo, Satirlar);
            const string sql = "SELECT ID, AD FROM T WITH(NOLOCK) ORDER BY ID";
            DataTable t = data_table_islem.data_tablo_doldur_sql_d_source_met(sql);
            // Each row's ID and AD are joined into one string, so the ORDER BY ID order is checked
            // too.
            Assert.Equal("1A2B", string.Concat(t.Rows.Cast<DataRow>().Select(r => r["ID"] + "" + r["AD"])));
            data_table_islem.data_tablo_doldur_sql_d_source_met(t, "SELECT ID, AD FROM T WHERE ID=2"); // cleared first
            Assert.Equal("2B", string.Concat(t.Rows.Cast<DataRow>().Select(r => r["ID"] + "" + r["AD"])));
            // With true the table is still cleared first, so two rows remain rather than three.
            data_table_islem.data_tablo_doldur_sql_d_source_met(t, sql, true);
            Assert.Equal(2, t.Rows.Count);
            // The sum is 2.5 + 4 = 6.5, and it comes back as a double.
            t = data_table_islem.DataTableDoldur("SELECT SUM(TUTAR) FROM T");
            Assert.Equal(6.5, t.Rows[0][0]);
        }

        [Fact]
        public void HatalarVeBulunmayanSatir()
        {
            SqlOrtami.LogoBaglan(Tablo, Satirlar);
            MesajKutulari.Baslat();
            // no row: null / false, and no box even with the flag
            Assert.Null(sqlsorgularım_logo.sqloku("AD", "T", "ID=9", false));
            Assert.False(sqlsorgularım_logo.kayıtkont("ID", "T", "ID=9"));
            Assert.Null(sqlsorgularım_logo.sqloku_sorgu("SELECT AD FROM T WHERE ID=9", false));
            Assert.Empty(sqlsorgularım_logo.sql_arry_getir_seri("AD", "T", "ID=9"));
            // SQL errors: a box only with the flag (sqlkomutcalistir's flag means "do not show")
            Assert.Null(sqlsorgularım_logo.sqloku("X", "YOK1", "", false));
            Assert.Null(sqlsorgularım_logo.sqloku_sorgu("SELECT X FROM YOK2", false));
            sqlsorgularım_logo.sqlkomutcalistir("UPDATE YOK3 SET X=1", true);
            Assert.Empty(MesajKutulari.Metinler);
            Assert.Null(sqlsorgularım_logo.sqloku("X", "YOK4", "", true));
            Assert.Null(sqlsorgularım_logo.sqloku_sorgu("SELECT X FROM YOK5", true));
            sqlsorgularım_logo.sqlkomutcalistir("UPDATE YOK6 SET X=1", false);
            sqlsorgularım_logo.sqlkomutcalistir("UPDATE YOK7 SET X=1");
            sqlsorgularım_logo.sqlinsert("YOK8", "X", "1");
            // On an error the array still has the requested length 1, with a null element.
            Assert.Equal(new string[1], sqlsorgularım_logo.sql_arry_getir_parelel("X", "YOK9", "", 1));
            // kayıtkont both shows a box and throws, because the final count includes YOK10. The
            // transaction helper below does the same for YOK11.
            Assert.Throws<SqlException>(() => sqlsorgularım_logo.kayıtkont("X", "YOK10", ""));
            SqlTransaction tr = mytype_logo.SqlBaglanti.BeginTransaction();
            Assert.Throws<SqlException>(() => sqlsorgularım_logo.sqlkomutcalistir_transaction("UPDATE YOK11 SET X=1", tr));
            tr.Rollback();
            // tables: the error is thrown only when asked for, else shown and an empty table / null
            DataTable t = data_table_islem.data_tablo_doldur_sql_d_source_met("SELECT X FROM YOK12");
            data_table_islem.data_tablo_doldur_sql_d_source_met(t, "SELECT X FROM YOK13");
            data_table_islem.data_tablo_doldur_sql_d_source_met(t, "SELECT X FROM YOK14", false);
            Assert.Equal(0, t.Rows.Count);
            // The one-second Connect Timeout keeps the blocked open short. The true argument on
            // the next fill turns the failure into a thrown SqlException.
            mytype_logo.sqlbaglantistring += ";Max Pool Size=1;Connect Timeout=1"; // a connection left open blocks the next
            Assert.Throws<SqlException>(() => data_table_islem.data_tablo_doldur_sql_d_source_met(t, "SELECT X FROM YOK15", true));
            Assert.Null(data_table_islem.DataTableDoldur("SELECT X FROM YOK16"));
            Assert.Equal(2, data_table_islem.DataTableDoldur("SELECT ID FROM T").Rows.Count);
            var m = MesajKutulari.Metinler;
            // Eleven boxes are expected, one for each of YOK4 through YOK14 in call order. YOK15
            // was thrown and YOK16 returned null, and neither showed a box.
            Assert.Equal(11, m.Count);
            for (int i = 0; i < 11; i++) Assert.Contains("no such table: YOK" + (i + 4), m[i]);
        }
    }
}
