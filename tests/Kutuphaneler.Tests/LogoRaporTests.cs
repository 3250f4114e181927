using System;
using System.Data.SqlClient;
using System.Linq;
using Logo_Kutuphanesi;
using Xunit;

namespace Kutuphaneler.Tests
{
    // logo_rapor's report calls on the SQL Server stand-in, firm 001 period 01. Each test makes the
    // Logo tables and columns its calls read; the figures in the comments are worked out by hand.
    public class LogoRaporTests
    {
        const string e = "";
        static readonly DateTime Bas = new DateTime(2024, 3, 1), Bit = new DateTime(2024, 3, 31);

        // CREATE TABLE ad (kolonlar) and one INSERT per row, the values in column order.
        static string[] T(string ad, string kolonlar, params string[] satirlar) =>
            new[] { "CREATE TABLE " + ad + " (" + kolonlar + ")" }.Concat(satirlar.Select(s => "INSERT INTO " + ad + " VALUES (" + s + ")")).ToArray();

        static void Kur(params string[][] tablolar) => SqlOrtami.LogoBaglan(tablolar.SelectMany(t => t).ToArray());

        // Invoices: 1 sale (TRCODE 8) to C1 by S1, 2 sales return (3) from C2 by S2, 3 cancelled sale,
        // 4 sale in April, 5 purchase (1) from C2, 6 purchase return (6) to C3 by a firm-2 salesman.
        static void FaturaVerisi() => Kur(
            T("LG_001_ITEMS", "LOGICALREF INT, CODE VARCHAR(25), SPECODE VARCHAR(10), STGRPCODE VARCHAR(10)", "1,'M1','A','G1'", "2,'M2','B','G2'"),
            T("LG_001_CLCARD", "LOGICALREF INT, CODE VARCHAR(25), SPECODE VARCHAR(10)", "1,'C1','X'", "2,'C2','Y'", "3,'C3','Y'"),
            T("LG_SLSMAN", "LOGICALREF INT, FIRMNR INT, CODE VARCHAR(25)", "1,1,'S1'", "2,1,'S2'", "3,2,'S2'"),
            T("LG_001_01_INVOICE", "LOGICALREF INT, CLIENTREF INT, TRCODE INT, CANCELLED INT, DATE_ DATETIME, SALESMANREF INT",
                "1,1,8,0,'2024-03-05',1", "2,2,3,0,'2024-03-10',2", "3,3,8,1,'2024-03-12',1",
                "4,1,8,0,'2024-04-20',1", "5,2,1,0,'2024-03-02',0", "6,3,6,0,'2024-03-08',3"),
            T("LG_001_01_STLINE", "STOCKREF INT, CLIENTREF INT, INVOICEREF INT, TRCODE INT, LINETYPE INT, DATE_ DATETIME, LINENET FLOAT, TOTAL FLOAT, VATAMNT FLOAT",
                "1,1,1,8,0,'2024-03-05',1000,1100,180", "2,1,1,8,0,'2024-03-05',500,500,90", "1,1,1,8,2,'2024-03-05',50,50,0",
                "1,2,2,3,0,'2024-03-10',200,220,36", "1,3,3,8,0,'2024-03-12',999,999,0", "1,1,4,8,0,'2024-04-20',777,777,0",
                "1,2,5,1,0,'2024-03-02',300,300,54", "2,3,6,6,0,'2024-03-08',100,100,18"));

