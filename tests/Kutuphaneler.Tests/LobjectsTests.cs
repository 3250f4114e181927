/*
 * Checks the two slip-posting calls of lobjectsdll, depo_fisi_ekleme_lobject_anabirim and
 * depo_Ambarfisi_ekleme_lobject_anabirim, against the UnityObjects classes, with item, unit,
 * account and price data loaded into LG_001 tables over SQL. Each test starts from Hazirla, which
 * loads the tables and returns an lobjectsdll bound to a new UnityApplication with isyeri 4 and
 * bolum 6. Input lines are built as a DataTable of KOD, MIKTAR and FIYAT by Satirlar. Results are
 * read back from the application's PostedSlips, where Satir joins chosen fields of one
 * TRANSACTIONS line into a space-separated string. The returned slip number and the texts in
 * donen_bilgi_hata, donene_satir_hatasi and MesajKutulari.Metinler are checked as well.
 */
using System;
using System.Data;
using System.Linq;
using Logo_Kutuphanesi;
using UnityObjects;
using Xunit;

namespace Kutuphaneler.Tests
{
    // L10 and L11: slips built on the Logo Objects stand-in, item data looked up in the SQL stand-in.
    public class LobjectsTests
    {
        // M1 (ref 1): units AD. and KOLI, KOLI = 6*2 = 12 AD., weights 1 and 13, account via TYP 1 only,
        // average value (10*96 + 30*128) / 40 = 120. M2 (ref 2): units GR, KG (line 1, main), TON;
        // weight 5 on line 1, active type-2 price 50 on the date (the rows before it are filtered out).
        static readonly DateTime Tarih = new DateTime(2024, 3, 5, 14, 30, 0);

        /// <summary>
        /// Every test calls this first, so it gets freshly loaded tables and a new UnityApplication
        /// whose slip counter starts again at 00000001; isyeri 4 and bolum 6 come back as
        /// SOURCE_DIVISION_NR and SOURCE_DEPARTMENT_NR.
        /// </summary>
        static lobjectsdll Hazirla()
        {
            SqlOrtami.LogoBaglan(
                "CREATE TABLE LG_001_ITEMS (LOGICALREF INT, CODE VARCHAR(25), VAT INT, UNITSETREF INT)",
                "INSERT INTO LG_001_ITEMS VALUES (1, 'M1', 8, 1), (2, 'M2', 18, 2)",
                "CREATE TABLE LG_001_EMUHACC (LOGICALREF INT, CODE VARCHAR(25))",
                "INSERT INTO LG_001_EMUHACC VALUES (7, '150.01'), (8, '153.01.001')",
                "CREATE TABLE LG_001_CRDACREF (CARDREF INT, ACCOUNTREF INT, TYP INT)",
                "INSERT INTO LG_001_CRDACREF VALUES (1, 7, 2), (1, 8, 1)",
                "CREATE TABLE LG_001_PRCLIST (CARDREF INT, PRICE FLOAT, BEGDATE DATETIME, ENDDATE DATETIME, PTYPE INT, ACTIVE INT)",
                "INSERT INTO LG_001_PRCLIST VALUES (2, 91, '2024-01-01', '2024-12-31', 1, 0), (2, 92, '2024-01-01', '2024-12-31', 2, 1)," +
                " (2, 93, '2024-04-01', '2024-12-31', 2, 0), (2, 94, '2023-01-01', '2024-03-04', 2, 0), (2, 50, '2024-03-05 00:00:00', '2024-03-05 00:00:00', 2, 0)",
                "CREATE TABLE LG_001_UNITSETL (UNITSETREF INT, CODE VARCHAR(10), LINENR INT, MAINUNIT INT)",
                "INSERT INTO LG_001_UNITSETL VALUES (1, 'AD.', 1, 1), (1, 'KOLI', 2, 0), (2, 'GR', 2, 0), (2, 'KG', 1, 1), (2, 'TON', 3, 0)",
                "CREATE TABLE LG_001_ITMUNITA (ITEMREF INT, LINENR INT, CONVFACT1 FLOAT, CONVFACT2 FLOAT, WEIGHT FLOAT)",
                "INSERT INTO LG_001_ITMUNITA VALUES (1, 1, 1, 1, 1), (1, 2, 6, 2, 13), (2, 2, 1000, 1, 7), (2, 1, 1, 1, 5)",
                "CREATE TABLE LG_001_01_STINVTOT (STOCKREF INT, TRANSFERRED FLOAT, PURAMNT FLOAT, ACTPRODIN FLOAT, ACTOTHERIN FLOAT, ACTWHOUSEIN FLOAT, AVGVALUE FLOAT, DATE_ DATETIME, INVENNO INT)",
                "INSERT INTO LG_001_01_STINVTOT VALUES (1, 0, 10, 0, 0, 0, 96, '2024-01-10', 0), (1, 10, 0, 5, 10, 5, 128, '2024-02-10', 0)");
            return new lobjectsdll { unity = new UnityApplication(), isyeri = 4, bolum = 6 };
        }

