using System;
using System.IO;
using Logo_Kutuphanesi;

namespace Ornek
{
    // Usage: Ornek.exe FOLDER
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
        }
    }
}