        [Fact]
        public void SatisVeAlimRakamlari() // L5
        {
            FaturaVerisi();
            // clients on lines of the listed invoice types: 8,3 -> C1, C2; all -> C1, C2, C3; 1,6 -> C2, C3; 8 -> C1
            Assert.Equal(2, logo_rapor.nokta_sayisi_getir(e, e, e, e, e, e, Bas, Bit, e, e, "8,3", false, e, e, e));
            Assert.Equal(3, logo_rapor.nokta_sayisi_getir_sqlbaglanti(new SqlConnection(mytype_logo.sqlbaglantistring), e, e, e, e, e, e, Bas, Bit, e, e, e, false, e, e, e));
            Assert.Equal(2, logo_rapor.nokta_sayisi_getir_firma("001", "01", e, e, e, e, e, e, Bas, Bit, e, e, "1,6", false, e, e, e));
            Assert.Equal(1, logo_rapor.nokta_sayisi_getir_firma_sqlbaglanti(new SqlConnection(mytype_logo.sqlbaglantistring), "001", "01", e, e, e, e, e, e, Bas, Bit, e, e, "8", false, e, e, e));
            // item code LIKE 'M2': invoice 1 (C1) and 6 (C3)
            Assert.Equal(2, logo_rapor.nokta_sayisi_getir_firma("001", "01", "M2", e, e, e, e, e, e, Bas, Bit, e, e, e, false, e, e, e));
            // net 1000 + 500 - 200 (return); the discount line (LINETYPE 2), cancelled and April lines stay out
            Assert.Equal(1300, logo_rapor.satis_net_ciro_getir(e, e, e, e, e, e, Bas, Bit, e, e, "8,3", false, e));
            Assert.Equal(1500, logo_rapor.satis_net_ciro_getir_firma("001", "01", e, e, e, e, e, e, Bas, Bit, e, e, "8", false, e));
            Assert.Equal(1380, logo_rapor.satis_brüt_ciro_getir(e, e, e, e, e, e, Bas, Bit, e, e, "8,3", false, e)); // 1100 + 500 - 220
            Assert.Equal(-220, logo_rapor.satis_brüt_ciro_getir_firma("001", "01", e, e, e, e, e, e, Bas, Bit, e, e, "3", false, e));
            // 1300 + VAT (180 + 90 - 36)
            Assert.Equal(1534, logo_rapor.satis_kdv_dahil_net_ciro_getir_firma("001", "01", e, e, e, e, e, e, Bas, Bit, e, e, e, e, "8,3", false, e));
            Assert.Equal(200, logo_rapor.alim_ciro_getir(e, e, e, e, e, e, Bas, Bit, e, e, "1,6", false, e)); // 300 - 100
            // every type, only TRCODE 6 negative: 1000 + 500 + 200 + 300 - 100
            Assert.Equal(1900, logo_rapor.alim_ciro_getir_firma("001", "01", e, e, e, e, e, e, Bas, Bit, e, e, e, false, e));
            Assert.Equal(new DateTime(2024, 3, 5), logo_rapor.satis_ilk_tarih_getir(e, e, e, e, e, e, Bas, Bit, e, e, "8,3", false, e));
            Assert.Equal(new DateTime(2024, 3, 2), logo_rapor.satis_ilk_tarih_getir(e, e, e, e, e, e, Bas, Bit, e, e, e, false, e));
        }

        [Fact]
        public void AralikFiltreleri()
        {
            FaturaVerisi();
            Assert.Equal(800, logo_rapor.satis_net_ciro_getir("M1", "M1", e, e, e, e, Bas, Bit, e, e, "8,3", false, e));   // 1000 - 200
            Assert.Equal(500, logo_rapor.satis_net_ciro_getir(e, e, "B", "B", e, e, Bas, Bit, e, e, "8,3", false, e));
            Assert.Equal(800, logo_rapor.satis_net_ciro_getir(e, e, e, e, e, "G1", Bas, Bit, e, e, "8,3", false, e));     // upper bound only
            Assert.Equal(-200, logo_rapor.satis_net_ciro_getir(e, e, e, e, e, e, Bas, Bit, "C2", "C3", "8,3", false, e));
            Assert.Equal(1, logo_rapor.nokta_sayisi_getir(e, e, e, e, e, e, Bas, Bit, "C2", e, "8,3", false, e, e, e)); // lower bound only
            Assert.Equal(500, logo_rapor.satis_net_ciro_getir(e, e, e, e, e, e, Bas, Bit, e, e, "8,3", false, "2"));
            // salesman S2 of firm 1 only (the firm-2 S2 sold to C3)
            Assert.Equal(1, logo_rapor.nokta_sayisi_getir(e, e, e, e, e, e, Bas, Bit, e, e, e, false, e, "S2", "S2"));
            // client SPECODE Y and salesman LIKE S%: only the return of C2, -(200 + 36)
            Assert.Equal(-236, logo_rapor.satis_kdv_dahil_net_ciro_getir_firma("001", "01", e, e, e, e, e, e, Bas, Bit, e, e, "Y", "S%", e, false, e));
        }