        /// <summary>
        /// DataTable converts the int arguments to double for MIKTAR and FIYAT; each object[] is
        /// one row in KOD, MIKTAR, FIYAT order, and a call with no arrays gives an empty table.
        /// </summary>
        static DataTable Satirlar(params object[][] satirlar)
        {
            var t = new DataTable();
            t.Columns.Add("KOD"); t.Columns.Add("MIKTAR", typeof(double)); t.Columns.Add("FIYAT", typeof(double));
            foreach (object[] s in satirlar) t.Rows.Add(s);
            return t;
        }

        /// <summary>
        /// FieldByName adds any field that was never set, so such a field reads as null here
        /// instead of failing.
        /// </summary>
        static object Alan(Fields f, string ad) { return f.FieldByName(ad).Value; }

        /// <summary>
        /// Convert.ToString turns a null field into an empty string, so unset fields appear as
        /// doubled spaces in the joined text, as the empty UNIT_CONV3 and UNIT_CONV4 in "12 1
        /// 13"; an index past the slip's lines throws from the list behind Lines.
        /// </summary>
        static string Satir(Data fis, int i, params string[] adlar)
        {
            Fields f = fis.DataFields.FieldByName("TRANSACTIONS").Lines[i];
            return string.Join(" ", adlar.Select(a => Convert.ToString(Alan(f, a), System.Globalization.CultureInfo.InvariantCulture)));
        }

        const string Birimler = "ITEM_CODE QUANTITY UNIT_CODE PRICE TOTAL UNIT_CONV1 UNIT_CONV2 UNIT_CONV3 UNIT_CONV4 UNIT_CONV8 GL_CODE2";

        [Fact]
        public void DepoFisiEklenir()
        {
            lobjectsdll lo = Hazirla();
            // 49 + 49 + 49 + 60 = 207 characters; the footnote assertion below expects four
            // upper-cased 49-character parts, so the last 11 d's are dropped.
            string aciklama = new string('a', 49) + new string('b', 49) + new string('c', 49) + new string('d', 60);
            Assert.Equal("00000001", lo.depo_fisi_ekleme_lobject_anabirim(11, Tarih, "B-7", "OZ", 3, aciklama, Satirlar(new object[] { "M1", 3, 120 }, new object[] { "M2", 2, 40 }, new object[] { "M_", 1, 5 }), false, true));

            Data fis = lo.unity.PostedSlips.Single();
            Fields b = fis.DataFields;
            // Assert.Equal compares element by element with Equals, so TYPE, SOURCE_WH and the
            // division and department numbers must be boxed ints, not longs.
            Assert.Equal(new object[] { "00000001", 11, 3, 4, 6, "OZ", "B-7", Tarih }, new[] { "NUMBER", "TYPE", "SOURCE_WH", "SOURCE_DIVISION_NR", "SOURCE_DEPARTMENT_NR", "AUXIL_CODE", "DOC_NUMBER", "DATE" }.Select(a => Alan(b, a)));
            Assert.Equal(new[] { new string('A', 49), new string('B', 49), new string('C', 49), new string('D', 49) }, new[] { "FOOTNOTE1", "FOOTNOTE2", "FOOTNOTE3", "FOOTNOTE4" }.Select(a => Alan(b, a)));
            string[] adlar = Birimler.Split(' ');
            // M1's unit is AD.: price and total divided by the 12 AD. of line 2, weight of line 2.
            Assert.Equal("M1 3 AD. 10 30 12 1   13 153.01.001", Satir(fis, 0, adlar));
            // M2 has no linked account: the default one. "M_" is no item: _ is not a wildcard.
            Assert.Equal("M2 2 KG 40 80 1 1 1  5 153.01.018", Satir(fis, 1, adlar));
            // Unit AD without the dot of M1's AD., the given price 5 kept, and the default
            // account.
            Assert.Equal("AD 5 153.01.018", Satir(fis, 2, "UNIT_CODE", "PRICE", "GL_CODE2"));
            Assert.Equal("3 3", Satir(fis, 1, "SOURCEINDEX", "SOURCECOSTGRP"));
            // The expected text formats Tarih with the current culture, so it matches only if the
            // message formats the date the same way.
            Assert.Equal("00000001 Nolu " + Tarih + " Tarihli  Fiş Eklendi", lo.donen_bilgi_hata);
        }

