using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Logo_Kutuphanesi;
using Xunit;

namespace Kutuphaneler.Tests
{
    public class LogoXmlWriterTests
    {
        static string YeniKlasor()
        {
            string klasor = Path.Combine(Path.GetTempPath(), "logoxml_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(klasor);
            return klasor;
        }

        [Fact]
        public void MalzemelerStokKartDosyasinaYazilir()
        {
            var yazici = new LogoXmlWriter { Dosyayol = YeniKlasor() };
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
            Assert.Equal("869", birim.Element("BARCODE_LIST").Element("BARCODE").Element("BARCODE").Value);
            // No unit set code: neither UNITSET_CODE nor UNITS is written.
            Assert.Null(kartlar[1].Element("UNITSET_CODE"));
            Assert.Null(kartlar[1].Element("UNITS"));
        }
    

        [Fact]
        public void BosKuyrukYalnizKokuYazar_NullListeMesajVerir()
        {
            var yazici = new LogoXmlWriter { Dosyayol = YeniKlasor() };
            yazici.writeXmlMalzeme();
            var kok = XDocument.Load(Path.Combine(yazici.Dosyayol, "StokKart.xml")).Root;
            Assert.Equal("ITEMS", kok.Name.LocalName);
            Assert.Empty(kok.Elements());

            MesajKutulari.Baslat();
            yazici.AktarilacakCariler = null;
            yazici.writeXmlCari();
            Assert.Contains(MesajKutulari.Metinler, m => m.StartsWith("Logo Xml Oluşturma Hatası: Object reference"));
        }
    }
}
