/*
 * Creates and corrects sales dispatch notes in Netsis, partly through NetOpenX kernel objects and
 * partly by direct SQL on the Netsis tables. SiparisIrsaliyeKaydetSatisSerili turns a sales order
 * into a dispatch through the kernel. It then edits the stored TBLSTHAR lines to match a caller
 * table and adds serial records through SeriEkle, which needs the stock line to exist already.
 * SayimEkle and SayimSeriEkle form a similar pair for stock counts: the count row must be inserted
 * before its serial row can find that row's key. faturaSatisIrsaliyesi builds a dispatch header
 * and lines on a kernel Fatura object and saves it with kayitYeni; faturaSatisIrsaliyesiTekSatir
 * does the same for one line passed as parameters. All of them rely on static members of the
 * partial class: kernel, sirket, netsisSube, the SQL helpers, the connection mytype.SqlBaglanti
 * and the report strings.
 */
using System;
using NetOpenX50;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using Netsis_Kutuphanesi;
namespace Netsis_Kutuphanesi
{
    public partial class NetOpenIslemleri
    {
       /// <summary>
       /// Bu Metod Netsis Siparişinden Irsaliye Kaydetmek için  kullanılır Seri/Lot Takipli Siparişler İçin Geçerlidir 
       /// </summary>
       /// <param name="carikod">Carikod Kodu</param>
       /// <param name="siparisno">Siparis no</param>
       /// <param name="tablo">Irsalive Edilecek Urunler Ve Miktarlar</param>
       /// <param name="irsaliyenumarasi">fatura Numarası Boş ise Biricik olarak Sistem numara verir</param>
       /// <param name="sevktarihi">Irsaliye tarihi ve sevk tarihi</param>
       /// <param name="mesajgoster">Mesajların ekranda gösterimi açık kapalı</param>
       /// <param name="Seriler"> Seri No /Lot takibi yapılan ürünlerin IRsaliyeye aktarılacak hali</param>
       /// <param name="depo"> Çıkış deposu</param>
        public static string SiparisIrsaliyeKaydetSatisSerili(string carikod, string siparisno, DataTable tablo, string irsaliyenumarasi, DateTime sevktarihi, bool mesajgoster, DataSet Seriler, int depo)
        {

            // This field is cleared at the start, and both catch blocks below append to it.
            SiparisIrsaliyeKaydetSatisSeriliRapor = "";
            // Holds the dispatch number. It is read back from the header after the conversion, and
            // it is what the method returns on success.
            string fatirsno="";
            // The three kernel objects start as null so the catch below can tell which ones were
            // created and need releasing.
            Fatura fatura = null;
            Fatura irsFatura = null;
            FatUst irsaliye = null;
            try
            {
                // The order is loaded by number and customer code as type ftSSip. OkuKalem runs
                // after OkuUst, so the lines are read for the header just loaded.
                fatura = kernel.yeniFatura(sirket, TFaturaTip.ftSSip);
                fatura.OkuUst(siparisno, carikod);
                fatura.OkuKalem();
                // The dispatch object is created as type ftSIrs, and its header is taken before
                // numbering because the number is set on that header.
                irsFatura = kernel.yeniFatura(sirket, TFaturaTip.ftSIrs);
                irsaliye = irsFatura.Ust();
                // An empty irsaliyenumarasi asks the kernel for a new number through
                // YeniNumara("0"); any other value is set on the header as given.
                if (irsaliyenumarasi == "")
                {
                    fatirsno = irsFatura.YeniNumara("0");
                }
                else
                {
                    fatirsno = irsaliyenumarasi;
                }
                irsaliye.FATIRS_NO = fatirsno;
                // Siparis2IrsFat fills the dispatch from the loaded order. The number is read back
                // right after, so the SQL below and the return value use the number the header
                // holds at that point, not the one requested.
                fatura.Siparis2IrsFat(irsFatura);
                fatirsno = irsaliye.FATIRS_NO;
                // Release failures are swallowed here. Otherwise a failed release would jump into
                // the catch below, which would release the same objects again and return an empty
                // number.
                try
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(irsaliye);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(irsFatura);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fatura);
                }
                catch { }
            }
            catch (Exception x)
            {
                SiparisIrsaliyeKaydetSatisSeriliRapor = SiparisIrsaliyeKaydetSatisSeriliRapor + "Hata Oluştu Netsis Openx Hata Detayı : " +
                            x.Message + "  Hata Kaynağı :" + x.StackTrace;
                // The dialog appears only when mesajgoster is true; the report text above is
                // filled either way.
                if (mesajgoster)
                {
                    System.Windows.Forms.MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + x.Message + "\n Hata Kaynağı :" + x.StackTrace,
                        "Hata Oluştu Netopenx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);

                }
                // Only objects created before the failure are released. For example, a failure in
                // OkuUst leaves irsFatura and irsaliye null.
                if (irsaliye != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(irsaliye);
                }
                if (irsFatura != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(irsFatura);
                }
                if (fatura != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fatura);
                }
                // An empty string tells the caller the first phase failed; no SQL correction or
                // serial step runs.
                return "";
            }

            // The second phase runs only after the conversion succeeded and fatirsno holds the
            // header number.
            try
            {
                //// silme gereken varmı
                DataTable tabloir = new DataTable();
                // The stored lines are read with concatenated SQL, and TirnakKacir doubles the
                // quotes in the number and the customer code. The loop reads tabloir columns as
                // [0] stock code, [1] stored quantity and [2] order link, in the order of the
                // SELECT.
                Datatable_islem.data_tablo_doldur_sql_d_source_met(tabloir, " SELECT STOK_KODU,STHAR_GCMIK,STRA_SIPKONT FROM TBLSTHAR " +
                                                 " WHERE FISNO='" + TirnakKacir(fatirsno) + "' AND STHAR_FTIRSIP=3 AND  STHAR_ACIKLAMA='" + TirnakKacir(carikod) + "' ");
                // hatasay counts unreadable table quantities and failed UPDATE or DELETE statements.
                // hatatext collects a 1-based row message for each, and both are shown at the end.
                int hatasay = 0;
                string hatatext = "";
                // Each stored line is compared with every caller row on stock code (column 0) and
                // order link (column 2); caller rows with an empty stock code are skipped. A
                // matched line gets its quantity corrected and an unmatched one is deleted.
                for (int i = 0; i < tabloir.Rows.Count; i++)
                {
                    // varMi becomes true on any match, including one whose table quantity failed
                    // to parse, so such a line is neither updated nor deleted.
                    bool varMi = false;
                    for (int ii = 0; ii < tablo.Rows.Count; ii++)
                    {
                        if (tablo.Rows[ii][0].ToString() != "")
                        {
                            // If two caller rows share a stock code and order link, both match the
                            // same stored line. Each compares against the quantity read before any
                            // update, so the last row that differs from it sets the final value.
                            if (tabloir.Rows[i][2].ToString() == tablo.Rows[ii][2].ToString() && tabloir.Rows[i][0].ToString() == tablo.Rows[ii][0].ToString())
                            {

                                // miktarları kontrol et aynı değilse miktarı düzelt
                                double Miktar = 0;
                                double miktarnetsis = 0;
                                try
                                {
                                    // A table quantity that cannot be parsed is counted and
                                    // listed; the stored line keeps its quantity.
                                    Miktar = Convert.ToDouble(tablo.Rows[ii][1].ToString());
                                }
                                catch
                                {
                                    // The message numbers the stored line as i + 1, not the caller
                                    // row; continue then moves on to the next caller row, not the
                                    // next stored line.
                                    hatasay++;
                                    hatatext = hatatext + (i + 1).ToString() + ".Satırda Miktarı Hatalı! \n ";
                                    varMi = true;
                                    continue;
                                }

                                // An unreadable stored quantity is swallowed and leaves
                                // miktarnetsis at 0, so any nonzero table quantity then counts as
                                // different and is written.
                                try
                                {
                                    miktarnetsis = Convert.ToDouble(tabloir.Rows[i][1].ToString());
                                }
                                catch { }
                                // Example: stored 3 and table 5 give an UPDATE to 5, while stored
                                // 5 and table 5 issue no command; the comparison is exact equality
                                // of doubles.
                                if (Miktar != miktarnetsis)
                                {
                                    try
                                    {
                                        SqlCommand komutt = new SqlCommand();
                                        // The UPDATE uses the SELECT's filter plus the line's
                                        // stock code and order link, so every stored row with that
                                        // pair gets the same quantity.
                                        komutt.CommandText = "UPDATE TBLSTHAR SET STHAR_GCMIK=@P1 WHERE " +
                                             " STOK_KODU=@P2  AND STRA_SIPKONT=@P3 AND FISNO=@P4 AND STHAR_FTIRSIP=3 AND  STHAR_ACIKLAMA=@P5";
                                        komutt.Parameters.Add("@P1", SqlDbType.Float).Value = Miktar;
                                        komutt.Parameters.Add("@P2", SqlDbType.VarChar).Value = tabloir.Rows[i][0].ToString();
                                        // AddWithValue lets the order link keep the type it had
                                        // when it came back from the SELECT, instead of being
                                        // forced to a string like the other keys.
                                        komutt.Parameters.AddWithValue("@P3", tabloir.Rows[i][2]);
                                        komutt.Parameters.Add("@P4", SqlDbType.VarChar).Value = fatirsno ?? "";
                                        komutt.Parameters.Add("@P5", SqlDbType.VarChar).Value = carikod ?? "";
                                        
                                        sqlsorgularım.sqlkomutcalistir_komut_nesne(komutt, true);
                                    }
                                    catch
                                    {
                                        // A failing UPDATE is listed under the same "Miktarı
                                        // Hatalı" text as a parse failure, so the final list does
                                        // not tell the two apart.
                                        hatasay++;
                                        hatatext = hatatext + (i + 1).ToString() + ".Satırda Miktarı Hatalı! \n ";
                                    }
                                }
                                // Set after a successful or skipped update, so the matched stored
                                // line is kept.
                                varMi = true;
                            }
                        }
                    }

                    // Reached only when no caller row matched, so a stored line that the caller
                    // left out of tablo is removed from the dispatch.
                    if (!varMi)
                    {
                        try
                        {
                            SqlCommand komutt = new SqlCommand();
                            // The DELETE removes every stored row with this stock code and order
                            // link under the dispatch filter, not only the current one.
                            komutt.CommandText = "DELETE FROM TBLSTHAR " +
                          "  WHERE  STOK_KODU=@P1  AND STRA_SIPKONT=@P2 AND FISNO=@P3 AND STHAR_FTIRSIP=3 AND  STHAR_ACIKLAMA=@P4";
                            komutt.Parameters.Add("@P1", SqlDbType.VarChar).Value = tabloir.Rows[i][0].ToString();
                            komutt.Parameters.AddWithValue("@P2", tabloir.Rows[i][2]);
                            komutt.Parameters.Add("@P3", SqlDbType.VarChar).Value = fatirsno ?? "";
                            komutt.Parameters.Add("@P4", SqlDbType.VarChar).Value = carikod ?? "";
                            sqlsorgularım.sqlkomutcalistir_komut_nesne(komutt, true);

                        }
                        catch
                        {
                            // A failed delete is counted and listed as "SİLME Hatalı" under the
                            // stored line's 1-based number.
                            hatasay++;
                            hatatext = hatatext + (i + 1).ToString() + ".Satırda SİLME Hatalı! \n ";
                        }
                    }

                    // This header UPDATE sits inside the loop over stored lines. It runs once per
                    // line with the same values and does not run at all when the SELECT returned
                    // no rows. It has no local catch, so a failure jumps to the outer catch and
                    // the method returns an empty string.
                    SqlCommand komut = new SqlCommand();
                    komut.CommandText = "UPDATE TBLFATUIRS SET D_YEDEK10=@P1 WHERE " +
                       " FATIRS_NO=@P2 AND FTIRSIP=3 AND  CARI_KODU=@P3";
                    // Only the date part of sevktarihi is written to D_YEDEK10.
                    komut.Parameters.Add("@P1", SqlDbType.DateTime).Value = sevktarihi.Date;
                    komut.Parameters.Add("@P2", SqlDbType.VarChar).Value = fatirsno ?? "";
                    komut.Parameters.Add("@P3", SqlDbType.VarChar).Value = carikod ?? "";
                    
                    sqlsorgularım.sqlkomutcalistir_komut_nesne(komut, true);

                }

                // hata records only SeriEkle failures, and their details are not added to
                // hatatext.
                bool hata = false;
                try
                {
                    // Each table in Seriler holds the serial numbers of one caller row, and its
                    // Namespace must parse to that row's 0-based index in tablo. Example:
                    // Namespace "2" reads the stock code from tablo.Rows[2] and passes SIRA 3 to
                    // SeriEkle.
                    foreach (DataTable table in Seriler.Tables)
                    {
                        // A Namespace that does not parse, or an index outside tablo, throws into
                        // the catch below, and all remaining serial tables are skipped.
                        int id = Convert.ToInt32(table.Namespace);
                        foreach (DataRow row in table.Rows)
                        {


                            string stokkodu = tablo.Rows[id][0].ToString();
                            string serino1 = "";
                            // Column 0 is the first serial number and column 1 the second. A table
                            // with only one column leaves serino2 empty, because the column lookup
                            // throws and is swallowed.
                            try
                            {
                                serino1 = row[0].ToString();
                            }
                            catch { }
                            string serino2 = "";
                            try
                            {
                                serino2 = row[1].ToString();
                            }
                            catch { }

                            // Each serial row is written with movement code "C", document type
                            // "J", quantity 1, and the dispatch number, customer and order number.
                            // mesajgoster is passed as true, so SeriEkle shows its own error
                            // dialog.
                            bool eklendimi = SeriEkle(stokkodu, fatirsno, sevktarihi, "C", carikod, depo, netsisSube, id + 1, "J", serino1, serino2, 1, true, siparisno);
                            // A false result, including the silent case where no stock line
                            // matches, only sets hata; the loop goes on with the next serial.
                            if (!eklendimi)
                            {
                                hata = true;
                            }
                        }
                    }
                }
                catch (Exception x)

                {
                    // This dialog appears whatever mesajgoster is, and the method goes on to the
                    // prompts instead of returning.
                    MessageBox.Show("Seri Aktarım Hatası : " + x.ToString());
                }


                // The serial prompt lists hatatext, which holds the quantity and delete errors,
                // not the serial ones. Either answer ends with fatirsno returned, since nothing
                // after the prompts changes data.
                if (hata)
                {
                    if (MessageBox.Show("Bazı Satırlarda Seri Hatası  Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + hatatext, "Bazı Satılar Hatalı !",
                       MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                    {
                        return fatirsno;
                    }
                }

                // Shown regardless of mesajgoster; when hata and hatasay are both set, the same
                // hatatext can appear in two dialogs.
                if (hatasay > 0)
                {
                    if (MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + hatatext, "Bazı Satılar Hatalı !",
                      MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                    {
                        return fatirsno;
                    }
                }

            }
            catch (Exception x)
            {
                // Reached by failures in the SELECT, in the header UPDATE or outside the local
                // catches. The kernel conversion has already run by then, yet the caller still
                // gets an empty string.
                SiparisIrsaliyeKaydetSatisSeriliRapor = SiparisIrsaliyeKaydetSatisSeriliRapor + "Hata Oluştu Netsis Openx Hata Detayı : " +
                            x.Message + "  Hata Kaynağı :" + x.StackTrace;
                if (mesajgoster)
                {
                    System.Windows.Forms.MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + x.Message + "\n Hata Kaynağı :" + x.StackTrace,
                        "Hata Oluştu Netopenx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);

                }
                return "";
            }

            // Reached when no prompt was shown or every prompt was answered Yes.
            return fatirsno;
        }
///<summary>
/// serili stokların  hareketlerine karşılık gelen seri kayıtını giren fonksiyondur bir stok için bir defa çalıştırılmalıdır
///</summary>
///<param name="stokkodu">stokların kodu</param>
///<param name="belgeno">belge nosu</param>
///<param name="tarih">serinin hangi tarihe ait olduğu</param>
///<param name="gckod">hareketin giriş çıkış kodu</param>
///<param name="carikodu">serinin hangi cariye ait olduğunu den</param>
///<param name="depo">depo kodu</param>
///<param name="sube">sube kodu</param>
///<param name="sira">trakip ettiği sıra kodu</param>
///<param name="belgetipi">B emirden geldi J dirket giriri</param>
///<param name="serino1"> seri no 1</param>
///<param name="serino2">seri no 2 yoksa yazılmayabilir</param>
///<param name="miktar">miktar</param>
///<param name="mesajgoster">hata yaninda hata mesajı gösterip göstermeyeceği</param>

        public static bool SeriEkle(string stokkodu, string belgeno, DateTime tarih, string gckod, string carikodu, int depo, int sube, int sira, string belgetipi, string serino1, string serino2, double miktar, bool mesajgoster, string siparisno)
        {
            // Looks up the key of the matching stock line, then inserts one TBLSERITRA row linked
            // to it through STRA_INC.
            try
            {
                // The line is found by stock code, SIRA, STHAR_ACIKLAMA (compared with the
                // customer code) and FISNO, with no filter on STHAR_FTIRSIP. If several rows
                // match, TOP 1 without ORDER BY leaves the choice to the server.
                string Anahtar = sqlsorgularım.sqloku_sorgu("SELECT  TOP 1 INCKEYNO  FROM TBLSTHAR WHERE STOK_KODU='" + TirnakKacir(stokkodu) + "' and SIRA=" + sira.ToString() + " and STHAR_ACIKLAMA='" + TirnakKacir(carikodu) + "' and FISNO='" + TirnakKacir(belgeno) + "'   ", true);
                // Empty and null both count as not found; the method then returns false without a
                // dialog, even when mesajgoster is true.
                if (Anahtar != "" && Anahtar != null)
                {
                    SqlCommand komut = new SqlCommand();
                    // The insert runs on the shared connection mytype.SqlBaglanti, not through the
                    // sqlsorgularım helper that ran the lookup.
                    komut.Connection = mytype.SqlBaglanti;
                    // KAYIT_TIPI and ONAYTIPI are fixed to 'A'. serino2 goes into ACIK1, as in
                    // SayimSeriEkle; ACIK2 is always empty.
                    komut.CommandText = "INSERT INTO TBLSERITRA(KAYIT_TIPI, SERI_NO, STOK_KODU,  STRA_INC, TARIH, " +
                    " ACIK1, ACIK2, GCKOD, MIKTAR, MIKTAR2, " +
                    "BELGENO, BELGETIP, HARACIK, SUBE_KODU, DEPOKOD, SIPNO, KARSISERI, YEDEK1, YEDEK2,  " +
                    "  YEDEK3, YEDEK4, YEDEK5, YEDEK6, YEDEK7, YEDEK8, ONAYTIPI, ONAYNUM, ACIK3, SERI_NO_3, " +
                    " SERI_NO_4, ACIKLAMA_4, ACIKLAMA_5, SON_KULLANMA_TARIHI) " +
                    "VALUES('A',@P1,@P2,@P3,@P4," +
                    "@P13,'',@P5,@P6,0,  " +
                    "@P7,@P8,@P9,@P10,@P11,@P12,'','',NULL," +
                    "NULL,0,NULL,NULL,NULL,NULL,'A',0,'','', " +
                    "'','','',NULL)";
                    // Parameters bind by name, so their order here need not follow the VALUES
                    // list. serino1 becomes SERI_NO, and carikodu is also written to HARACIK.
                    komut.Parameters.Add("@P1", SqlDbType.VarChar).Value = serino1;
                    komut.Parameters.Add("@P2", SqlDbType.VarChar).Value = stokkodu;
                    // Anahtar is a string given to an Int parameter. It is converted when the
                    // command runs, and a non-numeric key throws into the catch, which returns
                    // false.
                    komut.Parameters.Add("@P3", SqlDbType.Int).Value = Anahtar;
                    // Only the date part of tarih is stored.
                    komut.Parameters.Add("@P4", SqlDbType.DateTime).Value = tarih.Date;
                    komut.Parameters.Add("@P5", SqlDbType.VarChar).Value = gckod;
                    komut.Parameters.Add("@P6", SqlDbType.Float).Value = miktar;

                    komut.Parameters.Add("@P7", SqlDbType.VarChar).Value = belgeno;
                    // belgetipi goes to a Char parameter; the dispatch method above passes "J".
                    komut.Parameters.Add("@P8", SqlDbType.Char).Value = belgetipi;
                    komut.Parameters.Add("@P9", SqlDbType.VarChar).Value = carikodu;
                    komut.Parameters.Add("@P10", SqlDbType.SmallInt).Value = sube;
                    komut.Parameters.Add("@P11", SqlDbType.SmallInt).Value = depo;
                    // A null siparisno or serino2 is written as an empty string, not as NULL.
                    komut.Parameters.Add("@P12", SqlDbType.VarChar).Value = siparisno ?? "";
                    komut.Parameters.Add("@P13", SqlDbType.VarChar).Value = serino2 ?? "";


                    
                    // The connection is opened only when its state reads Closed; any other state
                    // is used as it is, and the connection is not closed here.
                    if (mytype.SqlBaglanti.State.ToString() == "Closed")
                    {
                        mytype.SqlBaglanti.Open();
                    }
                    komut.ExecuteNonQuery();

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception x)
            {
                // Any failure, whether in the lookup, the key conversion or the insert, returns
                // false; only the dialog depends on mesajgoster.
                if (mesajgoster)
                {

                    System.Windows.Forms.MessageBox.Show("Hata Oluştu Netsis SeriEkle Hata Detayı : \n" + x.Message + "\n Hata Kaynağı :" + x.StackTrace,
                                            "Hata Oluştu Netopenx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                return false;
            }
        }
      /// <summary>
      /// Bu Kod ile Sayimdaki Stokların Hareketine Karışılık gelen Sayım bölümünde hareket eklenir
      /// </summary>
      /// <param name="stokkodu">stok kodu</param>
      /// <param name="tarih">sayımın yapılacağı tarih</param>
      /// <param name="depo">sayimin yapılacağı  depo</param>
      /// <param name="sube">sayimin yapılacağı sube</param>
      /// <param name="miktar">miktar</param>
      /// <param name="mesajgoster">mesaj gösterme</param>
        public static bool SayimEkle(string stokkodu, DateTime tarih, int depo, int sube,
            double miktar, bool mesajgoster)
        {
            try
            {
                // Inserts one count row for the stock in the given branch and warehouse, with
                // CEVRIM fixed to 0. No check is made for an existing row with the same stock,
                // warehouse and date.
                SqlCommand komut = new SqlCommand();
                komut.Connection = mytype.SqlBaglanti;
                komut.CommandText = "INSERT INTO TBLSAYIM(SUBE_KODU, DEPO_KODU, STOK_KODU,  CEVRIM, MIKTAR, TARIH  )  " +
                 "VALUES( @P1,@P2,@P3,@P4,@P5,@P6)";
                komut.Parameters.Add("@P1", SqlDbType.SmallInt).Value = sube;
                komut.Parameters.Add("@P2", SqlDbType.SmallInt).Value = depo;
                komut.Parameters.Add("@P3", SqlDbType.VarChar).Value = stokkodu;
                komut.Parameters.Add("@P4", SqlDbType.Float).Value = 0;
                komut.Parameters.Add("@P5", SqlDbType.Float).Value = miktar;
                // Storing only the date part lets SayimSeriEkle find this row, because its lookup
                // compares TARIH with a midnight value built from day, month and year.
                komut.Parameters.Add("@P6", SqlDbType.DateTime).Value = tarih.Date;
                // Same open-if-Closed rule as SeriEkle; the connection is left open.
                if (mytype.SqlBaglanti.State.ToString() == "Closed")
                {
                    mytype.SqlBaglanti.Open();
                }
                komut.ExecuteNonQuery();

                // true means only that the insert ran without an exception; the affected row count
                // is not checked.
                return true;

            }
            catch (Exception x)
            {
                if (mesajgoster)
                {

                    System.Windows.Forms.MessageBox.Show("Hata Oluştu Netsis SayimEkle Hata Detayı : \n" + x.Message + "\n Hata Kaynağı :" + x.StackTrace,
                                            "Hata Oluştu Netopenx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                return false;
            }
        }

///<summary>
/// tarıh,sube,deponun üst taraftaki kayıt olduğu fonksiyon bir defa çalıştırılacak
///</summary>
///<param name="stokkodu">stok kodu</param>
///<param name="tarih">hangi tarihe girecek kayıt</param>
///<param name="sube">sube kodu</param>
///<param name="depo">depo kodu</param>
///<param name="serino1">seri no1</param>
///<param name="serino2">seri no2 yoksa yazılmayabilir</param>
///<param name="miktar">miktar</param>
///<param name="mesajgoster">hata mesajı gösterme </param>

        public static bool SayimSeriEkle(string stokkodu, DateTime tarih, int depo, int sube, string serino1, string serino2, double miktar, bool mesajgoster)
        {
            // The count row's key is looked up without a filter on sube. If several rows match,
            // TOP 1 without ORDER BY leaves the choice to the server.
            try
            {
                // This finds the count row for the stock in that warehouse on that date. The date
                // is written as d-M-yyyy with style 103 (dd/mm/yyyy), so for example 5 March 2024
                // becomes '5-3-2024'. SayimEkle must run first.
                string Anahtar = sqlsorgularım.sqloku_sorgu("SELECT  TOP 1 INCKEYNO  FROM TBLSAYIM WHERE STOK_KODU='" + TirnakKacir(stokkodu) + "' and DEPO_KODU=" + depo.ToString() + " and TARIH=convert(datetime,'" + tarih.Day.ToString() + "-" + tarih.Month.ToString() + "-" + tarih.Year.ToString() + "',103)", true);


                // Without a matching count row the method returns false and shows no dialog.
                if (Anahtar != "" && Anahtar != null)
                {
                    SqlCommand komut = new SqlCommand();
                    komut.Connection = mytype.SqlBaglanti;
                    // The serial row is linked to the count row through STRA_INC, with GCKOD "G",
                    // KAYIT_TIPI and ONAYTIPI "A", ONAYNUM 0 and MIKTAR2 0.
                    komut.CommandText = "INSERT INTO TBLSAYIMSERI(SUBE_KODU, DEPOKOD, STOK_KODU, MIKTAR, MIKTAR2, TARIH, STRA_INC, SERI_NO, ACIK1 ,GCKOD,ONAYTIPI,ONAYNUM,KAYIT_TIPI )  " +
                    "VALUES(@P1,@P2,@P3,@P4,@P5,@P6,@P7,@P8,@P9,'G','A',0,'A')";
                    komut.Parameters.Add("@P1", SqlDbType.SmallInt).Value = sube;
                    komut.Parameters.Add("@P2", SqlDbType.SmallInt).Value = depo;
                    komut.Parameters.Add("@P3", SqlDbType.VarChar).Value = stokkodu;
                    komut.Parameters.Add("@P4", SqlDbType.Float).Value = miktar;
                    komut.Parameters.Add("@P5", SqlDbType.Float).Value = 0;
                    komut.Parameters.Add("@P6", SqlDbType.DateTime).Value = tarih.Date;
                    // Anahtar is converted to an int when the command runs; a non-numeric key
                    // throws and ends in false.
                    komut.Parameters.Add("@P7", SqlDbType.Int).Value = Anahtar;
                    komut.Parameters.Add("@P8", SqlDbType.VarChar).Value = serino1;
                    komut.Parameters.Add("@P9", SqlDbType.VarChar).Value = serino2;
                    
                    if (mytype.SqlBaglanti.State.ToString() == "Closed")
                    {
                        mytype.SqlBaglanti.Open();
                    }
                    komut.ExecuteNonQuery();

                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception x)
            {
                // As in the other helpers, every failure returns false, and only the dialog
                // depends on mesajgoster.
                if (mesajgoster)
                {
                    System.Windows.Forms.MessageBox.Show("Hata Oluştu Netsis SayimSeriEkle Hata Detayı : \n" + x.Message + "\n Hata Kaynağı :" + x.StackTrace,
                                            "Hata Oluştu Netopenx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                return false;
            }

        }

        /// <summary>
        /// Netsis İrsaliyesi Kaydeden Metoddur
        /// </summary>
        /// <param name="carikod">Carikodu</param>
        /// <param name="tarih">işlem tarihi</param>
        /// <param name="teslimtarih">sevk tarihi</param>
        /// <param name="teslimcari">sevk edilecek cari</param>
        /// <param name="fatno">fatura nosu boş ise biricik sistem verir</param>
        /// <param name="serino">varsa fatura seri no Eger bizim verip otomatik sayaç bizden mi artsını istiyorsak ",,," göndeririz eğer istemiyorsak Bu kısma serino göndeririz </param>
        /// <param name="plasiyerkod">plasiyerkodu</param>
        /// <param name="aciklama">fatura aciklaması</param>
        /// <param name="depokod">kalem depo kodu</param>
        /// <param name="tablo">Irsaliyeye aktarılacak urunler</param>
        /// <param name="genisk1">Genel İskonto 1</param>
        /// <param name="genisk2">Genel İskonto 2</param>
        /// <param name="genisk3">Genel İskonto 3</param>
        /// <param name="ozelkod1">Fatura Özel Kod1 eski fatürada shv03f1 var bir çok yerde SHV03F1 şekilde yazıyor Tirelere dikkat</param>
        /// <param name="ozelkod2">Fatura Özel Kod2 eski fatürada shv03f2 var bir çok yerde SHV03F2 şekilde yazıyor Tirelere dikkat</param>
        /// <param name="KalemAmbarKullanma">kalemlerde depo kullanımı için</param>
        /// <param name="mesajgoster">Mesajları yaız yazı olarak gösterir ya da göstermez bu değere bakılır</param>
        /// <param name="iade">İade irsaliye ise true değilse false</param>
        /// <returns>Irsaliyenin Numarası Hatalı durum olursa ise "" gonderir!!</returns>
        public static string faturaSatisIrsaliyesi(string carikod, DateTime tarih, DateTime teslimtarih, string teslimcari, string fatno, string serino, string plasiyerkod, string aciklama, int depokod, DataTable tablo, double genisk1, double genisk2, double genisk3,string ozelkod1,string ozelkod2, bool KalemAmbarKullanma, bool mesajgoster,bool iade)
        {
            // Cleared first; errors are appended to it below.
            faturaSatisIrsaliyesiRapor = "";
            // The outer try catches what the inner handler cannot: failures inside its catch or
            // finally, such as a ReleaseComObject that throws.
            try
            {
                string fatirsno;
                Fatura fatura = null;
                FatUst irsaliye = null;
                FatKalem irsaliyeKalem = null;
                try
                {
                    // The dispatch is built as an ftSAIrs invoice object. Its header is filled
                    // first, then one line is added per caller row.
                    fatura = kernel.yeniFatura(sirket, TFaturaTip.ftSAIrs);
                    irsaliye = fatura.Ust();
                    // A given fatno is used as is. Otherwise the kernel numbers the dispatch with
                    // serino as the series, or with "AK" when serino is also empty; for example,
                    // fatno "" and serino "B" call YeniNumara("B").
                    if (fatno == "")
                    {
                        if (serino == "")
                        {

                            irsaliye.FATIRS_NO = fatura.YeniNumara("AK");
                        }
                        else
                        {
                            irsaliye.FATIRS_NO = fatura.YeniNumara(serino);
                        }
                    }
                    else
                    {
                        irsaliye.FATIRS_NO = fatno;
                    }

                    irsaliye.CariKod = carikod;
                    irsaliye.CARI_KOD2 = teslimcari;
                    // tarih sets the document and integration dates with its time part kept, while
                    // teslimtarih is cut to its date for the delivery and actual dates.
                    irsaliye.Tarih = tarih;
                    irsaliye.ENTEGRE_TRH = tarih;
                    irsaliye.SIPARIS_TEST = teslimtarih.Date;
                    irsaliye.FiiliTarih = teslimtarih.Date;
                    irsaliye.Aciklama = aciklama;
                    // A true iade sets the return type ft_Iade; otherwise the header is ft_Acik.
                    if (iade)
                    {
                        irsaliye.TIPI = TFaturaTipi.ft_Iade;
                    }
                    else
                    {
                        irsaliye.TIPI = TFaturaTipi.ft_Acik;
                    }
                    irsaliye.PLA_KODU = plasiyerkod;
                    // KDV_DAHILMI is false for every dispatch, and the KS and condition codes are
                    // cleared.
                    irsaliye.KDV_DAHILMI = false;
                    // The branch comes from the class-wide netsisSube, not from a parameter.
                    irsaliye.Sube_Kodu = netsisSube;
                    irsaliye.KS_KODU = "";
                    irsaliye.KOSULKODU = "";
                    // The three general discounts and the two special codes are copied straight
                    // from the parameters.
                    irsaliye.GEN_ISK1O = genisk1;
                    irsaliye.GEN_ISK2O = genisk2;
                    irsaliye.GEN_ISK3O = genisk3;
                    irsaliye.KOD1 = ozelkod1;
                    irsaliye.KOD2 = ozelkod2;

                    // hata counts rows rejected for unit, quantity or price, and hatalar lists
                    // each one by its 1-based row number.
                    int hata = 0;
                    string hatalar = "";
                    // Caller columns used: [0] stock code, [1] quantity including malfazlasi, [4]
                    // unit, [5] unit price, [6]-[11] six line discounts, [12] payment days, [13]
                    // warehouse, [14] malfazlasi. Rows with an empty column 0 are skipped without
                    // an error.
                    for (int i = 0; i < tablo.Rows.Count; i++)
                    {
                        if (tablo.Rows[i][0].ToString() != "")
                        {
                            // The line is created before its fields are checked. A parse failure
                            // is counted and listed, and `continue` leaves the line half filled;
                            // the prompt below asks whether to save the note with it.
                            if (irsaliyeKalem != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(irsaliyeKalem); irsaliyeKalem = null; }
                            irsaliyeKalem = fatura.kalemYeni(tablo.Rows[i][0].ToString());
                            // With KalemAmbarKullanma true, the warehouse is column 13 when it
                            // parses and depokod otherwise. With it false, the block further down
                            // sets column 13 or 0. Example: column 13 "x" and depokod 5 give 5 in
                            // the first case and 0 in the second.
                            int depo = depokod;
                            try
                            {
                                depo = Convert.ToInt32(tablo.Rows[i][13].ToString());
                            }
                            catch
                            {
                            }
                            irsaliyeKalem.DEPO_KODU = depo;
                            try
                            {
                                // An unparsable unit rejects the row before any quantity or price
                                // is set.
                                irsaliyeKalem.Olcubr = Convert.ToInt32(tablo.Rows[i][4].ToString());
                            }
                            catch
                            {
                                hata = hata + 1;
                                hatalar = hatalar + (i + 1).ToString() + ".Satırda Birimi Hatalı! \n ";
                                continue;
                            }


                            double malfazlasi = 0;
                            try
                            {
                                // malfazlasi stays 0 when column 14 is missing or does not parse,
                                // since both cases throw inside this try.
                                malfazlasi = Convert.ToDouble(tablo.Rows[i][14].ToString());
                            }
                            catch { }

                            irsaliyeKalem.STra_MALFISK = malfazlasi;
                            try
                            {
                                // The moved quantity is column 1 minus malfazlasi, and malfazlasi
                                // is stored on its own. Example: column 1 "10" and column 14 "2"
                                // give STra_MALFISK 2 and STra_GCMIK 8.
                                irsaliyeKalem.STra_GCMIK = Convert.ToDouble(tablo.Rows[i][1].ToString()) - malfazlasi;
                            }
                            catch
                            {
                                hata = hata + 1;
                                hatalar = hatalar + (i + 1).ToString() + ".Satırda Miktarı Hatalı! \n ";
                                continue;
                            }



                            try
                            {
                                // Column 5 is the only price source: it sets the gross, net and
                                // STra_IAF prices in turn, and only this first read can reject the
                                // row.
                                irsaliyeKalem.STra_BF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                            }
                            catch
                            {
                                hata = hata + 1;
                                hatalar = hatalar + (i + 1).ToString() + ".Satırda Fiyatı Hatalı! \n ";
                                continue;
                            }

                            try
                            {
                                irsaliyeKalem.STra_NF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                            }
                            catch { }

                            try
                            {
                                irsaliyeKalem.STra_IAF = Convert.ToDouble(tablo.Rows[i][5].ToString());
                            }
                            catch { irsaliyeKalem.STra_IAF = 0.01; }

                            // Isk_Flag is set to fkitOran before the six line discounts; a
                            // discount column that is missing or does not parse becomes 0.
                            irsaliyeKalem.Isk_Flag = TFatKalemIskTipi.fkitOran;
                            try
                            {
                                irsaliyeKalem.STra_SatIsk = Convert.ToDouble(tablo.Rows[i][6].ToString());
                            }
                            catch { irsaliyeKalem.STra_SatIsk = 0; }
                            try
                            {
                                irsaliyeKalem.STra_SatIsk2 = Convert.ToDouble(tablo.Rows[i][7].ToString());
                            }
                            catch { irsaliyeKalem.STra_SatIsk2 = 0; }
                            try
                            {
                                irsaliyeKalem.STra_SatIsk3 = Convert.ToDouble(tablo.Rows[i][8].ToString());
                            }
                            catch { irsaliyeKalem.STra_SatIsk3 = 0; }
                            try
                            {
                                irsaliyeKalem.STra_SatIsk4 = Convert.ToDouble(tablo.Rows[i][9].ToString());
                            }
                            catch { irsaliyeKalem.STra_SatIsk4 = 0; }
                            try
                            {
                                irsaliyeKalem.STra_SatIsk5 = Convert.ToDouble(tablo.Rows[i][10].ToString());
                            }
                            catch { irsaliyeKalem.STra_SatIsk5 = 0; }
                            try
                            {
                                irsaliyeKalem.STra_SatIsk6 = Convert.ToDouble(tablo.Rows[i][11].ToString());
                            }
                            catch { irsaliyeKalem.STra_SatIsk6 = 0; }
                            try
                            {
                                // Payment days default to 1 when column 12 does not parse.
                                irsaliyeKalem.STra_ODEGUN = Convert.ToInt32(tablo.Rows[i][12].ToString());
                            }
                            catch
                            {

                                irsaliyeKalem.STra_ODEGUN = 1;
                            }

                            // This second assignment replaces the warehouse set above only when
                            // KalemAmbarKullanma is false.
                            if (!KalemAmbarKullanma)
                            {
                                try
                                {
                                    irsaliyeKalem.DEPO_KODU = Convert.ToInt32(tablo.Rows[i][13].ToString());
                                }
                                catch
                                {
                                    irsaliyeKalem.DEPO_KODU = 0;
                                }
                            }
                            // Each line's actual date and D_YEDEK10 both take tarih, with its time
                            // part.
                            irsaliyeKalem.Stra_FiiliTar = tarih;

                            irsaliyeKalem.D_YEDEK10 = tarih;
                        }
                    }
                    // Both flags are set after all lines are added and just before the save.
                    fatura.KosulluHesapla = false;
                    fatura.OtoIskontoGetir = false;


                    // The number is read from the header before the prompt, so it can be returned
                    // even when the user declines.
                    fatirsno = irsaliye.FATIRS_NO;
                    // The prompt appears whatever mesajgoster is. Answering No returns the header
                    // number without calling kayitYeni.
                    if (hata > 0)
                    {
                        if (MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + hatalar, "Bazı Satılar Hatalı !",
                           MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                        {
                            return fatirsno;
                        }
                    }

                    // kayitYeni saves the header with every line created above; an exception here
                    // goes to the catch, which returns an empty string.
                    fatura.kayitYeni();
                }
                catch (Exception x)
                {
                    // The dialog depends on mesajgoster, but the report text below is filled
                    // either way.
                    if (mesajgoster)
                    {
                        System.Windows.Forms.MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + x.Message + "\n Hata Kaynağı :" + x.StackTrace,
                            "Hata Oluştu Netopenx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    }
                    faturaSatisIrsaliyesiRapor = faturaSatisIrsaliyesiRapor + "Hata Oluştu Netsis Openx Hata Detayı : " +
                                x.Message + "  Hata Kaynağı :" + x.StackTrace;
                    return "";
                }
                finally
                {
                    // irsaliyeKalem holds only the last line created; earlier lines are released
                    // as the next one is created. Any of them may be null if a kernel call failed.
                    if (irsaliyeKalem != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(irsaliyeKalem);
                    }
                    if (irsaliye != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(irsaliye);
                    }
                    if (fatura != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatura);
                    }
                }
                // Reached only after kayitYeni succeeded or the user declined, and after the
                // releases in finally did not throw.
                return fatirsno;
            }
            catch (Exception x)
            {
                // Only failures from the inner catch or the finally block arrive here. A release
                // that throws after a successful kayitYeni still makes the method return an empty
                // string.
                if (mesajgoster)
                {
                    System.Windows.Forms.MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + x.Message + "\n Hata Kaynağı :" + x.StackTrace,
                        "Hata Oluştu Netopenx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                faturaSatisIrsaliyesiRapor = faturaSatisIrsaliyesiRapor + "Hata Oluştu Netsis Openx Hata Detayı : " +
                 x.Message + "  Hata Kaynağı :" + x.StackTrace;
                return "";
            }
        }
        /// <summary>
        /// Builds and saves a dispatch with one line taken from parameters instead of a table,
        /// using the ftAIrs invoice type. The header is filled as in faturaSatisIrsaliyesi but
        /// always with type ft_Acik. The line gets depokod, unit 1, miktar, brmfiyat for all three
        /// prices, zero discounts and 30 payment days.
        /// </summary>
        public static string faturaSatisIrsaliyesiTekSatir(string carikod, DateTime tarih, DateTime teslimtarih, string teslimcari, string fatno, string serino, string plasiyerkod, string aciklama, int depokod, double genisk1, double genisk2, double genisk3, string ozelkod1, string ozelkod2, bool KalemAmbarKullanma, bool mesajgoster, bool sipariskapat, int siparisgeritarihi, string urunkodu, string brm, double brmcarpan, double brmfiyat, double miktar)
        {
            // Errors go to the purchase dispatch report, which is cleared first.
            faturaAlimIrsaliyesiRapor = "";
            try
            {
                string fatirsno;
                Fatura fatura = null;

                FatUst irsaliye = null;
                FatKalem irsaliyeKalem = null;
                try
                {
                    // ftAIrs is a different invoice type from the ftSAIrs used by
                    // faturaSatisIrsaliyesi.
                    fatura = kernel.yeniFatura(sirket, TFaturaTip.ftAIrs);
                    irsaliye = fatura.Ust();
                    // Numbering follows the same rule: fatno as given, else YeniNumara(serino),
                    // else YeniNumara("AK") when serino is empty too.
                    if (fatno == "")
                    {
                        if (serino == "")
                        {

                            irsaliye.FATIRS_NO = fatura.YeniNumara("AK");
                        }
                        else
                        {
                            irsaliye.FATIRS_NO = fatura.YeniNumara(serino);
                        }
                    }
                    else
                    {
                        irsaliye.FATIRS_NO = fatno;
                    }

                    irsaliye.CariKod = carikod;
                    irsaliye.CARI_KOD2 = teslimcari;
                    irsaliye.Tarih = tarih;
                    irsaliye.ENTEGRE_TRH = tarih;
                    irsaliye.SIPARIS_TEST = teslimtarih.Date;
                    irsaliye.FiiliTarih = teslimtarih.Date;
                    irsaliye.Aciklama = aciklama;
                    irsaliye.TIPI = TFaturaTipi.ft_Acik;
                    irsaliye.PLA_KODU = plasiyerkod;
                    irsaliye.KDV_DAHILMI = false;
                    irsaliye.Sube_Kodu = netsisSube;
                    irsaliye.KS_KODU = "";
                    irsaliye.KOSULKODU = "";
                    irsaliye.GEN_ISK1O = genisk1;
                    irsaliye.GEN_ISK2O = genisk2;
                    irsaliye.GEN_ISK3O = genisk3;
                    irsaliye.KOD1 = ozelkod1;
                    irsaliye.KOD2 = ozelkod2;
                    
                    int hata = 0;
                    string hatalar = "";

                   
                    // Only one line is created, from urunkodu, and its warehouse is depokod
                    // directly, with no column override.
                    irsaliyeKalem = fatura.kalemYeni(urunkodu);
                    irsaliyeKalem.DEPO_KODU = depokod;
                    try
                    {
                        irsaliyeKalem.Olcubr = 1;
                    }
                    catch { }


                    // malfazlasi is fixed at 0, so STra_GCMIK takes the full miktar and
                    // STra_MALFISK is 0.
                    double malfazlasi = 0;

                    irsaliyeKalem.STra_MALFISK = malfazlasi;
                    try
                    {
                        irsaliyeKalem.STra_GCMIK = miktar;
                    }
                    catch { }
                    try
                    {
                        irsaliyeKalem.STra_BF = brmfiyat;
                    }
                    catch { }
                    // brmfiyat fills the gross, net and STra_IAF prices, as column 5 does in
                    // faturaSatisIrsaliyesi.
                    irsaliyeKalem.STra_NF = brmfiyat;
                    irsaliyeKalem.STra_IAF = brmfiyat;



                    irsaliyeKalem.Isk_Flag = TFatKalemIskTipi.fkitOran;
                    irsaliyeKalem.STra_SatIsk = 0;
                    irsaliyeKalem.STra_SatIsk2 = 0;
                    irsaliyeKalem.STra_SatIsk3 = 0;
                    irsaliyeKalem.STra_SatIsk4 = 0;
                    irsaliyeKalem.STra_SatIsk5 = 0;
                    irsaliyeKalem.STra_SatIsk6 = 0;
                    try
                    {
                        irsaliyeKalem.STra_ODEGUN = 30;
                    }
                    catch
                    {

                        irsaliyeKalem.STra_ODEGUN = 1;
                    }


                    // Both line dates take tarih with its time part.
                    irsaliyeKalem.Stra_FiiliTar = tarih;

                    irsaliyeKalem.D_YEDEK10 = tarih;


                    fatura.KosulluHesapla = false;
                    fatura.OtoIskontoGetir = false;


                    fatirsno = irsaliye.FATIRS_NO;
                    if (hata > 0)
                    {
                        if (MessageBox.Show("Bazı Satırlarda Hatalar Oluştu ! \n  Aşağıdaki Hataları Yoksayip Devam Etmek İstiyormusunuz! \n" + hatalar, "Bazı Satılar Hatalı !",
                           MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                        {
                            return fatirsno;
                        }
                    }

                    // kayitYeni saves the header and the single line; a failure before or during
                    // it returns an empty string and fills faturaAlimIrsaliyesiRapor.
                    fatura.kayitYeni();
                }
                catch (Exception x)
                {
                    if (mesajgoster)
                    {
                        System.Windows.Forms.MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + x.Message + "\n Hata Kaynağı :" + x.StackTrace,
                            "Hata Oluştu Netopenx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    }
                    faturaAlimIrsaliyesiRapor = faturaAlimIrsaliyesiRapor + "Hata Oluştu Netsis Openx Hata Detayı : " +
                                x.Message + "  Hata Kaynağı :" + x.StackTrace;
                    return "";
                }
                finally
                {
                    
                    // Any of them may be null if a kernel call failed before it was created.
                    if (irsaliyeKalem != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(irsaliyeKalem);
                    }
                    if (irsaliye != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(irsaliye);
                    }
                    if (fatura != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fatura);
                    }
                }
                return fatirsno;
            }
            catch (Exception x)
            {
                // Reached only when the catch or finally above throws, for example on a failed
                // release.
                if (mesajgoster)
                {
                    System.Windows.Forms.MessageBox.Show("Hata Oluştu Netsis Openx Hata Detayı : \n" + x.Message + "\n Hata Kaynağı :" + x.StackTrace,
                        "Hata Oluştu Netopenx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                faturaAlimIrsaliyesiRapor = faturaAlimIrsaliyesiRapor + "Hata Oluştu Netsis Openx Hata Detayı : " +
                 x.Message + "  Hata Kaynağı :" + x.StackTrace;
                return "";
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, and turns null
        /// into an empty string. Example: "A'B" becomes "A''B".
        /// </summary>
        private static string TirnakKacir(string deger)
        {
            return deger == null ? "" : deger.Replace("'", "''");
        }
    }
}
