/*
 * Plain data records with settable properties and no logic: cards for materials, accounts and
 * prices, and documents built from a header and a list of lines. Invoices, waybills and material
 * slips share one header type with FaturaKalem lines, while an order has its own header with
 * SiparisKalem lines, and account and cash slips stand apart. Line lists start empty and a few
 * codes start as "". Every other text is null, every number 0 and every date DateTime.MinValue
 * until a caller sets it.
 */
using System;
using System.Collections.Generic;

namespace Logo_Kutuphanesi
{
    // The records that LogoXmlWriter queues and writes, with the members its write methods read.
    // A text that a write method compares with "" starts as "", so an unset code leaves its block out.

    public class TXmlMalzeme
    {
        public int Cardtype { get; set; }
        public string Kodu { get; set; }
        public string Adi { get; set; }
        public string Ozelkodu { get; set; }
        public string Ozelkodu2 { get; set; }
        public string Ozelkodu3 { get; set; }
        public string GrupKodu { get; set; }
        /// <summary>
        /// Three separate VAT rates with no link between them; the example caller sets only Kdv, so
        /// Aliskdv and SatisKdv stay 0 there.
        /// </summary>
        public double Aliskdv { get; set; }
        public double SatisKdv { get; set; }
        public double Kdv { get; set; }
        public string Birimsetikodu { get; set; } = "";
        /// <summary>
        /// Each of the three unit groups has the same ten members; in each, the unit code and
        /// barcode start as "" while the volume and weight codes start as null.
        /// </summary>
        public string Birim1_kodu { get; set; } = "";
        public double Birim1_hacim { get; set; }
        public double Birim1_agirlik { get; set; }
        public double Birim1_bruthacim { get; set; }
        public double Birim1_brutagirlik { get; set; }
        /// <summary>
        /// The two conversion factors are stored as given, 0 when unset; nothing here checks them
        /// or relates them to the other units.
        /// </summary>
        public double Birim1_cevrim1 { get; set; }
        public double Birim1_cevrim2 { get; set; }
        public string Birim1_hacimkodu { get; set; }
        public string Birim1_agirlikkodu { get; set; }
        public string Birim1_barkodu { get; set; } = "";
        public string Birim2_kodu { get; set; } = "";
        public double Birim2_hacim { get; set; }
        public double Birim2_agirlik { get; set; }
        public double Birim2_bruthacim { get; set; }
        public double Birim2_brutagirlik { get; set; }
        public double Birim2_cevrim1 { get; set; }
        public double Birim2_cevrim2 { get; set; }
        public string Birim2_hacimkodu { get; set; }
        public string Birim2_agirlikkodu { get; set; }
        public string Birim2_barkodu { get; set; } = "";
        public string Birim3_kodu { get; set; } = "";
        public double Birim3_hacim { get; set; }
        public double Birim3_agirlik { get; set; }
        public double Birim3_bruthacim { get; set; }
        public double Birim3_brutagirlik { get; set; }
        public double Birim3_cevrim1 { get; set; }
        public double Birim3_cevrim2 { get; set; }
        public string Birim3_hacimkodu { get; set; }
        public string Birim3_agirlikkodu { get; set; }
        public string Birim3_barkodu { get; set; } = "";
    }

    /// <summary>
    /// No member has an initializer, so every unset text here is null rather than "", and Cardtype
    /// is 0.
    /// </summary>
    public class TXmlCari
    {
        public int Cardtype { get; set; }
        public string Kodu { get; set; }
        public string Adi { get; set; }
        public string Adres { get; set; }
        public string Il { get; set; }
        public string Ilce { get; set; }
        public string Ulke { get; set; }
        public string Tel { get; set; }
        public string Fax { get; set; }
        public string VergiDairesi { get; set; }
        public string Vergino { get; set; }
        public string GrupKodu { get; set; }
        public string Ozelkodu { get; set; }
        public string Ozelkodu2 { get; set; }
        public string Ozelkodu3 { get; set; }
        public string Yetkikodu { get; set; }
    }

    public class TXmlFiyat
    {
        public string Kodu { get; set; }
        public string MalzemeKodu { get; set; }
        public string Birimkodu { get; set; }
        /// <summary>
        /// Fiyat is stored as given; KdvDahil, false by default, is only a flag beside it, and
        /// nothing here converts the price.
        /// </summary>
        public double Fiyat { get; set; }
        public bool KdvDahil { get; set; }
        /// <summary>
        /// Both dates are DateTime.MinValue until set, and nothing here checks that the start comes
        /// before the end.
        /// </summary>
        public DateTime Baslangictarihi { get; set; }
        public DateTime Bitistarihi { get; set; }
    }

    // The line of orders, invoices, waybills and material slips.
    public class TXmlKalem
    {
        public string Stkod { get; set; }
        public string MalzemeKodu { get; set; }
        public string Birimkodu { get; set; } = "";
        public double Miktar { get; set; }
        public double Fiyat { get; set; }
        public double Brut { get; set; }
        public double KdvOrani { get; set; }
        public double Cevrim1 { get; set; }
        public double Cevrim2 { get; set; }
        public int Ambar { get; set; }
        /// <summary>
        /// Six discount values, each 0 by default; nothing here bounds them or combines them into a
        /// net price.
        /// </summary>
        public double Isk1 { get; set; }
        public double Isk2 { get; set; }
        public double Isk3 { get; set; }
        public double Isk4 { get; set; }
        public double Isk5 { get; set; }
        public double Isk6 { get; set; }
        public string SatirOdemeKodu { get; set; } = "";
        /// <summary>
        /// MalzemeMuhasebeHesabi starts as "", but MalzemeKdvHesabi below has no initializer and
        /// starts as null.
        /// </summary>
        public string MalzemeMuhasebeHesabi { get; set; } = "";
        public string MalzemeKdvHesabi { get; set; }
    }

