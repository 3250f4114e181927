/*
 * Exercises NetOpenIslemleri, the static layer that saves sales orders, dispatch notes and
 * invoices through NetOpenX50 objects and runs SQL beside them. The tests check the documents a
 * Kernel records and the rows left in a SQL server that is started for each test. Each test first
 * calls Ac, which puts a new server and Kernel into NetOpenIslemleri's static fields, so every
 * later call in that test works on them. Tablo builds the input grids, Ust, Kalemler and Hepsi
 * flatten saved documents into strings that are compared exactly, and Sql reads tables back.
 * MesajKutulari.Metinler collects the text of every message box, so tests can assert which errors
 * were shown and which stayed only in report fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using NetOpenX50;
using Netsis_Kutuphanesi;
using SqlServerStandIn;
using Xunit;

namespace Kutuphaneler.Tests
{
    // Jobs N6-N9: NetOpenIslemleri opens the company, saves sales orders, turns orders into dispatch
    // notes and saves invoices on the NetOpenX50 stand-in, with the SQL it runs around them on the
    // SQL Server stand-in. Tables: column 0 stock code, 1 quantity, 2 order line (STRA_SIPKONT),
    // 3 unit multiplier, 4 unit index, 5 price, 6-11 discounts, 12 payment days, 13 depot, 14-15 extras.
    public class NetsisSiparisFaturaTests
    {
        /// <summary>
        /// Fixed values for the document date, the delivery date and the dispatch date. The
        /// assertions show whether each saver keeps their times or cuts them to midnight: Teslim
        /// reads 9.3 10:00 after siparisKaydet but 9.3 00:00 after the other savers.
        /// </summary>
        static readonly DateTime T = new DateTime(2024, 3, 5, 14, 30, 0), Teslim = new DateTime(2024, 3, 9, 10, 0, 0), Sevk = new DateTime(2024, 3, 12, 16, 45, 0);
        /// <summary>
        /// Numbers and dates are formatted with the invariant culture, so expected strings use a
        /// point as the decimal separator whatever the machine's culture is.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        /// <summary>
        /// Set by Ac and read by Sql. It is static like NetOpenIslemleri's fields, which works
        /// because xUnit runs the tests of one class one after another.
        /// </summary>
        static TdsSunucu sunucu;

        // A fresh SQL stand-in with the given tables and a fresh stand-in company (branch 3), as a
        // caller does in place of SirketAc.
        static Kernel Ac(params string[] tsql)
        {
            // A new server on each call, so the tables and rows created by one test never reach
            // another.
            sunucu = SqlOrtami.NetsisBaglan(tsql);
            var k = new Kernel();
            // The kernel and company go into NetOpenIslemleri's static fields, which every save
            // method below reads, so Ac has to come before any call to them.
            NetOpenIslemleri.kernel = k;
            NetOpenIslemleri.sirket = k.yeniSirket(TVTTipi.vtMSSQL, "DB", "TEMELSET", "", "user", "pw", 0);
            // Branch 3 shows up in saved headers as Sube_Kodu and in TBLSERITRA as SUBE_KODU.
            NetOpenIslemleri.netsisSube = 3;
            // Resets the captured message boxes, which is why a test can assert that Metinler is
            // empty or holds exactly its own texts.
            MesajKutulari.Baslat();
            return k;
        }

        // Rows as "A|2||12|...": the cells of columns 0-15, missing ones left null.
        static DataTable Tablo(params string[] satirlar)
        {
            var t = new DataTable();
            // Sixteen text columns, K0 to K15, match the column layout that the save methods read
            // by index.
            for (int i = 0; i < 16; i++) t.Columns.Add("K" + i);
            // Split keeps empty cells as empty strings, so "A|2||12" gives K0 "A", K1 "2", K2 ""
            // and K3 "12", while columns after the last cell get no value. A row with more than
            // sixteen cells would be refused by Rows.Add.
            foreach (string s in satirlar) t.Rows.Add(s.Split('|'));
            return t;
        }

        /// <summary>
        /// Prints up to four decimals with no trailing zeros: 24.0 prints as 24 and 2.5 as 2.5.
        /// </summary>
        static string D(double x) => x.ToString("0.####", Inv);
        /// <summary>
        /// Prints day.month and 24-hour time without the year, so T prints as 5.3 14:30.
        /// </summary>
        static string G(DateTime t) => t.ToString("d.M HH:mm", Inv);
        // number|account|delivery account|date|integration date|delivery date|actual date|note|type|salesman|VAT incl.|branch|condition|general discounts|codes 1, 2
        static string Ust(FatUst u) => string.Join("|", u.FATIRS_NO, u.CariKod, u.CARI_KOD2, G(u.Tarih), G(u.ENTEGRE_TRH), G(u.SIPARIS_TEST), G(u.FiiliTarih),
            u.Aciklama, u.TIPI, u.PLA_KODU, u.KDV_DAHILMI, u.Sube_Kodu, u.KOSULKODU, D(u.GEN_ISK1O) + "," + D(u.GEN_ISK2O) + "," + D(u.GEN_ISK3O), u.KOD1, u.KOD2);
        // code|depot|quantity|unit|price|discounts 1-6|payment days|actual date|D_YEDEK10, lines joined by " / "
        static string Kalemler(Fatura f) => string.Join(" / ", f.Kalemler.Select(k => string.Join("|", k.StokKodu, k.DEPO_KODU, D(k.STra_GCMIK), k.Olcubr, D(k.STra_BF),
            string.Join(",", new[] { k.STra_SatIsk, k.STra_SatIsk2, k.STra_SatIsk3, k.STra_SatIsk4, k.STra_SatIsk5, k.STra_SatIsk6 }.Select(D)), k.STra_ODEGUN, G(k.Stra_FiiliTar), G(k.D_YEDEK10))));
        /// <summary>
        /// Joins one property of every line with commas; for example, STra_MALFISK over two lines
        /// gives 2,0.
        /// </summary>
        static string Hepsi(Fatura f, Func<FatKalem, object> alan) => string.Join(",", f.Kalemler.Select(k => Convert.ToString(alan(k), Inv)));

        // The rows the query gives on the SQL stand-in, cells joined by "|", rows by " / ".
        static string Sql(string sorgu)
        {
            // Each query opens its own SQLite connection from the server, so it sees the rows the
            // save methods left in the tables.
            using (var c = sunucu.SqliteAc())
            using (var kmt = c.CreateCommand())
            {
                kmt.CommandText = sorgu;
                var satirlar = new List<string>();
                using (var r = kmt.ExecuteReader())
                    while (r.Read()) satirlar.Add(string.Join("|", Enumerable.Range(0, r.FieldCount).Select(i => r.IsDBNull(i) ? "NULL" : Convert.ToString(r.GetValue(i), Inv))));
                return string.Join(" / ", satirlar);
            }
        }

        // A sales order saved on the stand-in with lines A (5) and B (3).
        static void Siparis(Kernel k, string no, string cari)
        {
            // Saved directly through the Kernel rather than through NetOpenIslemleri, so the
            // dispatch tests start from an order with known lines A and B.
            var f = k.yeniFatura(NetOpenIslemleri.sirket, TFaturaTip.ftSSip);
            f.Ust().FATIRS_NO = no; f.Ust().CariKod = cari;
            f.kalemYeni("A").STra_GCMIK = 5; f.kalemYeni("B").STra_GCMIK = 3;
            // kayitYeni records the order in k.Faturalar, where Belge finds it by type and number.
            f.kayitYeni();
        }

        /// <summary>
        /// Single throws when no document or more than one matches, so each use also checks that
        /// the number was saved exactly once.
        /// </summary>
        static Fatura Belge(Kernel k, TFaturaTip tip, string no) => k.Faturalar.Single(f => f.Tip == tip && f.Ust().FATIRS_NO == no);

        // Every call that numbers a document, as (number, series, table) -> returned number.
        static readonly Func<string, string, DataTable, string>[] Kaydeticiler =
        {
            (no, seri, t) => NetOpenIslemleri.siparisKaydet("C1", T, T, "", no, seri, "", "", 1, t, "", false),
            (no, seri, t) => NetOpenIslemleri.siparisKaydetUrunDepo("C1", T, T, "", no, seri, "", "", t, 1, false, false, "", "", "", "", ""),
            (no, seri, t) => NetOpenIslemleri.faturaKaydet("C1", T, T, "", no, seri, "", "", 1, t, 0, 0, 0, "", "", true, true, false, false),
            (no, seri, t) => NetOpenIslemleri.faturaKaydetSolvatiaOzel("C1", T, T, "", no, seri, "", "", 1, t, 0, 0, 0, "", "", true, "", false, true, false),
            (no, seri, t) => NetOpenIslemleri.faturaAlisKaydet("C1", T, T, "", no, seri, "", "", 1, t, 0, 0, 0, "", "", true, true, false),
            (no, seri, t) => NetOpenIslemleri.faturaAlisKaydetSolvatiaOzel("C1", T, T, "", no, seri, "", "", 1, t, 0, 0, 0, "", "", true, true),
            (no, seri, t) => NetOpenIslemleri.faturaSatistanIade("C1", T, T, "", no, seri, "", "", 1, t, 0, 0, 0, "", "", true, true),
            (no, seri, t) => NetOpenIslemleri.siparisKaydetTekSatirli("C1", T, T, "", no, seri, "", "", 1, "", false, "A", 1, "", 1, 1, 1, 0),
        };

        /// <summary>
        /// Opening the company fails here, so the test checks the reported failure. It then checks
        /// that SirketKapat releases the kernel and company set by Ac, and that closing with no
        /// company reports a failure.
        /// </summary>
        [Fact]
        public void N6_SirketAcilamazStandInAtanirSirketKapatSerbestBirakir()
        {
            var k = Ac();
            var s = NetOpenIslemleri.sirket;
            // Mono can't create the kernel from its CLSID: the failure is reported, not thrown.
            Assert.False(NetOpenIslemleri.SirketAc(false));
            // mytype carries the error flag and message that the later assertions read.
            Assert.True(mytype.Hata);
            Assert.StartsWith("Şirket'e Bağlanılırken Aşağıdaki Hatayı Verdi", mytype.Hata_Mesaj);

            // Closing with true clears the error left by SirketAc and releases both objects, which
            // the Kernel marks through KutuphaneSerbest.
            NetOpenIslemleri.SirketKapat(true);
            Assert.False(mytype.Hata);
            Assert.True(k.KutuphaneSerbest);
            // Both were released already: Mono counts a second release below zero.
            Assert.Equal(-1, Marshal.ReleaseComObject(s));
            Assert.Equal(-1, Marshal.ReleaseComObject(k));

            // With no company open the failing release is reported in Hata.
            NetOpenIslemleri.sirket = null;
            NetOpenIslemleri.SirketKapat(false);
            Assert.True(mytype.Hata);
            Assert.StartsWith("Şirket Kapatılırken Aşağıdaki Hatayı Verdi", mytype.Hata_Mesaj);
        }

        /// <summary>
        /// Four order savers run on account C1: the plain saver, the per-product depot saver, the
        /// single-line saver with conditions, and the fixed customer order. The test ends by
        /// checking the condition codes left in TBLSIPAMAS.
        /// </summary>
        [Fact]
        public void N7_MusteriSiparisleriKaydedilir()
        {
            // TBLSIPAMAS holds existing condition codes, TBLCASABIT gives account C1 the code K1,
            // and TBLSTSABIT gives products A and B the depots 7 and 8.
            var k = Ac("CREATE TABLE TBLSIPAMAS (CARI_KODU VARCHAR(15), FATIRS_NO VARCHAR(15), KOSULKODU VARCHAR(8))",
                "INSERT INTO TBLSIPAMAS VALUES ('C1','S00000000000001','K9'), ('C1','ESKI','K9'), ('C1','AK0000000000001','K1')",
                "CREATE TABLE TBLCASABIT (CARI_KOD VARCHAR(15), KOSULKODU VARCHAR(8))", "INSERT INTO TBLCASABIT VALUES ('C1','K1'), ('C2','K2')",
                "CREATE TABLE TBLSTSABIT (STOK_KODU VARCHAR(35), DEPO_KODU INT)", "INSERT INTO TBLSTSABIT VALUES ('A',7), ('B',8)");

            // Conditions off: after saving, the order's condition code in TBLSIPAMAS is cleared.
            Assert.Equal("S00000000000001", NetOpenIslemleri.siparisKaydet("C1", T, Teslim, "C2", "", "S", "P1", "Ack", 5,
                Tablo("A|2||1|1|10|5|3|0|0|0|0|30", "B|3||1|2|20|0|0|0|0|0|1|45"), "Ek1", false));
            // Documents are appended to k.Faturalar in save order, so indexes 0 to 3 follow the
            // four calls.
            var f = k.Faturalar[0];
            Assert.Equal(TFaturaTip.ftSSip, f.Tip);
            // The header keeps the delivery date with its time in both SIPARIS_TEST and
            // FiiliTarih, has an empty condition code, and has branch 3.
            Assert.Equal("S00000000000001|C1|C2|5.3 14:30|5.3 14:30|9.3 10:00|9.3 10:00|Ack|ft_Acik|P1|False|3||0,0,0||", Ust(f.Ust()));
            Assert.Equal("Ek1|9.3 10:00|9.3 10:00|False", string.Join("|", f.Ust().EKACK1, G(f.Ust().KOSULTARIHI), G(f.Ust().FIYATTARIHI), f.KosulluHesapla));
            // The depot argument 5 goes on both lines. Line A: quantity 2 x multiplier 1 = 2,
            // discounts 5 and 3 from columns 6-7, and 30 days. Line B: unit index 2, price 20,
            // sixth discount 1, and 45 days. Both lines carry date T.
            Assert.Equal("A|5|2|1|10|5,3,0,0,0,0|30|5.3 14:30|5.3 14:30 / B|5|3|2|20|0,0,0,0,0,1|45|5.3 14:30|5.3 14:30", Kalemler(f));

            // Depot from the product card; quantity x multiplier, price / multiplier.
            Assert.Equal("SIP9", NetOpenIslemleri.siparisKaydetUrunDepo("C1", T, Teslim, "C2", "SIP9", "", "P1", "Ack",
                Tablo("A|2||12|1|60|1|2|3|4|5|6|30", "B|1||6|2|30|0|0|0|0|0|0|45"), 4, true, true, "G1", "OK2", "G2", "G3", "PRJ"));
            f = k.Faturalar[1];
            // Here the delivery date loses its time (9.3 00:00), and the VAT-included flag and
            // KOD2 come from the call's arguments.
            Assert.Equal("SIP9|C1|C2|5.3 14:30|5.3 14:30|9.3 00:00|9.3 00:00|Ack|ft_Acik|P1|True|3||0,0,0||OK2", Ust(f.Ust()));
            // The depot argument 4 lands in TopDepo, and G1, G2, G3 and PRJ land in the extra
            // notes and the project. The price date is T, not the delivery date used by the first
            // save.
            Assert.Equal("4|G1|G2|G3|PRJ|5.3 14:30|False|False", string.Join("|", f.Ust().TopDepo, f.Ust().EKACK1, f.Ust().EKACK2, f.Ust().EKACK3, f.Ust().Proje_Kodu,
                G(f.Ust().FIYATTARIHI), f.KosulluHesapla, f.OtoIskontoGetir));
            // Line A: 2 x 12 = 24 and 60 / 12 = 5, in depot 7. Line B: 1 x 6 = 6 and 30 / 6 = 5,
            // in depot 8. All six discount columns are copied as given.
            Assert.Equal("A|7|24|1|5|1,2,3,4,5,6|30|5.3 14:30|5.3 14:30 / B|8|6|2|5|0,0,0,0,0,0|45|5.3 14:30|5.3 14:30", Kalemler(f));
            // The project code is copied onto every line as well as onto the header.
            Assert.Equal("PRJ,PRJ", Hepsi(f, x => x.ProjeKodu));

            // Conditions on: the code comes from the account card and the conditions are calculated.
            Assert.Equal("AK0000000000001", NetOpenIslemleri.siparisKaydetTekSatirli("C1", T, Teslim, "C2", "", "", "P1", "Ack", 6, "Ek", true, "M1", 4, "KOLI", 12, 2, 15, 60));
            f = k.Faturalar[2];
            // An empty number and an empty series give AK plus thirteen digits. K1 is C1's code in
            // TBLCASABIT, not the K9 of its older orders.
            Assert.Equal("AK0000000000001|C1|C2|5.3 14:30|5.3 14:30|9.3 00:00|9.3 00:00|Ack|ft_Acik|P1|False|3|K1|0,0,0||", Ust(f.Ust()));
            // The arguments map to code M1, depot 6, quantity 4, unit index 2, price 15 and 60
            // days. The 12 passed after KOLI leaves quantity 4 and price 15 unscaled.
            Assert.Equal("M1|6|4|2|15|0,0,0,0,0,0|60|5.3 14:30|5.3 14:30", Kalemler(f));
            Assert.Equal("KosullariHazirla,KosulUstHesapla,KosulKalemHesapla(0)", string.Join(",", f.Hesaplamalar));

            // Takes no arguments and saves a fixed order; the header and line values expected
            // below are the ones it writes.
            NetOpenIslemleri.MusteriSiparisiKaydet();
            f = k.Faturalar[3];
            Assert.Equal("A00000000000001|00002|ft_YurtIci|02|033|True", string.Join("|", f.Ust().FATIRS_NO, f.Ust().CariKod, f.Ust().TIPI, f.Ust().PLA_KODU, f.Ust().Proje_Kodu, f.Ust().KDV_DAHILMI));
            Assert.Equal("SOS41053|1|5|0|12|1,0,0,0,0,0|0|1.1 00:00|1.1 00:00", Kalemler(f));
            // Four saves gave four documents, so none of the calls above left an extra one.
            Assert.Equal(4, k.Faturalar.Count);

            // Only the conditions-off save lost its code: S00000000000001 is now NULL. The
            // conditions-on AK order kept K1, and ESKI, which no save touched, kept K9.
            Assert.Equal("AK0000000000001|K1 / ESKI|K9 / S00000000000001|NULL", Sql("SELECT FATIRS_NO, KOSULKODU FROM TBLSIPAMAS ORDER BY FATIRS_NO"));
        }

        /// <summary>
        /// Three conversion methods each turn an order made by Siparis into a dispatch note and
        /// then fit the note's TBLSTHAR lines to the grid. Matching lines take the grid quantity,
        /// unmatched lines are deleted, and TBLFATUIRS and TBLSERITRA are written.
        /// </summary>
        [Fact]
        public void N8_SiparistenIrsaliyeKaydedilirSatirlarTabloyaUyar()
        {
            // TBLSTHAR holds the lines as the host would write them. INCKEYNO orders the result
            // read back, and it becomes STRA_INC in the serial rows.
            var k = Ac("CREATE TABLE TBLSTHAR (STOK_KODU VARCHAR(35), STHAR_GCMIK FLOAT, STRA_SIPKONT INT, FISNO VARCHAR(15), STHAR_FTIRSIP INT, STHAR_ACIKLAMA VARCHAR(35), SIRA INT, INCKEYNO INT)",
                // The lines the host writes for the notes saved below, and one of another account.
                "INSERT INTO TBLSTHAR VALUES ('A',5,1,'IRS1',3,'C1',1,11), ('B',3,2,'IRS1',3,'C1',2,12), ('A',5,1,'IRS1',3,'C9',1,13)," +
                " ('A',5,1001,'000000000000001',3,'C1',1,21), ('B',2,1,'000000000000001',3,'C1',2,22), ('A',2,1,'IRS3',3,'C1',1,31), ('B',4,2,'IRS3',3,'C1',2,32)",
                "CREATE TABLE TBLFATUIRS (FATIRS_NO VARCHAR(15), FTIRSIP INT, CARI_KODU VARCHAR(15), D_YEDEK10 DATETIME)",
                "INSERT INTO TBLFATUIRS VALUES ('IRS1',3,'C1',NULL), ('IRS1',3,'C9',NULL), ('000000000000001',3,'C1',NULL), ('IRS3',3,'C1',NULL)",
                "CREATE TABLE TBLSERITRA (KAYIT_TIPI, SERI_NO, STOK_KODU, STRA_INC INT, TARIH DATETIME, ACIK1, ACIK2, GCKOD, MIKTAR FLOAT, MIKTAR2, BELGENO, BELGETIP, HARACIK," +
                " SUBE_KODU INT, DEPOKOD INT, SIPNO, KARSISERI, YEDEK1, YEDEK2, YEDEK3, YEDEK4, YEDEK5, YEDEK6, YEDEK7, YEDEK8, ONAYTIPI, ONAYNUM, ACIK3, SERI_NO_3, SERI_NO_4, ACIKLAMA_4, ACIKLAMA_5, SON_KULLANMA_TARIHI)");
            // Order 1001's line A has STRA_SIPKONT 1001 and its line B has 1. Because A still gets
            // the quantity below, the single-line method has to pick its line by stock code.
            Siparis(k, "SIP1", "C1"); Siparis(k, "1001", "C1"); Siparis(k, "SIP3", "C1");

            // A to 4, B (no grid row) deleted; the empty grid row matches nothing.
            Assert.Equal("IRS1", NetOpenIslemleri.SiparisIrsaliyeKaydet("C1", "SIP1", Tablo("A|4|1", "|9|2"), "IRS1", Sevk, true));
            // The note object still holds the order's quantities 5 and 3; the grid's changes show
            // only in TBLSTHAR below.
            var irs = Belge(k, TFaturaTip.ftSIrs, "IRS1");
            Assert.Equal("C1|A,B|5,3", irs.Ust().CariKod + "|" + Hepsi(irs, x => x.StokKodu) + "|" + Hepsi(irs, x => x.STra_GCMIK));
            // The line of product A gets 7, the other is deleted.
            Assert.Equal("000000000000001", NetOpenIslemleri.SiparisIrsaliyeKaydetTeksatir("C1", "1001", "", Sevk, true, 7, "A"));
            // B to 5; both serials of grid row 0 go to line 1 (INCKEYNO 31).
            var seriler = new DataSet();
            // The table's name is the stock code and its Namespace is the grid row index. Each row
            // gives one serial, with its first column as SERI_NO.
            var st = seriler.Tables.Add("A");
            st.Namespace = "0"; st.Columns.Add("S1"); st.Columns.Add("S2"); st.Rows.Add("SN1", "X1"); st.Rows.Add("SN2", "");
            // The last argument, 4, becomes DEPOKOD of every serial row.
            Assert.Equal("IRS3", NetOpenIslemleri.SiparisIrsaliyeKaydetSatisSerili("C1", "SIP3", Tablo("A|2|1", "B|5|2"), "IRS3", Sevk, true, seriler, 4));
            // Three orders plus three notes.
            Assert.Equal(6, k.Faturalar.Count);
            Assert.Empty(MesajKutulari.Metinler);

            // C9's IRS1 line keeps 5 because only the account's own lines change. The B lines of
            // IRS1 and 000000000000001 are gone, and IRS3 now holds A 2 and B 5.
            Assert.Equal("IRS1|A|4|C1 / IRS1|A|5|C9 / 000000000000001|A|7|C1 / IRS3|A|2|C1 / IRS3|B|5|C1",
                Sql("SELECT FISNO, STOK_KODU, STHAR_GCMIK, STHAR_ACIKLAMA FROM TBLSTHAR ORDER BY INCKEYNO"));
            // The dispatch date is written without its time into D_YEDEK10, and only for this
            // account's notes.
            Assert.Equal("IRS1|C1|2024-03-12 00:00:00 / IRS1|C9|NULL / 000000000000001|C1|2024-03-12 00:00:00 / IRS3|C1|2024-03-12 00:00:00",
                Sql("SELECT FATIRS_NO, CARI_KODU, D_YEDEK10 FROM TBLFATUIRS ORDER BY rowid"));
            // There is one row per serial, each with MIKTAR 1. Each row carries the account as
            // HARACIK, branch 3, depot 4 and the order number.
            Assert.Equal("A|SN1|A|31|2024-03-12 00:00:00|C|1|IRS3|J|C1|3|4|SIP3 / A|SN2|A|31|2024-03-12 00:00:00|C|1|IRS3|J|C1|3|4|SIP3",
                Sql("SELECT KAYIT_TIPI, SERI_NO, STOK_KODU, STRA_INC, TARIH, GCKOD, MIKTAR, BELGENO, BELGETIP, HARACIK, SUBE_KODU, DEPOKOD, SIPNO FROM TBLSERITRA"));
        }

        /// <summary>
        /// Covers three cases: the single-line method picking its line by stock code, a serial save
        /// with an unreadable quantity, and a missing order.
        /// </summary>
        [Fact]
        public void N8_TeksatirUrunKodununSatiri_SeriliOkunamayanMiktarVeRapor()
        {
            var k = Ac("CREATE TABLE TBLSTHAR (STOK_KODU VARCHAR(35), STHAR_GCMIK FLOAT, STRA_SIPKONT INT, FISNO VARCHAR(15), STHAR_FTIRSIP INT, STHAR_ACIKLAMA VARCHAR(35))",
                "INSERT INTO TBLSTHAR VALUES ('A',5,1,'IRS2',3,'C1'), ('B',3,2,'IRS2',3,'C1'), ('A',5,1,'IRS4',3,'C1')",
                "CREATE TABLE TBLFATUIRS (FATIRS_NO VARCHAR(15), FTIRSIP INT, CARI_KODU VARCHAR(15), D_YEDEK10 DATETIME)");
            Siparis(k, "SIP2", "C1"); Siparis(k, "SIP4", "C1");
            // Single line: the line of the product given gets the quantity, the other is deleted; the note's objects are released.
            Assert.Equal("IRS2", NetOpenIslemleri.SiparisIrsaliyeKaydetTeksatir("C1", "SIP2", "IRS2", Sevk, true, 2, "B"));
            Assert.Equal(-1, Marshal.ReleaseComObject(Belge(k, TFaturaTip.ftSIrs, "IRS2").Ust()));
            // Serials: an unreadable quantity keeps the line's 5 and is listed in the prompt.
            Assert.Equal("IRS4", NetOpenIslemleri.SiparisIrsaliyeKaydetSatisSerili("C1", "SIP4", Tablo("A|x|1"), "IRS4", Sevk, true, new DataSet(), 4));
            // IRS2 keeps only B, now at 2; IRS4's A keeps 5 because the grid's x could not be
            // read.
            Assert.Equal("B|2|IRS2 / A|5|IRS4", Sql("SELECT STOK_KODU, STHAR_GCMIK, FISNO FROM TBLSTHAR"));
            // The prompt names each bad row by its one-based number, as in 1.Satırda.
            Assert.Equal("Bazı Satılar Hatalı !: Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n1.Satırda Miktarı Hatalı! \n ", MesajKutulari.Metinler.Single());
            // A missing order is reported in the method's own field.
            Assert.Equal("", NetOpenIslemleri.SiparisIrsaliyeKaydetSatisSerili("C1", "YOK", Tablo(), "", Sevk, false, new DataSet(), 4));
            Assert.StartsWith("Hata Oluştu Netsis Openx Hata Detayı : Belge bulunamadı: ftSSip YOK C1", NetOpenIslemleri.SiparisIrsaliyeKaydetSatisSeriliRapor);
        }

        /// <summary>
        /// Each invoice saver is checked for its quantity, price, depot and date arithmetic, and
        /// then SatisfaturaSilme removes the first sales invoice.
        /// </summary>
        [Fact]
        public void N9_FaturalarKaydedilirSatisFaturasiSilinir()
        {
            var k = Ac();
            // Sales: quantity x multiplier, price / multiplier, depot from column 13, due date = date + days.
            Assert.Equal("F1", NetOpenIslemleri.faturaKaydet("C1", T, Teslim, "C2", "F1", "", "P1", "Ack", 5,
                Tablo("A|2||12|1|120|5|0|0|0|0|0|30|8", "B|3||1|2|10|0|0|0|0|0|2|0|9"), 1, 2, 3, "O1", "O2", false, true, true, true));
            // Sales invoices are found as ftSFat; the purchase and return savers below give
            // ftAFat.
            var f = Belge(k, TFaturaTip.ftSFat, "F1");
            // General discounts 1, 2 and 3 and the codes O1 and O2 come from the arguments;
            // VAT-included is True here.
            Assert.Equal("F1|C1|C2|5.3 14:30|5.3 14:30|9.3 00:00|9.3 00:00|Ack|ft_Acik|P1|True|3||1,2,3|O1|O2", Ust(f.Ust()));
            // Line A: 2 x 12 = 24 and 120 / 12 = 10, in depot 8 from column 13. Line B: 3 x 1 = 3,
            // price 10, sixth discount 2, in depot 9.
            Assert.Equal("A|8|24|1|10|5,0,0,0,0,0|30|5.3 14:30|5.3 14:30 / B|9|3|2|10|0,0,0,0,0,2|0|5.3 14:30|5.3 14:30", Kalemler(f));
            // The due date is T plus the payment days: line A is 5 March + 30 days = 4 April
            // 14:30, and line B, with 0 days, keeps T.
            Assert.Equal("4.4 14:30,5.3 14:30", Hepsi(f, x => G(x.Vadetar)));
            // Only OtoVadeGunGetir is switched on, and the invoice is calculated with a single
            // HesaplamalariYap.
            Assert.Equal("False|False|False|True|HesaplamalariYap", string.Join("|", f.FiyatSistemineGoreHesapla, f.KosulluHesapla, f.OtoIskontoGetir, f.OtoVadeGunGetir, string.Join(",", f.Hesaplamalar)));

            // Price without the extra amount (column 14) and VAT: (128 - 10) / 1.18; the extra goes on its own line, 10 x 5.
            Assert.Equal("F2", NetOpenIslemleri.faturaKaydetSolvatiaOzel("C1", T, Teslim, "C2", "F2", "", "P1", "Ack", 5,
                Tablo("A|5||1|1|128|0|0|0|0|0|0|30|8|10", "B|2||1|1|59|0|0|0|0|0|0|45|8"), 0, 0, 0, "", "", true, "EKKDV", true, true, false));
            f = Belge(k, TFaturaTip.ftSFat, "F2");
            Assert.Equal("F2|C1|C2|5.3 14:30|5.3 14:30|9.3 00:00|9.3 00:00|Ack|ft_Acik|P1|False|3||0,0,0||", Ust(f.Ust()));
            // Line A: (128 - 10) / 1.18 = 100, and its EKKDV line is 1 x (10 x 5) = 50, where 5 is
            // A's quantity. Line B: 59 / 1.18 = 50, and its EKKDV line has price 0 because column
            // 14 is empty. Each extra line follows its own line and takes that line's days, and
            // every line uses the depot argument 5 rather than column 13's 8.
            Assert.Equal("A|5|5|1|100|0,0,0,0,0,0|30|5.3 14:30|5.3 14:30 / EKKDV|5|1|1|50|0,0,0,0,0,0|30|5.3 14:30|5.3 14:30 / "
                + "B|5|2|1|50|0,0,0,0,0,0|45|5.3 14:30|5.3 14:30 / EKKDV|5|1|1|0|0,0,0,0,0,0|45|5.3 14:30|5.3 14:30", Kalemler(f));

            // Purchase: free goods (column 14) taken off the quantity.
            Assert.Equal("F3", NetOpenIslemleri.faturaAlisKaydet("S1", T, Teslim, "", "F3", "", "P2", "Alis", 2,
                Tablo("A|12||1|1|7|10|0|0|0|0|0|15|6|2", "B|4||1|3|20|0|0|0|0|0|0|15|6"), 0, 0, 0, "", "", true, true, false));
            f = Belge(k, TFaturaTip.ftAFat, "F3");
            Assert.Equal("F3|S1||5.3 14:30|5.3 14:30|9.3 00:00|9.3 00:00|Alis|ft_Acik|P2|False|3||0,0,0||", Ust(f.Ust()));
            // Line A: 12 - 2 free = 10. Line B has no free goods and keeps 4 with unit index 3.
            // Both lines use the depot argument 2, not column 13's 6.
            Assert.Equal("A|2|10|1|7|10,0,0,0,0,0|15|5.3 14:30|5.3 14:30 / B|2|4|3|20|0,0,0,0,0,0|15|5.3 14:30|5.3 14:30", Kalemler(f));
            Assert.Equal("2,0", Hepsi(f, x => x.STra_MALFISK));

            // Purchase (Solvatia): free goods in column 15, depot from column 13.
            Assert.Equal("F4", NetOpenIslemleri.faturaAlisKaydetSolvatiaOzel("S1", T, Teslim, "", "F4", "", "P2", "Alis", 2,
                Tablo("A|10||1|1|5|0|0|0|0|0|0|15|6||2", "B|3||1|1|8|0|0|0|0|0|0|15|7"), 0, 0, 0, "", "", false, true));
            f = Belge(k, TFaturaTip.ftAFat, "F4");
            // Line A: 10 - 2 free from column 15 = 8, in depot 6. Line B keeps 3, in depot 7. Each
            // line takes its depot from its own row.
            Assert.Equal("A|6|8|1|5|0,0,0,0,0,0|15|5.3 14:30|5.3 14:30 / B|7|3|1|8|0,0,0,0,0,0|15|5.3 14:30|5.3 14:30", Kalemler(f));
            Assert.Equal("2,0", Hepsi(f, x => x.STra_MALFISK));

            // Return from sale: a return-type purchase invoice, IAF = price.
            Assert.Equal("F5", NetOpenIslemleri.faturaSatistanIade("C1", T, Teslim, "", "F5", "", "P1", "Iade", 3,
                Tablo("A|6||1|1|11|0|0|0|0|0|0|0|9|1", "B|2||1|1|4|0|0|0|0|0|0|0|9"), 0, 0, 0, "", "", true, true));
            f = Belge(k, TFaturaTip.ftAFat, "F5");
            // The type ft_Iade marks the return.
            Assert.Equal("F5|C1||5.3 14:30|5.3 14:30|9.3 00:00|9.3 00:00|Iade|ft_Iade|P1|False|3||0,0,0||", Ust(f.Ust()));
            // Line A: 6 - 1 free from column 14 = 5. Both lines use the depot argument 3, not
            // column 13's 9.
            Assert.Equal("A|3|5|1|11|0,0,0,0,0,0|0|5.3 14:30|5.3 14:30 / B|3|2|1|4|0,0,0,0,0,0|0|5.3 14:30|5.3 14:30", Kalemler(f));
            // STra_IAF repeats each line's price, 11 and 4.
            Assert.Equal("1,0|11,4", Hepsi(f, x => x.STra_MALFISK) + "|" + Hepsi(f, x => x.STra_IAF));

            // Deleting F1 of account C1 succeeds and leaves the other four invoices in save order.
            Assert.True(NetOpenIslemleri.SatisfaturaSilme("C1", "F1"));
            Assert.Equal("F2,F3,F4,F5", string.Join(",", k.Faturalar.Select(x => x.Ust().FATIRS_NO)));
            Assert.Empty(MesajKutulari.Metinler);
        }

        /// <summary>
        /// The same table, with a bad unit in row 1 and a bad quantity in row 2, goes to three
        /// invoice savers. Each saver shows one prompt, still saves, and releases its line objects.
        /// </summary>
        [Fact]
        public void N9_OkunamayanBirimVeMiktarSorulur_KalemlerSerbest_RaporTemizlenir()
        {
            var k = Ac();
            // Row A's unit x and row B's quantity y cannot be read; row C is valid.
            var t = Tablo("A|1||1|x|5", "B|y||1|1|5", "C|1||1|1|5");
            Assert.Equal("F1", NetOpenIslemleri.faturaKaydet("C1", T, T, "", "F1", "", "", "", 1, t, 0, 0, 0, "", "", true, true, false, false));
            // The same table again under a new number, so the prompts below add up to three.
            Assert.Equal("F2", NetOpenIslemleri.faturaKaydetSolvatiaOzel("C1", T, T, "", "F2", "", "", "", 1, t, 0, 0, 0, "", "", true, "EK", true, true, false));
            Assert.Equal("F3", NetOpenIslemleri.faturaAlisKaydet("C1", T, T, "", "F3", "", "", "", 1, t, 0, 0, 0, "", "", true, true, false));
            Assert.Equal(Enumerable.Repeat("Bazı Satılar Hatalı !: Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n1.Satırda Birimi Hatalı! \n 2.Satırda Miktarı Hatalı! \n ", 3), MesajKutulari.Metinler);
            // Every line object was released by the library: a second release counts below zero.
            Assert.All(k.Faturalar.SelectMany(f => f.Kalemler).Select(Marshal.ReleaseComObject), n => Assert.Equal(-1, n));
            // A refused number is reported; the next call starts with an empty report.
            Assert.Equal("", NetOpenIslemleri.faturaKaydetSolvatiaOzel("C1", T, T, "", "F2", "", "", "", 1, Tablo("A|1||1|1|5"), 0, 0, 0, "", "", true, "", false, false, false));
            // The Solvatia saver's own report field holds the duplicate-number error.
            Assert.Contains("Belge numarası zaten kayıtlı: ftSFat F2", NetOpenIslemleri.faturaKaydetSolvatiaOzelrapor);
            Assert.Equal("F4", NetOpenIslemleri.faturaKaydetSolvatiaOzel("C1", T, T, "", "F4", "", "", "", 1, Tablo("A|1||1|1|5"), 0, 0, 0, "", "", true, "", false, false, false));
            Assert.Equal("", NetOpenIslemleri.faturaKaydetSolvatiaOzelrapor);
        }

        /// <summary>
        /// For each saver, an explicit number wins; otherwise the series gives the series plus
        /// fourteen digits; otherwise AK plus thirteen digits. Each result is 15 characters.
        /// </summary>
        [Fact]
        public void Numaralama_AcikNumaraSonraSeriSonraAK()
        {
            var k = Ac();
            for (int i = 0; i < Kaydeticiler.Length; i++)
            {
                // The series and AK counters rise by one per call across all savers, so saver i
                // gets number i + 1; for example, the third saver gets S00000000000003 and
                // AK0000000000003.
                string n = (i + 1).ToString();
                foreach (var (no, seri, beklenen) in new[] { ("N" + n, "S", "N" + n), ("", "S", "S" + n.PadLeft(14, '0')), ("", "", "AK" + n.PadLeft(13, '0')) })
                {
                    Assert.Equal(beklenen, Kaydeticiler[i](no, seri, Tablo("A|1||1|1|1")));
                    // The returned number is also the one written on the saved document's header.
                    Assert.Equal(beklenen, k.Faturalar.Last().Ust().FATIRS_NO);
                }
            }
            // Three saves per saver gives 24 documents for the eight savers.
            Assert.Equal(3 * Kaydeticiler.Length, k.Faturalar.Count);
        }

        /// <summary>
        /// For every saver that takes a table, rows with an empty stock code are skipped,
        /// unreadable discounts count as 0, and unreadable payment days count as 1.
        /// </summary>
        [Fact]
        public void Satirlar_BosStokKoduAtlanir_SayiOlmayanIskonto0_Vade1()
        {
            var k = Ac();
            // Row 1 has no stock code. Row 2 has the discounts x, 4, y, z, empty and abc, and the
            // days q, so only the 4 can be read.
            var t = Tablo("|1||1|1|1|0", "A|2||1|1|3|x|4|y|z||abc|q");
            // The last saver builds its one line from arguments rather than a table, so it is left
            // out.
            for (int i = 0; i < Kaydeticiler.Length - 1; i++)
            {
                // Each call makes one document, so k.Faturalar[i] is the one from saver i.
                Assert.NotEqual("", Kaydeticiler[i]("", "", t));
                var kalemler = k.Faturalar[i].Kalemler;
                // Single proves that the empty-code row made no line.
                Assert.Equal("A|0,4,0,0,0,0|1", string.Join("|", kalemler.Single().StokKodu,
                    string.Join(",", new[] { kalemler[0].STra_SatIsk, kalemler[0].STra_SatIsk2, kalemler[0].STra_SatIsk3, kalemler[0].STra_SatIsk4, kalemler[0].STra_SatIsk5, kalemler[0].STra_SatIsk6 }.Select(D)), kalemler[0].STra_ODEGUN));
            }
            // An unreadable price leaves its line unpriced and goes on with the next row (it once retried the row for ever).
            Assert.NotEqual("", Kaydeticiler[6]("", "", Tablo("A|1||1|1|x", "B|2||1|1|7")));
            // Index 6 is faturaSatistanIade.
            Assert.Equal("A:0,B:7", string.Join(",", k.Faturalar.Last().Kalemler.Select(x => x.StokKodu + ":" + D(x.STra_BF))));
            // Orders: an unreadable quantity or price ends that row's line and goes on (it once looped for ever).
            for (int i = 0; i < 2; i++)
            {
                Assert.NotEqual("", Kaydeticiler[i]("", "", Tablo("A|x||1|1|5", "B|2||1|1|y", "C|2||1|1|8")));
                // A's quantity x leaves both quantity and price at 0, even though its price 5 is
                // readable. B's price y leaves 0, and C is complete.
                Assert.Equal("A:0:0,B:2:0,C:2:8", string.Join(",", k.Faturalar.Last().Kalemler.Select(x => x.StokKodu + ":" + D(x.STra_GCMIK) + ":" + D(x.STra_BF))));
            }
        }

        /// <summary>
        /// Both order savers prompt about a bad unit, quantity and price in rows 1 to 3 and still
        /// return a number.
        /// </summary>
        [Fact]
        public void Satirlar_SiparisteOkunamayanHucreSayilirSorulur()
        {
            var k = Ac();
            for (int i = 0; i < 2; i++)
                Assert.NotEqual("", Kaydeticiler[i]("", "", Tablo("A|1||1|x|5", "B|x||1|1|5", "C|2||1|1|y")));
            // Every line object was released once by the library.
            Assert.All(k.Faturalar.SelectMany(f => f.Kalemler).Select(Marshal.ReleaseComObject), n => Assert.Equal(-1, n));
            // One prompt per save, naming the rows by one-based number.
            Assert.Equal(Enumerable.Repeat("Bazı Satılar Hatalı !: Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n"
                + "1.Satırda Birimi Hatalı! \n 2.Satırda Miktarı Hatalı! \n 3.Satırda Fiyatı Hatalı! \n ", 2), MesajKutulari.Metinler);
        }

        [Fact] // no line at all: saved, and the number comes back without an error box
        public void Satirlar_SatirsizSiparisKaydedilirNumaraDoner()
        {
            var k = Ac();
            // The only row has an empty stock code, so the order is saved with no lines.
            Assert.Equal("S1", NetOpenIslemleri.siparisKaydet("C1", T, T, "", "S1", "", "", "", 1, Tablo("|1||1|1|1"), "", false));
            // An empty table gives the same result.
            Assert.Equal("S2", NetOpenIslemleri.siparisKaydetUrunDepo("C1", T, T, "", "S2", "", "", "", Tablo(), 1, false, false, "", "", "", "", ""));
            Assert.Equal(2, k.Faturalar.Count);
            Assert.Empty(MesajKutulari.Metinler);
        }

        /// <summary>
        /// The return saver and the Solvatia purchase saver both ask about a bad unit, quantity and
        /// price, but they name the row differently.
        /// </summary>
        [Fact]
        public void Satirlar_OkunamayanBirimMiktarFiyatSorulur_KalemsizFaturaNumarasiyla()
        {
            var k = Ac();
            // A has unit x, B has quantity y, C has price z, and D is valid.
            var t = Tablo("A|1||1|x|1", "B|y||1|1|1", "C|1||1|1|z", "D|1||1|1|1");
            Assert.Equal("I1", NetOpenIslemleri.faturaSatistanIade("C1", T, T, "", "I1", "", "", "", 1, t, 0, 0, 0, "", "", true, true));
            Assert.Equal("I2", NetOpenIslemleri.faturaAlisKaydetSolvatiaOzel("C1", T, T, "", "I2", "", "", "", 1, t, 0, 0, 0, "", "", true, true));
            // No row with a stock code: the invoice is saved without lines and its number returned.
            Assert.Equal("I3", NetOpenIslemleri.faturaAlisKaydetSolvatiaOzel("C1", T, T, "", "I3", "", "", "", 1, Tablo("|1||1|1|1"), 0, 0, 0, "", "", true, true));
            Assert.Equal("I1,I2,I3", string.Join(",", k.Faturalar.Select(f => f.Ust().FATIRS_NO)));
            const string soru = "Bazı Satılar Hatalı !: Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n";
            // The return saver names rows by stock code (A, B, C), while the Solvatia purchase
            // saver uses one-based row numbers; I3 causes no prompt.
            Assert.Equal(new[] { soru + "A Birimi Hatalı! \n B Miktarı Hatalı! \n C Fiyatı Hatalı! \n ", soru + "1.Satırda Birimi Hatalı! \n 2.Satırda Miktarı Hatalı! \n 3.Satırda Fiyatı Hatalı! \n " }, MesajKutulari.Metinler);
        }

        /// <summary>
        /// With conditions on, the account card's code drives the calculation. With conditions off,
        /// the code already in TBLSIPAMAS for that order is cleared.
        /// </summary>
        [Fact]
        public void KosulluFiyat_AcikHesaplar_KapaliKoduSiler()
        {
            // Both orders already have K7 in TBLSIPAMAS, and C1's card code is also K7.
            var k = Ac("CREATE TABLE TBLSIPAMAS (CARI_KODU VARCHAR(15), FATIRS_NO VARCHAR(15), KOSULKODU VARCHAR(8))",
                "INSERT INTO TBLSIPAMAS VALUES ('C1','SA','K7'), ('C1','SB','K7')",
                "CREATE TABLE TBLCASABIT (CARI_KOD VARCHAR(15), KOSULKODU VARCHAR(8))", "INSERT INTO TBLCASABIT VALUES ('C2','K2'), ('C1','K7')");
            // On: the code of the account's card, the header and every line calculated; the saved code stays.
            Assert.Equal("SA", NetOpenIslemleri.siparisKaydet("C1", T, T, "", "SA", "", "", "", 1, Tablo("A|1||1|1|1", "B|1||1|1|1"), "", true));
            var f = k.Faturalar[0];
            // There is one KosulKalemHesapla per line index, 0 and 1.
            Assert.Equal("K7|True|KosullariHazirla,KosulUstHesapla,KosulKalemHesapla(0),KosulKalemHesapla(1)", f.Ust().KOSULKODU + "|" + f.KosulluHesapla + "|" + string.Join(",", f.Hesaplamalar));
            // Off: no code, nothing calculated, and the code the host saved is cleared.
            Assert.Equal("SB", NetOpenIslemleri.siparisKaydetTekSatirli("C1", T, T, "", "SB", "", "", "", 1, "", false, "A", 1, "", 1, 1, 1, 0));
            f = k.Faturalar[1];
            Assert.Equal("|False|", f.Ust().KOSULKODU + "|" + f.KosulluHesapla + "|" + string.Join(",", f.Hesaplamalar));
            // Only SB, saved with conditions off, lost K7.
            Assert.Equal("SA|K7 / SB|NULL", Sql("SELECT FATIRS_NO, KOSULKODU FROM TBLSIPAMAS ORDER BY FATIRS_NO"));
        }

        /// <summary>
        /// A skipped row with no stock code must not shift the line index passed to
        /// KosulKalemHesapla.
        /// </summary>
        [Fact]
        public void KosulluFiyat_BosStokKodluSatirKalemSirasiniKaydirmaz()
        {
            var k = Ac("CREATE TABLE TBLCASABIT (CARI_KOD VARCHAR(15), KOSULKODU VARCHAR(8))", "INSERT INTO TBLCASABIT VALUES ('C1','K7')");
            NetOpenIslemleri.siparisKaydet("C1", T, T, "", "SA", "", "", "", 1, Tablo("|1||1|1|1", "A|1||1|1|1"), "", true);
            // Line A is the first line made, so it is calculated as index 0, not 1.
            Assert.Equal("KosullariHazirla,KosulUstHesapla,KosulKalemHesapla(0)", string.Join(",", k.Faturalar[0].Hesaplamalar));
        }

        /// <summary>
        /// Products with no depot on their card, or with no card, fall back to the depot argument.
        /// </summary>
        [Fact]
        public void UrunDeposu_KartDeposuYoksaAnaDepo()
        {
            var k = Ac("CREATE TABLE TBLSTSABIT (STOK_KODU VARCHAR(35), DEPO_KODU INT)", "INSERT INTO TBLSTSABIT VALUES ('A',7), ('C',NULL)");
            // C: no depot on its card, B: no card.
            NetOpenIslemleri.siparisKaydetUrunDepo("C1", T, T, "", "U1", "", "", "", Tablo("C|1||1|1|1", "B|1||1|1|1", "A|1||1|1|1"), 4, true, false, "", "", "", "", "");
            // C's NULL depot and B's missing card both give the argument 4; A keeps its card depot
            // 7.
            Assert.Equal("C:4,B:4,A:7", string.Join(",", k.Faturalar[0].Kalemler.Select(x => x.StokKodu + ":" + x.DEPO_KODU)));
        }

        /// <summary>
        /// Host errors make a saver return an empty string and fill its report field, and a flag
        /// decides whether a message box is shown as well.
        /// </summary>
        [Fact]
        public void HostHatasi_KutudaGosterilir_BosDoner()
        {
            var k = Ac();
            // Every box starts with this text, followed by the host's message and a Hata Kaynağı
            // part.
            const string kutu = "Hata Oluştu Netopenx: Hata Oluştu Netsis Openx Hata Detayı : \n";
            var t = Tablo("A|1||1|1|1");
            Assert.Equal("F1", NetOpenIslemleri.faturaKaydet("C1", T, T, "", "F1", "", "", "", 1, t, 0, 0, 0, "", "", true, true, false, false));
            // The host refuses the number: nothing saved, "" returned, the error shown and reported.
            Assert.Equal("", NetOpenIslemleri.faturaKaydet("C1", T, T, "", "F1", "", "", "", 1, t, 0, 0, 0, "", "", true, true, false, false));
            Assert.StartsWith("Hata Oluştu Netsis Openx Hata Detayı : Belge numarası zaten kayıtlı: ftSFat F1", NetOpenIslemleri.faturaKaydetRapor);
            // Silent: only the report.
            Assert.Equal("F2", NetOpenIslemleri.faturaAlisKaydet("C1", T, T, "", "F2", "", "", "", 1, t, 0, 0, 0, "", "", true, false, false));
            Assert.Equal("", NetOpenIslemleri.faturaAlisKaydet("C1", T, T, "", "F2", "", "", "", 1, t, 0, 0, 0, "", "", true, false, false));
            Assert.StartsWith("Hata Oluştu Netsis Openx Hata Detayı : Belge numarası zaten kayıtlı: ftAFat F2", NetOpenIslemleri.faturaAlisKaydetRapor);
            // No such order or invoice.
            Assert.Equal("", NetOpenIslemleri.SiparisIrsaliyeKaydet("C1", "YOK", Tablo(), "", Sevk, true));
            Assert.StartsWith("Hata Oluştu Netsis Openx Hata Detayı : Belge bulunamadı: ftSSip YOK C1", NetOpenIslemleri.SiparisIrsaliyeKaydetRapor);
            // Deleting a missing invoice returns false and also shows a box.
            Assert.False(NetOpenIslemleri.SatisfaturaSilme("C1", "YOK"));

            // Only F1 and F2 were saved.
            Assert.Equal(2, k.Faturalar.Count);
            var m = MesajKutulari.Metinler;
            // The three boxes are for F1's duplicate, the missing order and the missing invoice;
            // F2 shows none.
            Assert.Equal(3, m.Count);
            Assert.StartsWith(kutu + "Belge numarası zaten kayıtlı: ftSFat F1\n Hata Kaynağı :", m[0]);
            Assert.StartsWith(kutu + "Belge bulunamadı: ftSSip YOK C1\n Hata Kaynağı :", m[1]);
            Assert.StartsWith(kutu + "Belge bulunamadı: ftSFat YOK C1\n Hata Kaynağı :", m[2]);
        }

        [Fact] // no company: the real error comes out, not a failed release of the objects never made
        public void HostHatasi_SirketAcilmadanAsilHataGosterilir()
        {
            Ac();
            // With no kernel, the savers cannot make their objects.
            NetOpenIslemleri.kernel = null;
            // This method lets the exception out to the caller.
            Assert.Throws<NullReferenceException>(() => NetOpenIslemleri.MusteriSiparisiKaydet());
            // The three order savers catch the exception, return an empty string and show it in a
            // box.
            foreach (int i in new[] { 0, 1, 7 }) Assert.Equal("", Kaydeticiler[i]("", "", Tablo("A|1||1|1|1")));
            Assert.Equal(3, MesajKutulari.Metinler.Count);
            // Each box carries the NullReferenceException's own message.
            Assert.All(MesajKutulari.Metinler, m => Assert.StartsWith("Hata Oluştu Netopenx: Hata Oluştu Netsis Openx Hata Detayı : \nObject reference not set", m));
        }
    }
}
