/*
 * Builds and posts a material slip through the UnityObjects data-object interface. Header fields
 * come from the arguments, and the description is split into four footnote fields. Each row of the
 * supplied DataTable becomes a transaction line whose account code, unit, conversion factors and
 * fallback price are looked up by SQL through sqlsorgularım_logo.sqloku_sorgu. The method relies
 * on class state: unity supplies the data object, isyeri and bolum fill the source division and
 * department, and donen_bilgi_hata and donene_satir_hatasi are cleared on entry and then carry
 * result messages back to the caller.
 */
using UnityObjects;
using System.Data;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System;
using System.Data.Odbc;
namespace Logo_Kutuphanesi
{

    public partial class lobjectsdll
    {
        #region Depo Fişi
        /// <summary>
        /// Reads each row of satirlar positionally: column 0 is the item code, column 1 the
        /// quantity and column 2 the unit price. On a successful Post it returns the slip number
        /// read back from the object, or "xxx nolu" if that read throws. On a failed Post or an
        /// escaped exception it returns an empty string, so callers tell success from failure by
        /// the return value and read donen_bilgi_hata for the reason.
        /// </summary>
        public string depo_fisi_ekleme_lobject_anabirim(int fisturu, DateTime tarih, string belgeno,string ozelkod, int ambarkod,string Aciklama, DataTable satirlar, bool ordegerdenfiyatla, bool mesajgoster)
        {
            try
            {
                // Both message fields are cleared first so text from an earlier call cannot be
                // mistaken for this call's result.
                donen_bilgi_hata = "";
                donene_satir_hatasi = "";

                Data dataobje = unity.NewDataObject(UnityObjects.DataObjectType.doMaterialSlip);
                object saat = 0;
                // PackTime writes the hour, minute and second into saat by reference; DATE gets
                // the full DateTime and TIME gets this packed value.
                unity.PackTime(tarih.Hour, tarih.Minute, tarih.Second, ref saat);

                // The upper-cased description is cut into 49-character pieces across FOOTNOTE1 to
                // FOOTNOTE4. For example, 120 characters give footnote1 = 0..48, footnote2 =
                // 49..97, footnote3 = 98..119 (22 chars) and an empty footnote4. Exactly 49
                // characters fall into the second branch, leaving footnote2 empty.
                string aciklama = Strings.UCase(Aciklama);
                int str_len = Strings.Len(aciklama);
                string footnote1 = "";
                string footnote2 = "";
                string footnote3 = "";
                string footnote4 = "";

                if (str_len < 49)
                {
                    footnote1 = aciklama.Substring(0, str_len);
                }
                else if (str_len < 98)
                {
                    footnote1 = aciklama.Substring(0, 49);
                    footnote2 = aciklama.Substring(49, str_len - 49);
                }
                else if (str_len < 147)
                {
                    footnote1 = aciklama.Substring(0, 49);
                    footnote2 = aciklama.Substring(49, 49);
                    footnote3 = aciklama.Substring(98, str_len - 98);
                }
                else
                {
                    footnote1 = aciklama.Substring(0, 49); //49';a kadar
                    footnote2 = aciklama.Substring(49, 49);
                    footnote3 = aciklama.Substring(98, 49);
                    // With 200 characters, this first takes 53 characters and the check below
                    // trims them to 49, so characters beyond index 195 are dropped.
                    footnote4 = aciklama.Substring(147, str_len - 147);
                    if (footnote4.Length > 49) //Maksimum 49;a Kadar Aliniyor
                    {
                        footnote4 = aciklama.Substring(147, 49);
                    }
                }
                // New() must come before any FieldByName assignment so the fields belong to a
                // fresh record.
                dataobje.New();
                dataobje.DataFields.FieldByName("GROUP").Value = 3;
                // "~" is what is in NUMBER until posting; after a successful Post the value read
                // back from NUMBER is returned as the slip number.
                dataobje.DataFields.FieldByName("NUMBER").Value = "~";
                dataobje.DataFields.FieldByName("DATE").Value = tarih;
                dataobje.DataFields.FieldByName("TIME").Value = saat;
                dataobje.DataFields.FieldByName("TYPE").Value = fisturu;
                dataobje.DataFields.FieldByName("TOTAL_NET").Value = 0;
                dataobje.DataFields.FieldByName("SOURCE_WH").Value = ambarkod;
                dataobje.DataFields.FieldByName("AUXIL_CODE").Value = ozelkod;
                dataobje.DataFields.FieldByName("DOC_NUMBER").Value = belgeno;

                #region İSLETME OLARAK YAZILDI
                dataobje.DataFields.FieldByName("SOURCE_DIVISION_NR").Value = isyeri;
                dataobje.DataFields.FieldByName("SOURCE_DEPARTMENT_NR").Value = bolum;
                #endregion

                dataobje.DataFields.FieldByName("FOOTNOTE1").Value = footnote1;//Açıklama alanı
                dataobje.DataFields.FieldByName("FOOTNOTE2").Value = footnote2;//Açıklama alanı
                dataobje.DataFields.FieldByName("FOOTNOTE3").Value = footnote3;//Açıklama alanı
                dataobje.DataFields.FieldByName("FOOTNOTE4").Value = footnote4;//Açıklama alanı
                dataobje.DataFields.FieldByName("ITEXT").Value = "Ekstra bilgi alanı";


                // Transaction lines are appended to this collection and addressed by index i
                // below.
                Lines dataDetay = dataobje.DataFields.FieldByName("TRANSACTIONS").Lines;
                int i = 0;
                // This reads NUMBER before posting, so the quantity warning text is built from the
                // value held at this point ("~"), not the final slip number.
                string belgenumarasi = dataobje.DataFields.FieldByName("NUMBER").Value.ToString();
                // Each DataTable row yields at most one slip line; a row whose AppendLine returns
                // false is skipped without a message.
                foreach (DataRow row in satirlar.Rows)
                {
                    try
                    {
                        // The line index i advances when AppendLine succeeds and the row
                        // completes, or in the catch to the line count, so dataDetay[i] always
                        // refers to the line just appended.
                        if (dataDetay.AppendLine())
                        {
                            // The raw code is written to ITEM_CODE and passed to the average-value
                            // lookup; only the escaped copy goes into SQL text.
                            string malzemeKodu = row[0].ToString();
                            // Single quotes are doubled because the code is concatenated into SQL
                            // literals, and \, %, _ and [ are escaped so that LIKE ... ESCAPE '\'
                            // matches only this code.
                            string malzemeKoduSql = malzemeKodu.Replace("'", "''").Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_").Replace("[", "\\[");

                            int vat = 18;

                            try
                            {
                                vat = System.Convert.ToInt32(sqlsorgularım_logo.sqloku_sorgu("SELECT VAT FROM LG_" + mytype_logo.Sirketno + "_ITEMS  WHERE  CODE LIKE '" + malzemeKoduSql + "' ESCAPE '\\'", false));
                            }
                            catch { }


                            string glkodu = "153.01.018";
                            // The fallback account code is kept when the item has no linked
                            // account (sqloku_sorgu returns null).
                            glkodu = sqlsorgularım_logo.sqloku_sorgu("SELECT  TOP 1 CODE FROM LG_" + mytype_logo.Sirketno + "_EMUHACC WHERE LOGICALREF IN(SELECT TOP 1 ACCOUNTREF  FROM LG_" + mytype_logo.Sirketno + "_CRDACREF WHERE CARDREF IN (SELECT LOGICALREF FROM LG_" + mytype_logo.Sirketno + "_ITEMS  WHERE  CODE LIKE '" + malzemeKoduSql + "' ESCAPE '\\')  AND TYP = 1 )", false) ?? glkodu;

                            // A non-numeric or null quantity leaves miktar at 0, which the check
                            // below then reports.
                            double miktar = 0; try { miktar = Convert.ToDouble(row[1]); } catch { }
                             
                            // A zero or unparsable quantity is reported (in a box when mesajgoster
                            // is set) and then forced to 1, so the line is still posted rather than
                            // rejected.
                            if (miktar == 0)
                            {
                                donene_satir_hatasi = belgenumarasi + "  Nolu Fişte Malzeme Miktarı Hatalı Ürün Var.Logodan Kontrol Ediniz!";
                                if (mesajgoster) MessageBox.Show(belgenumarasi + "  Nolu Fişte Malzeme Miktarı Hatalı Ürün Var.Logodan Kontrol Ediniz!", "Miktar Hatası !", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                miktar = 1;
                            }
                            
                            // Price is resolved in order: the row's own price, then either the
                            // average value (when ordegerdenfiyatla) or the active price-list
                            // entry, and finally the price-list entry again. Any failing lookup
                            // leaves the previous value.
                            double fiyat = 0; try { fiyat = Convert.ToDouble(row[2]); } catch { }

                            if (fiyat == 0)
                            {

                                if (ordegerdenfiyatla)
                                {
                                    try { fiyat = logo_rapor.anabrm_ortdeger_getir(malzemeKodu, mytype_logo.Sirketno, mytype_logo.Donemno); } catch { }
                                }
                                else {
                                    // The date is written as day-month-year without padding and
                                    // parsed with style 103, which reads day first. The query
                                    // takes the first PTYPE=2, ACTIVE=0 price whose
                                    // BEGDATE..ENDDATE range covers tarih.
                                    try { fiyat = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu("SELECT TOP 1 PRICE FROM LG_" + mytype_logo.Sirketno + "_PRCLIST WHERE (BEGDATE <= CONVERT(dateTime, '" + tarih.Day + "-" + tarih.Month + "-" + tarih.Year + "', 103)) AND  (ENDDATE >= CONVERT(dateTime,  '" + tarih.Day + "-" + tarih.Month + "-" + tarih.Year + "', 103)) AND PTYPE=2 AND ACTIVE=0 AND  CARDREF IN (SELECT LOGICALREF FROM LG_" + mytype_logo.Sirketno + "_ITEMS WHERE CODE LIKE '" + malzemeKoduSql + "' ESCAPE '\\')", false)); }
                                    catch { }
                                }
                            }
                            // Reached with 0 when the average value was 0 or its lookup failed,
                            // giving the price list a chance. After the price-list branch this
                            // repeats the same query.
                            if (fiyat == 0)
                            {

                                try { fiyat = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu("SELECT TOP 1 PRICE FROM LG_" + mytype_logo.Sirketno + "_PRCLIST WHERE (BEGDATE <= CONVERT(dateTime, '" + tarih.Day + "-" + tarih.Month + "-" + tarih.Year + "', 103)) AND  (ENDDATE >= CONVERT(dateTime,  '" + tarih.Day + "-" + tarih.Month + "-" + tarih.Year + "', 103)) AND PTYPE=2 AND ACTIVE=0 AND  CARDREF IN (SELECT LOGICALREF FROM LG_" + mytype_logo.Sirketno + "_ITEMS WHERE CODE LIKE '" + malzemeKoduSql + "' ESCAPE '\\')", false)); }
                                catch { }
                            }

                            String birim_ad = sqlsorgularım_logo.sqloku_sorgu("SELECT CODE FROM LG_" + mytype_logo.Sirketno + "_UNITSETL WHERE CODE LIKE 'AD%'  AND  UNITSETREF IN (SELECT UNITSETREF FROM LG_" + mytype_logo.Sirketno + "_ITEMS WHERE CODE LIKE '" + malzemeKoduSql + "' ESCAPE '\\') ", false);
                            if (birim_ad == null)
                            {
                                birim_ad = sqlsorgularım_logo.sqloku_sorgu("SELECT CODE FROM LG_" + mytype_logo.Sirketno + "_UNITSETL WHERE LINENR=1  AND  UNITSETREF IN (SELECT UNITSETREF FROM LG_" + mytype_logo.Sirketno + "_ITEMS WHERE CODE LIKE '" + malzemeKoduSql + "' ESCAPE '\\') ", false);
                            }
                            if (birim_ad == null)
                            {
                                birim_ad = "AD";
                            }
                            // The line total is computed from the resolved price and quantity
                            // before any unit conversion is applied.
                            double tutar = (fiyat * miktar); 
                            //Mal kabul için satırlar ekleniyor...
                            dataDetay[i].FieldByName("LINE_TYPE").Value = 0;
                            dataDetay[i].FieldByName("ITEM_CODE").Value = malzemeKodu; //Malzeme Kodu
                            dataDetay[i].FieldByName("QUANTITY").Value = miktar;
                            dataDetay[i].FieldByName("UNIT_CODE").Value = birim_ad;

                            int UNIT_CONV1 = 1;
                            try
                            {
                                UNIT_CONV1 = System.Convert.ToInt32(sqlsorgularım_logo.sqloku_sorgu("SELECT CONVFACT1 * CONVFACT2  FROM LG_" + mytype_logo.Sirketno + "_ITMUNITA IT where LINENR=2 AND ITEMREF IN (SELECT LOGICALREF FROM LG_" + mytype_logo.Sirketno + "_ITEMS WHERE CODE LIKE '" + malzemeKoduSql + "' ESCAPE '\\') ORDER BY IT.ITEMREF", false));
                            }
                            catch { }

                            // Number of units in the item's unit set; it decides how many
                            // UNIT_CONVn fields are written, and with 1 none are.
                            int birim_set = 1;
                            try
                            {
                                birim_set = System.Convert.ToInt32(sqlsorgularım_logo.sqloku_sorgu(" SELECT COUNT(CODE) FROM LG_" + mytype_logo.Sirketno + "_UNITSETL  WHERE  UNITSETREF IN (SELECT UNITSETREF FROM LG_" + mytype_logo.Sirketno + "_ITEMS WHERE CODE LIKE '" + malzemeKoduSql + "' ESCAPE '\\' ) ", false));
                            }
                            catch { }
                            if (sqlsorgularım_logo.sqloku_sorgu("SELECT CODE FROM LG_" + mytype_logo.Sirketno + "_UNITSETL WHERE CODE LIKE 'AD%'  AND  UNITSETREF IN (SELECT UNITSETREF FROM LG_" + mytype_logo.Sirketno + "_ITEMS WHERE CODE LIKE '" + malzemeKoduSql + "' ESCAPE '\\') ", false) == "AD.")
                            {
                                double UNIT_CONV8=0;try { UNIT_CONV8 = System.Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu("SELECT WEIGHT  FROM LG_" + mytype_logo.Sirketno + "_ITMUNITA IT where LINENR=2 AND ITEMREF IN (SELECT LOGICALREF FROM LG_" + mytype_logo.Sirketno + "_ITEMS WHERE CODE LIKE '" + malzemeKoduSql + "' ESCAPE '\\') ORDER BY IT.ITEMREF", false)); } catch { }
                                // These checks are not else-if, so they add up. With birim_set 4,
                                // all three blocks run and UNIT_CONV1..UNIT_CONV4 end up set, with
                                // the lower fields rewritten to the same values each time.
                                if (birim_set > 1)
                                {
                                    dataDetay[i].FieldByName("UNIT_CONV2").Value = 1;
                                    dataDetay[i].FieldByName("UNIT_CONV1").Value = UNIT_CONV1;
                                }
                                if (birim_set > 2)
                                {
                                    dataDetay[i].FieldByName("UNIT_CONV3").Value = 1;
                                    dataDetay[i].FieldByName("UNIT_CONV2").Value = 1;
                                    dataDetay[i].FieldByName("UNIT_CONV1").Value = UNIT_CONV1;
                                }
                                if (birim_set > 3)
                                {
                                    dataDetay[i].FieldByName("UNIT_CONV4").Value = 1;
                                    dataDetay[i].FieldByName("UNIT_CONV3").Value = 1;
                                    dataDetay[i].FieldByName("UNIT_CONV2").Value = 1;
                                    dataDetay[i].FieldByName("UNIT_CONV1").Value = UNIT_CONV1;
                                }


                                dataDetay[i].FieldByName("UNIT_CONV8").Value = UNIT_CONV8;
                                dataDetay[i].FieldByName("PRICE").Value = fiyat / UNIT_CONV1;
                                dataDetay[i].FieldByName("TOTAL").Value = (tutar / UNIT_CONV1);
                            }
                            else
                            {
                                double UNIT_CONV8 = 0; try { UNIT_CONV8 = System.Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu("SELECT WEIGHT  FROM LG_" + mytype_logo.Sirketno + "_ITMUNITA IT where LINENR=1 AND ITEMREF IN (SELECT LOGICALREF FROM LG_" + mytype_logo.Sirketno + "_ITEMS WHERE CODE LIKE '" + malzemeKoduSql + "' ESCAPE '\\') ORDER BY IT.ITEMREF", false)); } catch { }
                                if (birim_set > 1)
                                {
                                    dataDetay[i].FieldByName("UNIT_CONV2").Value = 1;
                                    dataDetay[i].FieldByName("UNIT_CONV1").Value = 1;
                                }
                                if (birim_set > 2)
                                {
                                    dataDetay[i].FieldByName("UNIT_CONV3").Value = 1;
                                    dataDetay[i].FieldByName("UNIT_CONV2").Value = 1;
                                    dataDetay[i].FieldByName("UNIT_CONV1").Value = 1;

                                }
                                if (birim_set > 3)
                                {
                                    dataDetay[i].FieldByName("UNIT_CONV4").Value = 1;
                                    dataDetay[i].FieldByName("UNIT_CONV3").Value = 1;
                                    dataDetay[i].FieldByName("UNIT_CONV2").Value = 1;
                                    dataDetay[i].FieldByName("UNIT_CONV1").Value = 1;
                                }

                                dataDetay[i].FieldByName("UNIT_CONV8").Value = UNIT_CONV8;
                                dataDetay[i].FieldByName("PRICE").Value = fiyat;
                                dataDetay[i].FieldByName("TOTAL").Value =tutar ;
                            }
                            // The looked-up or fallback account code goes to GL_CODE2. The
                            // warehouse number fills both the source index and the source cost
                            // group.
                            dataDetay[i].FieldByName("GL_CODE2").Value = glkodu;
                            dataDetay[i].FieldByName("SOURCEINDEX").Value = ambarkod; //Ambar Kodu
                            dataDetay[i].FieldByName("SOURCECOSTGRP").Value = ambarkod; //Ambar Kodu
                            dataDetay[i].FieldByName("BILLED").Value = 1;
                            i++;
                        }
                    }
                    catch(Exception ex) { i = dataDetay.Count; MessageBox.Show("Hata oluştu : " + ex.Message + " \n Hata Konumu :" + ex.InnerException, " Depo Fişi Satır Bilgi Aktarım Hatası !", MessageBoxButtons.OK, MessageBoxIcon.Hand);  }





                }///foreach (DataRow row in satirlar.Rows)

                // The validation-error collection is taken before Post and is only read when Post
                // fails.
                ValidateErrors validate = dataobje.ValidateErrors;
                if (dataobje.Post() == true)
                {
                    try
                    {
                        // NUMBER is read after Post, so both the message and the return value
                        // carry the slip number assigned on posting.
                        donen_bilgi_hata = dataobje.DataFields.FieldByName("NUMBER").Value.ToString() + " Nolu " + tarih.ToString() + " Tarihli  Fiş Eklendi";
                        return dataobje.DataFields.FieldByName("NUMBER").Value.ToString();
                    }
                    catch { return "xxx nolu"; }
                    

                }
                else
                {
                    // Each validation error is appended to donen_bilgi_hata, together with the
                    // object's ErrorDesc and ErrorDescDetail. When mesajgoster is set, a box is
                    // also shown per error.
                    for (int j = 0; j < validate.Count; j++)
                    {
                        donen_bilgi_hata = donen_bilgi_hata + "Hata : " + dataobje.DataFields.FieldByName("NUMBER").Value + " Nolu " + tarih.ToString() + " Tarihli Fis Eklenemedi.Hata Detayı =" + validate[j].Error + " " + dataobje.ErrorDesc + " " + dataobje.ErrorDescDetail;
                        if (mesajgoster)
                        { MessageBox.Show("Hata Oluştu Fatura Eklenemedi. Teknik Hata Datayı : " + validate[j].Error + validate[j].ID); }
                    }
                    // With no validation errors the host's own error text is the reason.
                    if (validate.Count == 0)
                    {
                        donen_bilgi_hata = "Hata : " + dataobje.DataFields.FieldByName("NUMBER").Value + " Nolu " + tarih.ToString() + " Tarihli Fis Eklenemedi.Hata Detayı =" + dataobje.ErrorDesc + " " + dataobje.ErrorDescDetail;
                    }

                }


                // This empty return signals a failed post; the reason is in donen_bilgi_hata.
                return "";
            }
            catch (Exception ex)
            {
                // A message box appears only when mesajgoster is set. donen_bilgi_hata is not
                // written here, so it keeps whatever text was built before the exception and stays
                // empty if the exception came before posting.
                if (mesajgoster)
                { MessageBox.Show(ex.Message + " " + ex.InnerException + " " + ex.StackTrace + " " + ex.GetBaseException(), "Hata Logo Object Dll Tiger 1"); }
                 
                return "";
            }
        }
        #endregion
    }

}
