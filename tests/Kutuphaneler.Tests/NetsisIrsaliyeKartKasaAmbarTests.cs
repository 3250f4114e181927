/*
 * Drives the static NetOpenIslemleri calls for waybills, serials, stock counts, cards, cheques,
 * notes, cash entries and warehouse documents, then checks what each call left behind. Every test
 * first calls Ortam, which puts a fresh Kernel and company into the library's static fields and
 * restarts message-box capture. Where a call runs SQL, SqlOrtami.NetsisBaglan supplies the tables,
 * and Oku reads them back afterwards. Belge, Ambar, Evrak and Kasa each flatten one saved object
 * into a single string, so a whole document can be compared in one assertion.
 * MesajKutulari.Metinler then shows which prompts or error boxes the user would have seen.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using NetOpenX50;
using Netsis_Kutuphanesi;
using SqlServerStandIn;
using Xunit;

namespace Kutuphaneler.Tests
{
    // N10-N14: NetOpenIslemleri on the NetOpenX50 stand-in (and the SQL stand-in where a call runs SQL).
    public class NetsisIrsaliyeKartKasaAmbarTests
    {
        /// <summary>
        /// T is the document time used everywhere. The expected strings show D's time of day
        /// dropped: SIPARIS_TEST and FiiliTarih format with 0000 for hours and minutes.
        /// </summary>
        static readonly DateTime T = new DateTime(2024, 3, 5, 10, 30, 0), D = new DateTime(2024, 3, 7, 14, 0, 0);
        /// <summary>
        /// Both schemas give their columns no types. The tests only look up TBLSTHAR movements by
        /// stock, line, account and number, and read the TBLSERITRA rows that the serial calls
        /// insert.
        /// </summary>
        const string Sthar = "CREATE TABLE TBLSTHAR (INCKEYNO, STOK_KODU, SIRA, STHAR_ACIKLAMA, FISNO)";
        const string SeriTra = "CREATE TABLE TBLSERITRA (KAYIT_TIPI, SERI_NO, STOK_KODU, STRA_INC, TARIH, ACIK1, ACIK2, GCKOD, MIKTAR, MIKTAR2, BELGENO, BELGETIP, HARACIK, SUBE_KODU, DEPOKOD, SIPNO, KARSISERI, YEDEK1, YEDEK2, YEDEK3, YEDEK4, YEDEK5, YEDEK6, YEDEK7, YEDEK8, ONAYTIPI, ONAYNUM, ACIK3, SERI_NO_3, SERI_NO_4, ACIKLAMA_4, ACIKLAMA_5, SON_KULLANMA_TARIHI)";
        const string AmbarSthar = "CREATE TABLE TBLSTHAR (FISNO, STHAR_FTIRSIP, STHAR_GCKOD, STHAR_ACIKLAMA)";
        /// <summary>
        /// Opening text shared by every row-error prompt; each test appends the per-row lines it
        /// expects after this text.
        /// </summary>
        const string Soru = "Bazı Satılar Hatalı !: Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n";

        // The host part a caller does itself: a kernel and company from the stand-in.
        static Kernel Ortam()
        {
            // Invariant culture makes "2.5" in the tables parse as two and a half and print back
            // as 2.5 in the expected strings. Under a comma-decimal culture both the parse and the
            // comparison would differ.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            var k = new Kernel();
            // kernel and sirket are static, so every test must call Ortam first; otherwise it
            // would run against the previous test's kernel and its saved documents.
            NetOpenIslemleri.kernel = k;
            NetOpenIslemleri.sirket = k.yeniSirket(TVTTipi.vtMSSQL, "DB", "TEMELSET", "", "user", "pw", 0);
            // Baslat clears the captured texts, so Metinler holds only the boxes shown during the
            // current test.
            MesajKutulari.Baslat();
            return k;
        }

        // Rows as "col0;col1;..." (15 text columns: 0 code, 1 quantity, 4 unit, 5 price, 6-11 discounts, 12 days, 13 depot, 14 free goods).
        static DataTable Tablo(params string[] satirlar)
        {
            // Columns are added unnamed and untyped, so every cell is text. A row with fewer than
            // 15 parts leaves its remaining cells empty.
            var t = new DataTable();
            for (int i = 0; i < 15; i++) t.Columns.Add();
            // Split on ';' keeps empty parts. For example, "S2;4;;;2;100" fills code S2, quantity
            // 4, unit 2 and price 100, and leaves the discount, day, depot and free-goods cells
            // empty.
            foreach (string s in satirlar) t.Rows.Add(s.Split(';'));
            return t;
        }

        /// <summary>
        /// Runs sql on the server's SQLite connection and joins each row's values with "|" and the
        /// rows with ";". A query with no rows returns "", which is why Assert.Empty-style checks
        /// are not needed for tables.
        /// </summary>
        static string Oku(TdsSunucu s, string sql)
        {
            using (var c = s.SqliteAc()) using (var k = c.CreateCommand())
            {
                k.CommandText = sql;
                var l = new List<string>();
                // GetValues copies the whole row, so a NULL cell shows as an empty field between
                // two bars, as in the "S9|C1||" row checked later.
                using (var r = k.ExecuteReader()) while (r.Read()) { var a = new object[r.FieldCount]; r.GetValues(a); l.Add(string.Join("|", a)); }
                return string.Join(";", l);
            }
        }

        /// <summary>
        /// Header first, then " | ", then the lines joined by "; ". Each line ends with SeriTakibi,
        /// written with no separator, so serial-tracked lines end in "H".
        /// </summary>
        static string Belge(Fatura f)
        {
            var u = f.Ust();
            // "m{GCMIK}+{MALFISK}" shows how free goods are split off. The row "S1;10;...;2" has
            // quantity 10 and free goods 2, and is expected as m8+2.
            return $"{f.Tip} {u.FATIRS_NO} {u.CariKod}/{u.CARI_KOD2} {u.TIPI} {u.Tarih:ddHHmm}/{u.ENTEGRE_TRH:ddHHmm}/{u.SIPARIS_TEST:ddHHmm}/{u.FiiliTarih:ddHHmm} {u.Aciklama} {u.PLA_KODU} {u.GEN_ISK1O}/{u.GEN_ISK2O}/{u.GEN_ISK3O} {u.KOD1}/{u.KOD2} | "
                + string.Join("; ", f.Kalemler.Select(k => $"{k.StokKodu} d{k.DEPO_KODU} m{k.STra_GCMIK}+{k.STra_MALFISK} b{k.Olcubr} f{k.STra_BF}/{k.STra_NF}/{k.STra_IAF} i{k.STra_SatIsk}/{k.STra_SatIsk2}/{k.STra_SatIsk3}/{k.STra_SatIsk4}/{k.STra_SatIsk5}/{k.STra_SatIsk6} g{k.STra_ODEGUN} {k.Stra_FiiliTar:ddHH}/{k.D_YEDEK10:ddHH}{k.SeriTakibi}"));
        }

        /// <summary>
        /// Same layout as Belge for warehouse documents. "d{DEPO_KODU}&gt;{Gir_Depo_Kodu}" shows
        /// the issuing depot and the receiving depot, and the header also carries the movement
        /// kind, exit place and project code.
        /// </summary>
        static string Ambar(Fatura f)
        {
            var u = f.Ust();
            return $"{f.Tip} {u.FATIRS_NO} {u.CariKod}/{u.CARI_KOD2} {u.TIPI} {u.AMBHARTUR} {u.CikisYeri} {u.Proje_Kodu} {u.Tarih:ddHHmm}/{u.ENTEGRE_TRH:ddHHmm}/{u.FiiliTarih:ddHHmm} {u.Aciklama} {u.PLA_KODU} {u.KOD1}/{u.KOD2} | "
                + string.Join("; ", f.Kalemler.Select(k => $"{k.StokKodu} d{k.DEPO_KODU}>{k.Gir_Depo_Kodu} m{k.STra_GCMIK} b{k.Olcubr} f{k.STra_BF}/{k.STra_NF} {k.STra_ACIK} {k.Stra_FiiliTar:ddHH}/{k.D_YEDEK10:ddHH}"));
        }

        /// <summary>
        /// Flattens one cheque or note record: its number, the batch number, the account and the
        /// amount, plus the bank or place fields joined with "/".
        /// </summary>
        static string Evrak(CekSenet e) => $"{e.SC_NO} {e.SC_ALB_NO} {e.SC_VERENK} {e.AS_C} {e.SC_YERI} {e.Plasiyer_Kodu} {e.SC_GIRTRH:ddHH} {e.VADETRH:MMdd}/{e.SC_ODETRH:MMdd} {e.Tutar} {e.CEK_ILCE}/{e.YERI}/{e.C_NUMARA}/{e.CEKSERI}/{e.CEK_IL}";
        /// <summary>
        /// Flattens a cash entry. The "|" separates the account movement description from the
        /// document number, and the last two fields (KasaIslem and CSKOdemeTipi) are written side
        /// by side with no space.
        /// </summary>
        static string Kasa(Kasa x) => $"{x.KsMas_Kod} {x.IO} {x.Tip} {x.Kod} {x.CariHareketAciklama}|{x.Fisno} {x.Aciklama} {x.Plasiyer_Kodu} {x.Tutar} {x.Tarih:ddHHmm} {x.KasaIslem}{x.CSKOdemeTipi}";

        [Fact]
        public void N10_IrsaliyelerKaydedilir()
        {
            var k = Ortam();
            var s = SqlOrtami.NetsisBaglan(Sthar, "INSERT INTO TBLSTHAR VALUES (11,'S1',1,'C1','AS1'),(12,'S2',2,'C1','AS1'),(13,'S1',1,'C9','AS1')", SeriTra);
            // Rows are code;quantity;;;unit;price;discount1;discount2;;;;;days;depot;free goods.
            // The row depot 7 overrides the call's depot 5 on S1's line; S2 has no depot of its
            // own and takes 5.
            var t = Tablo("S1;10;;;1;2.5;10;5;;;;;30;7;2", "S2;4;;;2;100");
            // Empty number and empty series: the number comes from the default "AK" series. The
            // three trailing numbers 1,2,3 become the header discounts GEN_ISK1O through
            // GEN_ISK3O.
            Assert.Equal("AK0000000000001", NetOpenIslemleri.faturaSatistanIadeIrsaliyesi("C1", T, D, "C2", "", "", "P1", "Iade", 5, t, 1, 2, 3, "K1", "K2", true, true));
            // An explicit number "A1" is returned as given. Here the expected string shows the
            // header KOD1/KOD2 left empty, because "" is passed for both.
            Assert.Equal("A1", NetOpenIslemleri.faturaAlimIrsaliyesi("C1", T, D, "C2", "A1", "", "P1", "Alim", 5, t, 0, 0, 0, "", "", false, true, false, 0, false));
            var seriler = new DataSet();
            seriler.Tables.Add(Tablo("SR1;L1", "SR2;L2"));
            seriler.Tables.Add(Tablo("SR3"));
            // Each serial table's Namespace is the index of the tablo row it belongs to: table "0"
            // goes to S1 and table "1" goes to S2.
            seriler.Tables[0].Namespace = "0";
            seriler.Tables[1].Namespace = "1";
            // Tables passed with the serial DataSet mark every line as serial-tracked, which is
            // why each line in the third expected string ends in "H".
            Assert.Equal("AS1", NetOpenIslemleri.faturaAlimIrsaliyesiSerili("C1", T, D, "C2", "AS1", "", "P1", "Serili", 5, t, 0, 0, 0, "", "", true, true, false, 0, true, seriler));
            Assert.Equal("IR0000000000001", NetOpenIslemleri.faturaSatisIrsaliyesi("C1", T, D, "C2", "", "IR", "P1", "Satis", 5, t, 0, 0, 0, "K1", "K2", true, true, false));
            // The single-line call takes its line from arguments: stock S7, unit 1, price 12.5 and
            // quantity 3 come out as "S7 d4 m3+0 b1 f12.5".
            Assert.Equal("T1", NetOpenIslemleri.faturaSatisIrsaliyesiTekSatir("C1", T, D, "C2", "T1", "", "P1", "Tek", 4, 0, 0, 0, "K1", "K2", true, true, false, 0, "S7", "AD", 1, 12.5, 3));
            Assert.Equal(new[] {
                "ftAIrs AK0000000000001 C1/C2 ft_Iade 051030/051030/070000/070000 Iade P1 1/2/3 K1/K2 | S1 d7 m8+2 b1 f2.5/2.5/2.5 i10/5/0/0/0/0 g30 0510/0510; S2 d5 m4+0 b2 f100/100/100 i0/0/0/0/0/0 g1 0510/0510",
                "ftAIrs A1 C1/C2 ft_Acik 051030/051030/070000/070000 Alim P1 0/0/0 / | S1 d7 m8+2 b1 f2.5/2.5/2.5 i10/5/0/0/0/0 g30 0510/0510; S2 d0 m4+0 b2 f100/100/100 i0/0/0/0/0/0 g1 0510/0510",
                "ftAIrs AS1 C1/C2 ft_Iade 051030/051030/070000/070000 Serili P1 0/0/0 / | S1 d7 m8+2 b1 f2.5/2.5/2.5 i10/5/0/0/0/0 g30 0510/0510H; S2 d5 m4+0 b2 f100/100/100 i0/0/0/0/0/0 g1 0510/0510H",
                "ftSAIrs IR0000000000001 C1/C2 ft_Acik 051030/051030/070000/070000 Satis P1 0/0/0 K1/K2 | S1 d7 m8+2 b1 f2.5/2.5/2.5 i10/5/0/0/0/0 g30 0510/0510; S2 d5 m4+0 b2 f100/100/100 i0/0/0/0/0/0 g1 0510/0510",
                "ftAIrs T1 C1/C2 ft_Acik 051030/051030/070000/070000 Tek P1 0/0/0 K1/K2 | S7 d4 m3+0 b1 f12.5/12.5/12.5 i0/0/0/0/0/0 g30 0510/0510" }, k.Faturalar.Select(Belge));
            // Serials of the saved waybill: table Namespace = row of tablo, movement found by stock, line, account, number.
            Assert.Equal("SR1|S1|11|G|1|J|5;SR2|S1|11|G|1|J|5;SR3|S2|12|G|1|J|5", Oku(s, "SELECT SERI_NO, STOK_KODU, STRA_INC, GCKOD, MIKTAR, BELGETIP, DEPOKOD FROM TBLSERITRA"));
            // A clean run raises no prompt or error box.
            Assert.Empty(MesajKutulari.Metinler);
        }

        [Fact]
        public void N10_SeriBosStokSatirindanSonrakiKalemeBaglanir()
        {
            Ortam();
            var s = SqlOrtami.NetsisBaglan(Sthar, "INSERT INTO TBLSTHAR VALUES (11,'S1',1,'C1','AS1')", SeriTra);
            var seriler = new DataSet();
            seriler.Tables.Add(Tablo("SR1"));
            seriler.Tables[0].Namespace = "1";
            // Row 1 comes after a row without a stock code, so it is the waybill's first line.
            Assert.Equal("AS1", NetOpenIslemleri.faturaAlimIrsaliyesiSerili("C1", T, D, "", "AS1", "", "P1", "", 5, Tablo(";5;;;1;9", "S1;1;;;1;2"), 0, 0, 0, "", "", true, true, false, 0, false, seriler));
            // Only the S1 movement, 11, receives the serial.
            Assert.Equal("SR1|S1|11", Oku(s, "SELECT SERI_NO, STOK_KODU, STRA_INC FROM TBLSERITRA"));
            Assert.Empty(MesajKutulari.Metinler);
        }

        [Fact]
        public void N10_SatisIrsaliyesiOkunamayanSatirSorulur_HostHatasiBirKezRaporTemizlenir()
        {
            var k = Ortam();
            // An unreadable unit, quantity or price is listed in the prompt; every line object is released.
            Assert.Equal("X1", NetOpenIslemleri.faturaSatisIrsaliyesi("C1", T, D, "C2", "X1", "", "P1", "S", 5, Tablo("S1;1;;;x;5", "S2;y;;;1;5", "S3;1;;;1;z"), 0, 0, 0, "", "", true, true, false));
            Assert.Equal("Bazı Satılar Hatalı !: Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n1.Satırda Birimi Hatalı! \n 2.Satırda Miktarı Hatalı! \n 3.Satırda Fiyatı Hatalı! \n ", MesajKutulari.Metinler.Single());
            // Marshal.ReleaseComObject is applied to every saved line object, and each call must
            // return -1.
            Assert.All(k.Faturalar[0].Kalemler.Select(System.Runtime.InteropServices.Marshal.ReleaseComObject), n => Assert.Equal(-1, n));
            // No company open: one box and one report entry each; a good call then clears the report.
            NetOpenIslemleri.kernel = null;
            Assert.Equal("", NetOpenIslemleri.faturaSatisIrsaliyesi("C1", T, D, "C2", "X2", "", "P1", "S", 5, Tablo("S1;1;;;1;5"), 0, 0, 0, "", "", true, true, false));
            Assert.Equal("", NetOpenIslemleri.faturaSatisIrsaliyesiTekSatir("C1", T, D, "C2", "T1", "", "P1", "Tek", 4, 0, 0, 0, "", "", true, true, false, 0, "S7", "AD", 1, 12.5, 3));
            Assert.Equal(3, MesajKutulari.Metinler.Count);
            // Splitting on the phrase and subtracting one counts how often it occurs, so exactly
            // one error entry may be in the purchase report.
            Assert.Equal(1, NetOpenIslemleri.faturaAlimIrsaliyesiRapor.Split(new[] { "Hata Oluştu" }, StringSplitOptions.None).Length - 1);
            NetOpenIslemleri.kernel = k;
            Assert.Equal("X2", NetOpenIslemleri.faturaSatisIrsaliyesi("C1", T, D, "C2", "X2", "", "P1", "S", 5, Tablo("S1;1;;;1;5"), 0, 0, 0, "", "", true, true, false));
            Assert.Equal("T1", NetOpenIslemleri.faturaSatisIrsaliyesiTekSatir("C1", T, D, "C2", "T1", "", "P1", "Tek", 4, 0, 0, 0, "", "", true, true, false, 0, "S7", "AD", 1, 12.5, 3));
            // Both reports must be empty, so "|" is the only possible match. A successful call
            // after a failure must therefore clear the earlier error text.
            Assert.Equal("|", NetOpenIslemleri.faturaSatisIrsaliyesiRapor + "|" + NetOpenIslemleri.faturaAlimIrsaliyesiRapor);
        }

        [Fact]
        public void N11_SeriVeSayimKayitlari()
        {
            Ortam();
            // Movement 12 (account C1) is the one SeriEkle should find. Movement 14 shares stock,
            // line and number but has account C9.
            var s = SqlOrtami.NetsisBaglan(Sthar, "INSERT INTO TBLSTHAR VALUES (12,'S2',2,'C1','F1'),(14,'S2',2,'C9','F1')", SeriTra,
                "CREATE TABLE TBLSAYIM (INCKEYNO INT IDENTITY(1,1) PRIMARY KEY, SUBE_KODU, DEPO_KODU, STOK_KODU, CEVRIM, MIKTAR, TARIH)",
                "CREATE TABLE TBLSAYIMSERI (SUBE_KODU, DEPOKOD, STOK_KODU, MIKTAR, MIKTAR2, TARIH, STRA_INC, SERI_NO, ACIK1, GCKOD, ONAYTIPI, ONAYNUM, KAYIT_TIPI)");
            Assert.True(NetOpenIslemleri.SeriEkle("S2", "F1", T, "C", "C1", 2, 1, 2, "B", "SR9", "L9", 2.5, false, "SP1"));
            Assert.False(NetOpenIslemleri.SeriEkle("S2", "F1", T, "C", "C1", 2, 1, 3, "B", "SR8", "", 1, false, ""));   // no movement on line 3
            Assert.Equal("A|SR9|S2|12|2024-03-05 00:00:00|L9|C|2.5|0|F1|B|C1|1|2|SP1", Oku(s, "SELECT KAYIT_TIPI, SERI_NO, STOK_KODU, STRA_INC, TARIH, ACIK1, GCKOD, MIKTAR, MIKTAR2, BELGENO, BELGETIP, HARACIK, SUBE_KODU, DEPOKOD, SIPNO FROM TBLSERITRA"));
            Assert.True(NetOpenIslemleri.SayimEkle("S1", T, 1, 0, 5, false));
            Assert.True(NetOpenIslemleri.SayimEkle("S2", T, 1, 0, 3, false));
            Assert.True(NetOpenIslemleri.SayimEkle("S2", T, 2, 0, 4, false));
            // S2 is counted in depots 1 and 2 on one day: the serial goes to depot 2's count row.
            Assert.True(NetOpenIslemleri.SayimSeriEkle("S2", T, 2, 0, "SR1", "SR2", 1, false));
            // The identity column numbers the count rows 1, 2 and 3 in insertion order. Row 3 is
            // S2 in depot 2, and the serial count row points to it through STRA_INC 3.
            Assert.Equal("1|0|1|S1|0|5|2024-03-05 00:00:00;2|0|1|S2|0|3|2024-03-05 00:00:00;3|0|2|S2|0|4|2024-03-05 00:00:00", Oku(s, "SELECT * FROM TBLSAYIM"));
            // Both serial numbers, SR1 and SR2, land in one row, in the SERI_NO and ACIK1 columns.
            Assert.Equal("0|2|S2|1|0|2024-03-05 00:00:00|3|SR1|SR2|G|A|0|A", Oku(s, "SELECT * FROM TBLSAYIMSERI"));
        }

        [Fact]
        public void N12_CariStokVeKurKartlari()
        {
            var k = Ortam();
            // The returned value is the account code. The trailing true leaves M_KOD empty, while
            // the Jtiozel variant stores "MK" there.
            Assert.Equal("120.01", NetOpenIslemleri.CariHesapkaydet("A", "120.01", "ALI", "ADR", "ILCE", "IL", "TR", "555", "FAX", "111", "VD", "VN", "a@b", "R1", "P1", true));
            Assert.Equal("120.02", NetOpenIslemleri.CariHesapkaydetJtiozel("S", "120.02", "VELI", "ADR2", "ILCE2", "IL2", "DE", "666", "FAX", "222", "VD2", "VN2", "c@d", "R2", "P2", "MK"));
            Assert.Equal(new[] { "120.01 ALI A ADR/ILCE/IL/TR 555 VD/VN a@b A R1 P1  | 120.01 111", "120.02 VELI S ADR2/ILCE2/IL2/DE 666 VD2/VN2 c@d A R2 P2 MK | 120.02 222" },
                k.Cariler.Select(c => { var t = c.TemelBilgi(); var e = c.EkBilgi(); return $"{t.CARI_KOD} {t.CARI_ISIM} {t.CARI_TIP} {t.CARI_ADRES}/{t.CARI_ILCE}/{t.CARI_IL}/{t.ULKE_KODU} {t.CARI_TEL} {t.VERGI_DAIRESI}/{t.VERGI_NUMARASI} {t.EMAIL} {t.C_Yedek1} {t.RAPOR_KODU1} {t.Plasiyer_Kodu} {t.M_KOD} | {e.CARI_KOD} {e.TcKimlikNo}"; }));
            // The expected string shows each argument landing in its own card field: VAT 18/8,
            // sales and purchase prices 10.5/7.25, unit ratios 1/2/3/4, and depot 2.
            Assert.Equal("ST1", NetOpenIslemleri.Stokkaydet("ST1", "KALEM", 18, 8, 10.5, 7.25, 1, 2, 3, 4, "AD", "KT", "KL", "B1", "B2", 5, 2, "UR"));
            var st = k.Stoklar.Single().TemelBilgi();
            Assert.Equal("ST1 KALEM 18/8 10.5/7.25 1/2/3/4 AD/KT/KL B1/B2 5 2 UR ST1", $"{st.Stok_Kodu} {st.Stok_Adi} {st.KDV_Orani}/{st.Alis_Kdv_Kodu} {st.Satis_Fiat1}/{st.Alis_Fiat1} {st.Pay_1}/{st.Payda_1}/{st.Pay2}/{st.Payda2} {st.Olcu_Br1}/{st.Olcu_Br2}/{st.Olcu_Br3} {st.Barkod1}/{st.Barkod2} {st.Muh_DetayKodu} {st.DEPO_KODU} {st.Uretici_Kodu} {k.Stoklar[0].EkBilgi().Stok_Kodu}");
            // Only the buying and selling rates are set: the effective rates stay 0/0 in the check
            // below.
            NetOpenIslemleri.KurKaydet(T, 1, 30.5, 31.25);
            var kur = k.Kurlar.Single();
            Assert.Equal("1 051030 30.5/31.25 0/0", $"{kur.Sira} {kur.Tarih:ddHHmm} {kur.DOV_ALIS}/{kur.DOV_SATIS} {kur.EFF_ALIS}/{kur.EFF_SATIS}");
            Assert.Empty(MesajKutulari.Metinler);
        }

        [Fact]
        public void N13_CekSenetVeKasaIslemleri()
        {
            var k = Ortam();
            // TBLKASAMAS gives the cash-desk names used in the descriptions. TBLMUHAGEC and
            // TBLMSEN are rows that the save calls later rewrite.
            var s = SqlOrtami.NetsisBaglan("CREATE TABLE TBLKASAMAS (KSMAS_KOD, KSMAS_NAME)", "INSERT INTO TBLKASAMAS VALUES ('K1','MERKEZ'),('K2','SUBE')",
                "CREATE TABLE TBLMUHAGEC (KOD, TARIH, EVRAKTARIHI)", "INSERT INTO TBLMUHAGEC VALUES ('121.01','2024-03-01','2024-03-02'),('120.01','2024-03-01','2024-03-02')",
                "CREATE TABLE TBLMSEN (SC_NO, SC_VERENK, SC_VERILENK, SC_CIKTRH)", "INSERT INTO TBLMSEN VALUES ('S9','C1','C1','2024-03-05'),('S9','C2','C2','2024-03-05')");
            // Each table row is one cheque: due date, amount and bank fields. The two cheques 100
            // and 250.5 are saved under batch number 1, with document numbers 1 and 2 inside the
            // batch.
            Assert.Equal("000000000000001", NetOpenIslemleri.MusteriCekiKaydet("C1", "P1", T, Tablo("2024-04-30;100;H1;B1;N1;I1", "2024-05-31;250.5;H2;B2;N2;I2"), true));
            Assert.Equal("000000000000002", NetOpenIslemleri.MusteriSenediKaydet("C1", "P1", T, Tablo("2024-04-30;300;Y1;IL1;ILCE1", "2024-05-31;400;Y2;IL2;ILCE2"), "ack"));
            Assert.Equal(new[] { "csMCEK ektCekSenAlma", "csMSEN ektCekSenAlma" }, k.CekSenetKayitlari.Select(a => $"{a.Tip} {a.KaydetmeTipi}"));
            Assert.Equal(new[] { "000000000000001 000000000000001 C1 C P P1 0500 0430/0430 100 H1/B1/N1/I1/", "000000000000002 000000000000001 C1 C P P1 0500 0531/0531 250.5 H2/B2/N2/I2/",
                "000000000000001 000000000000002 C1 A Y1 P1 0500 0430/0430 300 ILCE1/Y1///IL1", "000000000000002 000000000000002 C1 A Y2 P1 0500 0531/0531 400 ILCE2/Y2///IL2" },
                k.CekSenetKayitlari.SelectMany(a => a.Evraklar).Select(Evrak));
            // An empty document number draws the next one, 000000000000001. The given "F7" in the
            // next call is returned unchanged.
            Assert.Equal("000000000000001", NetOpenIslemleri.CariHesapTahsilatKaydet("C1", "ALI", "K1", "P1", 150, "", T, true));
            Assert.Equal("F7", NetOpenIslemleri.CariHesapOdemeKaydet("C2", "VELI", "K2", "P2", 75, "F7", T, true));
            // The expected description keeps only the first 17 characters of the 21-character
            // name, "ABCDEFGHIJKLMNOPQ", and then appends KOD:C3SenNo:S1.
            Assert.Equal("S1", NetOpenIslemleri.SenetTahsilatKaydet("C3", "ABCDEFGHIJKLMNOPQRSTU", "K1", "P1", 250, "S1", T));
            Assert.Equal(new[] { "K1 G C C1 MERKEZ TAHSİLATI |000000000000001 Akt.:ALI P1 150 051030 tkCariOdeme", "K2 C C C2 SUBE TAHSİLATI |F7 Akt.:VELI P2 75 051030 tkCariOdeme",
                "K1 G S C3 |S1 Akt.:ABCDEFGHIJKLMNOPQKOD:C3SenNo:S1 P1 250 051030 csMSEN" }, k.KasaIslemleri.Select(Kasa));
            // A partial collection of 50 on note S9 for C1 is recorded as the third cheque/note
            // entry, with both its exit date and record date set to T.
            Assert.Equal("S9", NetOpenIslemleri.SenedeIstParcaliTahsilatKaydet("C1", "ALI", "K1", "P1", 50, "S9", T));
            var p = k.CekSenetKayitlari[2]; var e = p.Evraklar.Single();
            Assert.Equal("csMSEN ektParcaliTahsilat S9 C1/C1 50 K1 051030/051030 P1", $"{p.Tip} {p.KaydetmeTipi} {e.SC_NO} {e.SC_VERENK}/{e.SC_VERILENK} {e.Tutar} {e.KasaKodu} {e.SC_CIKTRH:ddHHmm}/{e.KayitTarihi:ddHHmm} {e.Plasiyer_Kodu}");
            // After the save: 121 accounts take the document date; the note of C1 loses its issue fields.
            Assert.Equal("121.01|2024-03-02 00:00:00|2024-03-02 00:00:00;120.01|2024-03-01 00:00:00|2024-03-02 00:00:00", Oku(s, "SELECT * FROM TBLMUHAGEC"));
            // Only the S9 row whose giver is C1 has SC_VERILENK and SC_CIKTRH emptied; the C2 row
            // keeps both.
            Assert.Equal("S9|C1||;S9|C2|C2|2024-03-05 00:00:00", Oku(s, "SELECT * FROM TBLMSEN"));
            Assert.Empty(MesajKutulari.Metinler);
        }

        [Fact]
        public void N13_BosCekVeSenetTablosuTekKutudaBosDoner()
        {
            Ortam();
            // An empty table yields no document number, so the call returns "" and shows one error
            // box.
            Assert.Equal("", NetOpenIslemleri.MusteriCekiKaydet("C1", "P1", T, Tablo(), true));
            Assert.Equal("", NetOpenIslemleri.MusteriSenediKaydet("C1", "P1", T, Tablo(), "ack"));
            // No document to read a number from: one error box each, not a second one from releasing it.
            var m = MesajKutulari.Metinler;
            // Exactly two boxes: one per empty call, and none from releasing the document.
            Assert.Equal(2, m.Count);
            Assert.StartsWith("Hata Oluştu Netopenx: Hata Oluştu Netsis Openx Müşteri Çeki Kaydet Hata Detayı", m[0]);
            Assert.StartsWith("Hata Oluştu Netopenx: Hata Oluştu Netsis Openx Müşteri Senedi Kaydet Hata Detayı", m[1]);
        }

        [Fact]
        public void N14_AmbarBelgeleri()
        {
            var k = Ortam();
            // Every TBLSTHAR row has the description "-". The check below shows which rows a save
            // overwrites with its own text.
            var s = SqlOrtami.NetsisBaglan(AmbarSthar, "INSERT INTO TBLSTHAR VALUES ('G1',9,'G','-'),('G1',8,'C','-'),('C1',8,'C','-'),('C1',9,'G','-')");
            var t = Tablo("S1;10;;;1;2.5", "S2;4;;;2;3");
            Assert.Equal("G1", NetOpenIslemleri.AmbarGirisKaydet("C1", T, "G1", "", "P1", "Giris", 3, t, "K1", "K2"));
            Assert.Equal("C1", NetOpenIslemleri.AmbarCikisKaydet("C1", T, "C1", "", "P1", "Cikis", 3, t, "K1", "K2"));
            // Depot arguments 2,1 come out as DEPO_KODU 1 and Gir_Depo_Kodu 2 (d1>2). On transfers
            // the NF price equals BF, where receipts and issues show 0.
            Assert.Equal("TR1", NetOpenIslemleri.AmbarTransferKaydet("C1", T, "TR1", "", "P1", "Transfer", 2, 1, t, "K1", "K2"));
            // This overload also takes the project code "PR", which appears in the header after
            // the exit place.
            Assert.Equal("TR2", NetOpenIslemleri.AmbarTransferKaydet("C1", "PR", "MM", T, "TR2", "", "P1", "Transfer", 2, 1, t, "K1", "K2"));
            // false selects an issue (ftAmbarC). Here the account goes to CARI_KOD2 and CariKod is
            // empty.
            Assert.Equal("GC1", NetOpenIslemleri.AmbarGirisCikisKaydet(false, "", "PR", "C2", T, TcikisYeriNetsis.cyMasrafMer, TAmbarHarTurNetsis.htUretim, "GC1", "", "P1", "GC", 6, t, "K1", "K2"));
            Assert.Equal(new[] {
                "ftAmbarG G1 C1/ ft_Bos htMuhtelif cySerbest  051030/051030/051030 Giris P1 K1/K2 | S1 d3>0 m10 b1 f2.5/0 Giris 0510/0510; S2 d3>0 m4 b2 f3/0 Giris 0510/0510",
                "ftAmbarC C1 C1/ ft_Bos htMuhtelif cySerbest  051030/051030/051030 Cikis P1 K1/K2 | S1 d3>0 m10 b1 f2.5/0 Cikis 0510/0510; S2 d3>0 m4 b2 f3/0 Cikis 0510/0510",
                "ftLokalDepo TR1 C1/ ft_Bos htDepolar cyStokKod  051030/051030/051030 Transfer P1 K1/K2 | S1 d1>2 m10 b1 f2.5/2.5  0510/0510; S2 d1>2 m4 b2 f3/3  0510/0510",
                "ftLokalDepo TR2 C1/ ft_Bos htDepolar cyStokKod PR 051030/051030/051030 Transfer P1 K1/K2 | S1 d1>2 m10 b1 f2.5/2.5  0510/0510; S2 d1>2 m4 b2 f3/3  0510/0510",
                "ftAmbarC GC1 /C2 ft_Bos htUretim cyMasrafMer PR 051030/051030/051030 GC P1 K1/K2 | S1 d6>0 m10 b1 f2.5/0 GC 0510/0510; S2 d6>0 m4 b2 f3/0 GC 0510/0510" }, k.Faturalar.Select(Ambar));
            // The description goes onto the receipt lines (9/G) of G1 and the issue lines (8/C) of C1 only.
            Assert.Equal("G1|9|G|Giris;G1|8|C|-;C1|8|C|Cikis;C1|9|G|-", Oku(s, "SELECT * FROM TBLSTHAR"));
            Assert.Empty(MesajKutulari.Metinler);
        }

        [Fact]
        public void N14_HataliSatirSorulurLinesizBelgeNumarasiyla()
        {
            var k = Ortam();
            // Only the empty warehouse TBLSTHAR table is created, so the description update after
            // each save finds no rows to change.
            SqlOrtami.NetsisBaglan(AmbarSthar);
            // One delegate per warehouse save variant, so the same two cases run through all five
            // of them.
            var kaydet = new Func<string, DataTable, string>[] {
                (no, t) => NetOpenIslemleri.AmbarGirisKaydet("C1", T, no, "", "P1", "A", 3, t, "", ""),
                (no, t) => NetOpenIslemleri.AmbarCikisKaydet("C1", T, no, "", "P1", "A", 3, t, "", ""),
                (no, t) => NetOpenIslemleri.AmbarTransferKaydet("C1", T, no, "", "P1", "A", 2, 1, t, "", ""),
                (no, t) => NetOpenIslemleri.AmbarTransferKaydet("C1", "PR", "MM", T, no, "", "P1", "A", 2, 1, t, "", ""),
                (no, t) => NetOpenIslemleri.AmbarGirisCikisKaydet(true, "C1", "", "", T, TcikisYeriNetsis.cySerbest, TAmbarHarTurNetsis.htMuhtelif, no, "", "", "A", 3, t, "", "") };
            // Each variant saves two documents, giving 10 in total, but prompts only for the
            // bad-row document: 5 prompts, listed by row number.
            for (int i = 0; i < kaydet.Length; i++)
            {
                // An unreadable unit or quantity is named in the row prompt; a document without lines is saved and its number returned.
                Assert.Equal("H" + i, kaydet[i]("H" + i, Tablo("S1;1;;;x;1", "S2;y;;;1;1")));
                // An empty table saves a document with no lines and raises no prompt.
                Assert.Equal("B" + i, kaydet[i]("B" + i, Tablo()));
            }
            Assert.Equal(10, k.Faturalar.Count);
            Assert.Equal(Enumerable.Repeat(Soru + "1.Satırda Birimi Hatalı! \n 2.Satırda Miktarı Hatalı! \n ", 5), MesajKutulari.Metinler);
        }

        [Fact]
        public void NumaraSirasiBosStokSatiriIskontoVeAmbarTurleri()
        {
            var k = Ortam();
            // Row 0 has no stock code and is dropped. Row 1 has an unreadable first discount "x"
            // and a second discount 5.
            var t = Tablo(";5;;;1;9", "S2;4;;;2;100;x;5");
            // Explicit number, else the next of the series, else of "AK".
            Assert.Equal("AK0000000000001", NetOpenIslemleri.faturaSatisIrsaliyesi("C1", T, D, "C2", "", "", "P1", "S", 5, t, 0, 0, 0, "", "", true, true, false));
            Assert.Equal("IR0000000000001", NetOpenIslemleri.faturaSatisIrsaliyesi("C1", T, D, "C2", "", "IR", "P1", "S", 5, t, 0, 0, 0, "", "", true, true, false));
            Assert.Equal("X1", NetOpenIslemleri.faturaSatisIrsaliyesi("C1", T, D, "C2", "X1", "IR", "P1", "S", 5, t, 0, 0, 0, "", "", true, true, false));
            // An explicit number wins over the series. An empty number with series "IR" draws from
            // IR, and with no series draws from AK.
            Assert.Equal(new[] { "AK0000000000001", "IR0000000000001", "X1" }, k.Faturalar.Select(f => f.Ust().FATIRS_NO));
            // The row without a stock code is left out; the unreadable first discount is 0, the second kept.
            Assert.EndsWith("| S2 d5 m4+0 b2 f100/100/100 i0/5/0/0/0/0 g1 0510/0510", Belge(k.Faturalar[0]));
            // An unreadable price leaves its line unpriced, is named in the row prompt and goes on with the next row (it once retried the row for ever).
            var p = Tablo("S3;1;;;1;x", "S4;2;;;1;7");
            // These three calls list failures by stock code ("S3 Fiyatı"), where the sales waybill
            // above lists them by row number.
            Assert.Equal("I1", NetOpenIslemleri.faturaSatistanIadeIrsaliyesi("C1", T, D, "C2", "I1", "", "P1", "S", 5, p, 0, 0, 0, "", "", true, true));
            Assert.Equal("A1", NetOpenIslemleri.faturaAlimIrsaliyesi("C1", T, D, "C2", "A1", "", "P1", "S", 5, p, 0, 0, 0, "", "", true, true, false, 0, false));
            Assert.Equal("A2", NetOpenIslemleri.faturaAlimIrsaliyesiSerili("C1", T, D, "C2", "A2", "", "P1", "S", 5, p, 0, 0, 0, "", "", true, true, false, 0, false, new DataSet()));
            string e = "| S3 d5 m1+0 b1 f0/0/0 i0/0/0/0/0/0 g0 0100/0100; S4 d5 m2+0 b1 f7/7/7 i0/0/0/0/0/0 g1 0510/0510";
            // The unpriced S3 line gets price 0, day 0, and dates formatting as 0100, which is
            // what default(DateTime) gives with ddHH. S4 is saved normally after it.
            Assert.Equal(new[] { true, true, true }, new[] { Belge(k.Faturalar[3]).EndsWith(e), Belge(k.Faturalar[4]).EndsWith(e), Belge(k.Faturalar[5]).EndsWith(e + "H") });
            // Every exit place and movement kind of the library maps onto the host's, for receipts and issues.
            for (int i = 0; i < 5; i++)
            {
                // The loop reaches exit places 0 to 3 (i=4 wraps to 0) and movement kinds 0 to 4.
                // Even i saves a receipt and odd i an issue.
                var c = (TcikisYeriNetsis)(i % 4); var h = (TAmbarHarTurNetsis)i;
                Assert.Equal("M" + i, NetOpenIslemleri.AmbarGirisCikisKaydet(i % 2 == 0, "C1", "", "", T, c, h, "M" + i, "", "", "", 1, t, "", ""));
                var f = k.Faturalar.Last();
                // One line per document, because t's codeless row is dropped. The enum names must
                // match the ones the host document reports.
                Assert.Equal((i % 2 == 0 ? "ftAmbarG " : "ftAmbarC ") + c + " " + h + " 1", $"{f.Tip} {f.Ust().CikisYeri} {f.Ust().AMBHARTUR} {f.Kalemler.Count}");
            }
            // Only the three price failures prompt: an unreadable discount raises no prompt in any
            // of the calls above.
            Assert.Equal(Enumerable.Repeat(Soru + "S3 Fiyatı Hatalı! \n ", 3), MesajKutulari.Metinler);
        }

        [Fact]
        public void N10_OkunamayanBirimVeMiktarSorulur()
        {
            Ortam();
            // S3 has an unreadable unit and S4 an unreadable quantity. Both are named by stock
            // code in one prompt per call.
            var p = Tablo("S3;1;;;x;1", "S4;y;;;1;7");
            Assert.Equal("I1", NetOpenIslemleri.faturaSatistanIadeIrsaliyesi("C1", T, D, "C2", "I1", "", "P1", "S", 5, p, 0, 0, 0, "", "", true, true));
            Assert.Equal("A1", NetOpenIslemleri.faturaAlimIrsaliyesi("C1", T, D, "C2", "A1", "", "P1", "S", 5, p, 0, 0, 0, "", "", true, true, false, 0, false));
            Assert.Equal("A2", NetOpenIslemleri.faturaAlimIrsaliyesiSerili("C1", T, D, "C2", "A2", "", "P1", "S", 5, p, 0, 0, 0, "", "", true, true, false, 0, false, new DataSet()));
            Assert.Equal(Enumerable.Repeat(Soru + "S3 Birimi Hatalı! \n S4 Miktarı Hatalı! \n ", 3), MesajKutulari.Metinler);
        }

        [Fact]
        public void SilinenlerKalkarHostHatasiKutudaBosDoner()
        {
            var k = Ortam();
            SqlOrtami.NetsisBaglan(AmbarSthar);
            // Two valid lines, so each save here raises no prompt.
            var t = Tablo("S1;10;;;1;2.5", "S2;4;;;2;3");
            NetOpenIslemleri.AmbarGirisKaydet("C1", T, "G1", "", "P1", "A", 3, t, "", "");
            NetOpenIslemleri.AmbarGirisKaydet("C1", T, "G2", "", "P1", "A", 3, t, "", "");
            NetOpenIslemleri.AmbarCikisKaydet("C1", T, "C1", "", "P1", "A", 3, t, "", "");
            // Deleting G1 and C1 leaves only G2, with both of its lines.
            Assert.True(NetOpenIslemleri.AmbarGirisSil("C1", T, "G1"));
            Assert.True(NetOpenIslemleri.AmbarCikisSil("C1", T, "C1"));
            Assert.Equal(new[] { "ftAmbarG G2 2" }, k.Faturalar.Select(f => $"{f.Tip} {f.Ust().FATIRS_NO} {f.Kalemler.Count}"));
            Assert.Empty(MesajKutulari.Metinler);
            // The host refuses: a document that is not there, a number already used.
            Assert.False(NetOpenIslemleri.AmbarCikisSil("C1", T, "C1"));
            // G2 already exists, so the save returns "" and shows a duplicate-number box.
            Assert.Equal("", NetOpenIslemleri.AmbarGirisKaydet("C1", T, "G2", "", "P1", "A", 3, t, "", ""));
            Assert.Equal("X1", NetOpenIslemleri.faturaSatisIrsaliyesi("C1", T, D, "C2", "X1", "", "P1", "S", 5, t, 0, 0, 0, "", "", true, true, false));
            // The second save with the same number X1 fails. The box and
            // faturaSatisIrsaliyesiRapor carry the same duplicate text.
            Assert.Equal("", NetOpenIslemleri.faturaSatisIrsaliyesi("C1", T, D, "C2", "X1", "", "P1", "S", 5, t, 0, 0, 0, "", "", true, true, false));
            Assert.Contains("Belge numarası zaten kayıtlı: ftSAIrs X1", NetOpenIslemleri.faturaSatisIrsaliyesiRapor);
            var m = MesajKutulari.Metinler;
            // One box per refusal, in call order: missing document, duplicate G2, duplicate X1.
            Assert.Equal(3, m.Count);
            Assert.StartsWith("Hata Oluştu Netopenx: Hata Oluştu Netsis Openx Hata Detayı : \nBelge bulunamadı: ftAmbarC C1 C1", m[0]);
            Assert.StartsWith("Hata Oluştu Netopenx: Hata Oluştu Netsis Openx Hata Detayı : \nBelge numarası zaten kayıtlı: ftAmbarG G2", m[1]);
            Assert.StartsWith("Hata Oluştu Netopenx: Hata Oluştu Netsis Openx Hata Detayı : \nBelge numarası zaten kayıtlı: ftSAIrs X1", m[2]);
        }
    }
}