    /// <summary>
    /// SiparisKalem and FaturaKalem add no members; they only give order lines and other document
    /// lines distinct types, so a list of one can't be passed as a list of the other.
    /// </summary>
    public class SiparisKalem : TXmlKalem { }

    public class FaturaKalem : TXmlKalem { }

    // The header that invoices, waybills and material slips share.
    public class TXmlFis
    {
        public int Tur { get; set; }
        public string No { get; set; }
        public DateTime Tarih { get; set; }
        public string BelgeNo { get; set; }
        public string OzelKodu { get; set; }
        public string Aciklama { get; set; }
        public int Ambar { get; set; }
        /// <summary>
        /// A stored total that nothing here computes from Kalemler; it holds whatever the caller
        /// sets.
        /// </summary>
        public double ToplamTutar { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new header can take lines at once; invoices, waybills and
        /// material slips all hold FaturaKalem lines through it.
        /// </summary>
        public List<FaturaKalem> Kalemler { get; set; } = new List<FaturaKalem>();
    }

    /// <summary>
    /// Adds the account, payment and due-date members; GenelVade alone starts as "".
    /// </summary>
    public class TXmlFatura : TXmlFis
    {
        public string CariKodu { get; set; }
        public string CariHesapMuhasebeKodu { get; set; }
        public string StKodu { get; set; }
        public string OdemeKodu { get; set; }
        public string GenelVade { get; set; } = "";
    }

    public class TXmlIrsaliye : TXmlFis
    {
        public string CariKodu { get; set; }
        public string CariHesapMuhasebeKodu { get; set; }
        public string StKodu { get; set; }
        public string GenelVade { get; set; } = "";
    }

    public class TXmlMalzemeFisi : TXmlFis { }

    /// <summary>
    /// Does not derive from TXmlFis: it repeats the header members under its own names (SiparisNo
    /// rather than No), adds Durum and Rezerver, and holds SiparisKalem lines, so it can't be
    /// handled as a TXmlFis.
    /// </summary>
    public class TXmlSiparis
    {
        public string SiparisNo { get; set; }
        public DateTime Tarih { get; set; }
        public string BelgeNo { get; set; }
        public string CariKodu { get; set; }
        public string CariHesapMuhasebeKodu { get; set; }
        public string OzelKodu { get; set; }
        public string StKodu { get; set; }
        public string OdemeKodu { get; set; }
        public string GenelVade { get; set; } = "";
        public string Aciklama { get; set; }
        public int Durum { get; set; }
        public int Ambar { get; set; }
        public bool Rezerver { get; set; }
        public double ToplamTutar { get; set; }
        public List<SiparisKalem> Kalemler { get; set; } = new List<SiparisKalem>();
    }

    /// <summary>
    /// Debit and credit, plain and foreign-currency, are separate fields, all 0 by default; nothing
    /// here derives one from another through DovizKuru.
    /// </summary>
    public class CariHesapFisKalemi
    {
        public string Carikodu { get; set; }
        public string Bankakodu { get; set; }
        public string BelgeNo { get; set; }
        public string SatirAciklama { get; set; }
        public string OdemePlanKodu { get; set; }
        public DateTime Vade { get; set; }
        public double ToplamBorc { get; set; }
        public double ToplamAlacak { get; set; }
        public int DovizTipi { get; set; }
        public double DovizKuru { get; set; }
        public double ToplamDovizliBorc { get; set; }
        public double ToplamDovizliAlacak { get; set; }
    }

    /// <summary>
    /// Unlike TXmlFis, this header has Type rather than Tur and its own list of CariHesapFisKalemi
    /// lines, empty at first.
    /// </summary>
    public class TXmlCariHesapFis
    {
        public int Type { get; set; }
        public string No { get; set; }
        public DateTime Tarih { get; set; }
        public string MakbuzNo { get; set; }
        public string CariKodu { get; set; }
        public string CariMuhasebeKodu { get; set; }
        public string Bankakodu { get; set; }
        public string BankaMuhasebekodu { get; set; }
        public string PlasiyerKodu { get; set; }
        public string Aciklama { get; set; }
        public List<CariHesapFisKalemi> Kalemler { get; set; } = new List<CariHesapFisKalemi>();
    }

    /// <summary>
    /// A single-amount slip with no line list: one Tutar and one SatirAciklamasi describe the whole
    /// entry.
    /// </summary>
    public class TXmlKasaFisi
    {
        public int Type { get; set; }
        public string No { get; set; }
        public DateTime Tarih { get; set; }
        public string Makbuzno { get; set; }
        public string Kasakodu { get; set; }
        public string Kasamuhasebekodu { get; set; }
        public string CariKodu { get; set; }
        public string CariMuhasebeKodu { get; set; }
        public string PlasiyerKodu { get; set; }
        public string Aciklama { get; set; }
        public string SatirAciklamasi { get; set; }
        public double Tutar { get; set; }
    }
}