        [Fact]
        public void ListeDogrulamaVeBosSonuc()
        {
            FaturaVerisi();
            Assert.Throws<FormatException>(() => logo_rapor.nokta_sayisi_getir(e, e, e, e, e, e, Bas, Bit, e, e, "8,x", false, e, e, e));
            Assert.Throws<FormatException>(() => logo_rapor.satis_net_ciro_getir_firma("1'", "01", e, e, e, e, e, e, Bas, Bit, e, e, e, false, e));
            Assert.Equal(1300, logo_rapor.satis_net_ciro_getir(e, e, e, e, e, e, Bas, Bit, e, e, " 8 , 3 ", false, e));
            DateTime b = new DateTime(2023, 1, 1), s = new DateTime(2023, 1, 31);
            Assert.Equal(0, logo_rapor.satis_net_ciro_getir(e, e, e, e, e, e, b, s, e, e, e, false, e));
            Assert.Equal(0, logo_rapor.satis_net_ciro_getir_firma("001", "01", e, e, e, e, e, e, b, s, e, e, e, false, e));
            Assert.Equal(DateTime.MaxValue, logo_rapor.satis_ilk_tarih_getir(e, e, e, e, e, e, b, s, e, e, e, false, e));
        }

        // Movements of M1 (SPECODE 02K, 12 to a box) in main units: +120 purchase, -45 sale, +60 in
        // warehouse 1, a cancelled line, +5 sales return, -24 purchase return, an April line, a
        // LINETYPE 2 line; M2 is of a card type the calls skip.
        static void StokVerisi() => Kur(
            T("LG_001_ITEMS", "LOGICALREF INT, CODE VARCHAR(25), SPECODE VARCHAR(10), CARDTYPE INT", "1,'M1','02K',1", "2,'M2','',20"),
            T("LG_001_ITMUNITA", "ITEMREF INT, LINENR INT, CONVFACT1 FLOAT, CONVFACT2 FLOAT", "1,1,1,1", "1,2,12,1"),
            T("LG_001_01_STLINE", "STOCKREF INT, TRCODE INT, IOCODE INT, LINETYPE INT, SOURCEINDEX INT, CANCELLED INT, DATE_ DATETIME, AMOUNT FLOAT, UINFO1 FLOAT, UINFO2 FLOAT",
                "1,1,1,0,0,0,'2024-03-01',10,1,12", "1,8,4,0,0,0,'2024-03-10',45,1,1", "1,1,1,0,1,0,'2024-03-06',5,1,12",
                "1,1,1,0,0,1,'2024-03-07',7,1,1", "1,3,1,0,0,0,'2024-03-12',5,1,1", "1,6,3,0,0,0,'2024-03-15',2,1,12",
                "1,1,1,0,0,0,'2024-04-02',100,1,1", "1,1,1,2,0,0,'2024-03-05',9,1,1", "2,1,1,0,0,0,'2024-03-05',10,1,1"));

