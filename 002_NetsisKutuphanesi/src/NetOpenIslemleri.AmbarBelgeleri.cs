/*
 * Writes and deletes warehouse documents through the NetOpenX50 COM objects, with Windows Forms
 * message boxes as the only error channel. Each save method asks the shared kernel for a document
 * of one type in sirket and fills its header. It turns every DataTable row whose column 0 is
 * non-empty into a line and asks the user whether to go on when some rows fail to parse, then
 * calls kayitYeni. The wrappers each method creates are released in a finally block, and two of
 * the saves then overwrite STHAR_ACIKLAMA in TBLSTHAR through the shared SQL helper. The delete
 * methods read a stored document by number and account code and call kayitSil.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Netsis_Kutuphanesi
{
     public partial class NetOpenIslemleri
    {
        /// <summary>
        /// Saves a document of type ftAmbarG and returns its number, or "" after a shown error.
        /// Table columns used: 0 is passed to kalemYeni, and an empty value skips the row; 1 goes
        /// to STra_GCMIK; 4 must parse as int for Olcubr; 5 goes to STra_BF when it parses. depokod
        /// goes on every line, and aciklama goes on the header and on every line. If the user
        /// answers No to the error prompt, the number is returned without kayitYeni being called.
        /// </summary>
        public static string AmbarGirisKaydet(string carikod, DateTime tarih, string fatno,string serino , string plasiyerkod, string aciklama, int depokod, DataTable tablo, string ozelkod1, string ozelkod2)
        {
            // The outer try catches what escapes the inner finally and the SQL step, shows it in
            // the same box and returns "".
            try
            {
                // The wrappers are declared null outside the inner try so the finally block can
                // see and release whichever of them were created before a failure.
                NetOpenX50.Fatura fatura = null;
                NetOpenX50.FatUst fatustu = null;
                NetOpenX50.FatKalem fatkalem = null;
                string sonuc;

                try
                {
                    // kernel and sirket are shared by all methods of the class, and the type
                    // argument picks the document variant.
                    fatura = kernel.yeniFatura(sirket, NetOpenX50.TFaturaTip.ftAmbarG);

                    fatustu = fatura.Ust();

                    // Number choice: a given fatno is used as is; otherwise YeniNumara draws the
                    // next number from serino, or from "AK" when serino is empty. Only "" counts
                    // as empty here, so a null fatno takes the else branch and is assigned
                    // unchanged.
                    if (fatno=="")
                    {
                        if (serino == "")
                        {
                             fatustu.FATIRS_NO = fatura.YeniNumara("AK");
                        }
                        else
                        {
                            fatustu.FATIRS_NO = fatura.YeniNumara(serino);
                        }                     
                    }
                    else
                    {
                        fatustu.FATIRS_NO = fatno;
                    }
                    // The single date feeds Tarih, ENTEGRE_TRH and FiiliTarih alike, and the
                    // header's type, movement kind and exit place are fixed to ft_Bos, htMuhtelif
                    // and cySerbest.
                    fatustu.CariKod = carikod;               
                    fatustu.Tarih = tarih;
                    fatustu.ENTEGRE_TRH = tarih;
                    fatustu.FiiliTarih = tarih;
                    fatustu.Aciklama = aciklama;
                    fatustu.TIPI = NetOpenX50.TFaturaTipi.ft_Bos;
                    fatustu.AMBHARTUR = NetOpenX50.TAmbarHarTur.htMuhtelif;
                    fatustu.CikisYeri = NetOpenX50.TCikisYeri.cySerbest;
                    fatustu.PLA_KODU = plasiyerkod;
                    fatustu.KDV_DAHILMI = false;
                    // netsisSube is a class-level value that every save writes into Sube_Kodu;
                    // KS_KODU and KOSULKODU are set to "".
                    fatustu.Sube_Kodu = netsisSube;
                    fatustu.KS_KODU = "";
                    fatustu.KOSULKODU = "";
                    fatustu.KOD1 = ozelkod1;
                    fatustu.KOD2 = ozelkod2;
                    // hata counts rejected rows and hatalar collects one message per rejection for
                    // the prompt shown before saving.
                    int hata = 0;
                    string hatalar = "";
                    // i runs from 0 to Count - 1, so an empty table never enters the body and the
                    // document is still saved, with no lines.
                    for (int i = 0; i <= tablo.Rows.Count - 1; i++)
                    {
                        // Rows whose column 0 text is empty are passed over silently and are not
                        // counted as errors; a DBNull cell also gives "" through ToString.
                        if (tablo.Rows[i][0].ToString() != "")
                        {
                        // Only one line wrapper is held at a time: the previous one is released
                        // before kalemYeni returns the next, and the last one is released in
                        // finally.
                        if (fatkalem != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(fatkalem); fatkalem = null; }
                        fatkalem = fatura.kalemYeni(tablo.Rows[i][0].ToString());
                        fatkalem.DEPO_KODU = depokod;
                        try
                        {
                            // Convert.ToInt32 throws FormatException for text such as "" or "2.5",
                            // so such a unit is reported instead of stored.
                            fatkalem.Olcubr = Convert.ToInt32(tablo.Rows[i][4].ToString());
                        }
                        catch
                        {

                            // Messages are 1-based: a failure at i = 2 adds "3.Satırda Birimi
                            // Hatalı!". continue skips every remaining field assignment for that
                            // row, so a row gets at most one entry.
                            hata = hata + 1;
                            hatalar = hatalar + (i + 1).ToString() + ".Satırda Birimi Hatalı! \n ";
                            continue;
                        }
                        try
                        {
                            fatkalem.STra_GCMIK = Convert.ToDouble(tablo.Rows[i][1].ToString());
                        }
                        catch
                        {
                            
                           hata = hata + 1;
                           hatalar = hatalar + (i + 1).ToString() + ".Satırda Miktarı Hatalı! \n ";
                           continue;
                        }
                         try
                        {
                             // A column 5 value that fails to parse is ignored without an error
                             // entry, and this code does not assign STra_BF for that row.
                             fatkalem.STra_BF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                        }
                        catch
                        {
                        }

                        // These line fields are set only after both checks pass: the document's
                        // aciklama, Isk_Flag fkitOran, and the date in Stra_FiiliTar and
                        // D_YEDEK10.
                        fatkalem.STra_ACIK = aciklama;
                        fatkalem.Isk_Flag = NetOpenX50.TFatKalemIskTipi.fkitOran;
                        fatkalem.Stra_FiiliTar = tarih;
                        fatkalem.D_YEDEK10 = tarih;
                        }
                    }

                    // Both switches are turned off after the lines are built and before kayitYeni.
                    fatura.KosulluHesapla = false;
                    fatura.OtoIskontoGetir = false;
                    // The number is read from the header after YeniNumara or fatno set it, so the
                    // decline branch below can return it.
                    sonuc = fatustu.FATIRS_NO;
                    if (hata > 0)
                    {
                        // The default button is Yes, so pressing Enter continues the save.
                        // Answering No returns the number through the finally block with kayitYeni
                        // and the SQL update both skipped, so the caller gets a non-empty string.
                        if (MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + hatalar, "Bazı Satılar Hatalı !", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                        {
                            return sonuc;
                        }

                    }

                    // An exception from kayitYeni lands in the catch below, which returns "" and
                    // never reaches the SQL update.
                    fatura.kayitYeni();
                }
                catch (Exception ex)
                {
                    // Shows the exception message and stack trace; the finally block still
                    // releases the wrappers before "" reaches the caller.
                    MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "";
                }
                finally
                {
                    // The wrappers are released in reverse order of creation (line, header,
                    // document), each only if it was created.
                    if (fatkalem != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatkalem);
                    }
                    if (fatustu != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatustu);
                    }
                    if (fatura != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatura);
                    }
                }


                // The SQL update runs only after a successful kayitYeni, and after the COM objects
                // have been released. The helper shows a failing update in a box and the number
                // is still returned; only a connection that fails to open reaches the outer
                // catch, which returns "" even though the document was already saved.
                SqlCommand sqlcomgenel = new SqlCommand();

                // The filter limits the update to rows of this number with STHAR_FTIRSIP=9 and
                // STHAR_GCKOD='G'; the issue save uses 8 and 'C'. Parameters carry aciklama and
                // the number rather than concatenating them into the text.
                sqlcomgenel.CommandText = "UPDATE TBLSTHAR SET STHAR_ACIKLAMA=@P1 WHERE FISNO=@P2 AND STHAR_FTIRSIP=9 and STHAR_GCKOD='G'  ";
                sqlcomgenel.Parameters.Add("P1", SqlDbType.VarChar).Value = aciklama;
                // sonuc is always assigned here, because every path out of the inner try that
                // reaches this point passed the assignment before kayitYeni.
                sqlcomgenel.Parameters.Add("P2", SqlDbType.VarChar).Value = sonuc;

                // true: the shared SQL helper shows its error in a box.
                sqlsorgularım.sqlkomutcalistir_komut_nesne(sqlcomgenel, true);

                // The number is returned whether the update matched no rows or many.
                return sonuc;
            }
            catch (Exception ex)
            {
                // This catch is reached from the SQL step, from the inner finally, or from
                // anything outside the inner try; the caller cannot tell this "" from a COM
                // failure.
                MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }
        /// <summary>
        /// Deletes a stored ftAmbarG document. It reads the header by fatno and carikod, then its
        /// lines, then calls kayitSil. Returns true when all three calls and both releases succeed,
        /// and false after any shown error.
        /// </summary>
        public static bool AmbarGirisSil(string carikod, DateTime tarih, string fatno)
        {
            try
            {
                // Both wrappers start null so the finally block can release them after a partial
                // failure.
                NetOpenX50.Fatura fatura = null;
                NetOpenX50.FatUst fatustu = null;

                try
                {
                    // This uses the same ftAmbarG type as AmbarGirisKaydet, so the lookup runs
                    // among the documents that method writes.
                    fatura = kernel.yeniFatura(sirket, NetOpenX50.TFaturaTip.ftAmbarG);

                    fatustu = fatura.Ust();

               
                    // OkuUst loads the stored header matching the number and account code, then
                    // OkuKalem loads its lines. kayitSil runs only if both reads returned, because
                    // an exception from either jumps straight to the catch.
                    fatura.OkuUst(fatno, carikod);
                    fatura.OkuKalem();
                    fatura.kayitSil();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // The finally block still runs before this false reaches the caller.
                    return false;
                }
                finally
                {
                    // The header is released first, then the document; an exception thrown here
                    // reaches the outer catch, which shows it and returns false.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fatustu);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fatura);
                }


                // true means kayitSil returned without throwing and both releases succeeded.
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// Issue counterpart of AmbarGirisKaydet, with the same parameters, header fields and row
        /// handling. The document type is ftAmbarC, and the closing SQL update filters on
        /// STHAR_FTIRSIP=8 and STHAR_GCKOD='C'. Returns the number, or "" after a shown error.
        /// </summary>
        public static string AmbarCikisKaydet(string carikod, DateTime tarih, string fatno, string serino, string plasiyerkod, string aciklama, int depokod, DataTable tablo, string ozelkod1, string ozelkod2)
        {
            try
            {
                NetOpenX50.Fatura fatura = null;
                NetOpenX50.FatUst fatustu = null;
                NetOpenX50.FatKalem fatkalem = null;
                string sonuc;

                try
                {
                    // ftAmbarC selects the issue variant; up to kayitYeni the steps otherwise
                    // match the receipt path.
                    fatura = kernel.yeniFatura(sirket, NetOpenX50.TFaturaTip.ftAmbarC);

                    fatustu = fatura.Ust();

                    // Same number rule: an explicit fatno, else YeniNumara(serino), else
                    // YeniNumara("AK").
                    if (fatno == "")
                    {
                        if (serino == "")
                        {
                            fatustu.FATIRS_NO = fatura.YeniNumara("AK");
                        }
                        else
                        {
                            fatustu.FATIRS_NO = fatura.YeniNumara(serino);
                        }
                    }
                    else
                    {
                        fatustu.FATIRS_NO = fatno;
                    }
                    fatustu.CariKod = carikod;
                    fatustu.Tarih = tarih;
                    fatustu.ENTEGRE_TRH = tarih;
                    fatustu.FiiliTarih = tarih;
                    fatustu.Aciklama = aciklama;
                    fatustu.TIPI = NetOpenX50.TFaturaTipi.ft_Bos;
                    fatustu.AMBHARTUR = NetOpenX50.TAmbarHarTur.htMuhtelif;
                    fatustu.CikisYeri = NetOpenX50.TCikisYeri.cySerbest;
                    fatustu.PLA_KODU = plasiyerkod;
                    fatustu.KDV_DAHILMI = false;
                    fatustu.Sube_Kodu = netsisSube;
                    fatustu.KS_KODU = "";
                    fatustu.KOSULKODU = "";
                    fatustu.KOD1 = ozelkod1;
                    fatustu.KOD2 = ozelkod2;
                    // Error count and message list work as in the receipt save: one entry per
                    // rejected row.
                    int hata = 0;
                    string hatalar = "";
                    for (int i = 0; i <= tablo.Rows.Count - 1; i++)
                    {
                        // Rows with a blank column 0 are skipped without an error entry.
                        if (tablo.Rows[i][0].ToString() != "")
                        {
                            // The previous line wrapper is released before a new one is requested,
                            // so at most one is live.
                            if (fatkalem != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(fatkalem); fatkalem = null; }
                            fatkalem = fatura.kalemYeni(tablo.Rows[i][0].ToString());
                            fatkalem.DEPO_KODU = depokod;
                            try
                            {
                                // Column 4 must be an integer string; a failure records the row
                                // and skips the rest of its fields.
                                fatkalem.Olcubr = Convert.ToInt32(tablo.Rows[i][4].ToString());
                            }
                            catch
                            {

                                hata = hata + 1;
                                hatalar = hatalar + (i + 1).ToString() + ".Satırda Birimi Hatalı! \n ";
                                continue;
                            }
                            try
                            {
                                // Column 1 goes to STra_GCMIK; whether "1,5" or "1.5" parses
                                // depends on the current culture.
                                fatkalem.STra_GCMIK = Convert.ToDouble(tablo.Rows[i][1].ToString());
                            }
                            catch
                            {

                                hata = hata + 1;
                                hatalar = hatalar + (i + 1).ToString() + ".Satırda Miktarı Hatalı! \n ";
                                continue;
                            }
                            try
                            {
                                // A failure in column 5 is swallowed and is not counted in hata.
                                fatkalem.STra_BF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                            }
                            catch
                            {
                            }

                            fatkalem.STra_ACIK = aciklama;
                            fatkalem.Isk_Flag = NetOpenX50.TFatKalemIskTipi.fkitOran;
                            fatkalem.Stra_FiiliTar = tarih;
                            fatkalem.D_YEDEK10 = tarih;
                        }
                    }

                    // Both switches are turned off before saving, as in the receipt path.
                    fatura.KosulluHesapla = false;
                    fatura.OtoIskontoGetir = false;
                    sonuc = fatustu.FATIRS_NO;
                    // Worked case: rows 2 and 4 (i = 1 and 3) with bad units give hata = 2 and two
                    // message lines, and the prompt lists both.
                    if (hata > 0)
                    {
                        if (MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + hatalar, "Bazı Satılar Hatalı !", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                        {
                            return sonuc;
                        }

                    }

                    // On success, the finally block releases the wrappers, and then the update
                    // below runs.
                    fatura.kayitYeni();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "";
                }
                finally
                {
                    // The null checks cover failures before a wrapper existed; if yeniFatura
                    // throws, all three stay null and nothing is released.
                    if (fatkalem != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatkalem);
                    }
                    if (fatustu != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatustu);
                    }
                    if (fatura != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatura);
                    }
                }


                // This runs only after kayitYeni succeeded. Its filter on FTIRSIP 8 and GCKOD 'C'
                // leaves receipt rows with the same number untouched.
                SqlCommand sqlcomgenel = new SqlCommand();

                sqlcomgenel.CommandText = "UPDATE TBLSTHAR SET STHAR_ACIKLAMA=@P1 WHERE FISNO=@P2 AND STHAR_FTIRSIP=8 and STHAR_GCKOD='C'  ";
                sqlcomgenel.Parameters.Add("P1", SqlDbType.VarChar).Value = aciklama;
                sqlcomgenel.Parameters.Add("P2", SqlDbType.VarChar).Value = sonuc;

                // With true, the helper shows its own error in a box, so this method still returns
                // the number afterwards.
                sqlsorgularım.sqlkomutcalistir_komut_nesne(sqlcomgenel, true);

                return sonuc;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }
        /// <summary>
        /// Deletes a stored ftAmbarC document with the same read-then-delete sequence as
        /// AmbarGirisSil; true on success, false after a shown error.
        /// </summary>
        public static bool AmbarCikisSil(string carikod, DateTime tarih, string fatno)
        {
            try
            {
                NetOpenX50.Fatura fatura = null;
                NetOpenX50.FatUst fatustu = null;

                try
                {
                    // ftAmbarC here means only issue documents are searched for the number.
                    fatura = kernel.yeniFatura(sirket, NetOpenX50.TFaturaTip.ftAmbarC);

                    fatustu = fatura.Ust();


                    // The header is looked up by number and account code, then its lines are read;
                    // kayitSil runs only if both reads returned.
                    fatura.OkuUst(fatno, carikod);
                    fatura.OkuKalem();
                    fatura.kayitSil();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                finally
                {
                    // An exception from these releases goes to the outer catch and yields false.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fatustu);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fatura);
                }


                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Saves a depot transfer of type ftLokalDepo with movement kind htDepolar and returns its
        /// number, or "" after a shown error. Each line gets girisdepokod in Gir_Depo_Kodu and
        /// cikisdepokod in DEPO_KODU. No TBLSTHAR update follows. STra_ACIK is not set on the
        /// lines, and column 5 fills both STra_BF and STra_NF.
        /// </summary>
        public static string AmbarTransferKaydet(string carikod, DateTime tarih, string fatno, string serino, string plasiyerkod, string aciklama, int girisdepokod, int cikisdepokod, DataTable tablo , string ozelkod1, string ozelkod2)
        {
            try
            {
                NetOpenX50.Fatura fatura = null;
                NetOpenX50.FatUst fatustu = null;
                NetOpenX50.FatKalem fatkalem = null;
                string sonuc;

                try
                {
                    
                    // Here the calculation switches are set on the document before any line is
                    // added, whereas the receipt and issue saves set them after the loop.
                    fatura = kernel.yeniFatura(sirket, NetOpenX50.TFaturaTip.ftLokalDepo);
            
                    fatustu = fatura.Ust();

                    // Same numbering rule as the other saves: fatno, else serino, else "AK".
                    if (fatno == "")
                    {
                        if (serino == "")
                        {
                            fatustu.FATIRS_NO = fatura.YeniNumara("AK");
                        }
                        else
                        {
                            fatustu.FATIRS_NO = fatura.YeniNumara(serino);
                        }
                    }
                    else
                    {
                        fatustu.FATIRS_NO = fatno;
                    }
                    // The header takes ft_Bos with htDepolar, and CikisYeri is not assigned in
                    // this method.
                    fatustu.TIPI = NetOpenX50.TFaturaTipi.ft_Bos;
                    fatustu.AMBHARTUR = NetOpenX50.TAmbarHarTur.htDepolar;
                    fatustu.Tarih = tarih;
                    fatustu.FiiliTarih = tarih;
                    fatustu.ENTEGRE_TRH = tarih;
                    fatustu.PLA_KODU = plasiyerkod;
                    fatustu.KDV_DAHILMI = false;
                    fatustu.CariKod = carikod;
                    fatustu.Aciklama = aciklama;
                    fatustu.Sube_Kodu = netsisSube;
                    fatustu.KS_KODU = "";
                    fatustu.KOSULKODU = "";
                    fatustu.KOD1 = ozelkod1;
                    fatustu.KOD2 = ozelkod2;
                    fatura.KosulluHesapla = false;
                    fatura.OtoIskontoGetir = false;
                    // FiyatSistemineGoreHesapla is turned off only in the two transfer saves.
                    fatura.FiyatSistemineGoreHesapla = false;

                    int hata = 0;
                    string hatalar = "";
                    for (int i = 0; i <= tablo.Rows.Count - 1; i++)
                    {
                        if (tablo.Rows[i][0].ToString() != "")
                        {
                        if (fatkalem != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(fatkalem); fatkalem = null; }
                        fatkalem = fatura.kalemYeni(tablo.Rows[i][0].ToString());
                        // Both depot codes go on every accepted line; this method does not compare
                        // them.
                        fatkalem.Gir_Depo_Kodu = girisdepokod;
                        fatkalem.DEPO_KODU = cikisdepokod;
                        
                        
                 
                        try
                        {
                            // Same unit check as the other saves; a failure records the row and
                            // skips the rest of it.
                            fatkalem.Olcubr = Convert.ToInt32(tablo.Rows[i][4].ToString());
                        }
                        catch
                        {

                            hata = hata + 1;
                            hatalar = hatalar + (i + 1).ToString() + ".Satırda Birimi Hatalı! \n ";
                            continue;
                        }
                        try
                        {
                            // Same check on column 1; a failure records the row and skips the rest
                            // of it.
                            fatkalem.STra_GCMIK = Convert.ToDouble(tablo.Rows[i][1].ToString());
                        }
                        catch
                        {

                            hata = hata + 1;
                            hatalar = hatalar + (i + 1).ToString() + ".Satırda Miktarı Hatalı! \n ";
                            continue;
                        }
                        try
                        {
                            // Both fields take the same column 5 value. If the first conversion
                            // throws, neither is set and no error is recorded.
                            fatkalem.STra_BF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                            fatkalem.STra_NF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                        }
                        catch
                        {
                        }

                        // Line-level settings applied to every row that passed both checks.
                        fatkalem.Isk_Flag = NetOpenX50.TFatKalemIskTipi.fkitOran;
                        fatkalem.Stra_FiiliTar = tarih;
                        fatkalem.D_YEDEK10 = tarih;
                        }
                    }
                    
                    // The number is read before the prompt so the No branch can return it, even
                    // though kayitYeni is not called on that path.
                    sonuc = fatustu.FATIRS_NO;
                    if (hata > 0)
                    {
                        if (MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + hatalar, "Bazı Satılar Hatalı !", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                        {
                            return sonuc;
                        }

                    }
                    fatura.kayitYeni();

                    // Read again after kayitYeni; this value is the one returned below.
                    sonuc = fatustu.FATIRS_NO;

                }
                catch (Exception ex)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "";
                }
                finally
                {
                    // Same release order and null checks as the other saves.
                    if (fatkalem != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatkalem);
                    }
                    if (fatustu != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatustu);
                    }
                    if (fatura != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatura);
                    }
                }

                // No SQL step follows, so the caller gets the number read after kayitYeni.
                return sonuc;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }
        /// <summary>
        /// Overload of the transfer save that also writes ProjeKodu into the header's Proje_Kodu;
        /// the rest follows the first overload step for step.
        /// </summary>
        public static string AmbarTransferKaydet(string carikod,string ProjeKodu,string MasrafMerkezi, DateTime tarih, string fatno, string serino, string plasiyerkod, string aciklama, int girisdepokod, int cikisdepokod, DataTable tablo, string ozelkod1, string ozelkod2)
        {
            try
            {
                NetOpenX50.Fatura fatura = null;
                NetOpenX50.FatUst fatustu = null;
                NetOpenX50.FatKalem fatkalem = null;
                string sonuc;

                try
                {

                    // Same ftLokalDepo type as the first overload, paired with htDepolar below.
                    fatura = kernel.yeniFatura(sirket, NetOpenX50.TFaturaTip.ftLokalDepo);

                    fatustu = fatura.Ust();

                    if (fatno == "")
                    {
                        if (serino == "")
                        {
                            fatustu.FATIRS_NO = fatura.YeniNumara("AK");
                        }
                        else
                        {
                            fatustu.FATIRS_NO = fatura.YeniNumara(serino);
                        }
                    }
                    else
                    {
                        fatustu.FATIRS_NO = fatno;
                    }
                    fatustu.TIPI = NetOpenX50.TFaturaTipi.ft_Bos;
                    fatustu.AMBHARTUR = NetOpenX50.TAmbarHarTur.htDepolar;
                    fatustu.Tarih = tarih;
                    fatustu.FiiliTarih = tarih;
                    fatustu.ENTEGRE_TRH = tarih;
                    fatustu.PLA_KODU = plasiyerkod;
                    fatustu.KDV_DAHILMI = false;
                    fatustu.CariKod = carikod;
                    // The project code is written even when it is empty or null, unlike
                    // AmbarGirisCikisKaydet, which skips empty values.
                    fatustu.Proje_Kodu = ProjeKodu;
                    fatustu.Aciklama = aciklama;
                    fatustu.Sube_Kodu = netsisSube;
                    fatustu.KS_KODU = "";
                    fatustu.KOSULKODU = "";
                    fatustu.KOD1 = ozelkod1;
                    fatustu.KOD2 = ozelkod2;
                    // The switches are set before the lines, as in the first overload.
                    fatura.KosulluHesapla = false;
                    fatura.OtoIskontoGetir = false;
                    fatura.FiyatSistemineGoreHesapla = false;

                    int hata = 0;
                    string hatalar = "";
                    for (int i = 0; i <= tablo.Rows.Count - 1; i++)
                    {
                        if (tablo.Rows[i][0].ToString() != "")
                        {
                            // Only one line wrapper is live at a time; the last one is released in
                            // finally.
                            if (fatkalem != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(fatkalem); fatkalem = null; }
                            fatkalem = fatura.kalemYeni(tablo.Rows[i][0].ToString());
                            // The receiving depot goes in Gir_Depo_Kodu and the sending depot in
                            // DEPO_KODU, identically on every line.
                            fatkalem.Gir_Depo_Kodu = girisdepokod;
                            fatkalem.DEPO_KODU = cikisdepokod;



                            try
                            {
                                // Column 4 goes to Olcubr; a parse failure records the row with
                                // its 1-based number and skips the rest of it.
                                fatkalem.Olcubr = Convert.ToInt32(tablo.Rows[i][4].ToString());
                            }
                            catch
                            {

                                hata = hata + 1;
                                hatalar = hatalar + (i + 1).ToString() + ".Satırda Birimi Hatalı! \n ";
                                continue;
                            }
                            try
                            {
                                // Column 1 goes to STra_GCMIK; a parse failure records the row and
                                // skips the rest of it.
                                fatkalem.STra_GCMIK = Convert.ToDouble(tablo.Rows[i][1].ToString());
                            }
                            catch
                            {

                                hata = hata + 1;
                                hatalar = hatalar + (i + 1).ToString() + ".Satırda Miktarı Hatalı! \n ";
                                continue;
                            }
                            try
                            {
                                // Column 5 fills STra_BF and STra_NF with the same value; a
                                // failure is ignored.
                                fatkalem.STra_BF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                                fatkalem.STra_NF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                            }
                            catch
                            {
                            }

                            fatkalem.Isk_Flag = NetOpenX50.TFatKalemIskTipi.fkitOran;
                            fatkalem.Stra_FiiliTar = tarih;
                            fatkalem.D_YEDEK10 = tarih;
                        }
                    }

                    // The number is captured before the prompt so the No branch can return it.
                    sonuc = fatustu.FATIRS_NO;
                    if (hata > 0)
                    {
                        if (MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + hatalar, "Bazı Satılar Hatalı !", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                        {
                            return sonuc;
                        }

                    }
                    // Any exception here goes to the catch below, which returns "".
                    fatura.kayitYeni();

                    // Read again after the save and returned at the end.
                    sonuc = fatustu.FATIRS_NO;

                }
                catch (Exception ex)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "";
                }
                finally
                {
                    // Released in line, header, document order, each only when it was created.
                    if (fatkalem != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatkalem);
                    }
                    if (fatustu != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatustu);
                    }
                    if (fatura != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatura);
                    }
                }

                // No SQL update follows in either transfer overload.
                return sonuc;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// General receipt-or-issue save. giris picks ftAmbarG or ftAmbarC, and the caller chooses
        /// the movement kind and exit place through this library's enums, which are mapped onto the
        /// NetOpenX50 values. carikod, carikod2, plasiyerkod and projekodu are written only when
        /// they are neither null nor empty. Row handling matches AmbarGirisKaydet, but no TBLSTHAR
        /// update follows.
        /// </summary>
        public static string AmbarGirisCikisKaydet(bool giris, string carikod, string projekodu, string carikod2, DateTime tarih, TcikisYeriNetsis CikisYeri, TAmbarHarTurNetsis Hartur, string fatno, string serino, string plasiyerkod, string aciklama, int depokod, DataTable tablo, string ozelkod1, string ozelkod2)
        {
            try
            {
                NetOpenX50.Fatura fatura = null;
                NetOpenX50.FatUst fatustu = null;
                NetOpenX50.FatKalem fatkalem = null;
                string sonuc;

                try
                {

                    // true gives ftAmbarG and false gives ftAmbarC; both share all the header and
                    // line code below.
                    if (giris)
                    {
                        fatura = kernel.yeniFatura(sirket, NetOpenX50.TFaturaTip.ftAmbarG);
                    }
                    else
                    {
                        fatura = kernel.yeniFatura(sirket, NetOpenX50.TFaturaTip.ftAmbarC);
                    }
                    fatustu = fatura.Ust();

                    // Same numbering rule as the other saves.
                    if (fatno == "")
                    {
                        if (serino == "")
                        {
                            fatustu.FATIRS_NO = fatura.YeniNumara("AK");
                        }
                        else
                        {
                            fatustu.FATIRS_NO = fatura.YeniNumara(serino);
                        }
                    }
                    else
                    {
                        fatustu.FATIRS_NO = fatno;
                    }
                    // The nested checks make both null and "" leave CariKod unassigned by this
                    // method.
                    if (carikod != null)
                    {
                        if (carikod != "")
                        {
                            fatustu.CariKod = carikod;
                        }
                    }

                    fatustu.Tarih = tarih;
                    fatustu.ENTEGRE_TRH = tarih;
                    fatustu.FiiliTarih = tarih;
                    fatustu.Aciklama = aciklama;
                    fatustu.TIPI = NetOpenX50.TFaturaTipi.ft_Bos;
                    // Each TAmbarHarTurNetsis value handled here maps to the NetOpenX50 value of
                    // the same name; any other value leaves AMBHARTUR unassigned by this method.
                    if (Hartur == TAmbarHarTurNetsis.htUretim)
                    {
                        fatustu.AMBHARTUR = NetOpenX50.TAmbarHarTur.htUretim;
                    }
                    else if (Hartur == TAmbarHarTurNetsis.htDepolar)
                    {
                        fatustu.AMBHARTUR = NetOpenX50.TAmbarHarTur.htDepolar;
                    }
                    else if (Hartur == TAmbarHarTurNetsis.htDevir)
                    {
                        fatustu.AMBHARTUR = NetOpenX50.TAmbarHarTur.htDevir;
                    }
                    else if (Hartur == TAmbarHarTurNetsis.htKonsinye)
                    {
                        fatustu.AMBHARTUR = NetOpenX50.TAmbarHarTur.htKonsinye;
                    }
                    else if (Hartur == TAmbarHarTurNetsis.htMuhtelif)
                    {
                        fatustu.AMBHARTUR = NetOpenX50.TAmbarHarTur.htMuhtelif;
                    }

                    // Same name-for-name mapping for the exit place; an unmatched value leaves
                    // CikisYeri unassigned.
                    if (CikisYeri == TcikisYeriNetsis.cyStokKod)
                    {
                        fatustu.CikisYeri = NetOpenX50.TCikisYeri.cyStokKod;
                    }
                    else if (CikisYeri == TcikisYeriNetsis.cyAnaMalGrp)
                    {
                        fatustu.CikisYeri = NetOpenX50.TCikisYeri.cyAnaMalGrp;
                    }
                    else if (CikisYeri == TcikisYeriNetsis.cyMasrafMer)
                    {
                        fatustu.CikisYeri = NetOpenX50.TCikisYeri.cyMasrafMer;
                    }
                    else if (CikisYeri == TcikisYeriNetsis.cySerbest)
                    {
                        fatustu.CikisYeri = NetOpenX50.TCikisYeri.cySerbest;
                    }
                    else if (CikisYeri == TcikisYeriNetsis.cyStokKod)
                    {
                        fatustu.CikisYeri = NetOpenX50.TCikisYeri.cyStokKod;
                    }
                    // The optional header fields are each written only when given as non-null,
                    // non-empty text.
                    if (carikod2 != null)
                    {
                        if (carikod2 != "")
                        {
                            fatustu.CARI_KOD2 = carikod2;
                        }
                    }
                    if (plasiyerkod != null)
                    {
                        if (plasiyerkod != "")
                        {
                            fatustu.PLA_KODU = plasiyerkod;
                        }
                    }
                    if (projekodu != null)
                    {
                        if (projekodu != "")
                        {
                            fatustu.Proje_Kodu = projekodu;
                        }
                    }
                    // These header values are fixed, and ozelkod1 and ozelkod2 are written even
                    // when empty.
                    fatustu.KDV_DAHILMI = false;
                    fatustu.Sube_Kodu = netsisSube;
                    fatustu.KS_KODU = "";
                    fatustu.KOSULKODU = "";
                    fatustu.KOD1 = ozelkod1;
                    fatustu.KOD2 = ozelkod2;
                    int hata = 0;
                    string hatalar = "";
                    // The row loop is the same as AmbarGirisKaydet's, with the one depokod on
                    // every line.
                    for (int i = 0; i <= tablo.Rows.Count - 1; i++)
                    {
                        if (tablo.Rows[i][0].ToString() != "")
                        {
                        if (fatkalem != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(fatkalem); fatkalem = null; }
                        fatkalem = fatura.kalemYeni(tablo.Rows[i][0].ToString());
                        fatkalem.DEPO_KODU = depokod;
                        try
                        {
                            // Column 4 goes to Olcubr; a parse failure records the row with its
                            // 1-based number and skips the rest of it.
                            fatkalem.Olcubr = Convert.ToInt32(tablo.Rows[i][4].ToString());
                        }
                        catch
                        {

                            hata = hata + 1;
                            hatalar = hatalar + (i + 1).ToString() + ".Satırda Birimi Hatalı! \n ";
                            continue;
                        }
                        try
                        {
                            // Column 1 goes to STra_GCMIK; a parse failure records the row and
                            // skips the rest of it.
                            fatkalem.STra_GCMIK = Convert.ToDouble(tablo.Rows[i][1].ToString());
                        }
                        catch
                        {

                            hata = hata + 1;
                            hatalar = hatalar + (i + 1).ToString() + ".Satırda Miktarı Hatalı! \n ";
                            continue;
                        }
                        try
                        {
                            // A column 5 failure is swallowed and not counted.
                            fatkalem.STra_BF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                        }
                        catch
                        {
                        }

                        // The line gets the document's aciklama, fkitOran and the date in both
                        // date fields.
                        fatkalem.STra_ACIK = aciklama;
                        fatkalem.Isk_Flag = NetOpenX50.TFatKalemIskTipi.fkitOran;
                        fatkalem.Stra_FiiliTar = tarih;
                        fatkalem.D_YEDEK10 = tarih;
                        }
                    }

                    // Both switches are turned off after the loop, as in the single-purpose
                    // receipt and issue saves.
                    fatura.KosulluHesapla = false;
                    fatura.OtoIskontoGetir = false;
                    // This value, read before the prompt and the save, is also what the method
                    // returns at the end.
                    sonuc = fatustu.FATIRS_NO;
                    if (hata > 0)
                    {
                        // Yes is the default; No returns the number with kayitYeni not called.
                        if (MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + hatalar, "Bazı Satılar Hatalı !", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                        {
                            return sonuc;
                        }

                    }

                    // An exception here goes to the catch below, which returns "".
                    fatura.kayitYeni();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "";
                }
                finally
                {
                    // Released in reverse order of creation, each only when it exists.
                    if (fatkalem != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatkalem);
                    }
                    if (fatustu != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatustu);
                    }
                    if (fatura != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatura);
                    }
                }


                // The number read before kayitYeni is returned, since nothing runs after the save.
                return sonuc;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// Deletes a stored ftSFat document found by fatno and carikod, with the same
        /// read-then-delete sequence as the warehouse deletes; true on success, false after a shown
        /// error.
        /// </summary>
        public static bool SatisfaturaSilme(string carikod, string fatno)
        {
            try
            {
                NetOpenX50.Fatura fatura = null;
                NetOpenX50.FatUst fatustu = null;
            
                try
                {
                    // ftSFat here, unlike the ftAmbarG and ftAmbarC deletes above.
                    fatura = kernel.yeniFatura(sirket, NetOpenX50.TFaturaTip.ftSFat);

                    fatustu = fatura.Ust();
           
                    // kayitSil runs only if both OkuUst and OkuKalem returned without throwing.
                    fatura.OkuUst(fatno, carikod);
                    fatura.OkuKalem();
                    fatura.kayitSil();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                finally
                {
                    // An exception from these releases reaches the outer catch and yields false.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fatustu);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fatura);
                }

                // true only after the delete and both releases completed.
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + ex.Message + "\n Hata Kaynağı :" + ex.StackTrace, "Hata Oluştu Netopenx", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
     
    }
}
