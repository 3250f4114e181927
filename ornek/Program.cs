using System;
using System.Data;
using System.IO;
using Logo_Kutuphanesi;
using NetOpenX50;
using Netsis_Kutuphanesi;
using SqlServerStandIn;

namespace Ornek
{
    // Usage: Ornek.exe FOLDER
    // Calls the libraries as a caller would. SQL Server and Logo Objects are the stand-ins of stubs/:
    // the SQL stand-in is started here on a free port and given a few rows of the Logo tables.
    internal static class Program
    {
        static void Main(string[] args)
        {
            string klasor = args.Length > 0 ? args[0] : Directory.GetCurrentDirectory();
            Directory.CreateDirectory(klasor);

            var yazici = new LogoXmlWriter { Dosyayol = klasor };
            yazici.Ekle_AktarilacakMalzeme(new TXmlMalzeme { Kodu = "M001", Adi = "Vida", Kdv = 18 });
            yazici.Ekle_AktarilacakMalzeme(new TXmlMalzeme { Kodu = "M002", Adi = "Somun", Kdv = 18 });
            yazici.writeXmlMalzeme();
            Console.WriteLine(Path.Combine(klasor, "StokKart.xml"));

            using (var sunucu = new TdsSunucu(0))
            {
                sunucu.Start();
                sunucu.Calistir("CREATE TABLE LG_001_ITEMS (LOGICALREF INT, CODE VARCHAR(25), NAME VARCHAR(50), CARDTYPE INT)");
                sunucu.Calistir("INSERT INTO LG_001_ITEMS VALUES (1, 'M001', 'Vida', 1)");
                sunucu.Calistir("CREATE TABLE LG_001_01_STLINE (STOCKREF INT, IOCODE INT, LINETYPE INT, SOURCEINDEX INT, CANCELLED INT, DATE_ DATETIME, AMOUNT FLOAT, UINFO1 FLOAT, UINFO2 FLOAT)");
                sunucu.Calistir("INSERT INTO LG_001_01_STLINE VALUES (1, 1, 0, 0, 0, '2024-03-05 00:00:00', 10, 1, 12), (1, 4, 0, 0, 0, '2024-03-10 00:00:00', 45, 1, 1)");

                mytype_logo.sqlbaglantiayarla("127.0.0.1," + sunucu.Port, "sa", "sifre", "LOGO");
                mytype_logo.Sirketno = "001";
                mytype_logo.Donemno = "01";
                Console.WriteLine(sqlsorgularım_logo.sqloku_sorgu("SELECT NAME FROM LG_001_ITEMS WHERE CODE = 'M001'", false));
                // 10 boxes of 12 received, 45 pieces issued
                Console.WriteLine(logo_rapor.stok_getir_anabrm("M001", "0", new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), false));

                var lobjects = new lobjectsdll { unity = new UnityObjects.UnityApplication() };
                var satirlar = new DataTable();
                satirlar.Columns.Add("KOD");
                satirlar.Columns.Add("MIKTAR", typeof(double));
                satirlar.Columns.Add("FIYAT", typeof(double));
                satirlar.Rows.Add("M001", 5, 12.5);
                Console.WriteLine(lobjects.depo_fisi_ekleme_lobject_anabirim(11, DateTime.Now, "B-1", "", 0, "Ornek fis", satirlar, false, false));
            }

            // Netsis: SirketAc creates the kernel from its CLSID, which only Windows can do, so the
            // caller's part of the host is the NetOpenX50 stand-in's company.
            var kernel = new Kernel();
            NetOpenIslemleri.kernel = kernel;
            NetOpenIslemleri.sirket = kernel.yeniSirket(TVTTipi.vtMSSQL, "NETSIS", "TEMELSET", "", "NETSIS", "sifre", 0);
            // Columns: 0 stock code, 1 quantity, 3 unit multiplier, 4 unit index, 5 price, 6-11 discounts, 12 payment days.
            var kalemler = new DataTable();
            for (int i = 0; i < 14; i++) kalemler.Columns.Add("K" + i);
            kalemler.Rows.Add("M001", "2", "", "1", "1", "10", "0", "0", "0", "0", "0", "0", "30");
            Console.WriteLine(NetOpenIslemleri.faturaKaydet("120.01.001", DateTime.Today, DateTime.Today, "", "", "A", "", "Ornek fatura", 1, kalemler,
                0, 0, 0, "", "", true, true, false, false));
            NetOpenIslemleri.SirketKapat(true);
        }
    }
}