        [Fact]
        public void StokMiktarlari() // L6
        {
            StokVerisi();
            Assert.Equal(56, logo_rapor.stok_getir_anabrm("M1", "0", Bas, Bit, false));                      // 120 - 45 + 5 - 24
            Assert.Equal(116, logo_rapor.stok_getir_anabrm_firma("M1", "001", "01", "0,1", Bas, Bit));       // + 60 in warehouse 1
            Assert.Equal(672, logo_rapor.stok_getir_adet_firma("M1", "001", "01", "02", "0", Bas, Bit));    // 56 boxes x 12
            Assert.Equal(56, logo_rapor.stok_getir_adet_firma("M1", "001", "01", "03", "0", Bas, Bit));
            Assert.Equal(156, logo_rapor.alim_getir_anabrm_firma("M1", "001", "01", Bas, Bit));             // 120 + 60 - 24
            Assert.Equal(-40, logo_rapor.satis_getir_anabrm_firma("M1", "001", "01", Bas, Bit));            // 5 - 45
            Assert.Equal(0, logo_rapor.stok_getir_anabrm("M2", "0", Bas, Bit, false));
            Assert.Equal(0, logo_rapor.stok_getir_adet_firma("M2", "001", "01", "", "0", Bas, Bit));         // no second unit line
        }

        // M1 receipts: 1 box of 10 (value 40, net 60), 10 pieces (50), a sales return of 5 (100),
        // then 5 sold: 20 on hand. M2 (SPECODE 02, 8 to its second unit): 2 at net 48. M3: 10 at 50,
        // 10 transferred in (TRCODE 25) and a line of no quantity.
        [Fact]
        public void MaliyetVeFiyat() // L7
        {
            Kur(T("LG_001_ITEMS", "LOGICALREF INT, CODE VARCHAR(25), SPECODE VARCHAR(10), CARDTYPE INT, VAT FLOAT", "1,'M1','',1,18", "2,'M2','02',1,8", "3,'M3','',1,18"),
                T("LG_001_ITMUNITA", "ITEMREF INT, LINENR INT, UNITLINEREF INT, CONVFACT1 FLOAT, CONVFACT2 FLOAT", "1,1,1,1,1", "1,2,2,12,1", "2,2,5,4,2"),
                T("LG_001_01_STLINE", "STOCKREF INT, TRCODE INT, IOCODE INT, LINETYPE INT, SOURCEINDEX INT, CANCELLED INT, DATE_ DATETIME, AMOUNT FLOAT, UINFO1 FLOAT, UINFO2 FLOAT, UINFO3 FLOAT, VATMATRAH FLOAT, LINENET FLOAT",
                    "1,1,1,0,0,0,'2024-03-01',1,1,10,0,40,60", "1,1,1,0,0,0,'2024-03-10',10,1,1,0,50,50", "1,3,1,0,0,0,'2024-03-12',5,1,1,0,100,100",
                    "1,8,4,0,0,0,'2024-03-15',5,1,1,0,0,0", "2,1,1,0,0,0,'2024-03-03',2,1,1,0,48,48",
                    "3,1,1,0,0,0,'2024-03-02',10,1,1,0,50,50", "3,25,2,0,0,0,'2024-03-05',10,1,1,0,0,0", "3,1,1,0,0,0,'2024-03-08',0,1,1,0,7,7"),
                T("LG_001_01_STINVTOT", "STOCKREF INT, DATE_ DATETIME, INVENNO INT, TRANSFERRED FLOAT, PURAMNT FLOAT, ACTPRODIN FLOAT, ACTOTHERIN FLOAT, ACTWHOUSEIN FLOAT, AVGVALUE FLOAT",
                    "1,'2024-03-01',0,10,0,0,0,0,5", "1,'2024-03-05',0,0,20,5,3,2,7", "1,'2024-03-05',1,0,100,0,0,0,99", "1,'2024-03-06',0,0,-4,0,0,0,50"),
                T("LG_001_PRCLIST", "CARDREF INT, CLIENTCODE VARCHAR(25), PRICE FLOAT, INCVAT INT, UOMREF INT, BEGDATE DATETIME, ENDDATE DATETIME, PTYPE INT, ACTIVE INT",
                    "1,'',60,0,1,'2024-01-01','2024-12-31',2,0", "1,'C1',118,1,2,'2024-01-01','2024-12-31',2,0",
                    "1,'C2',50,0,1,'2023-01-01','2023-12-31',2,0", "1,'C2',40,0,1,'2024-01-01','2024-12-31',1,0",
                    "2,'',30,0,9,'2024-01-01','2024-12-31',2,0"));
            // FIFO, newest receipt first: 10 x 5 + 10 x 4 = 90 for 20; with returns 100 + 50 + 5 x 4 = 170
            Assert.Equal(4.5, logo_rapor.MaliyetBulAnabrm_Fifo("0", Bit, false, "M1", false), 6);
            Assert.Equal(8.5, logo_rapor.MaliyetBulAnabrm_Fifo("0", Bit, false, "M1", true), 6);
            Assert.Equal(5, logo_rapor.MaliyetBulAnabrm_Fifo("0", Bit, false, "M3", false), 6);            // 50 for the 10 it covers
            Assert.Equal(5, logo_rapor.alim_maliyet_getir_son_alisa_gore("001", "01", "M1", false));       // 50 / 10
            Assert.Equal(3, logo_rapor.alim_maliyet_getir_son_alisa_gore("001", "01", "M2", false));       // 48 / (8 x 2)
            Assert.Equal(6, logo_rapor.alim_maliyet_getir_enyuksek_maliyet("001", "01", "M1", false));     // 60 / 10
            Assert.Equal(6.5, logo_rapor.anabrm_ortdeger_getir("M1", "001", "01"), 6);                    // (10x5 + 30x7) / 40
            Assert.Equal(12, logo_rapor.koli_carpan_getir("M1", "001"));
            Assert.Equal(0, logo_rapor.koli_carpan_getir("M9", "001"));
            Assert.Equal(100.0 / 12, logo_rapor.SatisFiyatiGetir(new DateTime(2024, 3, 5), "C1", "M1"), 6); // 118 / 1.18 per box of 12
            Assert.Equal(60, logo_rapor.SatisFiyatiGetir(new DateTime(2024, 3, 5), "C2", "M1"), 6);        // C2's own price expired
            Assert.Equal(0, logo_rapor.SatisFiyatiGetir(new DateTime(2024, 3, 5), "C1", "M2"));            // its unit has no factor
        }

