// Stand-in for the NetOpenX50 COM server (Netsis), which is a host program and is not rebuilt.
// Only the types and members that Netsis_Kutuphanesi calls: objects keep what was set on them, and
// what is saved is recorded on the Kernel (Faturalar, Cariler, Stoklar, Kurlar, KasaIslemleri,
// CekSenetKayitlari) so that a caller can read back what a job sent. Every class that the library
// releases with Marshal.ReleaseComObject derives from the import-flagged ComNesne (ComNesne.il) and
// registers an object-creation callback, so that Mono treats its objects as COM objects.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NetOpenX50
{
    public enum TVTTipi { vtMSSQL }
    public enum TFaturaTip { ftSFat, ftAFat, ftSSip, ftSIrs, ftAIrs, ftSAIrs, ftAmbarG, ftAmbarC, ftLokalDepo }
    public enum TFaturaTipi { ft_Acik, ft_Bos, ft_Iade, ft_YurtIci }
    public enum TFatKalemIskTipi { fkitOran }
    public enum TAmbarHarTur { htUretim, htDepolar, htDevir, htKonsinye, htMuhtelif }
    public enum TCikisYeri { cyStokKod, cyAnaMalGrp, cyMasrafMer, cySerbest }
    public enum TCekSenType { csMCEK, csMSEN }
    public enum TCekSenetEvrakKaydetmeTipi { ektCekSenAlma, ektParcaliTahsilat }
    public enum TKasaIslem { tkCariOdeme }

    // The managed object behind the IUnknown that the creation callbacks hand to Mono.
    [ComVisible(true)]
    internal class ComKabuk { }

    public class Kernel : ComNesne
    {
        static Kernel() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new ComKabuk())); }

        public List<Fatura> Faturalar { get; } = new List<Fatura>();
        public List<Cari> Cariler { get; } = new List<Cari>();
        public List<Stok> Stoklar { get; } = new List<Stok>();
        public List<Kur> Kurlar { get; } = new List<Kur>();
        public List<Kasa> KasaIslemleri { get; } = new List<Kasa>();
        public List<CekSenetAna> CekSenetKayitlari { get; } = new List<CekSenetAna>();
        public bool KutuphaneSerbest { get; private set; }
        readonly Dictionary<string, int> sayaclar = new Dictionary<string, int>();

        /// <summary>
        /// Only stores its arguments on a new Sirket; no database is opened and the user and
        /// password are never checked, whereas NetOpenX50 logs into the company here and fails on a
        /// wrong login.
        /// </summary>
        public Sirket yeniSirket(TVTTipi vtTipi, string sirketAdi, string vtKullanici, string vtSifre, string netsisKullanici, string netsisSifre, int sube)
        { return new Sirket { VTTipi = vtTipi, SirketAdi = sirketAdi, VTKullanici = vtKullanici, VTSifre = vtSifre, NetsisKullanici = netsisKullanici, NetsisSifre = netsisSifre, Sube = sube }; }
        public Fatura yeniFatura(Sirket sirket, TFaturaTip tip) { return new Fatura(this, tip); }
        public Cari yeniCari(Sirket sirket) { return new Cari(this); }
        public Stok yeniStok(Sirket sirket) { return new Stok(this); }
        public Kur yeniKur(Sirket sirket) { return new Kur(this); }
        public Kasa yeniKasa(Sirket sirket) { return new Kasa(this); }
        public CekSenetAna yeniCekSenAna(Sirket sirket, TCekSenType tip) { return new CekSenetAna(this, tip); }
        /// <summary>
        /// Only sets KutuphaneSerbest, and the kernel's lists and counters stay usable afterwards,
        /// whereas NetOpenX50 releases its library here.
        /// </summary>
        public void FreeNetsisLibrary() { KutuphaneSerbest = true; }

        // The next 15-character number of a series: the series, then the count padded with zeros.
        internal string SiradakiNumara(string anahtar, string seri)
        {
            // Counters live only in this kernel and start at 1 for each key and series, so the
            // first number of series "A" is "A", thirteen zeros and "1"; NetOpenX50 takes the next
            // number from the company's saved documents instead.
            sayaclar.TryGetValue(anahtar + "|" + seri, out int n);
            sayaclar[anahtar + "|" + seri] = ++n;
            return seri + n.ToString().PadLeft(Math.Max(1, 15 - seri.Length), '0');
        }

        // Copy a header or line, as the host does when it reads a record into an object. Reflection
        // can't go through Mono's COM proxy, so each side reads or writes its own properties (this).
        internal static object[] Degerler(object o) { return Array.ConvertAll(o.GetType().GetProperties(), p => p.GetValue(o)); }
        internal static void Yukle(object o, object[] d)
        { var ps = o.GetType().GetProperties(); for (int i = 0; i < ps.Length; i++) if (ps[i].CanWrite) ps[i].SetValue(o, d[i]); }
    }

    public class Sirket : ComNesne
    {
        static Sirket() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new ComKabuk())); }
        internal Sirket() { }
        public TVTTipi VTTipi { get; internal set; }
        public string SirketAdi { get; internal set; }
        public string VTKullanici { get; internal set; }
        public string VTSifre { get; internal set; }
        public string NetsisKullanici { get; internal set; }
        public string NetsisSifre { get; internal set; }
        public int Sube { get; internal set; }
    }

    public class Fatura : ComNesne
    {
        static Fatura() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new ComKabuk())); }
        readonly Kernel kernel;
        readonly FatUst ust = new FatUst();
        Fatura okunan;
        public TFaturaTip Tip { get; }
        public List<FatKalem> Kalemler { get; } = new List<FatKalem>();
        internal Fatura(Kernel kernel, TFaturaTip tip) { this.kernel = kernel; Tip = tip; }

        public bool KosulluHesapla { get; set; }
        public bool OtoIskontoGetir { get; set; }
        public bool OtoVadeGunGetir { get; set; }
        public bool FiyatSistemineGoreHesapla { get; set; }
        // The calculations asked for, in order, e.g. "KosullariHazirla", "KosulKalemHesapla(0)".
        public List<string> Hesaplamalar { get; } = new List<string>();

        public FatUst Ust() { return ust; }
        public string YeniNumara(string seri) { return kernel.SiradakiNumara("Fatura", seri); }
        public FatKalem kalemYeni(string stokKodu) { var k = new FatKalem { StokKodu = stokKodu }; Kalemler.Add(k); return k; }
        /// <summary>
        /// These four only append their name to Hesaplamalar and calculate nothing, so prices,
        /// discounts and totals stay as the caller set them, whereas NetOpenX50 applies conditions
        /// and computes the document here.
        /// </summary>
        public void KosullariHazirla() { Hesaplamalar.Add("KosullariHazirla"); }
        public void KosulUstHesapla() { Hesaplamalar.Add("KosulUstHesapla"); }
        public void KosulKalemHesapla(int kalemIndeks) { Hesaplamalar.Add("KosulKalemHesapla(" + kalemIndeks + ")"); }
        public void HesaplamalariYap() { Hesaplamalar.Add("HesaplamalariYap"); }
        // The host refuses a second document of the same type under a number already saved.
        public void kayitYeni()
        {
            if (kernel.Faturalar.Exists(f => f.Tip == Tip && f.Ust().FATIRS_NO == ust.FATIRS_NO)) throw new COMException("Belge numarası zaten kayıtlı: " + Tip + " " + ust.FATIRS_NO);
            // Saving here only adds the object to the kernel's list, which lasts as long as the
            // kernel; NetOpenX50 writes the document to the company database.
            kernel.Faturalar.Add(this);
        }

        // Reads a saved document of the same type by number and account code into this object.
        public void OkuUst(string fatirsNo, string cariKod)
        {
            okunan = kernel.Faturalar.Find(f => f.Tip == Tip && f.Ust().FATIRS_NO == fatirsNo && f.Ust().CariKod == cariKod);
            if (okunan == null) throw new COMException("Belge bulunamadı: " + Tip + " " + fatirsNo + " " + cariKod);
            ust.Yukle(okunan.Ust().Degerler());
        }
        public void OkuKalem()
        {
            if (okunan == null) throw new COMException("Önce OkuUst çağrılmalı");
            Kalemler.Clear();
            foreach (var k in okunan.Kalemler) kalemYeni(k.StokKodu).Yukle(k.Degerler());
        }
        public void kayitSil()
        {
            if (okunan == null || !kernel.Faturalar.Remove(okunan)) throw new COMException("Silinecek belge yok");
            okunan = null;
        }
        // Turns this order into the given dispatch note or invoice: its lines and account are
        // copied onto it, and it is saved.
        public void Siparis2IrsFat(Fatura hedef)
        {
            if (string.IsNullOrEmpty(hedef.Ust().CariKod)) hedef.Ust().CariKod = ust.CariKod;
            foreach (var k in Kalemler) hedef.kalemYeni(k.StokKodu).Yukle(k.Degerler());
            hedef.kayitYeni();
        }
    }

    public class FatUst : ComNesne
    {
        static FatUst() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new ComKabuk())); }
        internal object[] Degerler() { return Kernel.Degerler(this); }
        internal void Yukle(object[] d) { Kernel.Yukle(this, d); }
        public string FATIRS_NO { get; set; }
        public string CariKod { get; set; }
        public string CARI_KOD2 { get; set; }
        public DateTime Tarih { get; set; }
        public DateTime ENTEGRE_TRH { get; set; }
        public DateTime FiiliTarih { get; set; }
        public DateTime SIPARIS_TEST { get; set; }
        public DateTime KOSULTARIHI { get; set; }
        public DateTime FIYATTARIHI { get; set; }
        public DateTime EXFIILITARIH { get; set; }
        public DateTime EXGUMTARIH { get; set; }
        public string Aciklama { get; set; }
        public string EKACK1 { get; set; }
        public string EKACK2 { get; set; }
        public string EKACK3 { get; set; }
        public TFaturaTipi TIPI { get; set; }
        public string PLA_KODU { get; set; }
        public string Proje_Kodu { get; set; }
        public bool KDV_DAHILMI { get; set; }
        public int Sube_Kodu { get; set; }
        public string KS_KODU { get; set; }
        public string KOSULKODU { get; set; }
        public double GEN_ISK1O { get; set; }
        public double GEN_ISK2O { get; set; }
        public double GEN_ISK3O { get; set; }
        public string KOD1 { get; set; }
        public string KOD2 { get; set; }
        public int TopDepo { get; set; }
        public TAmbarHarTur AMBHARTUR { get; set; }
        public TCikisYeri CikisYeri { get; set; }
    }

    public class FatKalem : ComNesne
    {
        static FatKalem() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new ComKabuk())); }
        internal object[] Degerler() { return Kernel.Degerler(this); }
        internal void Yukle(object[] d) { Kernel.Yukle(this, d); }
        // The stock code the line was created with (Fatura.kalemYeni).
        public string StokKodu { get; internal set; }
        public int DEPO_KODU { get; set; }
        public int Gir_Depo_Kodu { get; set; }
        public int Olcubr { get; set; }
        public double STra_GCMIK { get; set; }
        public double STra_NF { get; set; }
        public double STra_BF { get; set; }
        public double STra_IAF { get; set; }
        public double STra_MALFISK { get; set; }
        public TFatKalemIskTipi Isk_Flag { get; set; }
        public double STra_SatIsk { get; set; }
        public double STra_SatIsk2 { get; set; }
        public double STra_SatIsk3 { get; set; }
        public double STra_SatIsk4 { get; set; }
        public double STra_SatIsk5 { get; set; }
        public double STra_SatIsk6 { get; set; }
        public int STra_ODEGUN { get; set; }
        public DateTime Vadetar { get; set; }
        public DateTime Stra_FiiliTar { get; set; }
        public DateTime D_YEDEK10 { get; set; }
        public string STra_ACIK { get; set; }
        public string ProjeKodu { get; set; }
        public string SeriTakibi { get; set; }
    }

    public class Cari : ComNesne
    {
        static Cari() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new ComKabuk())); }
        readonly Kernel kernel;
        readonly CariTemelBilgi temel = new CariTemelBilgi();
        readonly CariEkBilgi ek = new CariEkBilgi();
        internal Cari(Kernel kernel) { this.kernel = kernel; }
        public CariTemelBilgi TemelBilgi() { return temel; }
        public CariEkBilgi EkBilgi() { return ek; }
        /// <summary>
        /// Kept in memory with no check for a code already saved, unlike NetOpenX50, which refuses
        /// a second account with the same code.
        /// </summary>
        public void kayitYeni() { kernel.Cariler.Add(this); }
    }

    public class CariTemelBilgi : ComNesne
    {
        static CariTemelBilgi() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new ComKabuk())); }
        public string CARI_KOD { get; set; }
        public string CARI_ISIM { get; set; }
        public string CARI_TIP { get; set; }
        public string CARI_ADRES { get; set; }
        public string CARI_ILCE { get; set; }
        public string CARI_IL { get; set; }
        public string ULKE_KODU { get; set; }
        public string CARI_TEL { get; set; }
        public string VERGI_DAIRESI { get; set; }
        public string VERGI_NUMARASI { get; set; }
        public string EMAIL { get; set; }
        public string C_Yedek1 { get; set; }
        public string RAPOR_KODU1 { get; set; }
        public string Plasiyer_Kodu { get; set; }
        public string M_KOD { get; set; }
    }

    public class CariEkBilgi : ComNesne
    {
        static CariEkBilgi() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new ComKabuk())); }
        public string CARI_KOD { get; set; }
        public string TcKimlikNo { get; set; }
    }

    public class Stok : ComNesne
    {
        static Stok() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new ComKabuk())); }
        readonly Kernel kernel;
        readonly StokTemelBilgi temel = new StokTemelBilgi();
        readonly StokEkBilgi ek = new StokEkBilgi();
        internal Stok(Kernel kernel) { this.kernel = kernel; }
        public StokTemelBilgi TemelBilgi() { return temel; }
        public StokEkBilgi EkBilgi() { return ek; }
        public void kayitYeni() { kernel.Stoklar.Add(this); }
    }

    public class StokTemelBilgi : ComNesne
    {
        static StokTemelBilgi() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new ComKabuk())); }
        public string Stok_Kodu { get; set; }
        public string Stok_Adi { get; set; }
        public double KDV_Orani { get; set; }
        public double Alis_Kdv_Kodu { get; set; }
        public double Satis_Fiat1 { get; set; }
        public double Alis_Fiat1 { get; set; }
        public double Pay_1 { get; set; }
        public double Payda_1 { get; set; }
        public double Pay2 { get; set; }
        public double Payda2 { get; set; }
        public string Olcu_Br1 { get; set; }
        public string Olcu_Br2 { get; set; }
        public string Olcu_Br3 { get; set; }
        public string Barkod1 { get; set; }
        public string Barkod2 { get; set; }
        public int Muh_DetayKodu { get; set; }
        public int DEPO_KODU { get; set; }
        public string Uretici_Kodu { get; set; }
    }

    public class StokEkBilgi : ComNesne
    {
        static StokEkBilgi() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new ComKabuk())); }
        public string Stok_Kodu { get; set; }
    }

    public class Kur : ComNesne
    {
        static Kur() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new ComKabuk())); }
        readonly Kernel kernel;
        internal Kur(Kernel kernel) { this.kernel = kernel; }
        public int Sira { get; set; }
        public DateTime Tarih { get; set; }
        public double DOV_ALIS { get; set; }
        public double DOV_SATIS { get; set; }
        public double EFF_ALIS { get; set; }
        public double EFF_SATIS { get; set; }
        public void kayitYeni() { kernel.Kurlar.Add(this); }
    }

    public class Kasa : ComNesne
    {
        static Kasa() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new ComKabuk())); }
        readonly Kernel kernel;
        internal Kasa(Kernel kernel) { this.kernel = kernel; }
        public string KsMas_Kod { get; set; }
        public string IO { get; set; }
        public string Tip { get; set; }
        public string Kod { get; set; }
        public string CariHareketAciklama { get; set; }
        public string Fisno { get; set; }
        public string Aciklama { get; set; }
        public string Plasiyer_Kodu { get; set; }
        public double Tutar { get; set; }
        public DateTime Tarih { get; set; }
        // Which call saved the entry: Islem's kind, or CSKOdeme's cheque/note type.
        public TKasaIslem? KasaIslem { get; private set; }
        public TCekSenType? CSKOdemeTipi { get; private set; }

        public void Islem(TKasaIslem islem) { KasaIslem = islem; Kaydet(); }
        public void CSKOdeme(TCekSenType tip) { CSKOdemeTipi = tip; Kaydet(); }
        // An empty Fisno gets the next number; the entry is recorded on the kernel.
        void Kaydet()
        {
            if (string.IsNullOrEmpty(Fisno)) Fisno = kernel.SiradakiNumara("Kasa", "");
            kernel.KasaIslemleri.Add(this);
        }
    }

    public class CekSenetAna : ComNesne
    {
        static CekSenetAna() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new ComKabuk())); }
        readonly Kernel kernel;
        public TCekSenType Tip { get; }
        public List<CekSenet> Evraklar { get; } = new List<CekSenet>();
        public TCekSenetEvrakKaydetmeTipi? KaydetmeTipi { get; private set; }
        internal CekSenetAna(Kernel kernel, TCekSenType tip) { this.kernel = kernel; Tip = tip; }

        public CekSenet EvrakYeni() { var e = new CekSenet(); Evraklar.Add(e); return e; }
        // Saves all documents under one slip number (SC_ALB_NO); a document without SC_NO gets the
        // next one of its type.
        public void EvraklariKaydet(TCekSenetEvrakKaydetmeTipi tip)
        {
            KaydetmeTipi = tip;
            string bordro = kernel.SiradakiNumara("Bordro", "");
            foreach (var e in Evraklar)
            {
                e.SC_ALB_NO = bordro;
                if (string.IsNullOrEmpty(e.SC_NO)) e.SC_NO = kernel.SiradakiNumara(Tip.ToString(), "");
            }
            kernel.CekSenetKayitlari.Add(this);
        }
    }

    public class CekSenet : ComNesne
    {
        static CekSenet() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new ComKabuk())); }
        public string SC_NO { get; set; }
        public string SC_ALB_NO { get; internal set; }
        public string SC_VERENK { get; set; }
        public string SC_VERILENK { get; set; }
        public string SC_YERI { get; set; }
        public string AS_C { get; set; }
        public string Plasiyer_Kodu { get; set; }
        public string KasaKodu { get; set; }
        public DateTime SC_GIRTRH { get; set; }
        public DateTime SC_CIKTRH { get; set; }
        public DateTime SC_ODETRH { get; set; }
        public DateTime VADETRH { get; set; }
        public DateTime KayitTarihi { get; set; }
        public double Tutar { get; set; }
        public string CEK_IL { get; set; }
        public string CEK_ILCE { get; set; }
        public string YERI { get; set; }
        public string C_NUMARA { get; set; }
        public string CEKSERI { get; set; }
    }
}
