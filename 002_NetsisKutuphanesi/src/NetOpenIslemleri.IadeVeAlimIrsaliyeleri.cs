/*
 * Builds return invoices and return or purchase waybills through the NetOpenX COM objects, one
 * static method per document kind, taking header values as parameters and the lines as rows of a
 * DataTable. Each method follows the same path. It opens a new document from the kernel and sirket
 * fields and fills the header. It turns each row with a stock code into a line by converting its
 * cells, collecting rows whose unit, quantity or price will not convert. It asks whether to go on,
 * calls kayitYeni and returns the document number. The serial variant then records serials and
 * lots from a DataSet against the saved waybill through SeriEkle. Each method resets its own
 * static report string, appends exception text to it, returns "" on an exception and releases the
 * COM objects it obtained in a finally block.
 */
using System;
using System.Data;
using System.Windows.Forms;
using NetOpenX50;
using System.Runtime.InteropServices;

namespace Netsis_Kutuphanesi
{
    public partial class NetOpenIslemleri
    {
        /// <summary>
        /// Creates a document of kind ftAFat with TIPI ft_Iade, saves it and returns its number, or
        /// "" when an exception reaches a catch block. Row columns read: 0 stock code, 1 gross
        /// quantity, 4 unit, 5 price, 6 to 11 line discounts, 12 payment days, 13 warehouse, 14
        /// free-goods quantity. mesajgoster only controls the exception message boxes; the
        /// row-error prompt near the end is shown whatever its value.
        /// </summary>
        public static string faturaSatistanIade(string carikod, DateTime tarih, DateTime teslimtarih, string teslimcari, string fatno, string serino, string plasiyerkod, string aciklama, int depokod, DataTable tablo, double genisk1, double genisk2, double genisk3, string ozelkod1, string ozelkod2, bool KalemAmbarKullanma,bool mesajgoster)
        {
            // Cleared on every call, so afterwards the static report holds only this call's
            // exception text and stays "" when nothing was thrown.
            faturaSatistanIadeRapor = "";
            // The outer try catches what escapes the inner handlers, such as an exception from the
            // inner catch block's MessageBox or from ReleaseComObject in the finally block, and
            // reports it the same way.
            try
            {
                // All three COM references start as null so the finally block releases only the
                // objects actually obtained; if yeniFatura throws, nothing is released.
                Fatura netsisFatura = null;
                FatUst netsisFaturaUst = null;
                FatKalem fatkal = null;
                try
                {
                    // Open an invoice for append
                    netsisFatura = kernel.yeniFatura(sirket, TFaturaTip.ftAFat);
                    // The header object is fetched once and every header field below is written
                    // through this reference; it is released in the finally block.
                    netsisFaturaUst = netsisFatura.Ust();


                    //Eğer Fatura Numarası Boş ise Boş Yeni Fatura Numarası Atar Boş Değilse Yeni Fatura Numarası Anlamsız Hata Veriyor
                    if (fatno=="")
                    {
                        // An explicit fatno is used as given; otherwise YeniNumara is asked for a
                        // number, with serino as the argument when it is non-empty and the fixed
                        // literal "AK" when it is empty. For example, fatno "" and serino "" lead
                        // to YeniNumara("AK").
                        if (serino=="")
                        {
                            netsisFaturaUst.FATIRS_NO = netsisFatura.YeniNumara("AK");
                        }
                        else
                        {
                            netsisFaturaUst.FATIRS_NO = netsisFatura.YeniNumara(serino);
                        }
                        
                    }
                    else
                    {
                        netsisFaturaUst.FATIRS_NO = fatno;
                    }
                    // carikod goes to the header account, while teslimcari is written separately
                    // to CARI_KOD2.
                    netsisFaturaUst.CariKod = carikod;
                    //Teslim Edilecek Firma Bilgisi ()
                    netsisFaturaUst.CARI_KOD2 = teslimcari;
                    // Tarih and ENTEGRE_TRH keep tarih including its time part, whereas the two
                    // delivery fields below take teslimtarih.Date, so a teslimtarih at 14:30 is
                    // stored at midnight of the same day.
                    netsisFaturaUst.Tarih = tarih;
                    netsisFaturaUst.ENTEGRE_TRH = tarih;
                    //Teslim Tarihi
                    netsisFaturaUst.SIPARIS_TEST = teslimtarih.Date;
                    netsisFaturaUst.FiiliTarih = teslimtarih.Date;
                    netsisFaturaUst.Aciklama = aciklama;
                    // TIPI is fixed here; the purchase waybill methods further down choose between
                    // ft_Iade and ft_Acik from their iade flag.
                    netsisFaturaUst.TIPI = TFaturaTipi.ft_Iade;
                    netsisFaturaUst.PLA_KODU = plasiyerkod;
                    // These header values are not taken from parameters: KDV_DAHILMI is false, the
                    // branch comes from the netsisSube field, and KS_KODU and KOSULKODU are
                    // emptied.
                    netsisFaturaUst.KDV_DAHILMI = false;
                    netsisFaturaUst.Sube_Kodu = netsisSube;
                    netsisFaturaUst.KS_KODU = "";
                    netsisFaturaUst.KOSULKODU = "";
                    // The three header discounts are copied unchanged from genisk1 to genisk3;
                    // line discounts come from row columns 6 to 11 instead.
                    netsisFaturaUst.GEN_ISK1O = genisk1;
                    netsisFaturaUst.GEN_ISK2O = genisk2;
                    netsisFaturaUst.GEN_ISK3O = genisk3;
                    netsisFaturaUst.KOD1 = ozelkod1;
                    netsisFaturaUst.KOD2 = ozelkod2;


                    // hatalisayisi counts rows dropped for a unit, quantity or price that will not
                    // convert, and hatastokkodlari gathers one message per such row for the prompt
                    // after the loop.
                    int hatalisayisi = 0;
                    string hatastokkodlari = "";

                    // Append lines to the invoice
                    for (int i = 0; i < tablo.Rows.Count; i++)
                    {
                        // A row whose first cell gives "" (DBNull also gives "" from ToString) is
                        // skipped without being counted as an error and creates no line.
                        if (tablo.Rows[i][0].ToString() != "")
                        {
                            // The previous line's COM wrapper is released before a new one is
                            // assigned, so at most one FatKalem reference is held at a time; the
                            // last one is released in the finally block.
                            if (fatkal != null) { Marshal.ReleaseComObject(fatkal); fatkal = null; }
                            // kalemYeni receives the stock code from column 0, and all line values
                            // below are set on the object it returns.
                            fatkal = netsisFatura.kalemYeni(tablo.Rows[i][0].ToString());
                            // Every line starts on the header warehouse depokod; further down,
                            // when KalemAmbarKullanma is false, column 13 replaces it, or 0 when
                            // that cell does not convert.
                            fatkal.DEPO_KODU = depokod;
                            try
                            {

                                // Convert.ToInt32 throws on "" or on text such as "2.5", and the
                                // row is then recorded as an error.
                                fatkal.Olcubr = Convert.ToInt32(tablo.Rows[i][4].ToString());
                            }
                            catch 
                            {
                                // After a failed unit, continue moves to the next row, so
                                // quantity, price, discounts, payment days and dates are not set
                                // on this line object.
                                hatalisayisi = hatalisayisi + 1;
                                hatastokkodlari = hatastokkodlari + tablo.Rows[i][0].ToString() + " Birimi Hatalı! \n ";
                                continue;
                            }
                            // malfazlasi stays 0 when column 14 is empty or not a number; unlike
                            // unit, quantity and price, a bad value here is not counted as a row
                            // error.
                            double malfazlasi = 0;
                            try
                            {
                                malfazlasi = Convert.ToDouble(tablo.Rows[i][14].ToString());
                            }
                            catch { }
                            // The free quantity is stored on the line and also subtracted from the
                            // gross quantity: column 1 = 10 and column 14 = 2 give STra_MALFISK 2
                            // and STra_GCMIK 8, while an empty column 14 leaves GCMIK at 10.
                            fatkal.STra_MALFISK = malfazlasi;
                            try
                            {
                                fatkal.STra_GCMIK = Convert.ToDouble(tablo.Rows[i][1].ToString())-malfazlasi;
                            }
                            catch
                            {
                                // A quantity that does not convert is counted as an error even
                                // though the unit and free quantity were already written to the
                                // line object.
                                hatalisayisi = hatalisayisi + 1;
                                hatastokkodlari = hatastokkodlari + tablo.Rows[i][0].ToString() + " Miktarı Hatalı! \n ";
                                continue;
                            }
                            
                            try
                            {
                                // In this method both STra_BF and STra_IAF take the column 5 price
                                // inside one try, so a failure in either lands in the same error
                                // branch; STra_NF is not set here, unlike in the three waybill
                                // methods.
                                fatkal.STra_BF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                                fatkal.STra_IAF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                                
                            }
                            catch
                            {
                                hatalisayisi = hatalisayisi + 1;
                                hatastokkodlari = hatastokkodlari + tablo.Rows[i][0].ToString() + " Fiyatı Hatalı! \n ";
                                continue; // the rest of the row is skipped, as for an unreadable unit or quantity
                            }

                        }
                        else
                        {
                            continue;
                        }


                        // The discount type is set before the six discount columns are written, so
                        // columns 6 to 11 are applied under fkitOran.
                        fatkal.Isk_Flag = TFatKalemIskTipi.fkitOran;
                        try
                        {
                            // Each discount column is read independently, and a cell that does not
                            // convert sets only that discount to 0. For example, column 6 "10" and
                            // column 7 "" give STra_SatIsk 10 and STra_SatIsk2 0, and columns 8 to
                            // 11 are still read.
                            fatkal.STra_SatIsk = Convert.ToDouble(tablo.Rows[i][6].ToString());
                        }
                        catch
                        {

                            fatkal.STra_SatIsk = 0;
                        }
                        try
                        {
                            fatkal.STra_SatIsk2 = Convert.ToDouble(tablo.Rows[i][7].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk2 = 0;
                        }
                        try
                        {
                            fatkal.STra_SatIsk3 = Convert.ToDouble(tablo.Rows[i][8].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk3 = 0;
                        }

                        try
                        {
                            fatkal.STra_SatIsk4 = Convert.ToDouble(tablo.Rows[i][9].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk4 = 0;
                        }
                        try
                        {
                            fatkal.STra_SatIsk5 = Convert.ToDouble(tablo.Rows[i][10].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk5 = 0;
                        }
                        try
                        {
                            fatkal.STra_SatIsk6 = Convert.ToDouble(tablo.Rows[i][11].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk6 = 0;
                        }
                        
                        try
                        {
                            // Payment days come from column 12; an empty or non-integer cell gives
                            // 1, not 0.
                            fatkal.STra_ODEGUN = Convert.ToInt32(tablo.Rows[i][12].ToString());
                        }
                        catch
                        {
                            fatkal.STra_ODEGUN = 1;
                        }
                        
                        // When KalemAmbarKullanma is false, column 13 decides the line warehouse,
                        // and a cell that does not convert gives 0 rather than the depokod set
                        // earlier; when it is true, every line keeps depokod.
                        if (!KalemAmbarKullanma)
                        {
                            try
                            {
                                fatkal.DEPO_KODU = Convert.ToInt32(tablo.Rows[i][13].ToString());
                            }
                            catch
                            {
                                fatkal.DEPO_KODU = 0;
                            }
                        }
                        // Both line dates take tarih, the document date, not teslimtarih.
                        fatkal.Stra_FiiliTar = tarih;
                        fatkal.D_YEDEK10 = tarih;
                        

                    }

                    //Belge açıklık ayarları
                    netsisFatura.KosulluHesapla =false;
                    // These two document flags are set after all lines are added and before
                    // kayitYeni, so they are in place when the save runs.
                    netsisFatura.OtoIskontoGetir = false;

                    // The number is read back from the header before the prompt, so the No path
                    // and the save path return the same value, whether it came from fatno or from
                    // YeniNumara.
                    string fatirsno = netsisFaturaUst.FATIRS_NO;
                    // When any row failed, a Yes/No prompt lists hatastokkodlari; Yes falls
                    // through to kayitYeni, and No returns without saving.
                    if(hatalisayisi>0)
                        {
                            DialogResult result1 = MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + hatastokkodlari, "Bazı Satılar Hatalı !", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (result1 == DialogResult.No)
                            {
                                // The returned number is non-empty here although kayitYeni was not
                                // called, so the return value alone does not show whether the
                                // document was saved.
                                return fatirsno;
                            }

                        }
                    
                    // kayitYeni runs once, after every line is built; if it throws, the catch
                    // below reports it and the method returns "".
                    netsisFatura.kayitYeni();

                    return fatirsno;

                   
                }
                catch (Exception ec)
                {
                    // mesajgoster only decides whether the message box appears; the report text
                    // below is appended in both cases.
                    if (mesajgoster)
                    {
                        MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ec.Message + "\n Hata Kaynağı :" + ec.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // Message and stack trace are appended to the report field that was cleared at
                    // the start of this call.
                    NetOpenIslemleri.faturaSatistanIadeRapor = NetOpenIslemleri.faturaSatistanIadeRapor + "Hata Oluştu Netsis Openx Hata Detayı : " + ec.Message +"  Hata Kaynağı :" + ec.StackTrace;
                    return "";
                }
                finally
                {
                    // Releases in reverse order of acquisition: line, header, document. The null
                    // checks cover an exception thrown before an object was obtained.
                    if (fatkal != null)
                        Marshal.ReleaseComObject(fatkal);
                    if (netsisFaturaUst != null)
                        Marshal.ReleaseComObject(netsisFaturaUst);
                    if (netsisFatura != null)
                        Marshal.ReleaseComObject(netsisFatura);
                }
            }
            catch (Exception ex)
            {
                // Handles the same way as the inner catch and appends to the same report field, so
                // exceptions caught at both levels can leave two entries.
                if (mesajgoster)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                NetOpenIslemleri.faturaSatistanIadeRapor = NetOpenIslemleri.faturaSatistanIadeRapor + "Hata Oluştu Netsis Openx Hata Detayı : " + ex.Message + "  Hata Kaynağı :" + ex.StackTrace;
                return "";
            }
        }


        /// <summary>
        /// Same flow as faturaSatistanIade, but opens a document of kind ftAIrs, still with TIPI
        /// ft_Iade. The line warehouse tries column 13 even when KalemAmbarKullanma is true.
        /// STra_NF and STra_IAF are set in their own try blocks after STra_BF. The column layout of
        /// tablo is the same.
        /// </summary>
        public static string faturaSatistanIadeIrsaliyesi(string carikod, DateTime tarih, DateTime teslimtarih, string teslimcari, string fatno, string serino, string plasiyerkod, string aciklama, int depokod, DataTable tablo, double genisk1, double genisk2, double genisk3, string ozelkod1, string ozelkod2, bool KalemAmbarKullanma,bool mesajgoster)
        {
            // Reset per call, so only this call's exception text is left in the report afterwards.
            faturaSatistanIadeIrsaliyesiRapor = "";
            try
            {
                // Null starting values let the finally block release only the objects that were
                // obtained.
                Fatura netsisFatura = null;
                FatUst netsisFaturaUst = null;
                FatKalem fatkal = null;
                try
                {
                    // Open an invoice for append
                    netsisFatura = kernel.yeniFatura(sirket, TFaturaTip.ftAIrs);
                    // Header reference kept for all the field writes below and released in the
                    // finally block.
                    netsisFaturaUst = netsisFatura.Ust();


                    //Eğer Fatura Numarası Boş ise Boş Yeni Fatura Numarası Atar Boş Değilse Yeni Fatura Numarası Anlamsız Hata Veriyor
                    if (fatno=="")
                    {
                        // Number choice as in the invoice method: fatno if given, else
                        // YeniNumara(serino), or YeniNumara("AK") when serino is empty.
                        if (serino=="")
                        {
                            netsisFaturaUst.FATIRS_NO = netsisFatura.YeniNumara("AK");
                        }
                        else
                        {
                            netsisFaturaUst.FATIRS_NO = netsisFatura.YeniNumara(serino);
                        }
                        
                    }
                    else
                    {
                        netsisFaturaUst.FATIRS_NO = fatno;
                    }
                    netsisFaturaUst.CariKod = carikod;
                    //Teslim Edilecek Firma Bilgisi ()
                    netsisFaturaUst.CARI_KOD2 = teslimcari;
                    // Tarih keeps its time part; the two delivery dates below keep only
                    // teslimtarih.Date.
                    netsisFaturaUst.Tarih = tarih;
                    netsisFaturaUst.ENTEGRE_TRH = tarih;
                    //Teslim Tarihi
                    netsisFaturaUst.SIPARIS_TEST = teslimtarih.Date;
                    netsisFaturaUst.FiiliTarih = teslimtarih.Date;
                    netsisFaturaUst.Aciklama = aciklama;
                    // TIPI is fixed to ft_Iade regardless of any parameter.
                    netsisFaturaUst.TIPI = TFaturaTipi.ft_Iade;
                    netsisFaturaUst.PLA_KODU = plasiyerkod;
                    netsisFaturaUst.KDV_DAHILMI = false;
                    // Branch from the netsisSube field; KS_KODU and KOSULKODU are emptied for
                    // every document made here.
                    netsisFaturaUst.Sube_Kodu = netsisSube;
                    netsisFaturaUst.KS_KODU = "";
                    netsisFaturaUst.KOSULKODU = "";
                    netsisFaturaUst.GEN_ISK1O = genisk1;
                    netsisFaturaUst.GEN_ISK2O = genisk2;
                    netsisFaturaUst.GEN_ISK3O = genisk3;
                    netsisFaturaUst.KOD1 = ozelkod1;
                    netsisFaturaUst.KOD2 = ozelkod2;


                    // Error count and messages for the prompt shown after the loop.
                    int hatalisayisi = 0;
                    string hatastokkodlari = "";

                    // Append lines to the invoice
                    for (int i = 0; i < tablo.Rows.Count; i++)
                    {
                        // Rows with an empty or DBNull stock code are skipped without an error.
                        if (tablo.Rows[i][0].ToString() != "")
                        {
                            // One FatKalem wrapper at a time; the previous one is released before
                            // the next kalemYeni.
                            if (fatkal != null) { Marshal.ReleaseComObject(fatkal); fatkal = null; }
                            fatkal = netsisFatura.kalemYeni(tablo.Rows[i][0].ToString());
                            // The line warehouse starts from column 13 when it converts and from
                            // depokod otherwise: column 13 "3" gives 3, and an empty cell keeps
                            // depokod.
                            int defdepokod = depokod;
                            try
                            {
                                defdepokod = Convert.ToInt32(tablo.Rows[i][13].ToString());
                            }
                            catch { }
                            fatkal.DEPO_KODU = defdepokod;
                            try
                            {

                                // A unit that does not convert drops the rest of the row and adds
                                // an error message.
                                fatkal.Olcubr = Convert.ToInt32(tablo.Rows[i][4].ToString());
                            }
                            catch 
                            {
                                hatalisayisi = hatalisayisi + 1;
                                hatastokkodlari = hatastokkodlari + tablo.Rows[i][0].ToString() + " Birimi Hatalı! \n ";
                                continue;
                            }
                            //Malfazlası
                            double malfazlasi = 0;
                            try
                            {
                                // An unreadable free quantity silently stays 0.
                                malfazlasi = Convert.ToDouble(tablo.Rows[i][14].ToString());
                            }
                            catch 
                            {
                            }
                            // The free quantity is subtracted from the gross quantity: column 1 =
                            // 5 with an empty column 14 gives STra_GCMIK 5, and with column 14 = 1
                            // gives 4.
                            fatkal.STra_MALFISK = malfazlasi;
                            try
                            {
                                fatkal.STra_GCMIK = Convert.ToDouble(tablo.Rows[i][1].ToString())-malfazlasi;
                            }
                            catch
                            {
                                // A quantity error drops the row after unit and free quantity were
                                // already set on the line.
                                hatalisayisi = hatalisayisi + 1;
                                hatastokkodlari = hatastokkodlari + tablo.Rows[i][0].ToString() + " Miktarı Hatalı! \n ";
                                continue;
                            }
                            
                            try
                            {
                                // Only a failure here counts as a price error; the two later
                                // assignments reuse the same column 5 text.
                                fatkal.STra_BF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                                
                            }
                            catch
                            {
                                hatalisayisi = hatalisayisi + 1;
                                hatastokkodlari = hatastokkodlari + tablo.Rows[i][0].ToString() + " Fiyatı Hatalı! \n ";
                                continue; // the rest of the row is skipped, as for an unreadable unit or quantity
                            }
                            try
                            {
                                // STra_NF takes the same price, and its empty catch leaves the
                                // property as it was.
                                fatkal.STra_NF = Convert.ToDouble(tablo.Rows[i][5].ToString());

                            }
                            catch
                            {

                            }
                            try
                            {
                            // The column 5 text already converted for STra_BF, so the 0.01
                            // fallback applies only if the assignment itself throws.
                            fatkal.STra_IAF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                            }
                            catch
                            {
                                fatkal.STra_IAF = 0.01;
                            }

                        }
                        else
                        {
                            continue;
                        }
                        

                        // Discount type set before the six discount columns are applied.
                        fatkal.Isk_Flag = TFatKalemIskTipi.fkitOran;
                        try
                        {
                            // Each discount from columns 6 to 11 falls back to 0 on its own when
                            // its cell does not convert.
                            fatkal.STra_SatIsk = Convert.ToDouble(tablo.Rows[i][6].ToString());
                        }
                        catch
                        {

                            fatkal.STra_SatIsk = 0;
                        }
                        try
                        {
                            fatkal.STra_SatIsk2 = Convert.ToDouble(tablo.Rows[i][7].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk2 = 0;
                        }
                        try
                        {
                            fatkal.STra_SatIsk3 = Convert.ToDouble(tablo.Rows[i][8].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk3 = 0;
                        }

                        try
                        {
                            fatkal.STra_SatIsk4 = Convert.ToDouble(tablo.Rows[i][9].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk4 = 0;
                        }
                        try
                        {
                            fatkal.STra_SatIsk5 = Convert.ToDouble(tablo.Rows[i][10].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk5 = 0;
                        }
                        try
                        {
                            fatkal.STra_SatIsk6 = Convert.ToDouble(tablo.Rows[i][11].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk6 = 0;
                        }
                        
                        try
                        {
                            // Payment days default to 1 when column 12 does not convert.
                            fatkal.STra_ODEGUN = Convert.ToInt32(tablo.Rows[i][12].ToString());
                        }
                        catch
                        {
                            fatkal.STra_ODEGUN = 1;
                        }
                        
                        // Column 13 is applied again here, and a cell that does not convert now
                        // gives 0, overwriting the depokod fallback chosen above. For example,
                        // column 13 "" gives depokod above but 0 here.
                        if (!KalemAmbarKullanma)
                        {
                            try
                            {
                                fatkal.DEPO_KODU = Convert.ToInt32(tablo.Rows[i][13].ToString());
                            }
                            catch
                            {
                                fatkal.DEPO_KODU = 0;
                                
                            }
                        }
                        // Line dates use tarih, not teslimtarih.
                        fatkal.Stra_FiiliTar = tarih;
                        fatkal.D_YEDEK10 = tarih;
                        

                    }

                    //Belge açıklık ayarları
                    netsisFatura.KosulluHesapla =false;
                    // Set on the document after all lines and before kayitYeni.
                    netsisFatura.OtoIskontoGetir = false;

                    // Read before the prompt so both exits return the same number.
                    string fatirsno = netsisFaturaUst.FATIRS_NO;
                    // Shown even when mesajgoster is false; Yes saves, No returns the number
                    // without saving.
                    if(hatalisayisi>0)
                        {
                            DialogResult result1 = MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + hatastokkodlari, "Bazı Satılar Hatalı !", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (result1 == DialogResult.No)
                            {
                                return fatirsno;
                            }

                        }
                    
                    // A single save after all lines; an exception from it makes the method return
                    // "".
                    netsisFatura.kayitYeni();

                    return fatirsno;
                }
                catch (Exception ec)
                {
                    // The box depends on mesajgoster; the report text below is appended either
                    // way.
                    if (mesajgoster)
                    {
                        MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ec.Message + "\n Hata Kaynağı :" + ec.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // Appended to the report cleared at the start of the call.
                    NetOpenIslemleri.faturaSatistanIadeIrsaliyesiRapor = NetOpenIslemleri.faturaSatistanIadeIrsaliyesiRapor + "Hata Oluştu Netsis Openx Hata Detayı : " + ec.Message +"  Hata Kaynağı :" + ec.StackTrace;
                    return "";
                }
                finally
                {
                    // Release order is line, header, document, each only when obtained.
                    if (fatkal != null)
                        Marshal.ReleaseComObject(fatkal);
                    if (netsisFaturaUst != null)
                        Marshal.ReleaseComObject(netsisFaturaUst);
                    if (netsisFatura != null)
                        Marshal.ReleaseComObject(netsisFatura);
                }
            }
            catch (Exception ex)
            {
                // Catches what escapes the inner catch or the finally block and reports it the
                // same way.
                if (mesajgoster)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                NetOpenIslemleri.faturaSatistanIadeIrsaliyesiRapor = NetOpenIslemleri.faturaSatistanIadeIrsaliyesiRapor + "Hata Oluştu Netsis Openx Hata Detayı : " + ex.Message + "  Hata Kaynağı :" + ex.StackTrace;
                return "";
            }
        }

        


        /// <summary>
        /// Builds a waybill of kind ftAIrs whose TIPI comes from iade: ft_Iade when true, ft_Acik
        /// when false. Otherwise it follows faturaSatistanIadeIrsaliyesi: the same tablo column
        /// layout, a column 13 warehouse with depokod as fallback, and STra_NF and STra_IAF taken
        /// from column 5.
        /// </summary>
        public static string faturaAlimIrsaliyesi(string carikod, DateTime tarih, DateTime teslimtarih, string teslimcari, string fatno, string serino, string plasiyerkod, string aciklama, int depokod, DataTable tablo, double genisk1, double genisk2, double genisk3, string ozelkod1, string ozelkod2, bool KalemAmbarKullanma,bool mesajgoster, bool sipariskapat, int siparisgeritarihi, bool iade)
        {

            // Per-call reset of this method's own report field.
            faturaAlimIrsaliyesiRapor = "";
            try
            {
                // Null starting values let the finally block release only what was obtained.
                Fatura netsisFatura = null;
                FatUst netsisFaturaUst = null;
                FatKalem fatkal = null;
                try
                {
                    // Open an invoice for append
                    netsisFatura = kernel.yeniFatura(sirket, TFaturaTip.ftAIrs);
                    netsisFaturaUst = netsisFatura.Ust();


                    //Eğer Fatura Numarası Boş ise Boş Yeni Fatura Numarası Atar Boş Değilse Yeni Fatura Numarası Anlamsız Hata Veriyor
                    if (fatno == "")
                    {
                        // fatno if given, else YeniNumara(serino), or YeniNumara("AK") when serino
                        // is empty.
                        if (serino == "")
                        {
                            netsisFaturaUst.FATIRS_NO = netsisFatura.YeniNumara("AK");
                        }
                        else
                        {
                            netsisFaturaUst.FATIRS_NO = netsisFatura.YeniNumara(serino);
                        }
                        
                    }
                    else
                    {
                        netsisFaturaUst.FATIRS_NO = fatno;
                    }
                    netsisFaturaUst.CariKod = carikod;
                    //Teslim Edilecek Firma Bilgisi ()
                    netsisFaturaUst.CARI_KOD2 = teslimcari;
                    netsisFaturaUst.Tarih = tarih;
                    netsisFaturaUst.ENTEGRE_TRH = tarih;
                    //Teslim Tarihi
                    netsisFaturaUst.SIPARIS_TEST = teslimtarih.Date;
                    netsisFaturaUst.FiiliTarih = teslimtarih.Date;
                    netsisFaturaUst.Aciklama = aciklama;
                    // The only header field that depends on iade; every other header value is set
                    // the same way as in the return methods.
                    if (iade)
                    {
                        netsisFaturaUst.TIPI = TFaturaTipi.ft_Iade;
                    }
                    else
                    {
                        netsisFaturaUst.TIPI = TFaturaTipi.ft_Acik;
                    }
                    netsisFaturaUst.PLA_KODU = plasiyerkod;
                    netsisFaturaUst.KDV_DAHILMI = false;
                    netsisFaturaUst.Sube_Kodu = netsisSube;
                    netsisFaturaUst.KS_KODU = "";
                    netsisFaturaUst.KOSULKODU = "";
                    netsisFaturaUst.GEN_ISK1O = genisk1;
                    netsisFaturaUst.GEN_ISK2O = genisk2;
                    netsisFaturaUst.GEN_ISK3O = genisk3;
                    netsisFaturaUst.KOD1 = ozelkod1;
                    netsisFaturaUst.KOD2 = ozelkod2;


                    // Error count and messages gathered for the prompt after the loop.
                    int hatalisayisi = 0;
                    string hatastokkodlari = "";

                    
                    // Append lines to the invoice
                    for (int i = 0; i < tablo.Rows.Count; i++)
                    {
                        // Rows with an empty or DBNull stock code create no line and are not
                        // counted as errors.
                        if (tablo.Rows[i][0].ToString() != "")
                        {
                            // At most one FatKalem wrapper is held; the previous one is released
                            // before the next is created.
                            if (fatkal != null) { Marshal.ReleaseComObject(fatkal); fatkal = null; }
                            fatkal = netsisFatura.kalemYeni(tablo.Rows[i][0].ToString());
                            // Column 13 is used when it converts, depokod otherwise.
                            int defdepokod = depokod;
                            try
                            {
                                defdepokod =Convert.ToInt32(tablo.Rows[i][13].ToString());
                            }
                            catch { }
                            fatkal.DEPO_KODU = defdepokod;
                            try
                            {

                                // A unit that does not convert drops the rest of the row and adds
                                // an error message.
                                fatkal.Olcubr = Convert.ToInt32(tablo.Rows[i][4].ToString());
                            }
                            catch 
                            {
                                hatalisayisi = hatalisayisi + 1;
                                hatastokkodlari = hatastokkodlari + tablo.Rows[i][0].ToString() + " Birimi Hatalı! \n ";
                                continue;
                            }
                            //Malfazlası
                            double malfazlasi = 0;
                            try
                            {
                                // An unreadable free quantity stays 0 and is not an error.
                                malfazlasi = Convert.ToDouble(tablo.Rows[i][14].ToString());
                            }
                            catch 
                            {
                            }
                            fatkal.STra_MALFISK = malfazlasi;
                            try
                            {
                                // Gross quantity minus free quantity, e.g. 12 and 2 give
                                // STra_GCMIK 10.
                                fatkal.STra_GCMIK = Convert.ToDouble(tablo.Rows[i][1].ToString())-malfazlasi;
                            }
                            catch
                            {
                                hatalisayisi = hatalisayisi + 1;
                                hatastokkodlari = hatastokkodlari + tablo.Rows[i][0].ToString() + " Miktarı Hatalı! \n ";
                                continue;
                            }
                            
                            try
                            {
                                // Only this conversion decides whether the price counts as an
                                // error.
                                fatkal.STra_BF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                            }
                            catch
                            {
                                hatalisayisi = hatalisayisi + 1;
                                hatastokkodlari = hatastokkodlari + tablo.Rows[i][0].ToString() + " Fiyatı Hatalı! \n ";
                                continue; // the rest of the row is skipped, as for an unreadable unit or quantity
                            }
                            

                        }
                        else
                        {
                            continue;
                        }
                        //Netsis Fatura Elle Değiştirilebilir bir Doldurulması Gereken Bir Alan          
                        try
                        {
                            // Here STra_NF and STra_IAF are set after the if/else block. Every
                            // path inside that block either continues or leaves with STra_BF set,
                            // so they run only for rows whose price already converted.
                            fatkal.STra_NF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                        }
                        catch
                        { }
                        try
                        {
                            fatkal.STra_IAF = Convert.ToDouble(tablo.Rows[i][5].ToString());

                        }
                        catch
                        {
                            // The column 5 text converted just above, so this fallback applies
                            // only if the assignment itself throws.
                            fatkal.STra_IAF = 0.01;
                        }

                        // Discount type set before the discount columns are applied.
                        fatkal.Isk_Flag = TFatKalemIskTipi.fkitOran;
                        try
                        {
                            // Discounts from columns 6 to 11 each fall back to 0 on their own.
                            fatkal.STra_SatIsk = Convert.ToDouble(tablo.Rows[i][6].ToString());
                        }
                        catch
                        {

                            fatkal.STra_SatIsk = 0;
                        }
                        try
                        {
                            fatkal.STra_SatIsk2 = Convert.ToDouble(tablo.Rows[i][7].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk2 = 0;
                        }
                        try
                        {
                            fatkal.STra_SatIsk3 = Convert.ToDouble(tablo.Rows[i][8].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk3 = 0;
                        }

                        try
                        {
                            fatkal.STra_SatIsk4 = Convert.ToDouble(tablo.Rows[i][9].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk4 = 0;
                        }
                        try
                        {
                            fatkal.STra_SatIsk5 = Convert.ToDouble(tablo.Rows[i][10].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk5 = 0;
                        }
                        try
                        {
                            fatkal.STra_SatIsk6 = Convert.ToDouble(tablo.Rows[i][11].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk6 = 0;
                        }
                        
                        try
                        {
                            // Payment days default to 1.
                            fatkal.STra_ODEGUN = Convert.ToInt32(tablo.Rows[i][12].ToString());
                        }
                        catch
                        {
                            fatkal.STra_ODEGUN = 1;
                        }
                        
                        // Column 13 again, now with 0 instead of depokod when the cell does not
                        // convert.
                        if (!KalemAmbarKullanma)
                        {
                            try
                            {
                                fatkal.DEPO_KODU = Convert.ToInt32(tablo.Rows[i][13].ToString());
                            }
                            catch
                            {
                                fatkal.DEPO_KODU = 0;
                                
                            }
                        }
                        // Line dates use the document date tarih.
                        fatkal.Stra_FiiliTar = tarih;
                        fatkal.D_YEDEK10 = tarih;
                        

                    }

                    //Belge açıklık ayarları
                    netsisFatura.KosulluHesapla =false;
                    // Set after all lines and before the save.
                    netsisFatura.OtoIskontoGetir = false;

                    // Read before the prompt so both exits return the same number.
                    string fatirsno = netsisFaturaUst.FATIRS_NO;

                    
                    
                        // The prompt appears whatever mesajgoster is; No returns below without
                        // calling kayitYeni.
                        if(hatalisayisi>0)
                        {
                            DialogResult result1 = MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + hatastokkodlari, "Bazı Satılar Hatalı !", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (result1 == DialogResult.No)
                            {
                                // The number is returned although nothing was saved.
                                return fatirsno;
                            }

                        }
                    
                    
                    // One save for the whole document; an exception here makes the method return
                    // "".
                    netsisFatura.kayitYeni();
                    
                    return fatirsno;
                }
                catch (Exception ee)
                {
                    // Message box only when mesajgoster is true; the report is appended
                    // regardless.
                    if (mesajgoster)
                    {
                        MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ee.Message + "\n Hata Kaynağı :" + ee.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // Appended to this method's own report field.
                    NetOpenIslemleri.faturaAlimIrsaliyesiRapor = NetOpenIslemleri.faturaAlimIrsaliyesiRapor + "Hata Oluştu Netsis Openx Hata Detayı : " + ee.Message +"  Hata Kaynağı :" + ee.StackTrace;
                    return "";
                }
                finally
                {
                    // Reverse release order: line, header, document.
                    if (fatkal != null)
                        Marshal.ReleaseComObject(fatkal);
                    if (netsisFaturaUst != null)
                        Marshal.ReleaseComObject(netsisFaturaUst);
                    if (netsisFatura != null)
                        Marshal.ReleaseComObject(netsisFatura);
                }
            }
            catch (Exception ex)
            {
                // Catches exceptions from the inner catch or the finally block and reports them
                // the same way.
                if (mesajgoster)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                NetOpenIslemleri.faturaAlimIrsaliyesiRapor = NetOpenIslemleri.faturaAlimIrsaliyesiRapor + "Hata Oluştu Netsis Openx Hata Detayı : " + ex.Message + "  Hata Kaynağı :" + ex.StackTrace;
                return "";
            }
            
            
        }


        /// <summary>
        /// Same as faturaAlimIrsaliyesi, plus SeriTakibi on each line and, after kayitYeni, one
        /// SeriEkle call per row of every table in Seriler. Each table's Namespace holds the index
        /// of the tablo row its serials belong to. Column 0 of a serial row is the serial and
        /// column 1 the lot number.
        /// </summary>
        public static string faturaAlimIrsaliyesiSerili(string carikod, DateTime tarih, DateTime teslimtarih, string teslimcari, string fatno, string serino, string plasiyerkod, string aciklama, int depokod, DataTable tablo, double genisk1, double genisk2, double genisk3, string ozelkod1, string ozelkod2, bool KalemAmbarKullanma, bool mesajgoster, bool sipariskapat, int siparisgeritarihi,bool iade,DataSet Seriler)
        {

            // Per-call reset of this method's report field.
            faturaAlimIrsaliyesiSeriliRapor = "";
            try
            {
                // Null starting values let the finally block release only what was obtained.
                Fatura netsisFatura = null;
                FatUst netsisFaturaUst = null;
                FatKalem fatkal = null;
                try
                {
                    // Open an invoice for append
                    netsisFatura = kernel.yeniFatura(sirket, TFaturaTip.ftAIrs);
                    netsisFaturaUst = netsisFatura.Ust();


                    //Eğer Fatura Numarası Boş ise Boş Yeni Fatura Numarası Atar Boş Değilse Yeni Fatura Numarası Anlamsız Hata Veriyor
                    if (fatno == "")
                    {
                        // fatno if given, else YeniNumara(serino), or YeniNumara("AK") when serino
                        // is empty.
                        if (serino == "")
                        {
                            netsisFaturaUst.FATIRS_NO = netsisFatura.YeniNumara("AK");
                        }
                        else
                        {
                            netsisFaturaUst.FATIRS_NO = netsisFatura.YeniNumara(serino);
                        }
                        
                    }
                    else
                    {
                        netsisFaturaUst.FATIRS_NO = fatno;
                    }
                    netsisFaturaUst.CariKod = carikod;
                    //Teslim Edilecek Firma Bilgisi ()
                    netsisFaturaUst.CARI_KOD2 = teslimcari;
                    netsisFaturaUst.Tarih = tarih;
                    netsisFaturaUst.ENTEGRE_TRH = tarih;
                    //Teslim Tarihi
                    netsisFaturaUst.SIPARIS_TEST = teslimtarih.Date;
                    netsisFaturaUst.FiiliTarih = teslimtarih.Date;
                    netsisFaturaUst.Aciklama = aciklama;
                    // TIPI from iade, as in faturaAlimIrsaliyesi.
                    if (iade)
                    {
                        netsisFaturaUst.TIPI = TFaturaTipi.ft_Iade;
                    }
                    else
                    {
                        netsisFaturaUst.TIPI = TFaturaTipi.ft_Acik;
                    }
                    netsisFaturaUst.PLA_KODU = plasiyerkod;
                    netsisFaturaUst.KDV_DAHILMI = false;
                    netsisFaturaUst.Sube_Kodu = netsisSube;
                    netsisFaturaUst.KS_KODU = "";
                    netsisFaturaUst.KOSULKODU = "";
                    netsisFaturaUst.GEN_ISK1O = genisk1;
                    netsisFaturaUst.GEN_ISK2O = genisk2;
                    netsisFaturaUst.GEN_ISK3O = genisk3;
                    netsisFaturaUst.KOD1 = ozelkod1;
                    netsisFaturaUst.KOD2 = ozelkod2;


                    // Line conversion errors gathered for the prompt before saving; the same text
                    // is reused in the serial prompt further down.
                    int hatalisayisi = 0;
                    string hatastokkodlari = "";

                    
                    // Append lines to the invoice
                    for (int i = 0; i < tablo.Rows.Count; i++)
                    {
                        // Rows with an empty stock code make no line; the serial loop relies on
                        // the same test when it counts line positions.
                        if (tablo.Rows[i][0].ToString() != "")
                        {
                            if (fatkal != null) { Marshal.ReleaseComObject(fatkal); fatkal = null; }
                            fatkal = netsisFatura.kalemYeni(tablo.Rows[i][0].ToString());
                            // Column 13 when it converts, depokod otherwise.
                            int defdepokod = depokod;
                            try
                            {
                                defdepokod = Convert.ToInt32(tablo.Rows[i][13].ToString());
                            }
                            catch { }
                            fatkal.DEPO_KODU = defdepokod;
                            try
                            {

                                // A unit that does not convert drops the rest of the row, but the
                                // row is still counted in the later line-position count.
                                fatkal.Olcubr = Convert.ToInt32(tablo.Rows[i][4].ToString());
                            }
                            catch 
                            {
                                hatalisayisi = hatalisayisi + 1;
                                hatastokkodlari = hatastokkodlari + tablo.Rows[i][0].ToString() + " Birimi Hatalı! \n ";
                                continue;
                            }
                            //Malfazlası
                            double malfazlasi = 0;
                            try
                            {
                                // An unreadable free quantity stays 0.
                                malfazlasi = Convert.ToDouble(tablo.Rows[i][14].ToString());
                            }
                            catch
                            {
                            }
                            fatkal.STra_MALFISK = malfazlasi;
                            try
                            {
                                // Gross quantity minus free quantity.
                                fatkal.STra_GCMIK = Convert.ToDouble(tablo.Rows[i][1].ToString())-malfazlasi;
                            }
                            catch
                            {
                                hatalisayisi = hatalisayisi + 1;
                                hatastokkodlari = hatastokkodlari + tablo.Rows[i][0].ToString() + " Miktarı Hatalı! \n ";
                                continue;
                            }
                            
                            try
                            {
                                // Only this conversion decides whether the price counts as an
                                // error.
                                fatkal.STra_BF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                            }
                            catch
                            {
                                hatalisayisi = hatalisayisi + 1;
                                hatastokkodlari = hatastokkodlari + tablo.Rows[i][0].ToString() + " Fiyatı Hatalı! \n ";
                                continue; // the rest of the row is skipped, as for an unreadable unit or quantity
                            }
                            


                        }
                        else
                        {
                            continue;
                        }
                        //Netsis Fatura Elle Değiştirilebilir bir Doldurulması Gereken Bir Alan          
                        try
                        {
                            // Reached only for rows whose price already converted for STra_BF.
                            fatkal.STra_NF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                        }
                        catch
                        { }
                        try
                        {
                            // The 0.01 fallback applies only if the assignment itself throws.
                            fatkal.STra_IAF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                        }
                        catch
                        {
                            fatkal.STra_IAF = 0.01;
                        }

                        // Discount type set before the discount columns.
                        fatkal.Isk_Flag = TFatKalemIskTipi.fkitOran;
                        try
                        {
                            // Discounts from columns 6 to 11 each fall back to 0 on their own.
                            fatkal.STra_SatIsk = Convert.ToDouble(tablo.Rows[i][6].ToString());
                        }
                        catch
                        {

                            fatkal.STra_SatIsk = 0;
                        }
                        try
                        {
                            fatkal.STra_SatIsk2 = Convert.ToDouble(tablo.Rows[i][7].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk2 = 0;
                        }
                        try
                        {
                            fatkal.STra_SatIsk3 = Convert.ToDouble(tablo.Rows[i][8].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk3 = 0;
                        }

                        try
                        {
                            fatkal.STra_SatIsk4 = Convert.ToDouble(tablo.Rows[i][9].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk4 = 0;
                        }
                        try
                        {
                            fatkal.STra_SatIsk5 = Convert.ToDouble(tablo.Rows[i][10].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk5 = 0;
                        }
                        try
                        {
                            fatkal.STra_SatIsk6 = Convert.ToDouble(tablo.Rows[i][11].ToString());
                        }
                        catch
                        {
                            fatkal.STra_SatIsk6 = 0;
                        }
                        
                        try
                        {
                            // Payment days default to 1.
                            fatkal.STra_ODEGUN = Convert.ToInt32(tablo.Rows[i][12].ToString());
                        }
                        catch
                        {
                            fatkal.STra_ODEGUN = 1;
                        }
                        
                        // Column 13 again, now with 0 as the fallback.
                        if (!KalemAmbarKullanma)
                        {
                            try
                            {
                                fatkal.DEPO_KODU = Convert.ToInt32(tablo.Rows[i][13].ToString());
                            }
                            catch
                            {
                                fatkal.DEPO_KODU = 0;
                                
                            }
                        }
                        // Line dates use tarih.
                        fatkal.Stra_FiiliTar = tarih;
                        fatkal.D_YEDEK10 = tarih;
                        // Set to the literal "H" on every line that gets this far; rows dropped by
                        // a conversion error never reach it.
                        fatkal.SeriTakibi = "H";

                    }

                   

                    //Belge açıklık ayarları
                    netsisFatura.KosulluHesapla =false;
                    // Set after all lines and before the save.
                    netsisFatura.OtoIskontoGetir = false;

                    // Read before saving; the same number is passed to every SeriEkle call below.
                    string fatirsno = netsisFaturaUst.FATIRS_NO;

                    
                    
                        // Prompt shown whatever mesajgoster is.
                        if(hatalisayisi>0)
                        {
                            DialogResult result1 = MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + hatastokkodlari, "Bazı Satılar Hatalı !", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (result1 == DialogResult.No)
                            {
                                // Returning here skips both the save and all serial recording.
                                return fatirsno;
                            }

                        }
                    
                    // The document is saved before the serial loop, which passes fatirsno and the
                    // line order to SeriEkle.
                    netsisFatura.kayitYeni();

                    // Becomes true when any SeriEkle call returns false; the remaining serials are
                    // still processed.
                    bool hataVar = false;

                        // One try covers the whole serial loop. The first exception, such as a
                        // Namespace that is not an integer or an index past the end of tablo,
                        // stops all remaining serials. It is shown in a message box even when
                        // mesajgoster is false. The method still returns the saved number.
                        try
                        {
                            // Tables are processed in DataSet order; two tables with the same
                            // Namespace both add their serials to the same line.
                            foreach (DataTable dt in Seriler.Tables)
                            {
                                // Namespace "2" selects tablo.Rows[2]; an empty Namespace makes
                                // Convert.ToInt32 throw a FormatException, which ends up in the
                                // serial catch.
                                int i = Convert.ToInt32(dt.Namespace);

                                foreach (DataRow row in dt.Rows)
                                {
                                    // The stock code comes from the tablo row, so it is the same
                                    // for every serial in this table.
                                    string serikod = tablo.Rows[i][0].ToString();
                                    string seri = "";
                                    try
                                    {
                                        // A DBNull serial cell gives "".
                                        seri = row[0].ToString();
                                    }
                                    catch { }

                                    string lotno = "";
                                    try
                                    {
                                        // row[1] throws when a table has only one column; the
                                        // empty catch then leaves lotno "".
                                        lotno = row[1].ToString();
                                    }
                                    catch { }

                                    // Each serial row is recorded as quantity 1 in direction "G",
                                    // on the header warehouse depokod, and against the waybill line
                                    // made from row i. Rows without a stock code make no line, so
                                    // Namespace "1" after such a row maps to line 1 of the waybill.
                                    int sira = 0;
                                    // Counts tablo rows 0 through i with a non-empty stock code,
                                    // including rows dropped for a conversion error. Rows 0 "A", 1
                                    // "" and 2 "B" with Namespace "2" give sira 2. The count is
                                    // recomputed for each serial row.
                                    for (int j = 0; j <= i; j++) { if (tablo.Rows[j][0].ToString() != "") { sira++; } }
                                    // The warehouse passed is depokod even when the line took its
                                    // warehouse from column 13, so the two can differ.
                                    bool result = SeriEkle(serikod, fatirsno, tarih, "G", carikod, depokod, netsisSube, sira, "J", seri, lotno, 1, true, "");

                                    // A false result is only remembered here; no message is
                                    // gathered for the specific serial.
                                    if (!result)
                                    {
                                        hataVar = true;
                                    }
                                    
                                }

                            }

                        }
                        catch (Exception ee)
                        {
                            // ee.ToString() shows the exception type, message and stack trace; the
                            // report field is not updated for this exception.
                            MessageBox.Show("Seri Aktarım Hatası : "+ee.ToString());
                            

                        }

                        if (hataVar)
                        {
                            // The listed text is hatastokkodlari from the line conversion step,
                            // not the serial failures. Yes and No both lead to returning fatirsno
                            // because the waybill is already saved.
                            DialogResult result1 = MessageBox.Show("Bazı Satırlarda Seri Hatası  Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + hatastokkodlari, "Bazı Satılar Hatalı !", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (result1 == DialogResult.No)
                            {
                                return fatirsno;
                            }

                        }

                    // Returned after saving, whether or not every serial was recorded.
                    return fatirsno;
                }
                catch (Exception ee)
                {
                    // Message box only when mesajgoster is true; the report below is appended
                    // either way.
                    if (mesajgoster)
                    {
                        MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ee.Message + "\n Hata Kaynağı :" + ee.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // Appended to this method's own report field.
                    NetOpenIslemleri.faturaAlimIrsaliyesiSeriliRapor = NetOpenIslemleri.faturaAlimIrsaliyesiSeriliRapor + "Hata Oluştu Netsis Openx Hata Detayı : " + ee.Message +"  Hata Kaynağı :" + ee.StackTrace;
                    return "";
                }
                finally
                {
                    // Reverse release order: line, header, document.
                    if (fatkal != null)
                        Marshal.ReleaseComObject(fatkal);
                    if (netsisFaturaUst != null)
                        Marshal.ReleaseComObject(netsisFaturaUst);
                    if (netsisFatura != null)
                        Marshal.ReleaseComObject(netsisFatura);
                }
            }
            catch (Exception ex)
            {
                // Catches exceptions from the inner catch or the finally block.
                if (mesajgoster)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Appended to the same report field, so a call can leave two entries.
                NetOpenIslemleri.faturaAlimIrsaliyesiSeriliRapor = NetOpenIslemleri.faturaAlimIrsaliyesiSeriliRapor + "Hata Oluştu Netsis Openx Hata Detayı : " + ex.Message + "  Hata Kaynağı :" + ex.StackTrace;
                return "";
            }
            
            
        }

    }


    
}