        [Fact]
        public void Siparisler() // L8
        {
            Kur(T("LG_001_ITEMS", "LOGICALREF INT, CODE VARCHAR(25)", "1,'M1'", "2,'M2'"),
                T("LG_001_01_ORFLINE", "STOCKREF INT, TRCODE INT, DATE_ DATETIME, AMOUNT FLOAT, SHIPPEDAMOUNT FLOAT, UINFO1 FLOAT, UINFO2 FLOAT, VATMATRAH FLOAT",
                    "1,2,'2024-03-05',10,4,1,12,1000", "1,2,'2024-03-20',5,0,1,1,200", "1,2,'2024-04-05',100,0,1,1,9999",
                    "1,1,'2024-03-07',20,5,1,1,400", "1,1,'2024-03-08',3,3,1,6,90", "2,1,'2024-03-08',50,0,1,1,500"));
            Assert.Equal(125, logo_rapor.siparis_verilen_getir_toplam_anabrm_firma("M1", "001", "01", Bas, Bit));   // 120 + 5
            Assert.Equal(77, logo_rapor.siparis_verilen_getir_bekleyen_anabrm_firma("M1", "001", "01", Bas, Bit));  // 6 x 12 + 5
            Assert.Equal(1200, logo_rapor.siparis_verilen_getir_toplam_nettl_firma("M1", "001", "01", Bas, Bit));
            Assert.Equal(800, logo_rapor.siparis_verilen_getir_bekleyen_nettl_firma("M1", "001", "01", Bas, Bit));  // 600 + 200
            Assert.Equal(38, logo_rapor.siparis_alinan_getir_toplam_anabrm_firma("M1", "001", "01", Bas, Bit));     // 20 + 3 x 6
            Assert.Equal(15, logo_rapor.siparis_alinan_getir_bekleyen_anabrm_firma("M1", "001", "01", Bas, Bit));
            Assert.Equal(490, logo_rapor.siparis_alinan_getir_toplam_nettl_firma("M1", "001", "01", Bas, Bit));
            Assert.Equal(300, logo_rapor.siparis_alinan_getir_bekleyen_nettl_firma("M1", "001", "01", Bas, Bit));   // 400 - 20 x 5 + 0
        }

