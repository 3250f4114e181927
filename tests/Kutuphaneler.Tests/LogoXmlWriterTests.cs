/*
 * Builds LogoXmlWriter objects, queues records through the Ekle_ methods, calls the matching write
 * method, then loads the written XML and checks element names, values and which elements are left
 * out. Dosyayol is used three ways: as a folder for the stock, account and price files, as a full
 * file path for orders, invoices and dispatches, and as a prefix that the other slip writers
 * append a fixed name to. Numbers come out with two decimals and a dot, and note and address text
 * comes out upper-cased. The Yaz helper fails any write that shows a message box.
 */
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Logo_Kutuphanesi;
using Xunit;

namespace Kutuphaneler.Tests
{
    public class LogoXmlWriterTests
    {
        /// <summary>
        /// Each call creates a new, uniquely named temporary folder, so files from other tests
        /// never affect a check such as the empty-folder one.
        /// </summary>
        static string YeniKlasor()
        {
            string klasor = Path.Combine(Path.GetTempPath(), "logoxml_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(klasor);
            return klasor;
        }

        // Runs a write method with message boxes watched, checks that it showed none, reads the file.
        static XElement Yaz(Action yaz, string dosya)
        {
            // Watching starts just before the write, so only this call's boxes are checked. A
            // writer that catches an error shows a box instead of throwing, as writeXmlCari does
            // below, so Assert.Empty is what turns such failures into test failures.
            MesajKutulari.Baslat();
            yaz();
            Assert.Empty(MesajKutulari.Metinler);
            return XDocument.Load(dosya).Root;
        }

        // The values of the named children of e, null for a missing one.
        static string[] Degerler(XElement e, params string[] adlar) => adlar.Select(a => e.Element(a)?.Value).ToArray();

        /// <summary>
        /// The cash slip test reads hour 14 and minute 35 back from this value. The slip tests
        /// expect its date as day.month.year.
        /// </summary>
        static readonly DateTime Gun = new DateTime(2026, 3, 5, 14, 35, 0);

        [Fact]
        public void MalzemelerStokKartDosyasinaYazilir()
        {
            var yazici = new LogoXmlWriter { Dosyayol = YeniKlasor() };
            // Ekle_AktarilacakMalzeme returns the queue index of the added card: 0 for the first,
            // 1 for the second. Kdv 18 is written as "18.00" and the weight 1.5 as "1.50".
            Assert.Equal(0, yazici.Ekle_AktarilacakMalzeme(new TXmlMalzeme { Kodu = "M1", Adi = "Vida", Kdv = 18, Birimsetikodu = "05", Birim1_kodu = "ADET", Birim1_agirlik = 1.5, Birim1_barkodu = "869" }));
            Assert.Equal(1, yazici.Ekle_AktarilacakMalzeme(new TXmlMalzeme { Kodu = "M2", Adi = "Somun" }));
            yazici.writeXmlMalzeme();

            var kok = XDocument.Load(Path.Combine(yazici.Dosyayol, "StokKart.xml")).Root;
            var kartlar = kok.Elements("ITEM").ToList();
            Assert.Equal(new[] { "M1", "M2" }, kartlar.Select(k => k.Element("CODE").Value));
            Assert.Equal("18.00", kartlar[0].Element("RETURNVAT").Value);
            var birim = kartlar[0].Element("UNITS").Element("UNIT");
            Assert.Equal("ADET", birim.Element("UNIT_CODE").Value);
            Assert.Equal("1.50", birim.Element("WEIGHT").Value);
            // The barcode value sits in BARCODE inside BARCODE inside BARCODE_LIST.
            Assert.Equal("869", birim.Element("BARCODE_LIST").Element("BARCODE").Element("BARCODE").Value);
            // No unit set code: neither UNITSET_CODE nor UNITS is written.
            Assert.Null(kartlar[1].Element("UNITSET_CODE"));
            Assert.Null(kartlar[1].Element("UNITS"));
        }
    

        [Fact]
        public void BosKuyrukYalnizKokuYazar_NullListeMesajVerir()
        {
            var yazici = new LogoXmlWriter { Dosyayol = YeniKlasor() };
            // With nothing queued, the stock card file is still written, holding only the ITEMS
            // root.
            yazici.writeXmlMalzeme();
            var kok = XDocument.Load(Path.Combine(yazici.Dosyayol, "StokKart.xml")).Root;
            Assert.Equal("ITEMS", kok.Name.LocalName);
            Assert.Empty(kok.Elements());

            MesajKutulari.Baslat();
            // A null list makes writeXmlCari fail inside. It shows the exception message after its
            // fixed prefix and returns normally instead of throwing.
            yazici.AktarilacakCariler = null;
            yazici.writeXmlCari();
            Assert.Contains(MesajKutulari.Metinler, m => m.StartsWith("Logo Xml Oluşturma Hatası: Object reference"));
        }

        [Fact]
        public void CarilerCariKartDosyasinaYazilir_AdresIkiyeBolunur()
        {
            var yazici = new LogoXmlWriter { Dosyayol = YeniKlasor() };
            // Sixty lower-case letters come out upper-cased and split after 49 characters, which
            // leaves 11 for ADDRESS2.
            yazici.Ekle_AktarilacakCari(new TXmlCari { Kodu = "C1", Adres = new string('a', 60) });
            var cari = Yaz(yazici.writeXmlCari, Path.Combine(yazici.Dosyayol, "CariKart.xml")).Element("AR_AP");
            Assert.Equal("C1", cari.Element("CODE").Value);
            Assert.Equal(new string('A', 49), cari.Element("ADDRESS1").Value);
            Assert.Equal(new string('A', 11), cari.Element("ADDRESS2").Value);
        }

        [Fact]
        public void SatisVeAlisFiyatlariNoktaliVeAyGunYilTarihleYazilir()
        {
            var yazici = new LogoXmlWriter { Dosyayol = YeniKlasor() };
            var fiyat = new TXmlFiyat { Fiyat = 12.5, KdvDahil = true, Baslangictarihi = new DateTime(2026, 1, 2), Bitistarihi = new DateTime(2026, 12, 31) };
            yazici.Ekle_AktarilacakSatisFiyati(fiyat);
            yazici.Ekle_AktarilacakAlisFiyati(new TXmlFiyat { Fiyat = 3 });
            var kultur = Thread.CurrentThread.CurrentCulture;
            // Under tr-TR, 12.5 would normally format as "12,5", so the expected "12.50" shows
            // that the writer's number format ignores the thread culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR"); // comma decimals
            try
            {
                var satis = Yaz(yazici.writeXmlSatisFiyat, Path.Combine(yazici.Dosyayol, "SatisFiyat.xml"));
                var alis = Yaz(yazici.writeXmlAlisFiyat, Path.Combine(yazici.Dosyayol, "AlisFiyat.xml"));
                Assert.Equal("ITEM_SALES_PRICE", satis.Name.LocalName);
                // KdvDahil true is written as "1". The start and end dates come out
                // month.day.year, unlike the day.month.year of the slip dates.
                Assert.Equal(new[] { "12.50", "1", "01.02.2026", "12.31.2026" }, Degerler(satis.Element("PRICE_RECORD"), "PRICE", "VAT_INCL", "DATE_STARTED", "DATE_ENDED"));
                Assert.Equal("ITEM_PURCHASE_PRICE", alis.Name.LocalName);
                // With KdvDahil false no VAT_INCL element is written, and the whole price 3 still
                // gets two decimals.
                Assert.Equal(new[] { "3.00", null }, Degerler(alis.Element("PRICE_RECORD"), "PRICE", "VAT_INCL"));
            }
            finally { Thread.CurrentThread.CurrentCulture = kultur; }
        }

        // TYPE and TOTAL of a slip's TRANSACTION lines, e.g. "2:9.00".
        static string[] Satirlar(XElement fis) =>
            fis.Element("TRANSACTIONS").Elements("TRANSACTION").Select(t => t.Element("TYPE").Value + ":" + t.Element("TOTAL").Value).ToArray();

        [Fact]
        public void SiparisSiraliIskontolarVeRezervasyonlaYazilir()
        {
            string dosya = Path.Combine(YeniKlasor(), "siparis.xml");
            var yazici = new LogoXmlWriter { Dosyayol = dosya };
            // Rezerver true gives the line a RESERVE_DATE equal to the order date.
            var siparis = new TXmlSiparis { SiparisNo = "S1", Tarih = Gun, Aciklama = "acele", Rezerver = true };
            siparis.Kalemler.Add(new SiparisKalem { MalzemeKodu = "M1", Fiyat = 25, Brut = 100, Isk1 = 10, Isk2 = 10, Isk3 = 10, SatirOdemeKodu = "30G" });
            yazici.Ekle_AktarilacakSatisSiparisi(siparis);
            var kok = Yaz(() => yazici.writeXmlSatisSiparisi(true), dosya);

            Assert.Equal("SALES_ORDERS", kok.Name.LocalName);
            var fis = kok.Element("ORDER_SLIP");
            Assert.Equal(new[] { "05.03.2026", "ACELE" }, Degerler(fis, "DATE", "NOTES1"));
            // The three discounts apply one after another: 10% of 100 is 10.00, 10% of the
            // remaining 90 is 9.00, and 10% of 81 is 8.10. Each is a TYPE 2 line after the TYPE 0
            // item line.
            Assert.Equal(new[] { "0:100.00", "2:10.00", "2:9.00", "2:8.10" }, Satirlar(fis));
            var satirlar = fis.Element("TRANSACTIONS").Elements("TRANSACTION").ToList();
            Assert.Equal(new[] { "25.00", "05.03.2026", "30G" }, Degerler(satirlar[0], "PRICE", "RESERVE_DATE", "PAYMENT_CODE"));
            // In an order, the discount lines carry MASTER_CODE 1, 2 and 3 in order.
            Assert.Equal(new[] { "1", "2", "3" }, satirlar.Skip(1).Select(s => s.Element("MASTER_CODE").Value));
        }

        [Fact]
        public void FaturaIrsaliyesiVeSirasizIskontolarlaYazilir()
        {
            string dosya = Path.Combine(YeniKlasor(), "fatura.xml");
            var yazici = new LogoXmlWriter { Dosyayol = dosya };
            var fatura = new TXmlFatura { Tur = 8, No = "F1", Tarih = Gun, OdemeKodu = "P", GenelVade = "V", Aciklama = "" };
            fatura.Kalemler.Add(new FaturaKalem { MalzemeKodu = "M1", Brut = 100, Isk1 = 10, Isk2 = 10, Isk3 = 10 });
            yazici.Ekle_AktarilacakFatura(fatura);
            var kok = Yaz(() => yazici.writeXmlFatura(false), dosya);

            Assert.Equal("SALES_INVOICES", kok.Name.LocalName);
            var fat = kok.Element("INVOICE");
            // OdemeKodu and GenelVade are each written as a PAYMENT_CODE element, in that order.
            Assert.Equal(new[] { "P", "V" }, fat.Elements("PAYMENT_CODE").Select(e => e.Value));
            // The invoice also holds a DISPATCH whose INVOICE_NUMBER is the invoice's No.
            Assert.Equal("F1", fat.Element("DISPATCHES").Element("DISPATCH").Element("INVOICE_NUMBER").Value);
            Assert.Equal(new[] { "0:100.00", "2:10.00", "2:9.00", "2:8.10" }, Satirlar(fat));
            // Invoice discount lines have the same amounts as the order's but carry no
            // MASTER_CODE.
            Assert.DoesNotContain(fat.Descendants("TRANSACTION"), t => t.Element("TYPE").Value == "2" && t.Element("MASTER_CODE") != null);
        }

        /// <summary>
        /// Types 1 and 6 give the PURCHASE_DISPATCHES root and types 3 and 8 give SALES_DISPATCHES.
        /// Of these four, RET_COST_TYPE appears only for 6 and 3.
        /// </summary>
        [Theory]
        [InlineData(1, "PURCHASE_DISPATCHES", false)]
        [InlineData(6, "PURCHASE_DISPATCHES", true)]
        [InlineData(3, "SALES_DISPATCHES", true)]
        [InlineData(8, "SALES_DISPATCHES", false)]
        public void IrsaliyeKokuTurdenSecilir(int tur, string kokAdi, bool iadeMaliyeti)
        {
            string dosya = Path.Combine(YeniKlasor(), "irsaliye.xml");
            var yazici = new LogoXmlWriter { Dosyayol = dosya };
            var irsaliye = new TXmlIrsaliye { Tur = tur, No = "I1", Tarih = Gun, Aciklama = "" };
            irsaliye.Kalemler.Add(new FaturaKalem { MalzemeKodu = "M1", Brut = 100, Isk1 = 10, Isk2 = 10, Isk3 = 10 });
            yazici.Ekle_AktarilacakIrsaliye(irsaliye);
            var kok = Yaz(() => yazici.writeXmlIrsaliye(true), dosya);

            Assert.Equal(kokAdi, kok.Name.LocalName);
            var fis = kok.Element("DISPATCH");
            Assert.Equal(new[] { "0:100.00", "2:10.00", "2:9.00", "2:8.10" }, Satirlar(fis));
            Assert.Equal(iadeMaliyeti, fis.Descendants("RET_COST_TYPE").Any());
        }

        [Fact]
        public void CariHesapFisiBorcAlacakYonuVeDovizleYazilir()
        {
            string onek = Path.Combine(YeniKlasor(), "fis");
            // Here Dosyayol is a prefix, so the writer creates "fis_CariHesapFis.xml" in the new
            // folder.
            var yazici = new LogoXmlWriter { Dosyayol = onek };
            var fis = new TXmlCariHesapFis { Tarih = Gun, CariKodu = "C1" };
            fis.Kalemler.Add(new CariHesapFisKalemi { Carikodu = "C1", ToplamBorc = 100, Vade = new DateTime(2026, 4, 5) });
            fis.Kalemler.Add(new CariHesapFisKalemi { Carikodu = "C2", ToplamAlacak = 300, DovizTipi = 1, DovizKuru = 1.5, ToplamDovizliAlacak = 200 });
            yazici.Ekle_AktarilacakCariHesapFisi(fis);
            var kok = Yaz(yazici.writeXmlCariHesapFisi, onek + "_CariHesapFis.xml");

            Assert.Equal("C1", kok.Element("ARP_VOUCHER").Element("ARP_CODE").Value);
            var satirlar = kok.Descendants("TRANSACTION").ToList();
            // A debit-only line gets SIGN 0 and a DEBIT element, with no CREDIT element.
            Assert.Equal(new[] { "0", "100.00", null }, Degerler(satirlar[0], "SIGN", "DEBIT", "CREDIT"));
            // A credit-only line gets SIGN 1 and a CREDIT element, and its foreign-currency amount
            // goes to TC_AMOUNT.
            Assert.Equal(new[] { "1", "300.00", null, "200.00" }, Degerler(satirlar[1], "SIGN", "CREDIT", "DEBIT", "TC_AMOUNT"));
            // The payment's DATE comes from the line's Vade and PROCDATE from the slip date. The
            // first line's payment has no TOTAL, while the second line's TOTAL is its foreign
            // amount at rate 1.50.
            Assert.Equal(new[] { "05.04.2026", "05.03.2026", "0", null }, Degerler(satirlar[0].Descendants("PAYMENT").Single(), "DATE", "PROCDATE", "SIGN", "TOTAL"));
            Assert.Equal(new[] { "1", "1", "1.50", "200.00" }, Degerler(satirlar[1].Descendants("PAYMENT").Single(), "SIGN", "TRCURR", "TRRATE", "TOTAL"));
        }

        [Fact]
        public void KasaFisiSaatVeAlacakTutariylaYazilir()
        {
            string onek = Path.Combine(YeniKlasor(), "kasa");
            var yazici = new LogoXmlWriter { Dosyayol = onek };
            yazici.Ekle_AktarilacakKasaFisi(new TXmlKasaFisi { CariKodu = "C1", Tarih = Gun, Tutar = 1234.5 });
            var fis = Yaz(yazici.writeXmlKasaFisi, onek + "_KasaIslemleri.xml").Element("SD_TRANSACTION");

            // HOUR and MINUTE are taken from the time of day in Tarih, and 1234.5 becomes
            // "1234.50" with no thousands separator.
            Assert.Equal(new[] { "05.03.2026", "14", "35", "1234.50" }, Degerler(fis, "DATE", "HOUR", "MINUTE", "AMOUNT"));
            // The same amount is written again as CREDIT of the attached account line.
            Assert.Equal("1234.50", fis.Element("ATTACHMENT_ARP").Element("TRANSACTION").Element("CREDIT").Value);
        }

        [Fact]
        public void MalzemeFisiSatirlariylaYazilir()
        {
            // The trailing separator makes the prefix a folder, so the file lands inside it as
            // MalzemeFisleri.xml.
            string onek = YeniKlasor() + Path.DirectorySeparatorChar;
            var yazici = new LogoXmlWriter { Dosyayol = onek };
            var fis = new TXmlMalzemeFisi { Tur = 11, No = "MF1", Tarih = Gun, Aciklama = "fire", ToplamTutar = 7.5 };
            fis.Kalemler.Add(new FaturaKalem { MalzemeKodu = "M1", Miktar = 2.5, Birimkodu = "ADET", MalzemeMuhasebeHesabi = "150", Brut = 7.5 });
            yazici.Ekle_AktarilacakMalzemeFisi(fis);
            var kok = Yaz(yazici.writeXmlMalzemeFisi, onek + "MalzemeFisleri.xml");

            Assert.Equal("MATERIAL_SLIPS", kok.Name.LocalName);
            var slip = kok.Element("SLIP");
            // Tur is written unchanged as TYPE, ToplamTutar as TOTAL_NET, and the note upper-cased
            // as FOOTNOTE1.
            Assert.Equal(new[] { "05.03.2026", "11", "7.50", "FIRE" }, Degerler(slip, "DATE", "TYPE", "TOTAL_NET", "FOOTNOTE1"));
            var satir = slip.Element("TRANSACTIONS").Element("TRANSACTION");
            Assert.Equal(new[] { "M1", "2.50", "ADET", "150" }, Degerler(satir, "ITEM_CODE", "QUANTITY", "UNIT_CODE", "GL_CODE1"));
        }

        [Fact]
        public void BosListelerDosyaYazmaz()
        {
            string klasor = YeniKlasor();
            var yazici = new LogoXmlWriter { Dosyayol = Path.Combine(klasor, "bos") };
            MesajKutulari.Baslat();
            yazici.writeXmlSatisSiparisi(true);
            yazici.writeXmlFatura(true);
            yazici.writeXmlIrsaliye(true);
            yazici.writeXmlCariHesapFisi();
            yazici.writeXmlKasaFisi();
            yazici.writeXmlMalzemeFisi();
            // Unlike writeXmlMalzeme, these six writers create no file for an empty queue, and
            // they show no box.
            Assert.Empty(Directory.GetFiles(klasor));
            Assert.Empty(MesajKutulari.Metinler);
        }

        [Fact]
        public void BosKodlarOgelerinDisindaKalir()
        {
            string klasor = YeniKlasor();
            // All three writers share the path "x": the order goes to x itself, and the others to
            // x followed by their fixed suffix.
            var yazici = new LogoXmlWriter { Dosyayol = Path.Combine(klasor, "x") };
            var siparis = new TXmlSiparis { SiparisNo = "S1", Aciklama = "" };
            siparis.Kalemler.Add(new SiparisKalem { MalzemeKodu = "M1" });
            yazici.Ekle_AktarilacakSatisSiparisi(siparis);
            var malzemeFisi = new TXmlMalzemeFisi { No = "MF1", Aciklama = "" };
            malzemeFisi.Kalemler.Add(new FaturaKalem { MalzemeKodu = "M1" });
            yazici.Ekle_AktarilacakMalzemeFisi(malzemeFisi);
            var cariFis = new TXmlCariHesapFis { No = "CH1" };
            cariFis.Kalemler.Add(new CariHesapFisKalemi { Carikodu = "C1" });
            yazici.Ekle_AktarilacakCariHesapFisi(cariFis);

            var siparisSatiri = Yaz(() => yazici.writeXmlSatisSiparisi(false), yazici.Dosyayol).Descendants("TRANSACTION").Single();
            // A line with no payment code and no reservation gets neither PAYMENT_CODE nor
            // RESERVE_DATE.
            Assert.Equal(new string[2], Degerler(siparisSatiri, "PAYMENT_CODE", "RESERVE_DATE"));
            var fisSatiri = Yaz(yazici.writeXmlMalzemeFisi, yazici.Dosyayol + "MalzemeFisleri.xml").Descendants("TRANSACTION").Single();
            // Empty unit and account codes leave out UNIT_CODE and GL_CODE1.
            Assert.Equal(new string[2], Degerler(fisSatiri, "UNIT_CODE", "GL_CODE1"));
            var cari = Yaz(yazici.writeXmlCariHesapFisi, yazici.Dosyayol + "_CariHesapFis.xml").Element("ARP_VOUCHER");
            Assert.Null(cari.Element("SALESMAN_CODE"));
            var satir = cari.Element("TRANSACTIONS").Element("TRANSACTION");
            // The exact list of children shows that DEBIT, CREDIT and the other empty fields are
            // omitted, and it also fixes the order of the fields that remain.
            Assert.Equal(new[] { "ARP_CODE", "MODULENR", "SIGN", "DOC_NUMBER", "PAYMENT_LIST" }, satir.Elements().Select(e => e.Name.LocalName));
            Assert.Equal("1", satir.Element("SIGN").Value); // neither side positive: the credit sign
        }
    }
}