        [Fact]
        public void AmbarFisiEklenir()
        {
            lobjectsdll lo = Hazirla();
            Assert.Equal("00000001", lo.depo_Ambarfisi_ekleme_lobject_anabirim(25, Tarih, "B-8", "OZ", 2, 1, "transfer", Satirlar(new object[] { "M1", 3, 120 }, new object[] { "M2", 2, 40 }, new object[] { "M_", 1, 5 }), true));

            Data fis = lo.unity.PostedSlips.Single();
            Fields b = fis.DataFields;
            // The 2 passed first lands in DEST_WH and the 1 in SOURCE_WH, each cost group equals
            // its warehouse, and "transfer" fills FOOTNOTE1 upper-cased while FOOTNOTE2 stays
            // empty.
            Assert.Equal(new object[] { 25, 1, 1, 2, 2, 4, 6, "TRANSFER", "" }, new[] { "TYPE", "SOURCE_WH", "SOURCE_COST_GRP", "DEST_WH", "DEST_COST_GRP", "SOURCE_DIVISION_NR", "SOURCE_DEPARTMENT_NR", "FOOTNOTE1", "FOOTNOTE2" }.Select(a => Alan(b, a)));
            string[] adlar = Birimler.Split(' ');
            // No unit conversion here: weight of line 1; M2's unit is its main unit.
            Assert.Equal("M1 3 AD. 120 360 1 1   1 153.01.001", Satir(fis, 0, adlar));
            // Unlike the depot slip, UNIT_CONV3 stays empty for M2 here.
            Assert.Equal("M2 2 KG 40 80 1 1   5 153.01.018", Satir(fis, 1, adlar));
            Assert.Equal("AD 153.01.018", Satir(fis, 2, "UNIT_CODE", "GL_CODE2"));
            // The line-level warehouse and cost group fields repeat the header's values.
            Assert.Equal("1 1 2 2", Satir(fis, 1, "SOURCEINDEX", "SOURCECOSTGRP", "DESTINDEX", "DESTCOSTGRP"));
        }

        [Fact]
        public void SifirMiktarVeFiyatTamamlanir()
        {
            lobjectsdll lo = Hazirla();
            // Called before the calls whose message-box texts are checked through
            // MesajKutulari.Metinler at the end.
            MesajKutulari.Baslat();
            // Quantity 0 is posted as 1 (no box: mesajgoster is false); price 0 comes from the price list.
            Assert.Equal("00000001", lo.depo_fisi_ekleme_lobject_anabirim(11, Tarih, "", "", 3, "", Satirlar(new object[] { "M2", 0, 0 }), false, false));
            // 1 x 50 = 50: the corrected quantity and the price-list price both feed TOTAL.
            Assert.Equal("1 50 50", Satir(lo.unity.PostedSlips[0], 0, "QUANTITY", "PRICE", "TOTAL"));
            // The text shows "~", not 00000001, which Post puts in NUMBER only when the slip is
            // posted.
            const string miktarHatasi = "~  Nolu Fişte Malzeme Miktarı Hatalı Ürün Var.Logodan Kontrol Ediniz!";
            Assert.Equal(miktarHatasi, lo.donene_satir_hatasi);
            // Same UnityApplication, so its counter gives the next number, 00000002.
            Assert.Equal("00000002", lo.depo_Ambarfisi_ekleme_lobject_anabirim(25, Tarih, "", "", 2, 1, "", Satirlar(new object[] { "M2", 0, 0 }), false));
            Assert.Equal("1 50 50", Satir(lo.unity.PostedSlips[1], 0, "QUANTITY", "PRICE", "TOTAL"));
            Assert.Equal(miktarHatasi, lo.donene_satir_hatasi);
            Assert.Empty(MesajKutulari.Metinler);

            // ordegerdenfiyatla: the average value (120 per KOLI -> 10 per AD.), else still the price list.
            Assert.Equal("00000003", lo.depo_fisi_ekleme_lobject_anabirim(11, Tarih, "", "", 3, "", Satirlar(new object[] { "M1", 24, 0 }, new object[] { "M2", 2, 0 }), true, false));
            // This slip has no zero quantity, so the line error text left by the earlier calls is
            // cleared.
            Assert.Equal("", lo.donene_satir_hatasi);
            // 24 x 10 = 240.
            Assert.Equal("24 10 240", Satir(lo.unity.PostedSlips[2], 0, "QUANTITY", "PRICE", "TOTAL"));
            Assert.Equal("2 50 100", Satir(lo.unity.PostedSlips[2], 1, "QUANTITY", "PRICE", "TOTAL"));
        }

        [Fact]
        public void ReddedilenFisBosDoner()
        {
            lobjectsdll lo = Hazirla();
            MesajKutulari.Baslat();
            // Post refuses a slip with no TRANSACTIONS lines, so the call returns an empty string
            // and nothing reaches PostedSlips.
            Assert.Equal("", lo.depo_fisi_ekleme_lobject_anabirim(11, Tarih, "", "", 3, "", Satirlar(), false, false));
            // Made of the validation error's text, then ErrorDesc and ErrorDescDetail as Post sets
            // them; "~" again because the refused slip was never numbered.
            string hata = "Hata : ~ Nolu " + Tarih + " Tarihli Fis Eklenemedi.Hata Detayı =Satir yok Fis kaydedilemedi Fisin satiri yok";
            Assert.Equal(hata, lo.donen_bilgi_hata);
            Assert.Equal("", lo.depo_Ambarfisi_ekleme_lobject_anabirim(25, Tarih, "", "", 2, 1, "", Satirlar(), true));
            Assert.Equal(hata, lo.donen_bilgi_hata);
            Assert.Empty(lo.unity.PostedSlips);
            // Only the Ambar call, whose last argument is true, shows a box, and its text ends
            // with the validation error's text followed by its ID, 1.
            Assert.Equal(new[] { ": Hata Oluştu Ambar fişi Eklenemedi. Teknik Hata Datayı : Satir yok1" }, MesajKutulari.Metinler);
        }
    }
}