        // Sales invoice F1 (also a purchase F1): 2 boxes of M1 (12 x 0.5 kg pieces, box 6 kg net,
        // 7 gross), 3 of M2 (SPECODE 02: box of 10 x 0.2 kg; box 1 kg net, 1.5 gross), a LINETYPE 2 line.
        [Fact]
        public void BelgeAgirlikVeHacim() // L9
        {
            const string fis = "LOGICALREF INT, TRCODE INT, FICHENO VARCHAR(20)";
            Kur(T("LG_001_ITEMS", "LOGICALREF INT, SPECODE VARCHAR(10)", "1,''", "2,'02'"),
                T("LG_001_ITMUNITA", "ITEMREF INT, LINENR INT, UNITLINEREF INT, CONVFACT1 FLOAT, CONVFACT2 FLOAT, WEIGHT FLOAT, GROSSWEIGHT FLOAT, VOLUME_ FLOAT, GROSSVOLUME FLOAT",
                    "1,1,1,1,1,0.5,0.6,2,3", "1,2,2,12,1,6,7,20,25", "2,1,3,1,1,1,1.5,4,5", "2,2,4,10,1,0.2,0.25,0.4,0.5"),
                T("LG_001_01_INVOICE", fis, "1,8,'F1'", "2,1,'F1'"),
                T("LG_001_01_STFICHE", fis, "1,8,'I1'", "2,1,'I1'", "3,8,'I2'"),
                T("LG_001_01_ORFICHE", fis, "1,1,'S1'", "2,2,'S1'"),
                T("LG_001_01_STLINE", "STOCKREF INT, INVOICEREF INT, STFICHEREF INT, LINETYPE INT, UOMREF INT, AMOUNT FLOAT, UINFO1 FLOAT, UINFO2 FLOAT",
                    "1,1,1,0,2,2,1,12", "2,1,3,0,3,3,1,1", "1,1,1,2,1,100,0,0", "1,2,2,0,2,1,1,12"),
                T("LG_001_01_ORFLINE", "STOCKREF INT, ORDFICHEREF INT, AMOUNT FLOAT, UINFO1 FLOAT, UINFO2 FLOAT", "1,1,1,1,12", "2,1,2,1,1", "1,2,5,1,1"));
            Assert.Equal(18, logo_rapor.FaturaToplamKgGetir("001", "01", "F1", "8"), 6);                        // 24 x 0.5 + 3 x 10 x 0.2
            Assert.Equal(15, logo_rapor.FaturaToplamKgGetirBirimeBagliNetKg("001", "01", "F1", "8"), 6);       // 2 x 6 + 3 x 1
            Assert.Equal(18.5, logo_rapor.FaturaToplamKgGetirBirimeBagliBrutKg("001", "01", "F1", "8"), 6);     // 2 x 7 + 3 x 1.5
            Assert.Equal(65, logo_rapor.FaturaToplamHacimGetirBirimeBagliBrutHacim("001", "01", "F1", "8"), 6); // 2 x 25 + 3 x 5
            Assert.Equal(52, logo_rapor.FaturaToplamHacimGetirBirimeBagliNetHacim("001", "01", "F1", "8"), 6);  // 2 x 20 + 3 x 4
            Assert.Equal(10, logo_rapor.SiparisToplamKgGetir("001", "01", "S1", "1"), 6);                       // 12 x 0.5 + 2 x 10 x 0.2
            Assert.Equal(12, logo_rapor.IrsaliyeToplamKgGetir("001", "01", "I1", "8"), 6);
            MesajKutulari.Baslat();
            Assert.Equal(0, logo_rapor.FaturaToplamKgGetir("001", "01", "F1", "8,1")); // a list after TRCODE= is bad SQL: 0
            Assert.Single(MesajKutulari.Metinler);
        }
    }
}
