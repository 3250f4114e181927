/*
 * Saves documents through the NetOpenX50 COM library. SirketAc creates the kernel and opens a
 * company from the static connection fields. The save methods then build orders line by line,
 * either from arguments or from DataTable rows. SiparisIrsaliyeKaydet turns an existing order into
 * an ftSIrs document and reconciles its stored stock lines against a table with direct SQL.
 * SirketKapat releases the company and the kernel. Every method shares the kernel and sirket
 * fields, so SirketAc must succeed before any save and SirketKapat comes last; most failures
 * surface as message boxes, empty return values, mytype.Hata/Hata_Mesaj or the report fields
 * rather than as exceptions.
 */
using System;
using NetOpenX50;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace Netsis_Kutuphanesi
{
    public partial class NetOpenIslemleri
    {


        /// <summary>
        /// Connection settings read by SirketAc; they must be assigned before it is called (the
        /// SQL user and password default to TEMELSET and an empty password).
        /// </summary>
        public static string netsiskulad;
        public static string netsissifre;
        public static string netsissirket;
        public static string netsisVeritabani;
        public static string netsissqladi;
        public static string netsissqlkullanici = "TEMELSET";
        public static string netsissqlsifre = "";
        /// <summary>
        /// Branch number, passed to yeniSirket when the company is opened and copied to each order
        /// header as Sube_Kodu by siparisKaydet, siparisKaydetUrunDepo and siparisKaydetTekSatirli.
        /// </summary>
        public static int netsisSube;


        /// <summary>
        /// Shared COM objects. SirketAc creates kernel and opens sirket from it, each save passes
        /// both to kernel.yeniFatura, and SirketKapat releases them. A second SirketAc call
        /// replaces both references.
        /// </summary>
        public static NetOpenX50.Kernel kernel;
        public static NetOpenX50.Sirket sirket;

        /// <summary>
        /// Error text for SiparisIrsaliyeKaydet, which clears it on entry and appends the exception
        /// message and stack trace when either of its phases fails. Callers that pass mesajgoster
        /// false can learn of a failure only from this field and the empty return value.
        /// </summary>
        public static string SiparisIrsaliyeKaydetRapor;
        public static string faturaKaydetRapor;
        public static string faturaKaydetSolvatiaOzelrapor;
        public static string faturaAlisKaydetRapor;
        public static string faturaSatistanIadeRapor;
        public static string faturaSatistanIadeIrsaliyesiRapor;
        public static string faturaAlimIrsaliyesiRapor;
        public static string faturaAlimIrsaliyesiSeriliRapor;
        public static string SiparisIrsaliyeKaydetSatisSeriliRapor;

        public static string faturaSatisIrsaliyesiRapor;
        public static string faturaAlisKaydetSolvatiaOzelrapor;

        public static string CariHesapTahsilatKaydetLastError;
        public static string CariHesapOdemeKaydetLastError;
        public static string MuplanLastError;
        public static string CariDevirKaydetLastError;
        public static string EntegreKaydiOlusturLastError;
        public static string OzelHesapKapatmaLastError;

        public static string BankaVirmanOlusturLastError;



        /// <summary>
        /// Creates the kernel and opens the company database on MSSQL using the static connection
        /// fields, which must be set first. Returns false and fills mytype.Hata_Mesaj on failure.
        /// </summary>
        public static bool SirketAc(bool mesajgoster)
        {

            // Cleared first so that a failure from an earlier call does not stay visible after a
            // successful open.
            mytype.Hata = false;
            try
            {


                // Looks up the COM class by its CLSID, creates it late-bound and casts the result
                // to the interop Kernel type. If the class cannot be created on this machine, the
                // exception lands in the catch below and the method returns false.
                Type tip2 = Type.GetTypeFromCLSID(new Guid("65EB3876-89FF-459F-BF24-02E8DD7F2DB2"));
                //sirket'e bağlanmak burdan başlıyor.
                kernel = (NetOpenX50.Kernel)Activator.CreateInstance(tip2);
                // Cleared before the open, so if yeniSirket throws, sirket stays null instead of
                // pointing at an earlier company object.
                sirket = null;

                // The static fields are passed in this fixed order, so every field read here must
                // be assigned before the call. A wrong database name or login makes this call
                // throw, and the method reports it through the catch.
                sirket = kernel.yeniSirket(NetOpenX50.TVTTipi.vtMSSQL, netsisVeritabani, netsissqlkullanici, netsissqlsifre, netsiskulad, netsissifre, netsisSube);

                return true;
            }
            catch (System.Exception ex)
            {
                mytype.Hata = true;
                // Keeps ex.ToString(), which holds the exception type and stack trace, whereas
                // SirketKapat stores only ex.Message.
                mytype.Hata_Mesaj = "Şirket'e Bağlanılırken Aşağıdaki Hatayı Verdi\n " + ex.ToString();
                if (mesajgoster)
                {
                    // The message box is shown only when mesajgoster is true; mytype.Hata and
                    // Hata_Mesaj are set either way.
                    MessageBox.Show(ex.ToString(), "Şirket Açma Hatası.Dikkat!");
                }

                return false;
            }
        }


        #region Şirket Kapatma 

        /// <summary>
        /// The company object is released before the kernel. Errors end up in mytype.Hata and
        /// Hata_Mesaj.
        /// </summary>
        public static void SirketKapat(bool Kernelfree)
        {


            // Reset so that a caller checking mytype.Hata after a clean close does not see an
            // earlier error.
            mytype.Hata = false;
            try
            {


                // If SirketAc never succeeded, sirket is null and ReleaseComObject throws
                // ArgumentNullException. Control then jumps to the catch, so neither
                // FreeNetsisLibrary nor the kernel release runs.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(sirket);
                // With Kernelfree false, only the COM references are released and
                // FreeNetsisLibrary is not called.
                if (Kernelfree == true)
                {
                    // Called while the kernel reference is still live, before it is released
                    // below. An exception here skips the kernel release and is reported through
                    // mytype.Hata.
                    kernel.FreeNetsisLibrary();
                }
                try
                {
                    // A failure releasing the kernel is swallowed, so it never sets mytype.Hata;
                    // only the company release and FreeNetsisLibrary can report an error.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(kernel);
                }
                catch { }
                return;

            }



            catch (System.Exception ex)
            {
                mytype.Hata = true;
                mytype.Hata_Mesaj = "Şirket Kapatılırken Aşağıdaki Hatayı Verdi\n " + ex.Message;
                return;
            }



        }

        #endregion

        /// <summary>
        /// Saves one ftSSip document whose header and line values are all written into the code,
        /// and takes its number from YeniNumara with series "A". There is no catch, so any COM
        /// exception reaches the caller after finally has released the objects.
        /// </summary>
        public static void MusteriSiparisiKaydet()
        {
            NetOpenX50.Fatura fatura = null;
            NetOpenX50.FatUst ust = null;
            NetOpenX50.FatKalem kalem = null;


            try
            {
                fatura = kernel.yeniFatura(sirket, TFaturaTip.ftSSip);

                // Ust Bilgilerin Atanması
                ust = fatura.Ust();
                ust.FATIRS_NO = fatura.YeniNumara("A");
                ust.CariKod = "00002";
                ust.Tarih = DateTime.Now;
                ust.TIPI = TFaturaTipi.ft_YurtIci;
                ust.PLA_KODU = "02";
                ust.Proje_Kodu = "033";
                ust.KDV_DAHILMI = true;

                // Kalem Bilgilerin Atanması
                kalem = fatura.kalemYeni("SOS41053");
                kalem.DEPO_KODU = 1;
                kalem.STra_GCMIK = 5;
                kalem.STra_NF = 12;
                kalem.STra_BF = 12;
                kalem.STra_SatIsk = 1;

                // Kaydet
                fatura.kayitYeni();


            }
            finally
            {
                // The objects are released in reverse order of creation: line, header, then
                // document. Each one is checked for null because an exception can occur before it
                // is assigned.
                if (kalem != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(kalem);
                }
                if (ust != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(ust);
                }
                if (fatura != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fatura);
                }
            }
        }





        /// <summary>
        /// Builds and saves an order with one line per DataTable row and returns the order number,
        /// or an empty string after an exception. Columns are read by index: 0 stock code, 1
        /// quantity, 4 unit index, 5 price, 6 to 11 the six discounts, 12 payment days. With
        /// kosulhesapla true, the customer's KOSULKODU is read and the library's Kosul steps run on
        /// the header and on every line.
        /// </summary>
        public static string siparisKaydet(string carikod, DateTime tarih, DateTime teslimtarih, string teslimcari, string fatno,
            string serino, string plasiyerkod, string aciklama, int depokod, DataTable tablo, string Aciklama1, bool kosulhesapla)
        {

            try
            {

                NetOpenX50.Fatura fatura = null;
                NetOpenX50.FatUst ust = null;
                NetOpenX50.FatKalem kalem = null;


                try
                {
                    fatura = kernel.yeniFatura(sirket, TFaturaTip.ftSSip);
                    // The KosulluHesapla flag is set on the document before the header and lines
                    // are filled.
                    fatura.KosulluHesapla = kosulhesapla;


                    // Ust Bilgilerin Atanması
                    ust = fatura.Ust();

                    // An explicit fatno wins. Otherwise YeniNumara generates the next number for
                    // serino, or for series "AK" when serino is empty. A null fatno is not equal
                    // to "" and is assigned as the number as it is; a null serino with an empty
                    // fatno is passed to YeniNumara.
                    if (fatno == "")
                    {
                        if (serino == "")
                        {
                            ust.FATIRS_NO = fatura.YeniNumara("AK");
                        }
                        else
                        {
                            ust.FATIRS_NO = fatura.YeniNumara(serino);
                        }
                    }
                    else
                    {
                        ust.FATIRS_NO = fatno;
                    }
                    if (kosulhesapla)
                    {
                        // Reads the customer's KOSULKODU from TBLCASABIT, with the customer code
                        // placed in the query text. Single quotes are doubled so that a code such
                        // as AB'C stays inside the string literal; a null carikod is sent as an
                        // empty string.
                        ust.KOSULKODU = sqlsorgularım.sqloku_sorgu("SELECT KOSULKODU FROM TBLCASABIT WHERE CARI_KOD='" + (carikod ?? "").Replace("'", "''") + "' ", true);
                    }
                    else
                    {
                        ust.KOSULKODU = "";
                    }
                    ust.CariKod = carikod;
                    ust.CARI_KOD2 = teslimcari;
                    ust.Tarih = tarih;
                    ust.ENTEGRE_TRH = tarih;
                    // tarih fills Tarih and ENTEGRE_TRH. teslimtarih fills this and the other date
                    // fields with its time of day kept, whereas siparisKaydetTekSatirli strips the
                    // time with .Date.
                    ust.SIPARIS_TEST = teslimtarih;
                    ust.FiiliTarih = teslimtarih;
                    ust.KOSULTARIHI = teslimtarih;
                    ust.FIYATTARIHI = teslimtarih;
                    ust.Aciklama = aciklama;
                    ust.EKACK1 = Aciklama1;
                    ust.EXFIILITARIH = teslimtarih;
                    ust.EXGUMTARIH = teslimtarih;
                    ust.TIPI = TFaturaTipi.ft_Acik;
                    ust.PLA_KODU = plasiyerkod;
                    // The document type ft_Acik and KDV_DAHILMI false are fixed here.
                    // siparisKaydetUrunDepo takes the latter from its kdvdahil argument instead.
                    ust.KDV_DAHILMI = false;
                    ust.Sube_Kodu = netsisSube;
                    ust.KS_KODU = "";




                    // Kalem Bilgilerin Atanması

                    int hatasay = 0;
                    string hatalar = "";
                    int kalemsayisi = 0;
                    // The header-level Kosul steps run after KOSULKODU and the dates are set, and
                    // before any line exists. The per-line step waits until after the loop.
                    if (kosulhesapla)
                    {
                        fatura.KosullariHazirla();
                        fatura.KosulUstHesapla();
                    }
                    for (int i = 0; i < tablo.Rows.Count; i++)
                    {
                        // A row with an empty stock code in column 0 adds no line and does not
                        // count toward kalemsayisi. A DBNull cell also converts to "" and is
                        // skipped.
                        if (tablo.Rows[i][0].ToString() == "")
                        {
                            continue;
                        }
                        // One pass: an unreadable unit, quantity or price leaves the block, as in faturaKaydet.
                        while (tablo.Rows[i][0].ToString() != "")
                        {

                            // The previous row's line object is released before kalemYeni creates
                            // the next one, so only one line reference is held at a time.
                            if (kalem != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(kalem); kalem = null; }
                            kalem = fatura.kalemYeni(tablo.Rows[i][0].ToString());
                            kalemsayisi = kalemsayisi + 1;
                            kalem.DEPO_KODU = depokod;
                            try
                            {
                                // Convert.ToInt32 runs on the cell's text. An empty or non-numeric
                                // unit throws; the row's error is recorded with its 1-based row
                                // number, and the break skips quantity and price. The line still
                                // exists and receives the discounts below.
                                kalem.Olcubr = Convert.ToInt32(tablo.Rows[i][4].ToString());
                            }
                            catch
                            {
                                hatasay = hatasay + 1;
                                hatalar = hatalar + (i + 1).ToString() + ".Satırda Birimi Hatalı! \n ";
                                break;
                            }

                            try
                            {
                                // Quantity and price are parsed with the current culture's number
                                // format. An empty or non-numeric cell throws and is recorded as
                                // an error for that row. A table with fewer columns than the index
                                // also throws here and is counted the same way.
                                kalem.STra_GCMIK = Convert.ToDouble(tablo.Rows[i][1].ToString());
                            }
                            catch
                            {
                                hatasay = hatasay + 1;
                                hatalar = hatalar + (i + 1).ToString() + ".Satırda Miktarı Hatalı! \n ";
                                break;
                            }

                            try
                            {
                                kalem.STra_BF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                                // The break after a successful price ends the single pass. Without
                                // it, the while condition would still be true for this row and
                                // would create a second line for the same stock code.
                                break;
                            }
                            catch
                            {
                                hatasay = hatasay + 1;
                                hatalar = hatalar + (i + 1).ToString() + ".Satırda Fiyatı Hatalı! \n ";
                                break;
                            }

                        }
                        // Discounts are set as rates (fkitOran) on every line that was created,
                        // including a line whose unit, quantity or price failed.
                        kalem.Isk_Flag = TFatKalemIskTipi.fkitOran;

                        try
                        {
                            // Each of the six discount cells falls back to 0 when it is empty,
                            // unparseable or beyond the table's columns, and no error is counted.
                            // For example, 5 in column 6 with columns 7 to 11 empty gives
                            // discounts 5, 0, 0, 0, 0, 0.
                            kalem.STra_SatIsk = Convert.ToDouble(tablo.Rows[i][6].ToString());
                        }
                            
                       
                    
                        catch
                        {
                            kalem.STra_SatIsk = 0;
                        
                        }

                        try
                        {
                            kalem.STra_SatIsk2 = Convert.ToDouble(tablo.Rows[i][7].ToString());
                        }
                        catch
                        {
                            kalem.STra_SatIsk2 = 0;

                        }

                        try
                        {
                            kalem.STra_SatIsk3 = Convert.ToDouble(tablo.Rows[i][8].ToString());
                        }
                        catch
                        {
                            kalem.STra_SatIsk3 = 0;
                        }


                        try
                        {
                            kalem.STra_SatIsk4 = Convert.ToDouble(tablo.Rows[i][9].ToString());
                        }
                        catch
                        {
                            kalem.STra_SatIsk4 = 0;
                        }

                        try
                        {
                            kalem.STra_SatIsk5 = Convert.ToDouble(tablo.Rows[i][10].ToString());
                        }
                        catch
                        {
                            kalem.STra_SatIsk5 = 0;
                        }


                        try
                        {
                            kalem.STra_SatIsk6 = Convert.ToDouble(tablo.Rows[i][11].ToString());
                        }
                        catch
                        {
                            kalem.STra_SatIsk6 = 0;
                        }

                         try
                        {
                            // The payment-day cell falls back to 1, not 0, when it is empty or
                            // unreadable, again without counting an error.
                            kalem.STra_ODEGUN = Convert.ToInt32(tablo.Rows[i][12].ToString());
                        }
                        catch
                        {
                            kalem.STra_ODEGUN = 1;
                        }

                        // Both line dates take the order date tarih, not teslimtarih.
                        kalem.Stra_FiiliTar = tarih;
                        kalem.D_YEDEK10 = tarih;
                    }

                    if (kosulhesapla)
                    {

                        // Line conditions are calculated by line index once all lines exist; rows
                        // with an empty stock code have no line.
                        for (int i = 0; i < kalemsayisi; i++)
                        {
                            fatura.KosulKalemHesapla(i);
                        }
                    }

                    // The number is captured before the prompt so that it can be returned on every
                    // path from here, including when the user declines and nothing is saved.
                    string fatno_donut = ust.FATIRS_NO;



                    if (hatasay > 0)
                    {
                        // If any row had an error, the user sees all the collected messages.
                        // Answering No returns the order number without calling kayitYeni, so a
                        // non-empty return does not by itself mean the order was saved.
                        if (MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + hatalar, "Bazı Satılar Hatalı !", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                        {
                            return fatno_donut;
                        }
                    }
                    if (kosulhesapla == false)
                    {
                        // With Kosul calculation off, the header's KOSULKODU is set to "" again
                        // right before kayitYeni.
                        ust.KOSULKODU = "";
                    }
                    // Kaydet
                    fatura.kayitYeni();

                    if (kosulhesapla == false)
                    {
                        // After a save without Kosul calculation, the stored TBLSIPAMAS row for
                        // this customer and number gets KOSULKODU NULL. This uses a parameterised
                        // command passed to sqlkomutcalistir_komut_nesne, and a null customer code
                        // or number is sent as an empty string.
                        SqlCommand komut2 = new SqlCommand();
                        komut2.CommandText = "update TBLSIPAMAS set KOSULKODU=NULL WHERE CARI_KODU=@P1 AND FATIRS_NO=@P2 ";
                        komut2.Parameters.Add("@P1", SqlDbType.VarChar).Value = carikod ?? "";
                        komut2.Parameters.Add("@P2", SqlDbType.VarChar).Value = fatno_donut ?? "";
                        sqlsorgularım.sqlkomutcalistir_komut_nesne(komut2, false);
                    }
                    return fatno_donut;
                }
                catch (Exception exc)
                {
                    // Any exception from the library or from SQL in this block is shown with its
                    // message and stack trace and becomes an empty return. The finally block still
                    // releases the objects.
                    MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + exc.Message + "\n Hata Kaynağı :" + exc.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "";
                }
                finally
                {
                    // Earlier line objects were released before the next line was created; kalem
                    // holds the last one.
                    if (kalem != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(kalem);
                    }
                    if (ust != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(ust);
                    }
                    if (fatura != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatura);
                    }
                }
            }
            catch (Exception exc)
            {
                // Catches what escapes the inner handlers, such as an exception raised while
                // releasing objects in finally.
                MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + exc.Message + "\n Hata Kaynağı :" + exc.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }



        /// <summary>
        /// Saves an order like siparisKaydet, but with no Kosul calculation, a warehouse chosen per
        /// line, and quantities and prices converted by the unit multiplier in column 3. The header
        /// also takes kdvdahil, Ozelkod2, three extra texts and a project code, and the project
        /// code is copied to every line.
        /// </summary>
        public static string siparisKaydetUrunDepo(string carikod, DateTime tarih, DateTime teslimtarih, string teslimcari, string fatno,
            string serino, string plasiyerkod, string aciklama,  DataTable tablo, int Anadepokodu, bool UrunKayitlideposundanOku,bool kdvdahil,
            string AciklamaGenel1,string Ozelkod2,string AciklamaGenel2,string AciklamaGenel3,string Projekodu)
        {

            try
            {

                NetOpenX50.Fatura fatura = null;
                NetOpenX50.FatUst ust = null;
                NetOpenX50.FatKalem kalem = null;


                try
                {
                    fatura = kernel.yeniFatura(sirket, TFaturaTip.ftSSip);


                    // Ust Bilgilerin Atanması
                    ust = fatura.Ust();

                    if (fatno == "")
                    {
                        if (serino == "")
                        {
                            ust.FATIRS_NO = fatura.YeniNumara("AK");
                        }
                        else
                        {
                            ust.FATIRS_NO = fatura.YeniNumara(serino);
                        }
                    }
                    else
                    {
                        ust.FATIRS_NO = fatno;
                    }

                    ust.KDV_DAHILMI = kdvdahil;
                    ust.KOD2 = Ozelkod2;

                    ust.CariKod = carikod;
                    ust.CARI_KOD2 = teslimcari;
                    ust.Tarih = tarih;
                    ust.ENTEGRE_TRH = tarih;
                    // SIPARIS_TEST and FiiliTarih keep only the date part of teslimtarih, while
                    // FIYATTARIHI uses the order date tarih.
                    ust.SIPARIS_TEST = teslimtarih.Date;
                    ust.FiiliTarih = teslimtarih.Date;
                    ust.FIYATTARIHI = tarih;
                    ust.Aciklama = aciklama;
                    ust.TIPI = TFaturaTipi.ft_Acik;
                    ust.PLA_KODU = plasiyerkod;

                    ust.Sube_Kodu = netsisSube;
                    ust.KS_KODU = "";
                    // KOSULKODU is left blank, and unlike siparisKaydet no TBLSIPAMAS update
                    // follows the save.
                    ust.KOSULKODU = "";
                    ust.EKACK1 = AciklamaGenel1;
                    ust.EKACK2 = AciklamaGenel2;
                    ust.EKACK3 = AciklamaGenel3;
                    ust.Proje_Kodu = Projekodu;
                    // Kalem Bilgilerin Atanması

                    ust.TopDepo = Anadepokodu;
                    // The error counting and the prompt work as in siparisKaydet; there is no line
                    // counter because no per-line Kosul step follows.
                    int hatasay = 0;
                    string hatalar = "";

                    
                    for (int i = 0; i < tablo.Rows.Count; i++)
                    {
                        if (tablo.Rows[i][0].ToString() == "")
                        {
                            continue;
                        }
                        // One pass: an unreadable unit, quantity or price leaves the block, as in faturaKaydet.
                        while (tablo.Rows[i][0].ToString() != "")
                        {

                            if (kalem != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(kalem); kalem = null; }
                            kalem = fatura.kalemYeni(tablo.Rows[i][0].ToString());


                            int urundepokod = Anadepokodu;
                            // With the flag set, the warehouse comes from the product card's
                            // DEPO_KODU. A missing row (null, which int.Parse refuses) or a
                            // non-numeric value falls back to the main warehouse.
                            if (UrunKayitlideposundanOku == true)
                            {
                                try
                                {
                                    // The stock code is placed in the query text with single
                                    // quotes doubled, so a code such as AB'C stays inside the
                                    // literal. The result is parsed as the line's warehouse.
                                    urundepokod = int.Parse(sqlsorgularım.sqloku_sorgu("SELECT DEPO_KODU FROM TBLSTSABIT WHERE STOK_KODU LIKE'" + tablo.Rows[i][0].ToString().Replace("'", "''") + "'", true));
                                }
                                catch
                                {
                                    urundepokod = Anadepokodu;
                                }
                            }
                            kalem.DEPO_KODU = urundepokod;


                            try
                            {
                                // Setting the project code on the line is attempted and any
                                // failure is ignored, so the line is built without it.
                                kalem.ProjeKodu = Projekodu;
                            }
                            catch { }


                               try
                            {
                                kalem.Olcubr = Convert.ToInt32(tablo.Rows[i][4].ToString());
                            }
                            catch
                            {
                                hatasay = hatasay + 1;
                                hatalar = hatalar + (i + 1).ToString() + ".Satırda Birimi Hatalı! \n ";
                                break;
                            }

                            try
                            {
                                // The multiplier in column 3 turns the table quantity into base
                                // units: 3 in column 1 with a multiplier of 12 gives STra_GCMIK
                                // 36. A multiplier cell that is empty or non-numeric counts as a
                                // quantity error.
                                double brmcarpan = Convert.ToDouble( tablo.Rows[i][3].ToString());

                                kalem.STra_GCMIK = Convert.ToDouble(tablo.Rows[i][1].ToString()) * brmcarpan;
                            }

                            catch
                            {
                                hatasay = hatasay + 1;
                                hatalar = hatalar + (i + 1).ToString() + ".Satırda Miktarı Hatalı! \n ";
                                break;
                            }

                            try
                            {

                                double brmcarpan = Convert.ToDouble( tablo.Rows[i][3].ToString());
                                // The price is divided by the same multiplier, so a price of 120
                                // with multiplier 12 gives STra_BF 10 and the line total stays 36
                                // × 10 = 360 = 3 × 120. A multiplier of 0 does not throw: double
                                // division gives infinity, or NaN for 0/0, and that value is
                                // passed to the line.
                                kalem.STra_BF = Convert.ToDouble(tablo.Rows[i][5].ToString())/brmcarpan;
                                break;
                            }
                            catch
                            {
                                hatasay = hatasay + 1;
                                hatalar = hatalar + (i + 1).ToString() + ".Satırda Fiyatı Hatalı! \n ";
                                break;
                            }

                        }
                        // As in siparisKaydet, discounts are rates, and unreadable discount or
                        // payment-day cells default to 0 and 1 without counting an error.
                        kalem.Isk_Flag = TFatKalemIskTipi.fkitOran;

                        try
                        {
                            kalem.STra_SatIsk = Convert.ToDouble(tablo.Rows[i][6].ToString());
                        }
                        catch
                        {
                            kalem.STra_SatIsk = 0;

                        }

                        try
                        {
                            kalem.STra_SatIsk2 = Convert.ToDouble(tablo.Rows[i][7].ToString());
                        }
                        catch
                        {
                            kalem.STra_SatIsk2 = 0;

                        }

                        try
                        {
                            kalem.STra_SatIsk3 = Convert.ToDouble(tablo.Rows[i][8].ToString());
                        }
                        catch
                        {
                            kalem.STra_SatIsk3 = 0;
                        }


                        try
                        {
                            kalem.STra_SatIsk4 = Convert.ToDouble(tablo.Rows[i][9].ToString());
                        }
                        catch
                        {
                            kalem.STra_SatIsk4 = 0;
                        }

                        try
                        {
                            kalem.STra_SatIsk5 = Convert.ToDouble(tablo.Rows[i][10].ToString());
                        }
                        catch
                        {
                            kalem.STra_SatIsk5 = 0;
                        }


                        try
                        {
                            kalem.STra_SatIsk6 = Convert.ToDouble(tablo.Rows[i][11].ToString());
                        }
                        catch
                        {
                            kalem.STra_SatIsk6 = 0;
                        }
                         try
                        {
                            kalem.STra_ODEGUN = Convert.ToInt32(tablo.Rows[i][12].ToString());
                        }
                        catch
                        {
                            kalem.STra_ODEGUN = 1;
                        }
                        kalem.Stra_FiiliTar = tarih;
                        kalem.D_YEDEK10 = tarih;
                    }



                    // Both flags are switched off after all lines are added and just before the
                    // save, rather than when the document is created as in siparisKaydet.
                    fatura.KosulluHesapla = false;
                    fatura.OtoIskontoGetir = false;
                    string fatno_donut = ust.FATIRS_NO;



                    if (hatasay > 0)
                    {
                        if (MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + hatalar, "Bazı Satılar Hatalı !", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                        {
                            // Declining the prompt returns the number without calling kayitYeni.
                            return fatno_donut;
                        }
                    }
                    
                    // Kaydet
                    fatura.kayitYeni();



                    return fatno_donut;
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + exc.Message + "\n Hata Kaynağı :" + exc.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "";
                }
                finally
                {
                    if (kalem != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(kalem);
                    }
                    if (ust != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(ust);
                    }
                    if (fatura != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatura);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + exc.Message + "\n Hata Kaynağı :" + exc.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }


        /// <summary>
        /// Saves an order with a single line built from scalar arguments instead of a table. The
        /// unit is set by its index brmsira, quantity and price are used as given, all six
        /// discounts are 0, and the payment days come from vade. The numbering, Kosul steps, prompt
        /// and TBLSIPAMAS update follow siparisKaydet.
        /// </summary>
        public static string siparisKaydetTekSatirli(string carikod, DateTime tarih, DateTime teslimtarih, string teslimcari, string fatno,
            string serino, string plasiyerkod, string aciklama, int depokod, string Aciklama1, bool kosulhesapla,
            string malzemekod, double miktar, string brm, double brmcarpan, int brmsira, double brmfiyat, int vade)
        {

            try
            {

                NetOpenX50.Fatura fatura = null;
                NetOpenX50.FatUst ust = null;
                NetOpenX50.FatKalem kalem = null;


                try
                {
                    fatura = kernel.yeniFatura(sirket, TFaturaTip.ftSSip);
                    fatura.KosulluHesapla = kosulhesapla;


                    // Ust Bilgilerin Atanması
                    ust = fatura.Ust();

                    if (fatno == "")
                    {
                        if (serino == "")
                        {
                            ust.FATIRS_NO = fatura.YeniNumara("AK");
                        }
                        else
                        {
                            ust.FATIRS_NO = fatura.YeniNumara(serino);
                        }
                    }
                    else
                    {
                        ust.FATIRS_NO = fatno;
                    }
                    if (kosulhesapla)
                    {
                        ust.KOSULKODU = sqlsorgularım.sqloku_sorgu("SELECT KOSULKODU FROM TBLCASABIT WHERE CARI_KOD='" + (carikod ?? "").Replace("'", "''") + "' ", true);
                    }
                    else
                    {
                        ust.KOSULKODU = "";
                    }
                    ust.CariKod = carikod;
                    ust.CARI_KOD2 = teslimcari;
                    ust.Tarih = tarih;
                    ust.ENTEGRE_TRH = tarih;
                    // Unlike siparisKaydet, every teslimtarih field here keeps only the date part.
                    ust.SIPARIS_TEST = teslimtarih.Date;
                    ust.FiiliTarih = teslimtarih.Date;
                    ust.KOSULTARIHI = teslimtarih.Date;
                    ust.FIYATTARIHI = teslimtarih.Date;
                    ust.Aciklama = aciklama;
                    ust.EKACK1 = Aciklama1;
                    ust.EXFIILITARIH = teslimtarih.Date;
                    ust.EXGUMTARIH = teslimtarih.Date;
                    ust.TIPI = TFaturaTipi.ft_Acik;
                    ust.PLA_KODU = plasiyerkod;
                    ust.KDV_DAHILMI = false;
                    ust.Sube_Kodu = netsisSube;
                    ust.KS_KODU = "";




                    // Kalem Bilgilerin Atanması

                    int hatasay = 0;
                    string hatalar = "";
                    if (kosulhesapla)
                    {
                        fatura.KosullariHazirla();
                        fatura.KosulUstHesapla();
                    }
                    // With no loop there is exactly one line, and its index 0 is what
                    // KosulKalemHesapla receives below.
                    kalem = fatura.kalemYeni(malzemekod);
                    kalem.DEPO_KODU = depokod;
                    // Failures setting the unit, quantity or price are counted and shown in the
                    // prompt below before the line is saved.
                    try
                    {
                        kalem.Olcubr = brmsira;
                    }
                    catch
                    {
                        hatasay = hatasay + 1;
                        hatalar = hatalar + "1.Satırda Birimi Hatalı! \n ";
                    }

                    try
                    {
                        kalem.STra_GCMIK = miktar;
                    }
                    catch
                    {
                        hatasay = hatasay + 1;
                        hatalar = hatalar + "1.Satırda Miktarı Hatalı! \n ";
                    }

                    try
                    {
                        kalem.STra_BF =brmfiyat;
                    }
                    catch
                    {
                        hatasay = hatasay + 1;
                        hatalar = hatalar + "1.Satırda Fiyatı Hatalı! \n ";
                    }


                    kalem.Isk_Flag = TFatKalemIskTipi.fkitOran;

                    // All six discounts are 0 whichever branch runs, since the catch assigns the
                    // same value as the try.
                    try
                    {
                        kalem.STra_SatIsk = 0;

                    }

                    catch
                    {
                        kalem.STra_SatIsk = 0;

                    }

                    try
                    {
                        kalem.STra_SatIsk2 = 0;
                    }
                    catch
                    {
                        kalem.STra_SatIsk2 = 0;

                    }

                    try
                    {
                        kalem.STra_SatIsk3 = 0;
                    }
                    catch
                    {
                        kalem.STra_SatIsk3 = 0;
                    }


                    try
                    {
                        kalem.STra_SatIsk4 = 0;
                    }
                    catch
                    {
                        kalem.STra_SatIsk4 = 0;
                    }

                    try
                    {
                        kalem.STra_SatIsk5 = 0;
                    }
                    catch
                    {
                        kalem.STra_SatIsk5 = 0;
                    }


                    try
                    {
                        kalem.STra_SatIsk6 = 0;
                    }
                    catch
                    {
                        kalem.STra_SatIsk6 = 0;
                    }

                    try
                    {
                        // vade becomes the line's payment days; 1 is used only if the assignment
                        // itself throws.
                        kalem.STra_ODEGUN = vade;
                    }
                    catch
                    {
                        kalem.STra_ODEGUN = 1;
                    }

                    kalem.Stra_FiiliTar = tarih;
                    kalem.D_YEDEK10 = tarih;


                    if (kosulhesapla)
                    {

                        fatura.KosulKalemHesapla(0);
                    }

                    string fatno_donut = ust.FATIRS_NO;



                    if (hatasay > 0)
                    {
                        if (MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + hatalar, "Bazı Satılar Hatalı !", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                        {
                            return fatno_donut;
                        }
                    }
                    if (kosulhesapla == false)
                    {
                        ust.KOSULKODU = "";
                    }
                    // Kaydet
                    fatura.kayitYeni();

                    // As in siparisKaydet, a save without Kosul calculation is followed by setting
                    // KOSULKODU NULL on the stored TBLSIPAMAS row.
                    if (kosulhesapla == false)
                    {
                        SqlCommand komut2 = new SqlCommand();
                        komut2.CommandText = "update TBLSIPAMAS set KOSULKODU=NULL WHERE CARI_KODU=@P1 AND FATIRS_NO=@P2 ";
                        komut2.Parameters.Add("@P1", SqlDbType.VarChar).Value = carikod ?? "";
                        komut2.Parameters.Add("@P2", SqlDbType.VarChar).Value = fatno_donut ?? "";
                        sqlsorgularım.sqlkomutcalistir_komut_nesne(komut2, false);
                    }
                    return fatno_donut;
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + exc.Message + "\n Hata Kaynağı :" + exc.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "";
                }
                finally
                {
                    if (kalem != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(kalem);
                    }
                    if (ust != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(ust);
                    }
                    if (fatura != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatura);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + exc.Message + "\n Hata Kaynağı :" + exc.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }






       /// <summary>
       /// Turns an existing order into an ftSIrs document, then edits that document's stored stock
       /// lines to match tablo. Returns the new number, or an empty string when either phase
       /// throws; with mesajgoster false, failures appear only in SiparisIrsaliyeKaydetRapor.
       /// </summary>
       public static string SiparisIrsaliyeKaydet(string carikod, string siparisno, DataTable tablo,
           string irsaliyenumarasi, DateTime sevktarihi, bool mesajgoster)
        {
            SiparisIrsaliyeKaydetRapor = "";
            string donut = "";
            NetOpenX50.Fatura fat = null;
            NetOpenX50.Fatura fat2 = null;
            FatUst ust = null;
            try
            {
                fat = kernel.yeniFatura(sirket, TFaturaTip.ftSSip);
                // OkuUst loads the order header by number and customer, and OkuKalem loads its
                // lines. Both must come before Siparis2IrsFat, which transfers the loaded order
                // into fat2.
                fat.OkuUst(siparisno, carikod);
                fat.OkuKalem();

                fat2 = kernel.yeniFatura(sirket, TFaturaTip.ftSIrs);

                ust = fat2.Ust();
                // An empty irsaliyenumarasi takes the next number from YeniNumara("0"); otherwise
                // the given number is set on the header before the transfer.
                if (irsaliyenumarasi == "")
                {
                    donut = fat2.YeniNumara("0");
                }
                else
                {
                    donut = irsaliyenumarasi;
                }
                ust.FATIRS_NO = donut;
                
                fat.Siparis2IrsFat(fat2);

                // The number is read back from the header after the transfer, and that value is
                // what the SQL phase uses to find the stock lines.
                donut = ust.FATIRS_NO;


                try
                {
                    // On success the objects are released here and any failure is ignored. When
                    // the transfer phase throws, the catch below releases them instead.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(ust);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fat2);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fat);
                }
                catch { }


            

            }
            catch (Exception ex)
            {
                SiparisIrsaliyeKaydetRapor = SiparisIrsaliyeKaydetRapor + "Hata Oluştu Netsis Openx Hata Detayı : " + ex.Message + "  Hata Kaynağı :" + ex.StackTrace;
                if (mesajgoster)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (ust != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(ust);
                }
                if (fat2 != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fat2);
                }
                if (fat != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fat);
                }
                return "";
            }

            try
            {
                DataTable dtsorgu = new DataTable();
                // Loads the new document's stored lines: TBLSTHAR rows with this FISNO,
                // STHAR_FTIRSIP 3 and the customer code in STHAR_ACIKLAMA, returning the columns
                // stock code, quantity and STRA_SIPKONT. Quotes in the number and customer code
                // are doubled.
                Datatable_islem.data_tablo_doldur_sql_d_source_met(dtsorgu, " SELECT STOK_KODU,STHAR_GCMIK,STRA_SIPKONT FROM TBLSTHAR  WHERE FISNO='" + (donut ?? "").Replace("'", "''") + "' AND STHAR_FTIRSIP=3 AND  STHAR_ACIKLAMA='" + (carikod ?? "").Replace("'", "''") + "' "); 

                int hatasay = 0;
                string hatalar = "";
                // Each stored line is matched against every non-empty tablo row on STRA_SIPKONT
                // (table column 2) and stock code (column 0). For example, a stored line of 10
                // units matched by a row holding 8 in column 1 is updated to 8, and a stored line
                // with no matching row is deleted. When several rows match, each one runs an
                // update, so the last row's quantity remains.
                for (int n = 0; n < dtsorgu.Rows.Count; n++)
                {
                    bool var = false;
                    for (int m = 0; m < tablo.Rows.Count; m++)
                    {
                        if (tablo.Rows[m][0].ToString() != "")
                        {
                            if (dtsorgu.Rows[n][2].ToString() == tablo.Rows[m][2].ToString() && dtsorgu.Rows[n][0].ToString() == tablo.Rows[m][0].ToString())
                            {
                                double deger_tabloda = 0;
                                double deger_netsisten = 0;
                                try
                                {
                                    // An unreadable quantity on either side stays 0, so a blank
                                    // table quantity against a stored 10 updates the line to 0.
                                    deger_tabloda = Convert.ToDouble(tablo.Rows[m][1].ToString());
                                }
                                catch { }
                                try
                                {
                                    deger_netsisten = Convert.ToDouble(dtsorgu.Rows[n][1].ToString());
                                }
                                catch { }

                                if (deger_tabloda != deger_netsisten)
                                {
                                    try
                                    {
                                        SqlCommand komut4 = new SqlCommand();
                                        komut4.CommandText = "UPDATE TBLSTHAR SET STHAR_GCMIK=@P1 WHERE  STOK_KODU=@P2  AND STRA_SIPKONT=@P3 AND FISNO=@P4 AND STHAR_FTIRSIP=3 AND  STHAR_ACIKLAMA=@P5";
                                        komut4.Parameters.Add("@P1", SqlDbType.Float).Value = deger_tabloda;
                                        komut4.Parameters.Add("@P2", SqlDbType.VarChar).Value = dtsorgu.Rows[n][0].ToString();
                                        // STRA_SIPKONT is passed with AddWithValue from the query
                                        // result, so its SQL type follows the cell's .NET type.
                                        komut4.Parameters.AddWithValue("@P3", dtsorgu.Rows[n][2]);
                                        komut4.Parameters.Add("@P4", SqlDbType.VarChar).Value = donut ?? "";
                                        komut4.Parameters.Add("@P5", SqlDbType.VarChar).Value = carikod ?? "";
                                        sqlsorgularım.sqlkomutcalistir_komut_nesne(komut4, true);
                                    }
                                    catch
                                    {
                                        // A failed update or delete is counted under the 1-based
                                        // number of the stored line, not the tablo row number.
                                        hatasay = hatasay + 1;
                                        hatalar = hatalar + (n + 1).ToString() + ".Satırda Miktarı Hatalı! \n ";
                                    }
                                }
                                var = true;
                            }
                        }
                    }
                    if (var == false)
                    {
                        try
                        {
                            SqlCommand komut5 = new SqlCommand();
                            komut5.CommandText = "DELETE FROM TBLSTHAR  WHERE  STOK_KODU=@P1  AND STRA_SIPKONT=@P2 AND FISNO=@P3 AND STHAR_FTIRSIP=3 AND  STHAR_ACIKLAMA=@P4";
                            komut5.Parameters.Add("@P1", SqlDbType.VarChar).Value = dtsorgu.Rows[n][0].ToString();
                            komut5.Parameters.AddWithValue("@P2", dtsorgu.Rows[n][2]);
                            komut5.Parameters.Add("@P3", SqlDbType.VarChar).Value = donut ?? "";
                            komut5.Parameters.Add("@P4", SqlDbType.VarChar).Value = carikod ?? "";
                            sqlsorgularım.sqlkomutcalistir_komut_nesne(komut5, true);
                        }
                        catch
                        {
                            hatasay = hatasay + 1;
                            hatalar = hatalar + (n + 1).ToString() + ".Satırda SİLME Hatalı! \n ";
                        }
                    }

                    // The sevktarihi date is written to the header's D_YEDEK10 inside the loop,
                    // once per stored line; if the query returns no lines, it is not written.
                    SqlCommand komut6 = new SqlCommand();
                    komut6.CommandText = "UPDATE TBLFATUIRS SET D_YEDEK10=@P1 WHERE  FATIRS_NO=@P2 AND FTIRSIP=3 AND  CARI_KODU=@P3";
                    komut6.Parameters.Add("@P1", SqlDbType.DateTime).Value = sevktarihi.Date;
                    komut6.Parameters.Add("@P2", SqlDbType.VarChar).Value = donut ?? "";
                    komut6.Parameters.Add("@P3", SqlDbType.VarChar).Value = carikod ?? "";
                    sqlsorgularım.sqlkomutcalistir_komut_nesne(komut6, true);

                }
            


                // Either answer returns donut, because the updates and deletes have already run;
                // the prompt only lists which lines failed.
                if (hatasay > 0)
                {
                    if (MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + hatalar, "Bazı Satılar Hatalı !", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                    {
                        return donut;
                    }
                }

            }

            catch (Exception ex)
            {
                // An exception in the SQL phase returns an empty string even though the transfer
                // phase above has already finished.
                SiparisIrsaliyeKaydetRapor = SiparisIrsaliyeKaydetRapor + "Hata Oluştu Netsis Openx Hata Detayı : " + ex.Message + "  Hata Kaynağı :" + ex.StackTrace;
                if (mesajgoster)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return "";
            }



            return donut;

        }


      }
    }
