/*
 * Creates and posts a warehouse material slip through the UnityObjects data-object API, and
 * reports the outcome through a return value and two public message fields. The description is
 * uppercased and split into up to four 49-character footnotes. The header is filled from the
 * arguments and from isyeri and bolum. Each DataTable row then becomes one slip line, with its
 * unit, weight, account code and missing price read from the company's LG_ tables by SQL. After
 * Post, the method returns the slip number on success, or "" with the reasons in donen_bilgi_hata.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using UnityObjects;
using Microsoft.VisualBasic;
using System.Windows.Forms;



namespace Logo_Kutuphanesi
{
    public partial class lobjectsdll
    {

        /// <summary>
        /// Written to SOURCE_DIVISION_NR of every slip this class posts, and bolum likewise to
        /// SOURCE_DEPARTMENT_NR, so both must be set before the insert method is called.
        /// </summary>
        public int isyeri { get; set; }
        public int bolum { get; set; }


        /// <summary>
        /// Cleared at the start of each insert and overwritten by every row with a zero or
        /// unreadable quantity, so only the last such message survives.
        /// </summary>
        public string donene_satir_hatasi;



        /// <summary>
        /// Returns the posted slip number, or "" on any failure. Rows of satirlar are read by
        /// position: column 0 is the item code, 1 the quantity and 2 the price. Each warehouse code
        /// is also used as its cost group, on the header and on every line.
        /// </summary>
        public string depo_Ambarfisi_ekleme_lobject_anabirim(int fisturu, DateTime tarih, string belgeno, string ozelkod, int girisambarkod, int cikisambarkod, string Aciklama, DataTable satirlar, bool mesajgoster)
        {

            try
            {
                // Both message fields are reset so text from an earlier call is not returned with
                // this one.
                donen_bilgi_hata = "";
                donene_satir_hatasi = "";



                // unity must already be assigned, otherwise this call throws and the outer catch
                // returns "".
                UnityObjects.Data dtSlip = unity.NewDataObject(DataObjectType.doMaterialSlip);
                object t = 0;
                // PackTime combines hour, minute and second into t, which becomes the TIME field,
                // while DATE gets the whole DateTime.
                unity.PackTime(tarih.Hour, tarih.Minute, tarih.Second, ref t);

                string acik_ayri = Strings.UCase(Aciklama);
                int acik_uzun = Strings.Len(acik_ayri);

                string footnote1 = "";
                string footnote2 = "";
                string footnote3 = "";
                string footnote4 = "";



                // The text is cut into consecutive 49-character pieces. For example, a length of
                // 120 gives footnote1 = characters 0–48, footnote2 = 49–97 and footnote3 = 98–119
                // (22 characters), leaving footnote4 empty.
                if (acik_uzun < 49)
                {
                    footnote1 = acik_ayri.Substring(0, acik_uzun);
                }
                else
                {
                    if (acik_uzun < 98)
                    {
                        footnote1 = acik_ayri.Substring(0, 49);
                        footnote2 = acik_ayri.Substring(49, acik_uzun - 49);
                    }
                    else
                    {
                        if (acik_uzun < 147)
                        {
                            footnote1 = acik_ayri.Substring(0, 49);
                            footnote2 = acik_ayri.Substring(49, 49);
                            footnote3 = acik_ayri.Substring(98, acik_uzun - 98);
                        }
                        else
                        {
                            footnote1 = acik_ayri.Substring(0, 49);
                            footnote2 = acik_ayri.Substring(49, 49);
                            footnote3 = acik_ayri.Substring(98, 49);
                            footnote4 = acik_ayri.Substring(147, acik_uzun - 147);



                            // Anything past 196 characters is dropped. For example, a length of
                            // 250 first yields 103 characters here, which are then cut back to
                            // characters 147–195.
                            if (footnote4.Length > 49)
                            {
                                footnote4 = acik_ayri.Substring(147, 49);
                            }
                        }
                    }
                }




                // New must run before any field is set, because it starts the record that the
                // following FieldByName calls fill.
                dtSlip.New();
                dtSlip.DataFields.FieldByName("GROUP").Value = 3;
                // The number actually assigned is read back from this same field after Post
                // succeeds.
                dtSlip.DataFields.FieldByName("NUMBER").Value = "~";
                dtSlip.DataFields.FieldByName("DATE").Value = tarih;
                dtSlip.DataFields.FieldByName("TIME").Value = t;



                dtSlip.DataFields.FieldByName("TYPE").Value = fisturu;
                dtSlip.DataFields.FieldByName("TOTAL_NET").Value = 0;
                dtSlip.DataFields.FieldByName("SOURCE_WH").Value = cikisambarkod;
                // The source warehouse code doubles as the source cost group, and the destination
                // code below does the same.
                dtSlip.DataFields.FieldByName("SOURCE_COST_GRP").Value = cikisambarkod;
                dtSlip.DataFields.FieldByName("DEST_WH").Value = girisambarkod;
                dtSlip.DataFields.FieldByName("DEST_COST_GRP").Value = girisambarkod;
                dtSlip.DataFields.FieldByName("AUXIL_CODE").Value = ozelkod;
                dtSlip.DataFields.FieldByName("DOC_NUMBER").Value = belgeno;

                dtSlip.DataFields.FieldByName("SOURCE_DIVISION_NR").Value = isyeri;
                dtSlip.DataFields.FieldByName("SOURCE_DEPARTMENT_NR").Value = bolum;


                dtSlip.DataFields.FieldByName("FOOTNOTE1").Value = footnote1;
                dtSlip.DataFields.FieldByName("FOOTNOTE2").Value = footnote2;
                dtSlip.DataFields.FieldByName("FOOTNOTE3").Value = footnote3;
                dtSlip.DataFields.FieldByName("FOOTNOTE4").Value = footnote4;

                dtSlip.DataFields.FieldByName("ITEXT").Value = "Ekstra bilgi alanı";



                // satırlar kayda ekleniyor
                UnityObjects.Lines mylines = dtSlip.DataFields.FieldByName("TRANSACTIONS").Lines;
                int i = 0;
                // This is read before Post, so line error messages carry the value of the NUMBER
                // field at this point ("~"), not the final slip number.
                string fisno_mustpost = dtSlip.DataFields.FieldByName("NUMBER").Value.ToString();

                // Each row has its own try, so a failing row shows a message and is skipped while
                // the remaining rows are still processed and the slip is still posted.
                foreach (DataRow r in satirlar.Rows)
                {
                    try
                    {
                        // i counts only lines that were appended, so mylines[i] stays on the new
                        // line. A failed append skips the row without moving i, and a row that
                        // fails after its append moves i past its line in the catch.
                        if (mylines.AppendLine())
                        {

                            string stokkodu = r[0].ToString();
                            // Quotes are doubled because the item code is pasted into LIKE clauses
                            // as a literal, and \, %, _ and [ are escaped for ESCAPE '\'.
                            string stokkodu_sql = stokkodu.Replace("'", "''").Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_").Replace("[", "\\[");

                            // 18 is kept when the VAT lookup throws. kdv is never written to the
                            // line.
                            int kdv = 18;

                            try
                            {
                                // Every lookup builds its table names from mytype_logo.Sirketno
                                // and matches the item by the escaped code through LIKE.
                                kdv = Convert.ToInt32(sqlsorgularım_logo.sqloku_sorgu("SELECT VAT FROM LG_" + mytype_logo.Sirketno + "_ITEMS  WHERE  CODE LIKE '" + stokkodu_sql + "' ESCAPE '\\'", false));
                            }
                            catch
                            {
                            }

                            string muhasebe_kodu = "153.01.018";
                            // The 153.01.018 default is kept when the item has no account link
                            // of TYP 1 (the query returns null).
                            muhasebe_kodu = sqlsorgularım_logo.sqloku_sorgu("SELECT  TOP 1 CODE FROM LG_" + mytype_logo.Sirketno + "_EMUHACC WHERE LOGICALREF IN(SELECT TOP 1 ACCOUNTREF  FROM LG_" + mytype_logo.Sirketno + "_CRDACREF WHERE CARDREF IN (SELECT LOGICALREF FROM LG_" + mytype_logo.Sirketno + "_ITEMS  WHERE  CODE LIKE '" + stokkodu_sql + "' ESCAPE '\\')  AND TYP = 1 )", false) ?? muhasebe_kodu;


                            double miktar = 0;
                            try
                            {
                                // An unreadable value leaves miktar at 0, which the zero-quantity
                                // check below then replaces with 1.
                                miktar = Convert.ToDouble(r[1]);
                            }
                            catch
                            {

                            }
                            // A zero or unreadable quantity is recorded as an error and shown when
                            // mesajgoster is set, then posted as 1, so the line is still kept.
                            if (miktar == 0)
                            {
                                donene_satir_hatasi = fisno_mustpost + "  Nolu Fişte Malzeme Miktarı Hatalı Ürün Var.Logodan Kontrol Ediniz!";
                                if (mesajgoster)
                                {
                                    MessageBox.Show(fisno_mustpost + "  Nolu Fişte Malzeme Miktarı Hatalı Ürün Var.Logodan Kontrol Ediniz!", "Miktar Hatası !", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }

                                miktar = 1;
                            }
                            double fiyat = 0;
                            try
                            {
                                // An unreadable price leaves fiyat at 0, which sends it to the
                                // price-list lookup below.
                                fiyat = Convert.ToDouble(r[2]);
                            }
                            catch
                            {

                            }

                            // Takes the first price-list row with PTYPE=2 and ACTIVE=0 whose
                            // BEGDATE–ENDDATE range covers tarih. The date is sent as
                            // day-month-year text and parsed with style 103. If the query throws,
                            // the price stays 0.
                            if (fiyat == 0)
                            {

                                try
                                {

                                    fiyat = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu("SELECT TOP 1 PRICE FROM LG_" + mytype_logo.Sirketno + "_PRCLIST WHERE (BEGDATE <= CONVERT(dateTime, '" + tarih.Day.ToString() + "-" + tarih.Month.ToString() + "-" + tarih.Year.ToString() + "', 103)) AND  (ENDDATE >= CONVERT(dateTime,  '" + tarih.Day.ToString() + "-" + tarih.Month.ToString() + "-" + tarih.Year.ToString() + "', 103)) AND PTYPE=2 AND ACTIVE=0 AND  CARDREF IN (SELECT LOGICALREF FROM LG_" + mytype_logo.Sirketno + "_ITEMS WHERE CODE LIKE '" + stokkodu_sql + "' ESCAPE '\\')", false));

                                }
                                catch
                                {

                                }

                            }



                            // The unit is chosen in three steps: first a unit of the item's unit
                            // set whose code starts with "AD", then the set's main unit, and
                            // finally the literal "AD" when both queries return null.
                            string birimi = sqlsorgularım_logo.sqloku_sorgu("SELECT CODE FROM LG_" + mytype_logo.Sirketno + "_UNITSETL WHERE CODE LIKE 'AD%'  AND  UNITSETREF IN (SELECT UNITSETREF FROM LG_" + mytype_logo.Sirketno + "_ITEMS WHERE CODE LIKE '" + stokkodu_sql + "' ESCAPE '\\') ", false);

                            if (birimi == null)
                            {
                                birimi = sqlsorgularım_logo.sqloku_sorgu("SELECT CODE FROM LG_" + mytype_logo.Sirketno + "_UNITSETL WHERE MAINUNIT=1  AND  UNITSETREF IN (SELECT UNITSETREF FROM LG_" + mytype_logo.Sirketno + "_ITEMS WHERE CODE LIKE '" + stokkodu_sql + "' ESCAPE '\\') ", false);
                            }
                            if (birimi == null)
                            {
                                birimi = "AD";
                            }




                            // Line total from the possibly replaced quantity and price. For
                            // example, price 2.5 and quantity 4 give 10.
                            double tutar = fiyat * miktar;


                            mylines[i].FieldByName("LINE_TYPE").Value = 0;
                            mylines[i].FieldByName("ITEM_CODE").Value = stokkodu;
                            mylines[i].FieldByName("QUANTITY").Value = miktar;
                            mylines[i].FieldByName("UNIT_CODE").Value = birimi;
                            // Both conversion factors are fixed at 1, so the quantity is posted as
                            // is in the chosen unit.
                            mylines[i].FieldByName("UNIT_CONV2").Value = 1;
                            mylines[i].FieldByName("UNIT_CONV1").Value = 1;
                            double agirlik;
                            try
                            {
                                // Reads the weight from the item's unit line with LINENR=1. A null
                                // string result converts to 0, and an exception also sets 0.
                                agirlik = Convert.ToDouble( sqlsorgularım_logo.sqloku_sorgu("SELECT WEIGHT  FROM LG_" + mytype_logo.Sirketno + "_ITMUNITA IT where LINENR=1 AND ITEMREF IN (SELECT LOGICALREF FROM LG_" + mytype_logo.Sirketno + "_ITEMS WHERE CODE LIKE '" + stokkodu_sql + "' ESCAPE '\\') ORDER BY IT.ITEMREF",false));
                            }
                            catch
                            {
                                agirlik = 0;
                            }


                            mylines[i].FieldByName("UNIT_CONV8").Value = agirlik;


                            mylines[i].FieldByName("PRICE").Value = fiyat;
                            mylines[i].FieldByName("TOTAL").Value = tutar;
                            mylines[i].FieldByName("GL_CODE2").Value = muhasebe_kodu;
                           
                            // The line-level warehouse and cost-group fields repeat the header
                            // values, so header and lines point at the same warehouses.
                            mylines[i].FieldByName("SOURCEINDEX").Value = cikisambarkod;
                            mylines[i].FieldByName("SOURCECOSTGRP").Value = cikisambarkod;

                            mylines[i].FieldByName("DESTINDEX").Value = girisambarkod;
                            mylines[i].FieldByName("DESTCOSTGRP").Value = girisambarkod;

                            mylines[i].FieldByName("BILLED").Value = 1;


                            i = i + 1;

                        }
                    }
                    catch (Exception e)
                    {
                        i = mylines.Count;
                        // Unlike the other messages, this one is shown even when mesajgoster is
                        // false.
                        MessageBox.Show("Hata oluştu : " + e.Message + " \n Hata Konumu :" + e.InnerException, " Depo Fişi Satır Bilgi Aktarım Hatası !", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    }
                }

                // Check for Error Integration using ValidateErrors method object

                UnityObjects.ValidateErrors Valerr = dtSlip.ValidateErrors;

                //Check for Posting succeeded integration using Post method object
                if (dtSlip.Post())
                {
                    try
                    {
                        // The success text includes the final number assigned during Post. If
                        // reading it throws, the fixed text "xxx nolu" is returned instead of the
                        // number.
                        donen_bilgi_hata = dtSlip.DataFields.FieldByName("NUMBER").Value.ToString() + " Nolu " + tarih.ToString() + " Tarihli  Fiş Eklendi";
                        return dtSlip.DataFields.FieldByName("NUMBER").Value.ToString();
                    }
                    catch
                    {
                        return "xxx nolu";
                    }
                }

                for (int j = 0; j < Valerr.Count; j++)
                {

                    // Each validation error is appended with no separator, and every entry repeats
                    // the slip's ErrorDesc and ErrorDescDetail.
                    donen_bilgi_hata = donen_bilgi_hata + "Hata : " + dtSlip.DataFields.FieldByName("NUMBER").Value + " Nolu " + tarih.ToString() + " Tarihli Fis Eklenemedi.Hata Detayı =" + Valerr[j].Error + " " + dtSlip.ErrorDesc + " " + dtSlip.ErrorDescDetail;
                    if (mesajgoster)
                    {

                        MessageBox.Show("Hata Oluştu Ambar fişi Eklenemedi. Teknik Hata Datayı : " + Valerr[j].Error + Valerr[j].ID);
                    }

                }
                // With no validation errors the host's own error text is the reason.
                if (Valerr.Count == 0)
                {
                    // Replaces, rather than appends to, the text, because the loop above added
                    // nothing.
                    donen_bilgi_hata = "Hata : " + dtSlip.DataFields.FieldByName("NUMBER").Value + " Nolu " + tarih.ToString() + " Tarihli Fis Eklenemedi.Hata Detayı =" + dtSlip.ErrorDesc + " " + dtSlip.ErrorDescDetail;
                }

                // An empty string is what callers get for a failed Post; the reason is only in
                // donen_bilgi_hata.
                return "";

            }
            catch (Exception e)
            {
                // Any exception outside the per-row handler ends the insert with "" and leaves
                // donen_bilgi_hata as it was at that point.
                if (mesajgoster)
                {
                    MessageBox.Show(e.Message + " " + e.InnerException + " " + e.StackTrace + " " + e.GetBaseException(), "Hata Logo Object Dll Ambar Fişi Ekleme");
                }
                return "";
            }
        }


        /// <summary>
        /// Holds the success text or the collected failure reasons of the last insert, and is reset
        /// at the start of each call.
        /// </summary>
        public string donen_bilgi_hata;

        /// <summary>
        /// Must be assigned by the caller before inserting, because every slip is created from this
        /// object.
        /// </summary>
        public UnityObjects.UnityApplication unity;


    }
}
