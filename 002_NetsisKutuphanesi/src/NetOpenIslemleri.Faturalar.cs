/*
 * Builds and saves Netsis documents through the NetOpenX50 COM library. One method turns an
 * existing order into an irsaliye and then edits that irsaliye's stock lines with direct SQL. The
 * other three build a Fatura header, add one item per DataTable row and save it with kayitYeni.
 * All four use the static kernel and sirket without checks, and each clears its own static report
 * string on entry and fills it when an exception is caught. The invoice builders read the table by
 * column index, count rows whose unit or quantity cannot be parsed, and ask the user whether to
 * continue before saving; COM wrappers are released with Marshal.ReleaseComObject once each method
 * is done with them.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.Sql;
using System.Data.SqlClient;

using NetOpenX50;

namespace Netsis_Kutuphanesi
{
    public partial class NetOpenIslemleri
    {

        /// <summary>
        /// Siparişten Irsaliye Kaydeder.Teksatır çalışır.Satırlar Miktarlara göre yansıtılır.Miktari gondeirlmeyen satirlar varsa silinir.
        /// </summary>
        public static string SiparisIrsaliyeKaydetTeksatir(string carikod, string siparisno, string irsaliyenumarasi, DateTime sevktarihi, bool mesajgoster,double miktar,string urunkod)
        {
          

            // Converts order siparisno of cari carikod into an irsaliye. It then keeps only the
            // urunkod lines of that irsaliye in TBLSTHAR, sets their quantity to miktar and writes
            // sevktarihi to the header. It returns the irsaliye number, or "" when either stage
            // throws; because the report is cleared here, a non-empty report after the call
            // belongs to this call.
            SiparisIrsaliyeKaydetRapor = "";

            string dondurulecek = "";
            Fatura Siparis = null;
            Fatura Irsaliye = null;

            FatUst irsaliyeust = null;

            try
            {

                // The order wrapper is created and filled before the irsaliye wrapper exists. Both
                // OkuUst, which takes the number and the cari, and OkuKalem run before
                // Siparis2IrsFat below.
                Siparis = kernel.yeniFatura(sirket, TFaturaTip.ftSSip);

                Siparis.OkuUst(siparisno, carikod);
                Siparis.OkuKalem();

                Irsaliye = kernel.yeniFatura(sirket, TFaturaTip.ftSIrs);

                irsaliyeust = Irsaliye.Ust();

                // An empty irsaliyenumarasi asks the library for the next number with
                // YeniNumara("0"), while a given number is used unchanged. Only "" counts as
                // empty, so a null number takes the else branch and is assigned as null.
                if (irsaliyenumarasi == "")
                {
                    dondurulecek = Irsaliye.YeniNumara("0");
                }
                else
                {
                    dondurulecek = irsaliyenumarasi;
                }
                // The number is placed on the irsaliye header before the conversion and is read
                // back from the header after it.
                irsaliyeust.FATIRS_NO = dondurulecek;

                Siparis.Siparis2IrsFat(Irsaliye);

                // dondurulecek is re-read after Siparis2IrsFat, so the returned number and every
                // SQL filter below use whatever number the header holds after the conversion, not
                // necessarily the one chosen above.
                dondurulecek = irsaliyeust.FATIRS_NO;


                try
                {

                    // On success the three wrappers are released here, before the SQL stage
                    // starts. A failure while releasing is swallowed so it cannot reach the outer
                    // catch, which would release the same objects again and return "".
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(irsaliyeust);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(Irsaliye);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(Siparis);

                }
                catch
                {

                }

            }
            catch (Exception hata)
            {

                // Any exception from reading, numbering or converting ends the method here with an
                // empty result. The report keeps the message and stack trace whether or not a
                // dialog is shown.
                SiparisIrsaliyeKaydetRapor = SiparisIrsaliyeKaydetRapor + "Hata Oluştu Netsis Openx Hata Detayı : " + hata.Message + "  Hata Kaynağı :" + hata.StackTrace;

                if (mesajgoster)
                {
                    System.Windows.Forms.MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + hata.Message + "\n Hata Kaynağı :" + hata.StackTrace, "Hata Oluştu Netopenx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                // Each reference is checked for null because the failure may have happened before
                // some of the wrappers were created.
                if (irsaliyeust != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(irsaliyeust);
                }
                if (Irsaliye != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(Irsaliye);
                }
                if (Siparis != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(Siparis);
                }

                // Returning here skips the SQL stage completely, so no line is deleted or updated
                // when the conversion failed.
                return "";
            }

            try
            {
                // From here on the edits go straight to the tables, with no COM object held. They
                // select the irsaliye's stock lines by FISNO equal to the new number,
                // STHAR_FTIRSIP 3 and the cari code in STHAR_ACIKLAMA.
                DataTable tabloir = new DataTable();

                // Columns are later read by index: 0 is STOK_KODU, 1 is STHAR_GCMIK and 2 is
                // STRA_SIPKONT. Single quotes in the number and cari code are doubled before they
                // go into the query text.
                Datatable_islem.data_tablo_doldur_sql_d_source_met(tabloir, " SELECT STOK_KODU,STHAR_GCMIK,STRA_SIPKONT FROM TBLSTHAR  WHERE FISNO='" + (dondurulecek ?? "").Replace("'", "''") + "' AND STHAR_FTIRSIP=3 AND  STHAR_ACIKLAMA='" + (carikod ?? "").Replace("'", "''") + "' ");

                int hata1 = 0;
                string istisnalar = "";

                // Rows are handled one by one. A failed UPDATE or DELETE adds one to hata1, puts
                // its 1-based row number in istisnalar, and the loop goes on with the next row.
                for (int ik = 0; ik < tabloir.Rows.Count; ik++)
                {

                    // The line of the passed product code is kept and given the passed quantity.
                    // Every other line is deleted.
                    bool devamdurumu = false;

                    //SİPARİŞTE ÜRÜN KODU OLAN SATIR İÇİN MİKTARI YAZDIRIYORUZ
                    if (tabloir.Rows[ik][0].ToString() == urunkod)
                    {
                        // Every row whose STOK_KODU equals urunkod takes this branch. If the
                        // irsaliye holds the product on several rows, each of them is kept and set
                        // to miktar.
                        devamdurumu = true;

                        double miktarim = 0;
                        double miktarnetsis = 0;


                        try
                        {
                            miktarim = miktar;
                        }
                        catch
                        {

                        }

                        try
                        {
                            // The stored quantity is parsed from its string form using the current
                            // culture. If parsing fails it stays 0, so any nonzero miktar then
                            // triggers the UPDATE.
                            miktarnetsis = Convert.ToDouble(tabloir.Rows[ik][1].ToString());
                        }
                        catch
                        {

                        }

                        // This is an exact double comparison, and the UPDATE runs only when the
                        // values differ. For example, miktar 5 against a stored 5 writes nothing,
                        // while against a stored 4 it writes 5.
                        if (miktarim==miktarnetsis)
                        {

                        }
                        else
                        {
                            try
                            {
                                // The row is matched by stock code and STRA_SIPKONT on top of the
                                // SELECT's own filters. A line with the same stock code but
                                // another STRA_SIPKONT is not touched by this UPDATE.
                                SqlCommand kom1 = new SqlCommand();
                                kom1.CommandText = "UPDATE TBLSTHAR SET STHAR_GCMIK=@P1" +
                                " WHERE  STOK_KODU=@P2  AND STRA_SIPKONT=@P3 AND FISNO=@P4 AND STHAR_FTIRSIP=3 AND  STHAR_ACIKLAMA=@P5";
                                kom1.Parameters.Add("@P1", SqlDbType.Float).Value = miktarim;
                                kom1.Parameters.AddWithValue("@P2", tabloir.Rows[ik][0].ToString());
                                kom1.Parameters.AddWithValue("@P3", tabloir.Rows[ik][2]);
                                kom1.Parameters.AddWithValue("@P4", dondurulecek ?? "");
                                kom1.Parameters.AddWithValue("@P5", carikod ?? "");
                                // An exception from the shared helper lands in the catch below and
                                // is reported as a quantity error for this row.
                                sqlsorgularım.sqlkomutcalistir_komut_nesne(kom1, true);
                            }
                            catch
                            {

                                hata1++;
                                istisnalar += (ik + 1) + ".Satırda Miktarı Hatalı! \n ";
                            }
                        }

                    }

                    // Rows that did not match urunkod are deleted using the same row filters. If
                    // no row matches urunkod at all, every selected line of the irsaliye is
                    // deleted.
                    if (!devamdurumu)
                    {
                        try
                        {
                            // The DELETE binds STRA_SIPKONT from the selected row's own value, so
                            // only the exact line read by the SELECT is targeted.
                            SqlCommand kom1 = new SqlCommand();

                            kom1.CommandText = "DELETE FROM TBLSTHAR " +
                            " WHERE  STOK_KODU=@P1  AND STRA_SIPKONT=@P2 AND FISNO=@P3 AND STHAR_FTIRSIP=3 AND  STHAR_ACIKLAMA=@P4";
                            kom1.Parameters.AddWithValue("@P1", tabloir.Rows[ik][0].ToString());
                            kom1.Parameters.AddWithValue("@P2", tabloir.Rows[ik][2]);
                            kom1.Parameters.AddWithValue("@P3", dondurulecek ?? "");
                            kom1.Parameters.AddWithValue("@P4", carikod ?? "");

                            sqlsorgularım.sqlkomutcalistir_komut_nesne(kom1, true);
                        }
                        catch
                        {

                            hata1++;
                            istisnalar += (ik + 1) + ".Satırda SİLME Hatalı! \n ";
                        }
                    }

                    // The header's D_YEDEK10 gets the date part of sevktarihi. This UPDATE sits
                    // inside the row loop, so it runs once per row with the same values, and it
                    // does not run when the SELECT returned no rows. It is outside the per-row
                    // try, so a failure here goes to the outer catch and the method returns "".
                    SqlCommand sevkTarihDuzenleme = new SqlCommand();

                    sevkTarihDuzenleme.CommandText = "UPDATE TBLFATUIRS SET D_YEDEK10=@P1" +
                                " WHERE  FATIRS_NO=@P2 AND FTIRSIP=3 AND  CARI_KODU=@P3";
                    sevkTarihDuzenleme.Parameters.Add("@P1", SqlDbType.DateTime).Value = sevktarihi.Date;
                    sevkTarihDuzenleme.Parameters.AddWithValue("@P2", dondurulecek ?? "");
                    sevkTarihDuzenleme.Parameters.AddWithValue("@P3", carikod ?? "");

                    sqlsorgularım.sqlkomutcalistir_komut_nesne(sevkTarihDuzenleme, true);
                }

                // The dialog appears whenever some row failed, even when mesajgoster is false.
                // Both answers end with dondurulecek being returned; No only returns earlier.
                if (hata1 > 0)
                {

                    if (System.Windows.Forms.MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + istisnalar, "Bazı Satılar Hatalı !", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.No)
                    {
                        return dondurulecek;
                    }
                }


            }
            catch (Exception hata)
            {
                // Errors from the SELECT or the date UPDATE return "" even though the conversion
                // stage above has already run.
                SiparisIrsaliyeKaydetRapor = SiparisIrsaliyeKaydetRapor + "Hata Oluştu Netsis Openx Hata Detayı : " + hata.Message + "  Hata Kaynağı :" + hata.StackTrace;
                if (mesajgoster)
                {
                    System.Windows.Forms.MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + hata.Message + "\n Hata Kaynağı :" + hata.StackTrace, "Hata Oluştu Netopenx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                return "";
            }


            return dondurulecek;

      
        }

        //FATURA KAYDET
        public static string faturaKaydet(string carikod, DateTime tarih,DateTime teslimtarih ,string teslimcari, string fatno, string serino, string plasiyerkod, string aciklama, int depokod, DataTable tablo, double genisk1, double genisk2, double genisk3, string ozelkod1, string ozelkod2,bool kalemambarkullanma,bool mesajgoster,bool KdvDahil,bool hesaplamayap)
        {

            
            // Builds a Fatura of type ftSFat from one header and one item per row of tablo, then
            // saves it with kayitYeni. It returns the header number, or "" on an exception.
            // Columns are read by index: 0 stock code, 1 quantity, 3 factor, 4 unit, 5 price, 6 to
            // 11 discounts, 12 payment days and 13 depot.
            faturaKaydetRapor = "";

            try
            {
                
                // The three references are declared outside the inner try so that its finally
                // block can release whichever of them got created.
                Fatura Fatura = null;
                FatUst fatust = null;
                FatKalem fatkalem = null;


                try
                {
               
                    Fatura = kernel.yeniFatura(sirket, TFaturaTip.ftSFat);
                    fatust = Fatura.Ust();

                    // A given fatno is used as is. Otherwise YeniNumara gets serino, or "AK" when
                    // serino is empty too. Only "" counts as empty, so a null fatno is assigned
                    // unchanged.
                    if (fatno == "")
                    {

                        if (serino == "")
                        {
                            fatust.FATIRS_NO = Fatura.YeniNumara("AK");
                        }
                        else
                        {
                            fatust.FATIRS_NO = Fatura.YeniNumara(serino);
                        }
                        
                    }
                    else
                    {
                        fatust.FATIRS_NO = fatno;
                    }
                    

                    fatust.CariKod = carikod;
                    fatust.CARI_KOD2 = teslimcari;
                    
                    // Tarih and ENTEGRE_TRH keep tarih including its time of day, while
                    // SIPARIS_TEST and FiiliTarih get only the date part of teslimtarih.
                    fatust.Tarih = tarih;
                    fatust.ENTEGRE_TRH = tarih;
                    fatust.SIPARIS_TEST = teslimtarih.Date;
                    fatust.FiiliTarih = teslimtarih.Date;
                    
                    fatust.Aciklama = aciklama;
                    fatust.TIPI = TFaturaTipi.ft_Acik;
                    fatust.PLA_KODU = plasiyerkod;
                    // KDV_DAHILMI comes from the caller here. The Solvatia variant below always
                    // writes false instead.
                    fatust.KDV_DAHILMI = KdvDahil;
                    fatust.Sube_Kodu = netsisSube;

                    // Both condition codes are blanked, and the three general discounts are taken
                    // from genisk1 to genisk3 without any range check.
                    fatust.KS_KODU = "";
                    fatust.KOSULKODU = "";
                    fatust.GEN_ISK1O = genisk1;
                    fatust.GEN_ISK2O = genisk2;
                    fatust.GEN_ISK3O = genisk3;
                    fatust.KOD1 = ozelkod1;
                    fatust.KOD2 = ozelkod2;

                    int hata = 0;
                    string istisnalar = "";

                    // These four options are set before any kalemYeni call. After the loop,
                    // KosulluHesapla and OtoIskontoGetir are set false again, and OtoVadeGunGetir
                    // is turned on only when hesaplamayap is true.
                    Fatura.FiyatSistemineGoreHesapla = false;
                    Fatura.KosulluHesapla = false; 
                    Fatura.OtoIskontoGetir = false; 
                    Fatura.OtoVadeGunGetir = false; 
                        

                    // hata counts only rows whose unit or quantity could not be parsed, and
                    // istisnalar lists them with 1-based row numbers. Price, discount, day and
                    // depot failures are not counted.
                    for (int i = 0; i < tablo.Rows.Count; i++)
                    {

                        //KALEM İŞLEMLERİ
                        if (tablo.Rows[i][0].ToString() == "")
                        {
                            // A row with an empty stock code is skipped entirely. DBNull also
                            // gives "" from ToString, so a null code is skipped too.
                            continue;
                        }
                        // This loop body runs at most once, because every path leaves through a
                        // break. A break on a bad unit or quantity skips the rest of this block,
                        // but the item already returned by kalemYeni still gets the discount,
                        // depot and date fields after the loop.
                        while (tablo.Rows[i][0].ToString() != "")
                        {
                            // The previous row's item wrapper is released before the next
                            // kalemYeni, so only one item reference is held at a time; the last
                            // one is released in finally.
                            if (fatkalem != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(fatkalem); fatkalem = null; }
                            fatkalem = Fatura.kalemYeni(tablo.Rows[i][0].ToString());//KALEM EKLE İŞLEMLERİ

                            // Every item starts with depokod, which column 13 can replace further
                            // down when kalemambarkullanma is false.
                            fatkalem.DEPO_KODU = depokod;
                            try
                            {
                                fatkalem.Olcubr = Convert.ToInt32(tablo.Rows[i][4].ToString());
                            }
                            catch
                            {
                                hata = hata + 1;
                                istisnalar = istisnalar + (i + 1).ToString() + ".Satırda Birimi Hatalı! \n ";
                                break;
                            }


                            try
                            {
                                // The quantity is column 1 times column 3; for example, 2 and 12
                                // give 24. A zero or empty-but-parsable factor does not throw
                                // here; 0 simply gives quantity 0.
                                fatkalem.STra_GCMIK = Convert.ToDouble(tablo.Rows[i][1].ToString()) * Convert.ToDouble(tablo.Rows[i][3].ToString());
                            }
                            catch
                            {
                                hata = hata + 1;
                                istisnalar = istisnalar + (i + 1).ToString() + ".Satırda Miktarı Hatalı! \n ";
                                break;
                            }
                            try
                            {
                                // The unit price is column 5 divided by column 3. With 240 and 12
                                // the price is 20, so 24 units still total 480, the same as 2
                                // times 240. A parse failure leaves STra_BF unset without counting
                                // an error, and a zero factor gives an infinite or NaN double
                                // rather than an exception.
                                fatkalem.STra_BF = Convert.ToDouble(tablo.Rows[i][5].ToString()) / Convert.ToDouble(tablo.Rows[i][3].ToString());

                            }
                            catch
                            {

                            }
                            // This break is reached only when both the unit and the quantity were
                            // parsed.
                            break;
                        }




                        //ISKONTOLARI YAZIYORUZ
                        fatkalem.Isk_Flag = TFatKalemIskTipi.fkitOran;
                        try
                        {
                            // Discounts 1 to 6 come from columns 6 to 11 and are treated as rates,
                            // because Isk_Flag is fkitOran. Each missing or unparseable column
                            // becomes 0 on its own, without counting as a row error.
                            fatkalem.STra_SatIsk = Convert.ToDouble(tablo.Rows[i][6].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_SatIsk = 0;
                        }

                        try
                        {
                            fatkalem.STra_SatIsk2 = Convert.ToDouble(tablo.Rows[i][7].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_SatIsk2 = 0;
                        }

                        try
                        {
                            fatkalem.STra_SatIsk3 = Convert.ToDouble(tablo.Rows[i][8].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_SatIsk3 = 0;
                        }


                        try
                        {
                            fatkalem.STra_SatIsk4 = Convert.ToDouble(tablo.Rows[i][9].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_SatIsk4 = 0;
                        }

                        try
                        {
                            fatkalem.STra_SatIsk5 = Convert.ToDouble(tablo.Rows[i][10].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_SatIsk5 = 0;
                        }


                        try
                        {
                            fatkalem.STra_SatIsk6 = Convert.ToDouble(tablo.Rows[i][11].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_SatIsk6 = 0;
                        }

                        // When kalemambarkullanma is false, the depot comes from column 13. An
                        // unparseable value then sets depot 0 rather than falling back to depokod.
                        if (!kalemambarkullanma)
                        {
                            try
                            {
                                fatkalem.DEPO_KODU = Convert.ToInt32(tablo.Rows[i][13].ToString());
                            }
                            catch
                            {
                                fatkalem.DEPO_KODU = 0;
                            }
                        }


                        try
                        {
                            // Payment days come from column 12, with a default of 1 when the value
                            // cannot be parsed.
                            fatkalem.STra_ODEGUN = Convert.ToInt32(tablo.Rows[i][12].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_ODEGUN = 1;
                        }


                        try
                        {
                            // The due date is tarih plus those days; for example, 30 days gives
                            // tarih moved 30 days ahead, with the time kept. A result outside the
                            // DateTime range throws, and that is swallowed, leaving Vadetar unset.
                            fatkalem.Vadetar = tarih.AddDays(fatkalem.STra_ODEGUN);
                        }
                        catch
                        {

                        }
                        // Both item dates take the invoice date tarih, not teslimtarih.
                        fatkalem.Stra_FiiliTar = tarih;
                        fatkalem.D_YEDEK10 = tarih;

                    }//STOK BİTTİ
                    // The number is read from the header before kayitYeni and before finally
                    // releases fatust. The same value is returned on both the save path and the No
                    // path.
                    string dondurulecek = fatust.FATIRS_NO;


                    // The Yes/No dialog appears whenever rows failed, regardless of mesajgoster.
                    // Answering No returns the number without calling kayitYeni, so a non-empty
                    // result alone does not show that the invoice was saved.
                    if (hata > 0)
                    {

                        if (System.Windows.Forms.MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + istisnalar, "Bazı Satılar Hatalı !", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.No)
                        {
                            return dondurulecek;
                        }
                    }

                    // Both options are set false again just before the optional calculation and
                    // the save.
                    Fatura.KosulluHesapla = false;
                    Fatura.OtoIskontoGetir = false;

                    
                    if (hesaplamayap) //sadece fister yazsın ıseaplamaları yapmasın
                    {
                        Fatura.OtoVadeGunGetir = true;
                        // OtoVadeGunGetir is enabled only on this path, right before
                        // HesaplamalariYap.
                        Fatura.HesaplamalariYap();
                    }


                    // kayitYeni is the only save call, and an exception from it reaches the catch
                    // below, which makes the method return "".
                    Fatura.kayitYeni();

                    return dondurulecek;


                }
                catch (Exception hata)
                {
                    // The report is appended to, but since it was cleared on entry it holds only
                    // this call's error.
                    faturaKaydetRapor = faturaKaydetRapor + "Hata Oluştu Netsis Openx Hata Detayı : " + hata.Message + "  Hata Kaynağı :" + hata.StackTrace;
                    if (mesajgoster)
                    {
                        System.Windows.Forms.MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + hata.Message + "\n Hata Kaynağı :" + hata.StackTrace, "Hata Oluştu Netopenx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    }
                    return "";
                }
                finally
                {
                    // finally runs after the return value is fixed. On every exit path it releases
                    // the last item, the header and the invoice, in that order.
                    if (fatkalem != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(fatkalem);
                    if (fatust != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(fatust);
                    if (Fatura != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(Fatura);
                    
                }
            }
            catch (Exception hata)
            {
                // This outer catch only receives exceptions raised inside the inner catch or
                // finally, such as from a release call, because the inner catch takes everything
                // thrown by the main body.
                if (mesajgoster)
                {
                    System.Windows.Forms.MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + hata.Message + "\n Hata Kaynağı :" + hata.StackTrace, "Hata Oluştu Netopenx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                faturaKaydetRapor = faturaKaydetRapor + "Hata Oluştu Netsis Openx Hata Detayı : " + hata.Message + "  Hata Kaynağı :" + hata.StackTrace;
                return "";
            }


           
        }
      
        //FATURA KAYDET MELMEVAN FATURASI
        /// <summary>
        /// FATURA KAYDET
        /// </summary>
        public static string faturaKaydetSolvatiaOzel(string carikod, DateTime tarih, DateTime teslimtarih, string teslimcari, string fatno, string serino, string plasiyerkod, string aciklama, int depokod, DataTable tablo, double genisk1, double genisk2, double genisk3, string ozelkod1, string ozelkod2, bool kalemambarkullanma, string ekkdvurunkodu,bool ekkdvvar,bool hatagoster,bool EntegredeEkkdvDuzenlemesiYap)
        {
            // Follows the same header and item flow as faturaKaydet, with these differences.
            // KDV_DAHILMI is always false, the quantity is column 1 as given, and the price is
            // column 5 minus an extra per-unit amount from column 14, then divided by 1.18. When
            // ekkdvvar is true, each source row also gets a second item with code ekkdvurunkodu
            // carrying that extra amount times the quantity. No per-item due date is set and there
            // is no calculation call before kayitYeni.
            faturaKaydetSolvatiaOzelrapor = "";
            try
            {
                Fatura Fatura = null;
                FatUst fatust = null;
                FatKalem fatkalem = null;


                try
                {
                    // Numbering and header fields below match faturaKaydet, including the "AK"
                    // default series when both fatno and serino are empty.
                    Fatura = kernel.yeniFatura(sirket, TFaturaTip.ftSFat);
                    fatust = Fatura.Ust();

                    if (fatno == "")
                    {

                        if (serino == "")
                        {
                            fatust.FATIRS_NO = Fatura.YeniNumara("AK");
                        }
                        else
                        {
                            fatust.FATIRS_NO = Fatura.YeniNumara(serino);
                        }

                    }
                    else
                    {
                        fatust.FATIRS_NO = fatno;
                    }


                    fatust.CariKod = carikod;
                    fatust.CARI_KOD2 = teslimcari;

                    fatust.Tarih = tarih;
                    fatust.ENTEGRE_TRH = tarih;
                    fatust.SIPARIS_TEST = teslimtarih.Date;
                    fatust.FiiliTarih = teslimtarih.Date;

                    fatust.Aciklama = aciklama;
                    fatust.TIPI = TFaturaTipi.ft_Acik;
                    fatust.PLA_KODU = plasiyerkod;
                    fatust.KDV_DAHILMI = false;
                    fatust.Sube_Kodu = netsisSube;

                    fatust.KS_KODU = "";
                    fatust.KOSULKODU = "";
                    fatust.GEN_ISK1O = genisk1;
                    fatust.GEN_ISK2O = genisk2;
                    fatust.GEN_ISK3O = genisk3;
                    fatust.KOD1 = ozelkod1;
                    fatust.KOD2 = ozelkod2;

                    int hata = 0;
                    string istisnalar = "";


                    

                    for (int i = 0; i < tablo.Rows.Count; i++)
                    {

                        //KALEM İŞLEMLERİ
                        if (tablo.Rows[i][0].ToString() == "")
                        {
                            continue;
                        }

                        // These three values are reset for each row, so a row that fails early
                        // carries zeros into its price and its extra item rather than the previous
                        // row's figures.
                        double ekkdvBirimFiyati = 0;
                        double ekkdvTutarı = 0;
                        double miktarportal = 0;

                        while (tablo.Rows[i][0].ToString() != "")
                        {



                            if (fatkalem != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(fatkalem); fatkalem = null; }
                            fatkalem = Fatura.kalemYeni(tablo.Rows[i][0].ToString());//KALEM EKLE İŞLEMLERİ

                            fatkalem.DEPO_KODU = depokod;
                            try
                            {
                                fatkalem.Olcubr = Convert.ToInt32(tablo.Rows[i][4].ToString());
                            }
                            catch
                            {
                                hata = hata + 1;
                                istisnalar = istisnalar + (i + 1).ToString() + ".Satırda Birimi Hatalı! \n ";
                                break;
                            }

                            try
                            {
                                // There is no column 3 factor here: column 1 goes straight to
                                // STra_GCMIK and is also kept in miktarportal for the extra item's
                                // amount.
                                fatkalem.STra_GCMIK = Convert.ToDouble(tablo.Rows[i][1].ToString());
                                miktarportal = Convert.ToDouble(tablo.Rows[i][1].ToString());
                            }
                            catch
                            {
                                hata = hata + 1;
                                istisnalar = istisnalar + (i + 1).ToString() + ".Satırda Miktarı Hatalı! \n ";
                                break;
                            }

                            try
                            {
                                // Column 14 is the per-unit extra amount. If it is missing or
                                // unparseable it stays 0, which gives a plain column 5 / 1.18
                                // price and a zero-price extra item.
                                ekkdvTutarı = Convert.ToDouble(tablo.Rows[i][14].ToString());
                            }
                            catch
                            {

                            }

                            try
                            {

                                    // For example, column 5 = 130 and column 14 = 12 give (130 -
                                    // 12) / 1.18 = 100. If column 5 cannot be parsed, the price
                                    // stays 0 because the exception fires on the first statement.
                                    ekkdvBirimFiyati = Convert.ToDouble(tablo.Rows[i][5].ToString());

                                    ekkdvBirimFiyati = ekkdvBirimFiyati - ekkdvTutarı;

                                    ekkdvBirimFiyati = ekkdvBirimFiyati/1.18;

                            }
                            catch
                            {

                            }
                            // The single pass always ends here or at one of the two earlier
                            // breaks.
                            break;
                        }


                        // The price is written after the loop, so an item whose unit or quantity
                        // failed still gets STra_BF, and that value is 0 because the price step
                        // was skipped.
                        fatkalem.STra_BF = ekkdvBirimFiyati;
                        





                        //ISKONTOLARI YAZIYORUZ
                        fatkalem.Isk_Flag = TFatKalemIskTipi.fkitOran;
                        try
                        {
                            fatkalem.STra_SatIsk = Convert.ToDouble(tablo.Rows[i][6].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_SatIsk = 0;
                        }

                        try
                        {
                            fatkalem.STra_SatIsk2 = Convert.ToDouble(tablo.Rows[i][7].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_SatIsk2 = 0;
                        }

                        try
                        {
                            fatkalem.STra_SatIsk3 = Convert.ToDouble(tablo.Rows[i][8].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_SatIsk3 = 0;
                        }


                        try
                        {
                            fatkalem.STra_SatIsk4 = Convert.ToDouble(tablo.Rows[i][9].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_SatIsk4 = 0;
                        }

                        try
                        {
                            fatkalem.STra_SatIsk5 = Convert.ToDouble(tablo.Rows[i][10].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_SatIsk5 = 0;
                        }


                        try
                        {
                            fatkalem.STra_SatIsk6 = Convert.ToDouble(tablo.Rows[i][11].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_SatIsk6 = 0;
                        }


                        try
                        {
                            fatkalem.STra_ODEGUN = Convert.ToInt32(tablo.Rows[i][12].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_ODEGUN = 1;
                        }

                        // As in faturaKaydet, an unparseable column 13 sets depot 0 instead of
                        // keeping depokod.
                        if (!kalemambarkullanma)
                        {
                            try
                            {
                                fatkalem.DEPO_KODU = Convert.ToInt32(tablo.Rows[i][13].ToString());
                            }
                            catch
                            {
                                fatkalem.DEPO_KODU = 0;
                            }
                        }


                        
                        // Both item dates take tarih; unlike faturaKaydet, no Vadetar is computed
                        // here.
                        fatkalem.Stra_FiiliTar = tarih;
                        fatkalem.D_YEDEK10 = tarih;

                        //____________EKSTRA AYRI OTOMATİK EKSTRA KALEM OLACAK EKKDV İÇİN
                        if (ekkdvvar)
                        {
                            // The main item's wrapper is released before the extra item is added
                            // right after it, so with ekkdvvar the invoice alternates a product
                            // item and an extra item for each source row.
                            if (fatkalem != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(fatkalem); fatkalem = null; }
                            fatkalem = Fatura.kalemYeni(ekkdvurunkodu);//KALEM EKLE İŞLEMLERİ

                            fatkalem.DEPO_KODU = depokod;
                            

                            try
                            {
                                // The extra item is fixed at unit 1 and quantity 1, so its whole
                                // amount sits in the unit price.
                                fatkalem.Olcubr = 1;
                            }
                            catch
                            {
                                
                            }

                            try
                            {
                                fatkalem.STra_GCMIK =1;
                                
                            }
                            catch
                            {
                                
                            }

                            // The amount is the per-unit extra times the row quantity; for
                            // example, 12 and 5 units give one unit priced 60.
                            fatkalem.STra_BF = ekkdvTutarı*miktarportal;

                            // Only the discount type is set on the extra item, and none of the six
                            // discount columns are copied to it. Payment days and depot still
                            // follow the source row, like the main item.
                            fatkalem.Isk_Flag = TFatKalemIskTipi.fkitOran;
                            try
                            {
                                fatkalem.STra_ODEGUN = Convert.ToInt32(tablo.Rows[i][12].ToString());
                            }
                            catch
                            {
                                fatkalem.STra_ODEGUN = 1;
                            }

                            if (!kalemambarkullanma)
                            {
                                try
                                {
                                    fatkalem.DEPO_KODU = Convert.ToInt32(tablo.Rows[i][13].ToString());
                                }
                                catch
                                {
                                    fatkalem.DEPO_KODU = 0;
                                }
                            }



                            fatkalem.Stra_FiiliTar = tarih;
                            fatkalem.D_YEDEK10 = tarih;
                        }
                    }//STOK BİTTİ
                    // The number is taken before the error prompt and the save. Answering No
                    // returns it without calling kayitYeni.
                    string dondurulecek = fatust.FATIRS_NO;


                    // This method sets only these two options and never touches
                    // FiyatSistemineGoreHesapla or OtoVadeGunGetir.
                    Fatura.KosulluHesapla = false;
                    Fatura.OtoIskontoGetir = false;



                    // The row-error dialog is shown whatever hatagoster is; hatagoster affects
                    // only the exception dialogs.
                    if (hata > 0)
                    {

                        if (System.Windows.Forms.MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + istisnalar, "Bazı Satılar Hatalı !", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.No)
                        {
                            return dondurulecek;
                        }
                    }

                    // The invoice is saved as built, with no HesaplamalariYap call before it.
                    Fatura.kayitYeni();

                    return dondurulecek;


                }
                catch (Exception hata)
                {
                    if (hatagoster)
                    {
                        System.Windows.Forms.MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + hata.Message + "\n Hata Kaynağı :" + hata.StackTrace, "Hata Oluştu Netopenx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    }
                    // Overwritten rather than appended. It is cleared on entry, so a success
                    // leaves it empty.
                    faturaKaydetSolvatiaOzelrapor = "Hata Oluştu Netsis Openx Hata Detayı : \n" + hata.Message + "\n Hata Kaynağı :" + hata.StackTrace;
                    return "";
                }
                finally
                {
                    // Releases happen in the same order as in faturaKaydet. With ekkdvvar on,
                    // fatkalem holds the last extra item at this point.
                    if (fatkalem != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(fatkalem);
                    if (fatust != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(fatust);
                    if (Fatura != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(Fatura);

                }
            }
            catch (Exception hata)
            {
                // This outer catch is reached only by exceptions thrown inside the inner catch or
                // finally.
                if (hatagoster)
                {
                    System.Windows.Forms.MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + hata.Message + "\n Hata Kaynağı :" + hata.StackTrace, "Hata Oluştu Netopenx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                faturaKaydetSolvatiaOzelrapor = "Hata Oluştu Netsis Openx Hata Detayı : \n" + hata.Message + "\n Hata Kaynağı :" + hata.StackTrace;
                return "";
            }



        }


        //FATURA ALIŞ KAYDET
        public static string faturaAlisKaydet(string carikod, DateTime tarih,DateTime teslimtarih ,string teslimcari, string fatno, string serino, string plasiyerkod, string aciklama, int depokod, DataTable tablo, double genisk1, double genisk2, double genisk3, string ozelkod1, string ozelkod2,bool KalemAmbarKullanma,bool mesajgoster,bool KdvDahil)
        {

            
            // Builds and saves a Fatura of type ftAFat with the same header fields and numbering
            // as faturaKaydet. The quantity is column 1 minus a free quantity from column 14, and
            // the price is column 5 as given. No per-item due date is set and there is no
            // calculation call before kayitYeni.
            faturaAlisKaydetRapor = "";

            try
            {
                Fatura Fatura = null;
                FatUst fatust = null;
                FatKalem fatkalem = null;


                try
                {
                    
                    // Only the document type differs from faturaKaydet in how the wrapper is
                    // created.
                    Fatura = kernel.yeniFatura(sirket, TFaturaTip.ftAFat);
                    fatust = Fatura.Ust();

                    if (fatno == "")
                    {

                        if (serino == "")
                        {
                            fatust.FATIRS_NO = Fatura.YeniNumara("AK");
                        }
                        else
                        {
                            fatust.FATIRS_NO = Fatura.YeniNumara(serino);
                        }

                    }
                    else
                    {
                        fatust.FATIRS_NO = fatno;
                    }

                    fatust.CariKod = carikod;
                    fatust.CARI_KOD2 = teslimcari;
                    
                    fatust.Tarih = tarih;
                    fatust.ENTEGRE_TRH = tarih;
                    fatust.SIPARIS_TEST =teslimtarih.Date;
                    fatust.FiiliTarih = teslimtarih.Date;
                    
                    fatust.Aciklama = aciklama;
                    fatust.TIPI = TFaturaTipi.ft_Acik;
                    fatust.PLA_KODU = plasiyerkod;
                    fatust.KDV_DAHILMI = KdvDahil;
                    fatust.Sube_Kodu = netsisSube;

                    fatust.KS_KODU = "";
                    fatust.KOSULKODU = "";
                    fatust.GEN_ISK1O = genisk1;
                    fatust.GEN_ISK2O = genisk2;
                    fatust.GEN_ISK3O = genisk3;
                    fatust.KOD1 = ozelkod1;
                    fatust.KOD2 = ozelkod2;

                    int hata = 0;
                    string istisnalar = "";


                    for (int i = 0; i < tablo.Rows.Count; i++)
                    {

                        //KALEM İŞLEMLERİ
                        if (tablo.Rows[i][0].ToString() == "")
                        {
                            continue;
                        }
                        while (tablo.Rows[i][0].ToString() != "")
                        {
                            if (fatkalem != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(fatkalem); fatkalem = null; }
                            fatkalem = Fatura.kalemYeni(tablo.Rows[i][0].ToString());//KALEM EKLE İŞLEMLERİ

                            fatkalem.DEPO_KODU = depokod;
                            try
                            {
                                fatkalem.Olcubr = Convert.ToInt32(tablo.Rows[i][4].ToString());
                            }
                            catch
                            {
                                hata = hata + 1;
                                istisnalar = istisnalar + (i + 1).ToString() + ".Satırda Birimi Hatalı! \n ";
                                break;
                            }
                            // malFisk is reset for each row and read before the quantity so that
                            // it can be subtracted from it.
                            double malFisk = 0;
                            try
                            {
                                malFisk = Convert.ToDouble(tablo.Rows[i][14].ToString());
                            }
                            catch
                            {

                            }

                            // malFisk, which is 0 when column 14 is missing or unparseable, is
                            // written to STra_MALFISK before the quantity is computed.
                            fatkalem.STra_MALFISK = malFisk;

                            try
                            {
                                // For example, column 1 = 10 and column 14 = 2 give STra_GCMIK 8
                                // with STra_MALFISK 2. A column 14 larger than column 1 gives a
                                // negative quantity.
                                fatkalem.STra_GCMIK = Convert.ToDouble(tablo.Rows[i][1].ToString()) - malFisk;
                            }
                            catch
                            {
                                hata = hata + 1;
                                istisnalar = istisnalar + (i + 1).ToString() + ".Satırda Miktarı Hatalı! \n ";
                                break;
                            }
                            try
                            {
                                // Column 5 is used as the unit price with no division, unlike
                                // faturaKaydet. A parse failure leaves it unset and is not
                                // counted.
                                fatkalem.STra_BF = Convert.ToDouble(tablo.Rows[i][5].ToString());

                            }
                            catch
                            {

                            }
                            // As in the other builders, this pass runs at most once.
                            break;
                        }


                        //ISKONTOLARI YAZIYORUZ
                        fatkalem.Isk_Flag = TFatKalemIskTipi.fkitOran;
                        try
                        {
                            fatkalem.STra_SatIsk = Convert.ToDouble(tablo.Rows[i][6].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_SatIsk = 0;
                        }

                        try
                        {
                            fatkalem.STra_SatIsk2 = Convert.ToDouble(tablo.Rows[i][7].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_SatIsk2 = 0;
                        }

                        try
                        {
                            fatkalem.STra_SatIsk3 = Convert.ToDouble(tablo.Rows[i][8].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_SatIsk3 = 0;
                        }


                        try
                        {
                            fatkalem.STra_SatIsk4 = Convert.ToDouble(tablo.Rows[i][9].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_SatIsk4 = 0;
                        }

                        try
                        {
                            fatkalem.STra_SatIsk5 = Convert.ToDouble(tablo.Rows[i][10].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_SatIsk5 = 0;
                        }


                        try
                        {
                            fatkalem.STra_SatIsk6 = Convert.ToDouble(tablo.Rows[i][11].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_SatIsk6 = 0;
                        }


                        try
                        {
                            fatkalem.STra_ODEGUN = Convert.ToInt32(tablo.Rows[i][12].ToString());
                        }
                        catch
                        {
                            fatkalem.STra_ODEGUN = 1;
                        }

                        // When KalemAmbarKullanma is false, column 13 replaces depokod, and an
                        // unparseable value gives depot 0.
                        if (!KalemAmbarKullanma)
                        {
                            try
                            {
                                fatkalem.DEPO_KODU = Convert.ToInt32(tablo.Rows[i][13].ToString());
                            }
                            catch
                            {
                                fatkalem.DEPO_KODU = 0;
                            }
                        }


                        
                        fatkalem.Stra_FiiliTar = tarih;
                        fatkalem.D_YEDEK10 = tarih;

                    }//STOK BİTTİ
                    // The number is read before the dialog and the save, and it is returned on the
                    // No path as well.
                    string dondurulecek = fatust.FATIRS_NO;

                    
                    // The dialog appears whenever rows failed, regardless of mesajgoster.
                    if (hata > 0)
                    {

                        if (System.Windows.Forms.MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + istisnalar, "Bazı Satılar Hatalı !", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.No)
                        {
                            return dondurulecek;
                        }
                    }

                    // These two options are set only after the items are built. This method does
                    // not touch FiyatSistemineGoreHesapla or OtoVadeGunGetir.
                    Fatura.KosulluHesapla = false; 
                    Fatura.OtoIskontoGetir = false; 
                        

                    // The invoice is saved as built, with no HesaplamalariYap call.
                    Fatura.kayitYeni();

                    return dondurulecek;


                }
                catch (Exception hata)
                {
                    if (mesajgoster)
                    {
                        System.Windows.Forms.MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + hata.Message + "\n Hata Kaynağı :" + hata.StackTrace, "Hata Oluştu Netopenx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    }
                    // The report was cleared on entry, so after appending it holds only this
                    // call's error.
                    faturaAlisKaydetRapor = faturaAlisKaydetRapor + "Hata Oluştu Netsis Openx Hata Detayı : " + hata.Message + "  Hata Kaynağı :" + hata.StackTrace;
                    return "";
                }
                finally
                {
                    // Releases run on every exit path, including the early return after a No
                    // answer.
                    if (fatkalem != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(fatkalem);
                    if (fatust != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(fatust);
                    if (Fatura != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(Fatura);

                }
            }
            catch (Exception hata)
            {
                // Only exceptions thrown inside the inner catch or finally arrive here.
                if (mesajgoster)
                {
                    System.Windows.Forms.MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + hata.Message + "\n Hata Kaynağı :" + hata.StackTrace, "Hata Oluştu Netopenx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                faturaAlisKaydetRapor = faturaAlisKaydetRapor + "Hata Oluştu Netsis Openx Hata Detayı : " + hata.Message + "  Hata Kaynağı :" + hata.StackTrace;
                return "";
            }


          
        }

        
    }
}
