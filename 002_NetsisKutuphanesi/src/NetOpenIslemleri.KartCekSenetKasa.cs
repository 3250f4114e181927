/*
 * Writes records into the accounting system through the NetOpenX50 COM objects: purchase invoices,
 * exchange rates, customer accounts, stock cards, customer cheques and notes, and cash-box
 * collections and payments. Every method gets its root object from the shared static kernel for
 * the shared sirket, fills the fields, calls the object's save or process method, and releases
 * each COM wrapper in a finally block. Most methods nest two try blocks. The inner catch reports
 * errors from the save, and the outer catch receives what escapes the inner catch or finally, such
 * as ReleaseComObject given null. Failure is signalled by returning "", sometimes with the error
 * text kept in a static field. Two methods also run SQL through sqlsorgularım after the COM save,
 * so that SQL must stay after the save call.
 */
namespace Netsis_Kutuphanesi
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Runtime.InteropServices;
    using NetOpenX50;
    using System.Windows.Forms;
    
    public partial class NetOpenIslemleri
    {
        /// <summary>
        /// Saves a purchase invoice (ftAFat) with one line item for each table row whose column 0,
        /// the stock code, is not empty. Returns the invoice number, or "" after an exception, with
        /// the error text kept in faturaAlisKaydetSolvatiaOzelrapor.
        /// </summary>
        public static string faturaAlisKaydetSolvatiaOzel(string carikod, DateTime tarih, DateTime teslimtarih, string teslimcari, string fatno, string serino, string plasiyerkod, string aciklama, int depokod, DataTable tablo,
            double genisk1,
            double genisk2,
            double genisk3, 
            string ozelkod1,
            string ozelkod2,
            bool KalemAmbarKullanma,
            bool hatagoster
            )
        {
            // Holds the invoice number to return; it is only assigned after the header is complete
            // and all rows are processed.
            string returndata;
            NetOpenX50.Fatura netsisNesnesi= null;
            NetOpenX50.FatUst ustNesne= null;
            NetOpenX50.FatKalem kalemNesne= null;
            // Counts rows skipped because their unit, quantity or price could not be converted;
            // any value above zero triggers the confirmation dialog before saving.
            Int32 KalemHatalari = 0;
            // Builds one message line per skipped row, numbered from 1, so a failure on table row
            // index 2 reads "3.Satırda ...".
            string HataStr = "";


            try
            {
                try
                {

                    // ftAFat selects the purchase invoice type; the header object from Ust() must
                    // be fetched before any header field is written.
                    netsisNesnesi = kernel.yeniFatura(sirket, TFaturaTip.ftAFat);
                    ustNesne = netsisNesnesi.Ust();

                    // An explicit fatno wins. With no fatno, YeniNumara takes serino, or "AK" when
                    // serino is also empty, and the number it returns is used.
                    if (fatno == "")
                    {
                        if (serino == "")
                        {
                            ustNesne.FATIRS_NO = netsisNesnesi.YeniNumara("AK");
                        }
                        else
                        {
                            ustNesne.FATIRS_NO = netsisNesnesi.YeniNumara(serino);
                        }
                    }
                    else
                    {
                        ustNesne.FATIRS_NO = fatno;
                    }
                  
                    // teslimcari goes into CARI_KOD2 next to the main account code. Tarih and
                    // ENTEGRE_TRH both take tarih with its time part.
                    ustNesne.CariKod = carikod;
                    ustNesne.CARI_KOD2 = teslimcari;
                    ustNesne.Tarih = tarih;
                    ustNesne.ENTEGRE_TRH = tarih;
                    // The delivery date is cut to midnight with .Date for both SIPARIS_TEST and
                    // FiiliTarih, while the line dates below keep tarih's time.
                    ustNesne.SIPARIS_TEST = teslimtarih.Date;
                    ustNesne.FiiliTarih = teslimtarih.Date;
                    ustNesne.Aciklama = aciklama;
                    ustNesne.TIPI = TFaturaTipi.ft_Acik;
                    ustNesne.PLA_KODU = plasiyerkod;
                    ustNesne.KDV_DAHILMI = false;
                    // netsisSube is class-level state shared with the other methods of this class;
                    // it is not a parameter.
                    ustNesne.Sube_Kodu = netsisSube;
                    ustNesne.KS_KODU = "";
                    ustNesne.KOSULKODU = "";
                    // The three general discount rates are copied as given; no range check is made
                    // here.
                    ustNesne.GEN_ISK1O = genisk1;
                    ustNesne.GEN_ISK2O = genisk2;
                    ustNesne.GEN_ISK3O = genisk3;
                    ustNesne.KOD1 = ozelkod1;
                    ustNesne.KOD2 = ozelkod2;

                    // Row columns used: 0 stock code, 1 gross quantity, 4 unit number, 5 price, 6
                    // to 11 line discounts 1 to 6, 12 payment days, 13 depot, 15 the amount
                    // deducted into STra_MALFISK.
                    for (int i = 0; i < tablo.Rows.Count; i++)
                    {

                        // A DBNull or empty stock code turns into "" and the row is skipped
                        // without being counted as an error.
                        if (tablo.Rows[i][0].ToString() != "")
                        {
                            // Releases the previous row's wrapper before kalemYeni returns the
                            // next one, so at most one line wrapper is held and only the last is
                            // left for the finally block.
                            if (kalemNesne != null) { Marshal.ReleaseComObject(kalemNesne); kalemNesne = null; }
                            kalemNesne = netsisNesnesi.kalemYeni(tablo.Rows[i][0].ToString());
                            // Every line starts with the depokod parameter; the per-row depot
                            // below replaces it only when KalemAmbarKullanma is false.
                            kalemNesne.DEPO_KODU = depokod;

                            try
                            {
                                // Convert.ToInt32 throws on "", on "2.5" or on text, so such a
                                // unit marks the row as faulty, and continue skips its remaining
                                // fields.
                                kalemNesne.Olcubr = Convert.ToInt32(tablo.Rows[i][4].ToString());
                            }
                            catch
                            {
                                KalemHatalari = KalemHatalari + 1;
                                // The row number is i + 1, so the message matches what a user
                                // counts in a grid that starts at 1.
                                HataStr = HataStr + (i + 1).ToString() + ".Satırda Birimi Hatalı! \n ";
                                continue;
                            }


                           // Unlike unit, quantity and price, an unreadable column 15 is not an
                           // error; it just leaves the deduction at 0.
                           double malisk = 0;
                            try
                            {
                                malisk = Convert.ToDouble(tablo.Rows[i][15].ToString()) ;
                            }
                            catch
                            {


                            }
                            kalemNesne.STra_MALFISK = malisk;

                            try
                            {
                                // The stored quantity is column 1 minus the deduction. For
                                // example, 10 and 2 give STra_MALFISK 2 and STra_GCMIK 8. The
                                // subtraction only runs once malisk is known, so it must stay
                                // after the block above.
                                kalemNesne.STra_GCMIK = Convert.ToDouble(tablo.Rows[i][1].ToString())-malisk;
                            }
                            catch
                            {
                                KalemHatalari = KalemHatalari + 1;
                                HataStr = HataStr + (i + 1).ToString() + ".Satırda Miktarı Hatalı! \n ";
                                continue;
                            }

                            double fiyat = 0;
                            try
                            {
                                // The price goes into a local first, so a failed parse can skip
                                // the row before STra_BF is written.
                                fiyat = Convert.ToDouble(tablo.Rows[i][5].ToString());
                            }
                            catch
                            {
                                KalemHatalari = KalemHatalari + 1;
                                HataStr = HataStr + (i + 1).ToString() + ".Satırda Fiyatı Hatalı! \n ";
                                continue;

                            }

                            kalemNesne.STra_BF = fiyat;
                            // fkitOran marks the six line discount values below as rates; any that
                            // fail to parse are set to 0 and do not count as row errors.
                            kalemNesne.Isk_Flag = TFatKalemIskTipi.fkitOran;

                            try
                            {
                                kalemNesne.STra_SatIsk = Convert.ToDouble(tablo.Rows[i][6].ToString());
                            }
                            catch
                            {
                                kalemNesne.STra_SatIsk = 0;
                            }

                            try
                            {
                                kalemNesne.STra_SatIsk2 = Convert.ToDouble(tablo.Rows[i][7].ToString());
                            }
                            catch
                            {
                                kalemNesne.STra_SatIsk2 = 0;
                            }

                            try
                            {
                                kalemNesne.STra_SatIsk3 = Convert.ToDouble(tablo.Rows[i][8].ToString());
                            }
                            catch
                            {
                                kalemNesne.STra_SatIsk3 = 0;
                            }

                            try
                            {
                                kalemNesne.STra_SatIsk4 = Convert.ToDouble(tablo.Rows[i][9].ToString());
                            }
                            catch
                            {
                                kalemNesne.STra_SatIsk4 = 0;
                            }

                            try
                            {
                                kalemNesne.STra_SatIsk5 = Convert.ToDouble(tablo.Rows[i][10].ToString());
                            }
                            catch
                            {
                                kalemNesne.STra_SatIsk5 = 0;
                            }


                            try
                            {
                                kalemNesne.STra_SatIsk6 = Convert.ToDouble(tablo.Rows[i][11].ToString());
                            }
                            catch
                            {
                                kalemNesne.STra_SatIsk6 = 0;
                            }




                            try
                            {
                                // An unreadable payment-days value falls back to 1, not 0.
                                kalemNesne.STra_ODEGUN = Convert.ToInt32(tablo.Rows[i][12].ToString());
                            }
                            catch
                            {
                                kalemNesne.STra_ODEGUN = 1;
                            }


                            // When per-row depots are in use, an unreadable column 13 sets depot 0
                            // and does not keep depokod.
                            if (!KalemAmbarKullanma)        
                            {
                                try
                                {
                                    kalemNesne.DEPO_KODU = Convert.ToInt32(tablo.Rows[i][13].ToString());
                                }
                                catch
                                {
                                    kalemNesne.DEPO_KODU = 0;
                                }
                            }

                            // Both line dates take the invoice date tarih, not the delivery date.
                            kalemNesne.Stra_FiiliTar = tarih; 
                            kalemNesne.D_YEDEK10 = tarih;


                        }

                    }


                    // Both flags are switched off on the invoice object before kayitYeni.
                    netsisNesnesi.KosulluHesapla = false;
                    netsisNesnesi.OtoIskontoGetir = false;

            
                    // The number is captured before the dialog, so a No answer still returns it.
                    returndata = ustNesne.FATIRS_NO;

                    // The dialog only appears when at least one row was skipped. Yes, the default
                    // button, saves the remaining lines. No returns the number without calling
                    // kayitYeni.
                    if (KalemHatalari > 0)
                    {
                       DialogResult dr = MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + HataStr, "Bazı Satılar Hatalı !", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                       // This return still passes through the finally block, so the header,
                       // invoice and last line wrappers are released before the caller gets the
                       // number.
                       if (dr==DialogResult.No)
                       { 
                        
                           return returndata;

                       }


                    }


             
                     // The save happens only after all rows are processed and the dialog is
                     // answered. Anything it throws goes to the catch below, and the method
                     // returns "".
                     netsisNesnesi.kayitYeni();

                }
                catch (Exception ex)
                {
                    // The dialog is optional, but faturaAlisKaydetSolvatiaOzelrapor is written on
                    // every failure. The method never clears it on success, so it describes the
                    // last failed call.
                    if (hatagoster)
                    {
                        MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // The stored text holds both the message and the stack trace, in the same form
                    // as the dialog.
                    faturaAlisKaydetSolvatiaOzelrapor="Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace;
                    return "";
                }
                finally
                {

                
                    // Each wrapper is checked for null, so a failure in yeniFatura or Ust()
                    // releases only what was created and does not throw again here.
                    if (kalemNesne != null)
                    {
                        Marshal.ReleaseComObject(kalemNesne);
                    }
                    if (ustNesne != null)
                    {
                        Marshal.ReleaseComObject(ustNesne);
                    }
                    if (netsisNesnesi != null)
                    {
                        Marshal.ReleaseComObject(netsisNesnesi);
                    }

                }


                // Only reached after a successful kayitYeni, since both the No answer and the
                // inner catch return earlier.
                return returndata;
            }
            catch (Exception ex)
            {
                // Reached only for exceptions thrown by the inner catch or finally; it reports in
                // the same way and also returns "".
                if (hatagoster)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                faturaAlisKaydetSolvatiaOzelrapor = "Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace;
                return "";
            }

        }



        /// <summary>
        /// Has no catch: an exception from kayitYeni reaches the caller after the object is
        /// released; when yeniKur itself fails, releasing the missing object throws instead.
        /// Effective buying and selling rates are always saved as 0.
        /// </summary>
        public static void KurKaydet(DateTime tarih, int dovizsirano,double alisfiyat,double satisfiyat)
        {
            // Starts null so the finally block can run even when yeniKur fails.
            NetOpenX50.Kur kur = null;

      



            try
            {
                // The rate record is created for the shared sirket. Sira takes the currency
                // sequence number exactly as passed.
                kur = kernel.yeniKur(sirket);

                kur.Sira = dovizsirano;               
                kur.Tarih = tarih;
                kur.DOV_ALIS = alisfiyat;
                kur.DOV_SATIS = satisfiyat;
                kur.EFF_ALIS = 0;
                kur.EFF_SATIS = 0;
                kur.kayitYeni();
            }
            finally
            {
                Marshal.ReleaseComObject(kur);
                
            }
        }

        /// <summary>
        /// Saves a new customer account from the given fields. It returns _kod after kayitYeni
        /// succeeds, or "" after any exception, and shows a dialog only when mesajgoster is true.
        /// _fax is not written to any field.
        /// </summary>
        public static string CariHesapkaydet(
            string _tipi,
            string _kod,
            string _isim,
            string _adres,
            string _ilce,
            string _il,
            string _ulkekodu,
            string _tel,
            string _fax,
            string _tckno,
            string _vdaire,
            string _vno,
            string _email,
            string Kod1,
            string Plasiyerkod,
            bool mesajgoster
            )
        {

            // The outer catch receives the ArgumentNullException that ReleaseComObject throws when
            // yeniCari fails and the part objects are still null; with mesajgoster set, the user
            // then sees two dialogs.
            try
            {
                NetOpenX50.Cari _cari = null;
                NetOpenX50.CariTemelBilgi _cariTemel = null;
                NetOpenX50.CariEkBilgi _cariEkBilgi = null;

                try
                {
                    _cari = kernel.yeniCari(sirket);
                    _cariTemel = _cari.TemelBilgi();
                    _cariEkBilgi = _cari.EkBilgi();
        

                
                     // The basic-info part takes the code, name, address, tax data, country, type
                     // and the report and salesperson codes. The tax and identity fields are not
                     // checked here.
                     _cariTemel.CARI_KOD = _kod;
                    _cariTemel.CARI_ISIM = _isim;
                    _cariTemel.CARI_ILCE = _ilce;
                    _cariTemel.CARI_IL = _il;
                    _cariTemel.CARI_ADRES = _adres;  
                    _cariTemel.CARI_TEL = _tel;
                    _cariTemel.VERGI_DAIRESI = _vdaire;
                    _cariTemel.VERGI_NUMARASI = _vno;
                    _cariTemel.EMAIL = _email;
                    _cariTemel.C_Yedek1 = "A";    //pasif ise aktif yap
                    _cariTemel.ULKE_KODU = _ulkekodu;
                    _cariTemel.CARI_TIP   =  _tipi;
                    _cariTemel.RAPOR_KODU1 = Kod1;
                    _cariTemel.Plasiyer_Kodu = Plasiyerkod;

                           
                    // The extra-info part is given the same code as the basic part, so both parts
                    // describe one account; the identity number is stored on this extra part.
                    _cariEkBilgi.CARI_KOD = _cariTemel.CARI_KOD;
                    _cariEkBilgi.TcKimlikNo = _tckno;

                

                  
                    
                  
                    // kayitYeni is called once, after both parts are filled; fields set after this
                    // call would not be part of the saved record.
                    _cari.kayitYeni();            
                }
                catch (Exception ex)
                {

                    if (mesajgoster)
                    {
                        MessageBox.Show("Hata Oluştu Netsis Openx Cari Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }


                    // The finally block below runs before this "" reaches the caller.
                    return "";
                }
                finally
                {

                	// Released in reverse order of creation, the parts first and then the account
                	// object.
                	Marshal.ReleaseComObject(_cariEkBilgi);
                	Marshal.ReleaseComObject(_cariTemel);
                	Marshal.ReleaseComObject(_cari);
                }

                // Returns the code that was passed in, not a value read back from the saved
                // record.
                return _kod;
            }
            catch (Exception ex)
            {
                // Handles failures that escape the inner blocks, most often from the release calls
                // in the finally block.
                if (mesajgoster)
                {
                MessageBox.Show("Hata Oluştu Netsis Openx Cari Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return "";
            }       
       
        }

        /// <summary>
        /// Same save as CariHesapkaydet, with the accounting code M_KOD also set. It has no flag,
        /// so it always shows a dialog on error, and it returns _kod or "".
        /// </summary>
        public static string CariHesapkaydetJtiozel(
            string _tipi,
            string _kod,
            string _isim,
            string _adres,
            string _ilce,
            string _il,
            string _ulkekodu,
            string _tel,
            string _fax,
            string _tckno,
            string _vdaire,
            string _vno,
            string _email,
            string Kod1,
            string Plasiyerkod,
            string MuhasebeKodu
            )
        {

            try
            {
                NetOpenX50.Cari _cari = null;
                NetOpenX50.CariTemelBilgi _cariTemel = null;
                NetOpenX50.CariEkBilgi _cariEkBilgi = null;

                try
                {
                    _cari = kernel.yeniCari(sirket);
                    _cariTemel = _cari.TemelBilgi();
                    _cariEkBilgi = _cari.EkBilgi();



                    _cariTemel.CARI_KOD = _kod;
                    _cariTemel.CARI_ISIM = _isim;
                    _cariTemel.CARI_ILCE = _ilce;
                    _cariTemel.CARI_IL = _il;
                    _cariTemel.CARI_ADRES = _adres;
                    _cariTemel.CARI_TEL = _tel;
                    _cariTemel.VERGI_DAIRESI = _vdaire;
                    _cariTemel.VERGI_NUMARASI = _vno;
                    _cariTemel.EMAIL = _email;
                    _cariTemel.C_Yedek1 = "A";    //pasif ise aktif yap
                    _cariTemel.ULKE_KODU = _ulkekodu;
                    _cariTemel.CARI_TIP = _tipi;
                    _cariTemel.RAPOR_KODU1 = Kod1;
                    // MuhasebeKodu is the only field this method sets that CariHesapkaydet does
                    // not.
                    _cariTemel.M_KOD = MuhasebeKodu;
                    _cariTemel.Plasiyer_Kodu = Plasiyerkod;
      


                    _cariEkBilgi.CARI_KOD = _cariTemel.CARI_KOD;
                    _cariEkBilgi.TcKimlikNo = _tckno;






                    _cari.kayitYeni();
                }
                catch (Exception ex)
                {
                
                        // The dialog is unconditional here, unlike CariHesapkaydet's mesajgoster
                        // flag.
                        MessageBox.Show("Hata Oluştu Netsis Openx Cari Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    

                  
                    return "";
                }
                finally
                {

                    Marshal.ReleaseComObject(_cariEkBilgi);
                    Marshal.ReleaseComObject(_cariTemel);
                    Marshal.ReleaseComObject(_cari);
                }

                return _kod;
            }
            catch (Exception ex)
            {
            
                    MessageBox.Show("Hata Oluştu Netsis Openx Cari Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                
                return "";
            }

        }

        /// <summary>
        /// Creates a stock card from the given fields and returns the Stok_Kodu read back from the
        /// object after kayitYeni, or "" on error. It always shows a dialog when it fails.
        /// </summary>
        public static string Stokkaydet(
            string _kod,
            string _isim,
            double _kdvoran,
            double _aliskdvoran,
            double _satisfiyat,
            double _alisfiyat,
            double _pay1,
            double _payda1,
            double _pay2,
            double _payda2,
            string _brm1,
            string _brm2,
            string _brm3,
            string _barkod1,
            string _barkod2,
            int muhasebedetaykod,
            int depokodu,
            string ureticiKodu
            )
        {
            try
            {
                NetOpenX50.Stok _stok = null;
                NetOpenX50.StokTemelBilgi _stokTemel = null;
                NetOpenX50.StokEkBilgi _stokekBilgi=null;

                try
                {
                    // The basic part and the extra part must both be fetched before any field is
                    // set; the finally block releases all three without a null check.
                    _stok = kernel.yeniStok(sirket);                   
                    _stokTemel = _stok.TemelBilgi();
                    _stokekBilgi = _stok.EkBilgi();
                    _stokTemel.Stok_Kodu = _kod;
                    _stokTemel.Stok_Adi  = _isim;
                    _stokTemel.KDV_Orani = _kdvoran;
                    // The purchase VAT value goes into Alis_Kdv_Kodu, while the sales rate goes
                    // into KDV_Orani.
                    _stokTemel.Alis_Kdv_Kodu = _aliskdvoran ;
                    _stokTemel.Satis_Fiat1 = _satisfiyat;
                    _stokTemel.Alis_Fiat1 = _alisfiyat;
                    _stokTemel.Pay_1 = _pay1;
                    _stokTemel.Payda_1 = _payda1;
                    _stokTemel.Pay2 = _pay2;
                    _stokTemel.Payda2 = _payda2;
                    _stokTemel.Olcu_Br1 = _brm1;
                    _stokTemel.Olcu_Br2 = _brm2;
                    _stokTemel.Olcu_Br3 = _brm3;
                    _stokTemel.Barkod1 = _barkod1;
                    _stokTemel.Barkod2 = _barkod2;
                    _stokTemel.Muh_DetayKodu = muhasebedetaykod;
                    _stokTemel.DEPO_KODU = depokodu;
                    _stokTemel.Uretici_Kodu = ureticiKodu;

                    // The extra part is keyed with the same stock code as the basic part before
                    // saving.
                    _stokekBilgi.Stok_Kodu = _stokTemel.Stok_Kodu;

                    _stok.kayitYeni();
                    // The return value is read before the finally block releases _stokTemel, so
                    // the code is taken from a live object.
                    return _stokTemel.Stok_Kodu;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Stok Kaydet Hata Detayı : \n"+ex.Message+"\n Hata Kaynağı :"+ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK,MessageBoxIcon.Error);
                    return "";
                }
                finally
                {

                    // If yeniStok or TemelBilgi failed, these calls receive null and throw. The
                    // outer catch below then shows a second dialog.
                    Marshal.ReleaseComObject(_stokekBilgi);
                    Marshal.ReleaseComObject(_stokTemel);
                 	Marshal.ReleaseComObject(_stok);
                }


            }
            catch(Exception ex)
            {
                MessageBox.Show("Hata Oluştu Netsis Openx Stok Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }       
            
          
        }

        /// <summary>
        /// Adds one customer cheque per table row under a single csMCEK master and saves them
        /// together. It returns the SC_ALB_NO of the last cheque, or "" on any error. Ciro chooses
        /// AS_C "C" when true and "A" when false.
        /// </summary>
        public static string MusteriCekiKaydet(string Carikod, string PlasiyerKodu, DateTime Tarih,DataTable ceklertablosu,bool Ciro)
        {
            try
            {
                NetOpenX50.CekSenetAna _cekSenetAna = null;
                NetOpenX50.CekSenet _cekSenet = null;

                try
                {
                    // One master object holds every cheque created in the loop; it is saved once
                    // after the loop.
                    _cekSenetAna = kernel.yeniCekSenAna(sirket, TCekSenType.csMCEK);

                    for (int i = 0; i < ceklertablosu.Rows.Count; i++)
                    {
                        // Columns: 0 due date, 1 amount, 2 goes to CEK_ILCE, 3 goes to YERI, 4
                        // goes to C_NUMARA, 5 goes to CEKSERI.
                        string cekbanka = ceklertablosu.Rows[i][3].ToString();
                                                                               
                        string cekil, cekseri;
                        string cekhesapno = ceklertablosu.Rows[i][2].ToString();
                        cekseri = ceklertablosu.Rows[i][4].ToString();
                        cekil = ceklertablosu.Rows[i][5].ToString();

                        DateTime vade;

                        // An unparseable or empty due date falls back to today. Convert.ToDateTime
                        // reads the text with the current culture.
                        try
                        {
                            vade = Convert.ToDateTime(ceklertablosu.Rows[i][0].ToString());
                        }
                        catch
                        {
                            vade = DateTime.Today.Date;
                        }

                        double tutar;
                        // An unreadable amount becomes 0, and the cheque is still added.
                        try
                        {
                            tutar = Convert.ToDouble(ceklertablosu.Rows[i][1].ToString());
                        }
                        catch
                        {
                            tutar = 0;
                        }

                      
                        // Releases the previous cheque wrapper before EvrakYeni gives the next, so
                        // one wrapper is held at a time.
                        if (_cekSenet != null) { Marshal.ReleaseComObject(_cekSenet); _cekSenet = null; }
                        _cekSenet = _cekSenetAna.EvrakYeni();


                        _cekSenet.SC_GIRTRH = Tarih.Date;      
                        _cekSenet.SC_VERENK = Carikod;
                        _cekSenet.Plasiyer_Kodu = PlasiyerKodu; 
                        // Ciro decides the single AS_C letter written to every cheque of this
                        // call.
                        if (Ciro)
                        {
                            _cekSenet.AS_C = "C";
                        }
                        else
                        {
                            _cekSenet.AS_C = "A";
                        }

                        _cekSenet.SC_YERI = "P";
                        _cekSenet.VADETRH = vade.Date;
                        // The payment date is copied from the due date just set, so both carry the
                        // date-only value.
                        _cekSenet.SC_ODETRH = _cekSenet.VADETRH; 
                        _cekSenet.Tutar = tutar;
                        _cekSenet.CEK_ILCE = cekhesapno;
                        _cekSenet.YERI = cekbanka;
                        _cekSenet.C_NUMARA = cekseri;
                        _cekSenet.CEKSERI = cekil; 
           
                    }

                    // Saves all cheques in one call with the ektCekSenAlma type.
                    _cekSenetAna.EvraklariKaydet(TCekSenetEvrakKaydetmeTipi.ektCekSenAlma);
            
            
                    // Reads from the last cheque's wrapper. With an empty table, _cekSenet is
                    // still null, this throws, and the catch returns "".
                    return _cekSenet.SC_ALB_NO;
            
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Müşteri Çeki Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "";
                }
                finally
                {
                
                    // Only non-null wrappers are released, so an early failure here does not throw
                    // a second exception.
                    if (_cekSenet != null)
                    {
                        Marshal.ReleaseComObject(_cekSenet);
                    }
                    if (_cekSenetAna != null)
                    {
                        Marshal.ReleaseComObject(_cekSenetAna);
                    }
                }
            
            }
            catch (Exception ex)
            {
                MessageBox.Show("Hata Oluştu Netsis Openx Müşteri Çeki Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }    
        
        }

        /// <summary>
        /// Adds one customer note per table row under a csMSEN master and saves them together. It
        /// returns the last note's SC_ALB_NO or "". The aciklama parameter is not written to any
        /// note.
        /// </summary>
        public static string MusteriSenediKaydet(string Carikod, string PlasiyerKodu, DateTime Tarih,DataTable senetlertablosu,string aciklama)
        {
            try
            {
                NetOpenX50.CekSenetAna _cekSenetAna = null;
                NetOpenX50.CekSenet _cekSenet = null;

                try
                {
                    // A single master object collects every note created in the loop and is saved
                    // once after the loop.
                    _cekSenetAna = kernel.yeniCekSenAna(sirket, TCekSenType.csMSEN);

                    for (int i = 0; i < senetlertablosu.Rows.Count; i++)
                    {
                        // Columns: 0 due date, 1 amount, 2 goes to YERI and SC_YERI, 3 goes to
                        // CEK_IL, 4 goes to CEK_ILCE.
                        string senid = senetlertablosu.Rows[i][2].ToString();
                       
                        
                        DateTime vade;

                        try
                        {
                            vade = Convert.ToDateTime(senetlertablosu.Rows[i][0].ToString());
                        }
                        catch
                        {
                            vade = DateTime.Today.Date;
                        }

                        double tutar;
                        try
                        {
                            tutar = Convert.ToDouble(senetlertablosu.Rows[i][1].ToString());
                        }
                        catch
                        {
                            tutar = 0;
                        }

                        // Both values are read before the wrapper swap below, so a missing column
                        // throws before a new note is created.
                        string cekbanka = senetlertablosu.Rows[i][3].ToString();
                        string cekil = senetlertablosu.Rows[i][4].ToString();
                        // Same one-wrapper-at-a-time release as in the cheque method.
                        if (_cekSenet != null) { Marshal.ReleaseComObject(_cekSenet); _cekSenet = null; }
                        _cekSenet = _cekSenetAna.EvrakYeni();


                        _cekSenet.SC_GIRTRH = Tarih.Date;
                        _cekSenet.SC_VERENK = Carikod;
                        _cekSenet.AS_C = "A";
                        // SC_YERI is set to "P" here and set again from column 2 further down; the
                        // later value is the one stored.
                        _cekSenet.SC_YERI = "P";
                        _cekSenet.VADETRH = vade.Date;
                        _cekSenet.SC_ODETRH = _cekSenet.VADETRH;
                        _cekSenet.Plasiyer_Kodu = PlasiyerKodu; 
                        _cekSenet.YERI = senid;
                        _cekSenet.CEK_IL = cekbanka;
                        _cekSenet.CEK_ILCE = cekil;
                        _cekSenet.SC_YERI = senid;
                        
                        _cekSenet.Tutar = tutar;
                        }

                    // Saves all notes in one call with the same ektCekSenAlma type as the cheques.
                    _cekSenetAna.EvraklariKaydet(TCekSenetEvrakKaydetmeTipi.ektCekSenAlma);
                    // An empty table leaves _cekSenet null, so this read throws and the method
                    // returns "".
                    return _cekSenet.SC_ALB_NO;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Müşteri Senedi Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "";
                }
                finally
                {

                    if (_cekSenet != null)
                    {
                        Marshal.ReleaseComObject(_cekSenet);
                    }
                    if (_cekSenetAna != null)
                    {
                        Marshal.ReleaseComObject(_cekSenetAna);
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Hata Oluştu Netsis Openx Müşteri Senedi Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }

        }

        /// <summary>
        /// Records a cash-box collection from a customer account through Kasa.Islem. It returns the
        /// voucher number, or "" on error. CariHesapTahsilatKaydetLastError holds the error text of
        /// the latest call.
        /// </summary>
        public static string CariHesapTahsilatKaydet(string Carikod, string Cariad, string KasaKodu, string PlasiyerKodu, double tutar, string fisno,DateTime Tarih,bool mesajgoster)
        {
            // Cleared at the start of each call, so after a successful call it is "" and after a
            // failed one it holds only that call's errors.
            CariHesapTahsilatKaydetLastError = "";
            try
            {
                NetOpenX50.Kasa _kasa = null;
            
                try
                {
                    _kasa = kernel.yeniKasa(sirket);

                    _kasa.KsMas_Kod = KasaKodu;
                    // IO "G" with Tip "C" is the combination used for this collection; the payment
                    // method below differs only in IO.
                    _kasa.IO = "G";
                    _kasa.Tip = "C";
                    _kasa.Kod = Carikod;

                    try
                    {
                        // Single quotes in the code are doubled before going into the SQL text, so
                        // O'1 becomes 'O''1'; a null code is sent as an empty string. A failed or
                        // empty lookup gives null, so the text is " TAHSİLATI "; only a connection
                        // that fails to open reaches the catch, which builds it from the code.
                        _kasa.CariHareketAciklama = sqlsorgularım.sqloku_sorgu("SELECT DBO.TRK(KSMAS_NAME) FROM TBLKASAMAS WHERE KSMAS_KOD='" + (KasaKodu ?? "").Replace("'", "''") + "'",false) + " TAHSİLATI ";
                    }
                    catch
                    {
                        _kasa.CariHareketAciklama = "TAHSİLAT (" + KasaKodu + ")";
                    }
 
                    // With an empty fisno, Fisno is left as the object has it; the method returns
                    // whatever Fisno holds after Islem.
                    if (fisno != "") { _kasa.Fisno = fisno; }
                    // The description is "Akt.:" followed by the customer name, with no length
                    // limit here.
                    _kasa.Aciklama = "Akt.:" + Cariad;
                    _kasa.Plasiyer_Kodu = PlasiyerKodu;
                    _kasa.Tutar = tutar;
                    _kasa.Tarih = Tarih;
                    // Islem performs the save with tkCariOdeme; nothing about the record is
                    // written before this call.
                    _kasa.Islem(TKasaIslem.tkCariOdeme);


                    // The finally block releases the wrapper after this value has been read.
                    return _kasa.Fisno;
                }
                catch (Exception ex)
                {
                    if (mesajgoster) {
                        MessageBox.Show("Hata Oluştu Netsis Openx Cari Tahsilat Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    // The text is appended to the field cleared at the start, so an error from the
                    // outer catch can follow one from the inner catch.
                    CariHesapTahsilatKaydetLastError = CariHesapTahsilatKaydetLastError+"Hata Oluştu Netsis Openx Cari Tahsilat Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace;
                    return "";
                }
                finally
                {
                    // If yeniKasa failed, _kasa is null and this throws into the outer catch,
                    // which adds a second error text.
                    Marshal.ReleaseComObject(_kasa);
                }

            }
            catch (Exception ex)
            {
                if (mesajgoster)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Cari Tahsilat Kaydet Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                CariHesapTahsilatKaydetLastError = CariHesapTahsilatKaydetLastError+ "Hata Oluştu Netsis Openx Cari Tahsilat Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace;
                return "";
            }

        }


        /// <summary>
        /// Same flow as CariHesapTahsilatKaydet but with IO "C". It keeps its errors in
        /// CariHesapOdemeKaydetLastError, which is cleared at the start of each call.
        /// </summary>
        public static string CariHesapOdemeKaydet(string Carikod, string Cariad, string KasaKodu, string PlasiyerKodu, double tutar, string fisno, DateTime Tarih,bool mesajgoster)
        {
            CariHesapOdemeKaydetLastError = "";
            try
            {
                NetOpenX50.Kasa _kasa = null;

                try
                {
                    _kasa = kernel.yeniKasa(sirket);

                    _kasa.KsMas_Kod = KasaKodu;
                    // "C" here is the only field value that differs from the collection method.
                    _kasa.IO = "C";
                    _kasa.Tip = "C";
                    _kasa.Kod = Carikod;

                    try
                    {
                        // The movement description is built exactly as in the collection method,
                        // with the same quote doubling, the same " TAHSİLATI " suffix and the same
                        // fallback in the catch.
                        _kasa.CariHareketAciklama = sqlsorgularım.sqloku_sorgu("SELECT DBO.TRK(KSMAS_NAME) FROM TBLKASAMAS WHERE KSMAS_KOD='" + (KasaKodu ?? "").Replace("'", "''") + "'",false) + " TAHSİLATI ";
                    }
                    catch
                    {
                        _kasa.CariHareketAciklama = "TAHSİLAT (" + KasaKodu + ")";
                    }
           
                    if (fisno != "") { _kasa.Fisno = fisno; }
                    _kasa.Aciklama = "Akt.:" + Cariad;
                    _kasa.Plasiyer_Kodu = PlasiyerKodu;
                    _kasa.Tutar = tutar;
                    _kasa.Tarih = Tarih;
                    // The same tkCariOdeme operation as the collection method saves the record.
                    _kasa.Islem(TKasaIslem.tkCariOdeme);


                    return _kasa.Fisno;
                }
                catch (Exception ex)
                {
                    if (mesajgoster)
                    {
                        MessageBox.Show("Hata Oluştu Netsis Openx Cari Tahsilat Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    CariHesapOdemeKaydetLastError = CariHesapOdemeKaydetLastError + "Hata Oluştu Netsis Openx Cari Tahsilat Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace;
                    return "";
                }
                finally
                {
                    Marshal.ReleaseComObject(_kasa);
                }

            }
            catch (Exception ex)
            {
                if (mesajgoster)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Cari Tahsilat Kaydet Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                CariHesapOdemeKaydetLastError = CariHesapOdemeKaydetLastError + "Hata Oluştu Netsis Openx Cari Tahsilat Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace;
                return "";
            }

        }



        /// <summary>
        /// Records a cash collection against a customer note through CSKOdeme with csMSEN. It
        /// returns the resulting Fisno, or "" after an error, which is always shown in a dialog.
        /// </summary>
        public static string SenetTahsilatKaydet(string Carikod, string Cariad, string KasaKodu, string PlasiyerKodu, double tutar, string senetno, DateTime Tarih)
        {
            try
            {
                NetOpenX50.Kasa _kasa = null;

                try
                {
                    _kasa = kernel.yeniKasa(sirket);

                    _kasa.KsMas_Kod = KasaKodu;
                    _kasa.IO = "G";
                    // Tip "S" with IO "G" is the combination used for a note collection.
                    _kasa.Tip = "S";
                    _kasa.Kod = Carikod;
                    
                    // senetno is used as the voucher number when it is not empty, and it also
                    // appears in the description.
                    if (senetno != "") { _kasa.Fisno = senetno; }
                    // The name is cut to its first 17 characters. For example, "Akt.:" plus 17
                    // name characters, "KOD:", a 10-character code, "SenNo:" and an 8-character
                    // number make 50 characters. A null Cariad throws here and the method returns
                    // "".
                    string aciklama="Akt.:" +Cariad.Substring(0,Math.Min(17, Cariad.Length))+"KOD:"+Carikod+ "SenNo:" + senetno;
                    // Caps the description at 48 characters, so the 50-character example loses the
                    // last two characters of the note number.
                    _kasa.Aciklama = aciklama.Substring(0,Math.Min(48, aciklama.Length));
                    _kasa.Plasiyer_Kodu= PlasiyerKodu;
                    _kasa.Tutar = tutar;
                    _kasa.Tarih = Tarih;
                    // CSKOdeme saves the record; the fields above must all be set before this
                    // call.
                    _kasa.CSKOdeme(TCekSenType.csMSEN);


                    return _kasa.Fisno;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Cari Tahsilat Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "";
                }
                finally
                {

                    Marshal.ReleaseComObject(_kasa);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Hata Oluştu Netsis Openx Cari Tahsilat Kaydet Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
     
        }



         /// <summary>
         /// Saves a partial collection against an existing customer note, then adjusts stored rows
         /// with two SQL statements. It returns the note number passed in, or "" on error.
         /// </summary>
         public static string SenedeIstParcaliTahsilatKaydet(string Carikod, string Cariad, string KasaKodu, string PlasiyerKodu, double tutar, string senetno, DateTime Tarih)
        {
            try
            {
                NetOpenX50.CekSenetAna _cekSenetAna = null;
                NetOpenX50.CekSenet _cekSenet = null;
                    

                try
                {
                    // A single note object is created under a csMSEN master and filled with the
                    // number, account, amount, cash box and dates.
                    _cekSenetAna = kernel.yeniCekSenAna(sirket,TCekSenType.csMSEN);
                    _cekSenet = _cekSenetAna.EvrakYeni();

                    // Both the giving and the given account are set to Carikod on the document,
                    // and SC_CIKTRH is set to Tarih.
                    _cekSenet.SC_NO = senetno;
                    _cekSenet.SC_VERENK = Carikod;
                    _cekSenet.SC_VERILENK = Carikod;
                    _cekSenet.Tutar = tutar;
                    _cekSenet.KasaKodu = KasaKodu;
                    _cekSenet.SC_CIKTRH=Tarih;
                    _cekSenet.KayitTarihi=Tarih;
                    _cekSenet.Plasiyer_Kodu = PlasiyerKodu; 
     

                    // ektParcaliTahsilat saves the document as a partial collection. The SQL below
                    // must run after this call, because it changes rows that this save writes.
                    _cekSenetAna.EvraklariKaydet(TCekSenetEvrakKaydetmeTipi.ektParcaliTahsilat);
                    SqlCommand komut = new SqlCommand();
                    // Affects every TBLMUHAGEC row whose KOD starts with 121 and whose TARIH
                    // differs from EVRAKTARIHI, not only the rows of this note. The statement has
                    // no parameters.
                    komut.CommandText = "UPDATE TBLMUHAGEC SET TARIH=EVRAKTARIHI WHERE KOD LIKE '121%'  AND TARIH<>EVRAKTARIHI ";
                    sqlsorgularım.sqlkomutcalistir_komut_nesne(komut, true);

                    SqlCommand komut1 = new SqlCommand();
                    // Afterwards, blanks SC_VERILENK and SC_CIKTRH in the stored note matching
                    // SC_NO and SC_VERENK. The values are passed as parameters, and null becomes
                    // "".
                    komut1.CommandText = "UPDATE TBLMSEN SET SC_VERILENK=NULL,SC_CIKTRH=NULL WHERE SC_NO=@senetno  AND SC_VERENK=@carikod ";
                    komut1.Parameters.AddWithValue("@senetno", senetno ?? "");
                    komut1.Parameters.AddWithValue("@carikod", Carikod ?? "");
                    sqlsorgularım.sqlkomutcalistir_komut_nesne(komut1, true);
                  
            

                    // Returns the SC_NO set from senetno above, read before the finally block
                    // releases the wrapper.
                    return _cekSenet.SC_NO;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Müşteri Senedine İstinaden Tahsilat Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "";
                }
                finally
                {

                    // Neither wrapper is checked for null, so a failure in yeniCekSenAna or
                    // EvrakYeni makes this throw into the outer catch, which shows a second
                    // dialog.
                    Marshal.ReleaseComObject(_cekSenet);
                    Marshal.ReleaseComObject(_cekSenetAna);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Hata Oluştu Netsis Openx Müşteri Senedine İstinaden Tahsilat Kaydet Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }

        }
    }
}
