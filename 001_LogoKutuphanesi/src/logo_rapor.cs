/*
 * Builds SQL Server report queries over LG_ tables and returns one figure per call: distinct
 * client counts, signed turnover sums, net stock balances, unit costs, order quantities and
 * values, document weights and volumes, or a list price. Table names are put together from a
 * company number and, for movement and document tables, a period number. Each method follows the
 * same path. Number inputs go through sayi_listesi_dogrula or tablo_no_dogrula and quoted text
 * through tirnak_kacir, then the SQL text is concatenated and one value is read back through a
 * SqlDataReader, sqlsorgularım_logo.sqloku_sorgu or data_table_islem. Most methods share
 * mytype_logo.SqlBaglanti and open it only when it reports Closed. Query and conversion failures
 * become 0 or DateTime.MaxValue, sometimes with a MessageBox, while validation errors are thrown
 * before any try block and reach the caller.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using Logo_Kutuphanesi;

namespace Logo_Kutuphanesi
{
    /// <summary>
    /// Holds only static methods and no fields. Methods without company and period parameters read
    /// both numbers from mytype_logo.Sirketno and mytype_logo.Donemno, so those must be set before
    /// such a call.
    /// </summary>
    public class logo_rapor
    {
        #region Nokta Sayısı Getir
        /// <summary>
        /// Counts distinct clients (ST.CLIENTREF) that have stock lines on non-cancelled invoices
        /// dated from tarihbas to tarihbit inclusive, in the current company and period. Every
        /// filter is optional: an empty string, or both bounds empty for a range, leaves that
        /// filter out. For example, with only fat_tur "7,8" and carikod_bit "C100" set, it counts
        /// clients with codes up to C100 on invoices of TRCODE 7 or 8. A failing query gives 0, the
        /// same value as an empty result.
        /// </summary>
        public static int nokta_sayisi_getir(string malkodbas, string malkodbit, string malozkodbas, string malzokodbit, string malgrupkodbas, string malgrupkodbit,
            DateTime tarihbas, DateTime tarihbit, string carikod_bas, string carikod_bit, String fat_tur, Boolean hata_goster,String stok_refler, 
            string satkodbas , string satkodbit)
        {
            // Both lists are checked before the try below, so a bad list such as "1;3" throws
            // FormatException straight to the caller with no message box. A list like "1, 3"
            // passes and is used with its spaces.
            fat_tur = sayi_listesi_dogrula(fat_tur);
            stok_refler = sayi_listesi_dogrula(stok_refler);

            SqlCommand sqlkomut = new SqlCommand();

            // The command runs on the shared connection, so it works with whatever state earlier
            // calls left that connection in.
            sqlkomut.Connection = mytype_logo.SqlBaglanti;
    

            // Only the Closed state triggers Open. Any other state is used as it is.
            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            // Sirketno and Donemno are used as mytype_logo holds them: "001" and "01" give
            // LG_001_01_STLINE. COUNT(DISTINCT) returns one row even when nothing matches, so the
            // reader below always has a row and an empty result reads as 0.
            sqlkomut.CommandText = "SELECT COUNT(DISTINCT ST.CLIENTREF)  FROM LG_" + mytype_logo.Sirketno + "_" + mytype_logo.Donemno + "_STLINE ST WITH(NOLOCK),";

            SqlDataReader dr1;
           

            string Sutun0 ="";

                
                // The tables are joined with commas. Their join conditions come in the WHERE
                // clause below, so removing one of those conditions turns that join into a cross
                // product.
                sqlkomut.CommandText += "LG_" + mytype_logo.Sirketno + "_" + mytype_logo.Donemno + "_INVOICE INVFC WITH(NOLOCK) , LG_" + mytype_logo.Sirketno + "_CLCARD CLNTC WITH(NOLOCK) ,";
           

            sqlkomut.CommandText +="LG_" + mytype_logo.Sirketno + "_ITEMS ITMSC WITH(NOLOCK) ";

         
            // Both bounds are inclusive and are sent as DateTime parameters, so no date text
            // format is involved. The values are bound further down.
            sqlkomut.CommandText +="WHERE(INVFC.DATE_ >=@TARIHBAS AND INVFC.DATE_ <=@TARIHBIT )  ";
            // ST.INVOICEREF > 0 keeps only stock lines that belong to an invoice. The LINETYPE
            // list limits which kinds of line are counted.
            sqlkomut.CommandText +="AND (ST.INVOICEREF = INVFC.LOGICALREF) AND (ST.INVOICEREF > 0) ";
            sqlkomut.CommandText +="AND (INVFC.CLIENTREF = CLNTC.LOGICALREF)  AND (INVFC.CANCELLED = 0) ";
            sqlkomut.CommandText +="AND (ST.LINETYPE IN (0, 1, 5, 6)) AND (ST.STOCKREF = ITMSC.LOGICALREF) ";
          

            // fat_tur goes in without quotes after sayi_listesi_dogrula has limited it to
            // comma-separated integers. For example, "7,8" becomes TRCODE IN (7,8).
            if (fat_tur != "") 
            {
                sqlkomut.CommandText += "  AND (INVFC.TRCODE IN (" + fat_tur + ")) ";           
            }
            
            // The filter is added when either bound is given. With only the upper bound set,
            // BETWEEN '' AND 'X' covers every code up to X. With only the lower bound set, the
            // empty upper bound becomes the code itself, so every code from X up matches.
            if (carikod_bas != "" || carikod_bit != "")
            { 
                sqlkomut.CommandText +="AND (CLNTC.CODE BETWEEN '"+tirnak_kacir(carikod_bas)+"' AND COALESCE(NULLIF('"+tirnak_kacir(carikod_bit)+"',''),CLNTC.CODE))  "; 
            }

            // stok_refler holds item LOGICALREF values and was checked as a number list above. For
            // example, "12,15" limits the count to those two items.
            if (stok_refler != "") 
            {
                sqlkomut.CommandText += "AND (ITMSC.LOGICALREF IN(" + stok_refler + ")) "; 
            }
            
            // The salesman range is matched in a subquery on LG_SLSMAN, keyed by firm number.
            // Convert.ToInt16 turns "001" into 1 for the FIRMNR comparison. A Sirketno that is not
            // a number, or is above 32767, throws here, outside the try.
            if (satkodbas != "" || satkodbit != "")
            {
                sqlkomut.CommandText += " AND (INVFC.SALESMANREF IN (SELECT LOGICALREF FROM LG_SLSMAN WHERE FIRMNR="+Convert.ToInt16(mytype_logo.Sirketno).ToString()+" AND CODE BETWEEN '" + tirnak_kacir(satkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(satkodbit) + "',''),CODE))) "; 
            }
            
            // The item code, special code and group code ranges follow the client-code rule
            // described above. Bounds are compared as strings, so "A10" sorts before "A9".
            if (malkodbas != "" || malkodbit != "")
            {
                sqlkomut.CommandText += "AND (ITMSC. CODE  BETWEEN '" + tirnak_kacir(malkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malkodbit) + "',''),ITMSC.CODE))"; 
            }
            
            // The lower bound is malozkodbas and the upper bound is malzokodbit. Both apply to
            // ITMSC.SPECODE.
            if (malozkodbas != "" || malzokodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.SPECODE  BETWEEN '" + tirnak_kacir(malozkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malzokodbit) + "',''),ITMSC.SPECODE))"; 
            }
            
            if (malgrupkodbas != "" || malgrupkodbit != "")
            { 
                sqlkomut.CommandText += " AND (ITMSC.STGRPCODE  BETWEEN '" + tirnak_kacir(malgrupkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malgrupkodbit) + "',''),ITMSC.STGRPCODE))"; 
            }


          
            // The parameters are added in this order so that index 0 is @TARIHBAS and index 1 is
            // @TARIHBIT. Reordering the Add calls without changing the index lines swaps the two
            // dates.
            sqlkomut.Parameters.Add("@TARIHBAS", SqlDbType.DateTime);
            sqlkomut.Parameters.Add("@TARIHBIT", SqlDbType.DateTime);
          
            sqlkomut.Parameters[0].Value = tarihbas;
            sqlkomut.Parameters[1].Value = tarihbit;
           
            try
            {
                // Reads the single row produced by COUNT. Column 0 holds the count.
                dr1 = sqlkomut.ExecuteReader();
                dr1.Read();
                Sutun0 = dr1.GetValue(0).ToString();

                dr1.Dispose();
                dr1.Close();
               

                // The count passes through its text form before Convert.ToInt32 turns it into the
                // returned int.
                return Convert.ToInt32(Sutun0);

            }
            catch (Exception hata)
            {
                // hata_goster only decides whether the user sees the error. The caller gets 0
                // either way and cannot tell a failure from an empty result.
                if (hata_goster) 
                {
                    MessageBox.Show("Nokta Raporlama Hatası : " + hata.Message.ToString(), "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Sutun0 = "";



                return 0;
            }

        }
        #endregion

        #region Nokta Sayısı Getir Sqlbağlantı
        /// <summary>
        /// Gives the same count as nokta_sayisi_getir, but runs the command on the baglanti passed
        /// in. Table names and the FIRMNR value still come from mytype_logo, so the connection must
        /// reach the database those numbers belong to. Unlike the shared-connection version, a
        /// failure closes baglanti before returning 0.
        /// </summary>
        public static int nokta_sayisi_getir_sqlbaglanti(SqlConnection baglanti,string malkodbas, 
            string malkodbit, string malozkodbas, string malzokodbit, string malgrupkodbas, string malgrupkodbit, DateTime tarihbas, DateTime tarihbit,
            string carikod_bas , string carikod_bit, string fat_tur, Boolean hata_goster , string stok_refler, string satkodbas , string satkodbit)
        {
            fat_tur = sayi_listesi_dogrula(fat_tur);
            stok_refler = sayi_listesi_dogrula(stok_refler);

            SqlCommand sqlkomut = new SqlCommand();

            sqlkomut.Connection = baglanti;


            // The passed connection is opened here if it is Closed. After a successful call it
            // stays open, and closing it remains with the caller.
            if (baglanti.State.ToString() == "Closed")
                baglanti.Open();

            // Only the connection differs. The company and period in the table names are those of
            // mytype_logo.
            sqlkomut.CommandText = "SELECT COUNT(DISTINCT ST.CLIENTREF)  FROM LG_" + mytype_logo.Sirketno + "_" + mytype_logo.Donemno + "_STLINE ST WITH(NOLOCK),";

            SqlDataReader dr1;


            string Sutun0 = "";



            sqlkomut.CommandText += "LG_" + mytype_logo.Sirketno + "_" + mytype_logo.Donemno + "_INVOICE INVFC WITH(NOLOCK) , LG_" + mytype_logo.Sirketno + "_CLCARD CLNTC WITH(NOLOCK) ,";



            sqlkomut.CommandText += "LG_" + mytype_logo.Sirketno + "_ITEMS ITMSC WITH(NOLOCK) ";



            sqlkomut.CommandText += "WHERE(INVFC.DATE_ >=@TARIHBAS AND INVFC.DATE_ <=@TARIHBIT )  ";
            sqlkomut.CommandText += "AND (ST.INVOICEREF = INVFC.LOGICALREF) AND (ST.INVOICEREF > 0) ";
            sqlkomut.CommandText += "AND (INVFC.CLIENTREF = CLNTC.LOGICALREF)  AND (INVFC.CANCELLED = 0) ";
            sqlkomut.CommandText += "AND (ST.LINETYPE IN (0, 1, 5, 6)) AND (ST.STOCKREF = ITMSC.LOGICALREF) ";



            if (fat_tur != "")
            {
                sqlkomut.CommandText += "  AND (INVFC.TRCODE IN (" + fat_tur + ")) ";
            }

            if (carikod_bas != "" || carikod_bit != "")
            {
                sqlkomut.CommandText += "AND (CLNTC.CODE BETWEEN '" + tirnak_kacir(carikod_bas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(carikod_bit) + "',''),CLNTC.CODE))  ";
            }

            if (stok_refler != "")
            {
                sqlkomut.CommandText += "AND (ITMSC.LOGICALREF IN(" + stok_refler + ")) ";
            }

            if (satkodbas != "" || satkodbit != "")
            {
                // As in nokta_sayisi_getir, Convert.ToInt16 runs outside the try, so a non-numeric
                // mytype_logo.Sirketno throws to the caller.
                sqlkomut.CommandText += " AND (INVFC.SALESMANREF IN (SELECT LOGICALREF FROM LG_SLSMAN WHERE FIRMNR=" + Convert.ToInt16(mytype_logo.Sirketno).ToString() + " AND CODE BETWEEN '" + tirnak_kacir(satkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(satkodbit) + "',''),CODE))) ";
            }

            if (malkodbas != "" || malkodbit != "")
            {
                sqlkomut.CommandText += "AND (ITMSC. CODE  BETWEEN '" + tirnak_kacir(malkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malkodbit) + "',''),ITMSC.CODE))";
            }

            if (malozkodbas != "" || malzokodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.SPECODE  BETWEEN '" + tirnak_kacir(malozkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malzokodbit) + "',''),ITMSC.SPECODE))";
            }

            if (malgrupkodbas != "" || malgrupkodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.STGRPCODE  BETWEEN '" + tirnak_kacir(malgrupkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malgrupkodbit) + "',''),ITMSC.STGRPCODE))";
            }



            // These assignments by index depend on the order of the two Add calls just above.
            sqlkomut.Parameters.Add("@TARIHBAS", SqlDbType.DateTime);
            sqlkomut.Parameters.Add("@TARIHBIT", SqlDbType.DateTime);

            sqlkomut.Parameters[0].Value = tarihbas;
            sqlkomut.Parameters[1].Value = tarihbit;

            try
            {
                dr1 = sqlkomut.ExecuteReader();
                dr1.Read();
                Sutun0 = dr1.GetValue(0).ToString();

                dr1.Dispose();
                dr1.Close();


                return Convert.ToInt32(Sutun0);

            }
            catch (Exception hata)
            {
                if (hata_goster)
                {
                    MessageBox.Show("Nokta Raporlama Hatası : " + hata.Message.ToString(), "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Sutun0 = "";

                // After this Close the caller's connection is Closed. The next call of this method
                // reopens it through the state check above.
                baglanti.Close();

                return 0;
            }

        }
        #endregion

        #region Nokta Sayısı Getir
        /// <summary>
        /// Counts distinct clients like nokta_sayisi_getir, but in the company and period given as
        /// sirket_no and donem_no, still on the shared connection. Both numbers must be digits
        /// only: "001" passes, while "1a" or " 1" throws FormatException before any SQL is sent.
        /// </summary>
        public static int nokta_sayisi_getir_firma(string sirket_no, string donem_no, string malkodbas, string malkodbit, string malozkodbas, string malzokodbit, string malgrupkodbas, 
            string malgrupkodbit, DateTime tarihbas, DateTime tarihbit, string carikod_bas, string carikod_bit, String fat_tur, 
            Boolean hata_goster, String stok_refler, string satkodbas, string satkodbit)
        {
            // tablo_no_dogrula lets an empty string through. An empty number yields a name such as
            // LG___STLINE, which fails in SQL and ends in the catch as 0.
            sirket_no = tablo_no_dogrula(sirket_no);
            donem_no = tablo_no_dogrula(donem_no);
            fat_tur = sayi_listesi_dogrula(fat_tur);
            stok_refler = sayi_listesi_dogrula(stok_refler);

            SqlCommand sqlkomut = new SqlCommand();

            sqlkomut.Connection = mytype_logo.SqlBaglanti;


            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            // For example, sirket_no "002" and donem_no "03" give LG_002_03_STLINE and
            // LG_002_03_INVOICE here and below, while the client and item tables take only the
            // company: LG_002_CLCARD and LG_002_ITEMS.
            sqlkomut.CommandText = "SELECT COUNT(DISTINCT ST.CLIENTREF)  FROM LG_" + sirket_no + "_" + donem_no + "_STLINE ST WITH(NOLOCK),";

            SqlDataReader dr1;


            string Sutun0 = "";



            sqlkomut.CommandText += "LG_" + sirket_no + "_" + donem_no + "_INVOICE INVFC WITH(NOLOCK) , LG_" + sirket_no + "_CLCARD CLNTC WITH(NOLOCK) ,";



            sqlkomut.CommandText += "LG_" + sirket_no + "_ITEMS ITMSC WITH(NOLOCK) ";



            sqlkomut.CommandText += "WHERE(INVFC.DATE_ >=@TARIHBAS AND INVFC.DATE_ <=@TARIHBIT )  ";
            sqlkomut.CommandText += "AND (ST.INVOICEREF = INVFC.LOGICALREF) AND (ST.INVOICEREF > 0) ";
            sqlkomut.CommandText += "AND (INVFC.CLIENTREF = CLNTC.LOGICALREF)  AND (INVFC.CANCELLED = 0) ";
            sqlkomut.CommandText += "AND (ST.LINETYPE IN (0, 1, 5, 6)) AND (ST.STOCKREF = ITMSC.LOGICALREF) ";




            if (fat_tur != "")
            {
                sqlkomut.CommandText += "  AND (INVFC.TRCODE IN (" + fat_tur + ")) ";
            }

            if (carikod_bas != "" || carikod_bit != "")
            {
                sqlkomut.CommandText += "AND (CLNTC.CODE BETWEEN '" + tirnak_kacir(carikod_bas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(carikod_bit) + "',''),CLNTC.CODE))  ";
            }

            if (stok_refler != "")
            {
                sqlkomut.CommandText += "AND (ITMSC.LOGICALREF IN(" + stok_refler + ")) ";
            }

            if (satkodbas != "" || satkodbit != "")
            {
                // sirket_no holds digits only here, but Convert.ToInt16 still throws outside the
                // try. Above 32767 (e.g. "40000") it throws OverflowException, and for an empty
                // string FormatException.
                sqlkomut.CommandText += " AND (INVFC.SALESMANREF IN (SELECT LOGICALREF FROM LG_SLSMAN WHERE FIRMNR=" + Convert.ToInt16(sirket_no).ToString() + " AND CODE BETWEEN '" + tirnak_kacir(satkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(satkodbit) + "',''),CODE))) ";
            }

            if (malkodbas != "" || malkodbit != "")
            {
                sqlkomut.CommandText += "AND (ITMSC. CODE  BETWEEN '" + tirnak_kacir(malkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malkodbit) + "',''),ITMSC.CODE))";
            }

            if (malozkodbas != "" || malzokodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.SPECODE  BETWEEN '" + tirnak_kacir(malozkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malzokodbit) + "',''),ITMSC.SPECODE))";
            }

            if (malgrupkodbas != "" || malgrupkodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.STGRPCODE  BETWEEN '" + tirnak_kacir(malgrupkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malgrupkodbit) + "',''),ITMSC.STGRPCODE))";
            }



            // The dates are bound by position, as in the other overloads.
            sqlkomut.Parameters.Add("@TARIHBAS", SqlDbType.DateTime);
            sqlkomut.Parameters.Add("@TARIHBIT", SqlDbType.DateTime);

            sqlkomut.Parameters[0].Value = tarihbas;
            sqlkomut.Parameters[1].Value = tarihbit;

            try
            {
                dr1 = sqlkomut.ExecuteReader();
                dr1.Read();
                Sutun0 = dr1.GetValue(0).ToString();

                dr1.Dispose();
                dr1.Close();


                return Convert.ToInt32(Sutun0);

            }
            catch (Exception hata)
            {
                if (hata_goster)
                {
                    MessageBox.Show("Nokta Raporlama Hatası : " + hata.Message.ToString(), "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Sutun0 = "";



                return 0;
            }

        }

        /// <summary>
        /// This overload takes single item patterns instead of ranges. malkod, malozkod to
        /// malozkod5 and malgrupkod each add a LIKE on CODE, SPECODE, SPECODE2 to SPECODE5 and
        /// STGRPCODE when not empty. The other filters and the counting are the same as in the
        /// range overload.
        /// </summary>
        public static int nokta_sayisi_getir_firma(string sirket_no , string donem_no , string malkod, string malozkod, string malozkod2, 
            string malozkod3, string malozkod4, string malozkod5, string malgrupkod, DateTime tarihbas, DateTime tarihbit, 
            string carikod_bas, string carikod_bit, String fat_tur, Boolean hata_goster, String stok_refler, string satkodbas, string satkodbit)
        {
            sirket_no = tablo_no_dogrula(sirket_no);
            donem_no = tablo_no_dogrula(donem_no);
            fat_tur = sayi_listesi_dogrula(fat_tur);
            stok_refler = sayi_listesi_dogrula(stok_refler);

            SqlCommand sqlkomut = new SqlCommand();

            sqlkomut.Connection = mytype_logo.SqlBaglanti;


            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            sqlkomut.CommandText = "SELECT COUNT(DISTINCT ST.CLIENTREF)  FROM LG_" + sirket_no + "_" + donem_no + "_STLINE ST WITH(NOLOCK),";

            SqlDataReader dr1;


            string Sutun0 = "";



            sqlkomut.CommandText += "LG_" + sirket_no + "_" + donem_no + "_INVOICE INVFC WITH(NOLOCK) , LG_" + sirket_no + "_CLCARD CLNTC WITH(NOLOCK) ,";



            sqlkomut.CommandText += "LG_" + sirket_no + "_ITEMS ITMSC WITH(NOLOCK) ";



            sqlkomut.CommandText += "WHERE(INVFC.DATE_ >=@TARIHBAS AND INVFC.DATE_ <=@TARIHBIT )  ";
            sqlkomut.CommandText += "AND (ST.INVOICEREF = INVFC.LOGICALREF) AND (ST.INVOICEREF > 0) ";
            sqlkomut.CommandText += "AND (INVFC.CLIENTREF = CLNTC.LOGICALREF)  AND (INVFC.CANCELLED = 0) ";
            sqlkomut.CommandText += "AND (ST.LINETYPE IN (0, 1, 5, 6)) AND (ST.STOCKREF = ITMSC.LOGICALREF) ";




            if (fat_tur != "")
            {
                sqlkomut.CommandText += "  AND (INVFC.TRCODE IN (" + fat_tur + ")) ";
            }

            if (carikod_bas != "" || carikod_bit != "")
            {
                sqlkomut.CommandText += "AND (CLNTC.CODE BETWEEN '" + tirnak_kacir(carikod_bas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(carikod_bit) + "',''),CLNTC.CODE))  ";
            }

            if (stok_refler != "")
            {
                sqlkomut.CommandText += "AND (ITMSC.LOGICALREF IN(" + stok_refler + ")) ";
            }

            if (satkodbas != "" || satkodbit != "")
            {
                sqlkomut.CommandText += " AND (INVFC.SALESMANREF IN (SELECT LOGICALREF FROM LG_SLSMAN WHERE FIRMNR=" + Convert.ToInt16(sirket_no).ToString() + " AND CODE BETWEEN '" + tirnak_kacir(satkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(satkodbit) + "',''),CODE))) ";
            }

            if (malkod != "")
            {
                // Only quotes are escaped, so % and _ keep their LIKE meaning. "AB%" matches every
                // code that starts with AB, while a pattern without wildcards needs an exact
                // match.
                sqlkomut.CommandText += "AND (ITMSC. CODE  LIKE '" + tirnak_kacir(malkod) + "' )"; 
            }

            // Each special-code pattern is independent. Giving both malozkod and malozkod3
            // requires an item to match both.
            if (malozkod != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.SPECODE  LIKE '" + tirnak_kacir(malozkod) + "' )";
            }


            if (malozkod2 != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.SPECODE2  LIKE '" + tirnak_kacir(malozkod2) + "' )";
            }

            if (malozkod3 != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.SPECODE3  LIKE '" + tirnak_kacir(malozkod3) + "' )";
            }

            if (malozkod4 != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.SPECODE4  LIKE '" + tirnak_kacir(malozkod4) + "' )";
            }

            if (malozkod5 != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.SPECODE5  LIKE '" + tirnak_kacir(malozkod5) + "' )";
            }
            
            if (malgrupkod != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.STGRPCODE  LIKE '" + tirnak_kacir(malgrupkod) + "' )";
            }



            sqlkomut.Parameters.Add("@TARIHBAS", SqlDbType.DateTime);
            sqlkomut.Parameters.Add("@TARIHBIT", SqlDbType.DateTime);

            sqlkomut.Parameters[0].Value = tarihbas;
            sqlkomut.Parameters[1].Value = tarihbit;

            try
            {
                dr1 = sqlkomut.ExecuteReader();
                dr1.Read();
                Sutun0 = dr1.GetValue(0).ToString();

                dr1.Dispose();
                dr1.Close();


                return Convert.ToInt32(Sutun0);

            }
            catch (Exception hata)
            {
                if (hata_goster)
                {
                    MessageBox.Show("Nokta Raporlama Hatası : " + hata.Message.ToString(), "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Sutun0 = "";



                return 0;
            }

        }
        #endregion

        #region Nokta Sayısı Getir Sql Bağlantı
        /// <summary>
        /// Range overload of nokta_sayisi_getir_firma that runs on the passed baglanti. Table names
        /// come from the validated sirket_no and donem_no, so the connection's database must hold
        /// those tables.
        /// </summary>
        public static int nokta_sayisi_getir_firma_sqlbaglanti(SqlConnection baglanti,string sirket_no, string donem_no, string malkodbas, string malkodbit, string malozkodbas, string malzokodbit,
            string malgrupkodbas, string malgrupkodbit, DateTime tarihbas, DateTime tarihbit, string carikod_bas, string carikod_bit, String fat_tur,
            Boolean hata_goster, String stok_refler, string satkodbas, string satkodbit)
        {
            sirket_no = tablo_no_dogrula(sirket_no);
            donem_no = tablo_no_dogrula(donem_no);
            fat_tur = sayi_listesi_dogrula(fat_tur);
            stok_refler = sayi_listesi_dogrula(stok_refler);

            SqlCommand sqlkomut = new SqlCommand();

            sqlkomut.Connection = baglanti;


            // The caller's connection is opened if needed and left open after success.
            if (baglanti.State.ToString() == "Closed")
                baglanti.Open();

            sqlkomut.CommandText = "SELECT COUNT(DISTINCT ST.CLIENTREF)  FROM LG_" + sirket_no + "_" + donem_no + "_STLINE ST WITH(NOLOCK),";

            SqlDataReader dr1;


            string Sutun0 = "";



            sqlkomut.CommandText += "LG_" + sirket_no + "_" + donem_no + "_INVOICE INVFC WITH(NOLOCK) , LG_" + sirket_no + "_CLCARD CLNTC WITH(NOLOCK) ,";



            sqlkomut.CommandText += "LG_" + sirket_no + "_ITEMS ITMSC WITH(NOLOCK) ";



            sqlkomut.CommandText += "WHERE(INVFC.DATE_ >=@TARIHBAS AND INVFC.DATE_ <=@TARIHBIT )  ";
            sqlkomut.CommandText += "AND (ST.INVOICEREF = INVFC.LOGICALREF) AND (ST.INVOICEREF > 0) ";
            sqlkomut.CommandText += "AND (INVFC.CLIENTREF = CLNTC.LOGICALREF)  AND (INVFC.CANCELLED = 0) ";
            sqlkomut.CommandText += "AND (ST.LINETYPE IN (0, 1, 5, 6)) AND (ST.STOCKREF = ITMSC.LOGICALREF) ";




            if (fat_tur != "")
            {
                sqlkomut.CommandText += "  AND (INVFC.TRCODE IN (" + fat_tur + ")) ";
            }

            if (carikod_bas != "" || carikod_bit != "")
            {
                sqlkomut.CommandText += "AND (CLNTC.CODE BETWEEN '" + tirnak_kacir(carikod_bas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(carikod_bit) + "',''),CLNTC.CODE))  ";
            }

            if (stok_refler != "")
            {
                sqlkomut.CommandText += "AND (ITMSC.LOGICALREF IN(" + stok_refler + ")) ";
            }

            if (satkodbas != "" || satkodbit != "")
            {
                sqlkomut.CommandText += " AND (INVFC.SALESMANREF IN (SELECT LOGICALREF FROM LG_SLSMAN WHERE FIRMNR=" + Convert.ToInt16(sirket_no).ToString() + " AND CODE BETWEEN '" + tirnak_kacir(satkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(satkodbit) + "',''),CODE))) ";
            }

            if (malkodbas != "" || malkodbit != "")
            {
                sqlkomut.CommandText += "AND (ITMSC. CODE  BETWEEN '" + tirnak_kacir(malkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malkodbit) + "',''),ITMSC.CODE))";
            }

            if (malozkodbas != "" || malzokodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.SPECODE  BETWEEN '" + tirnak_kacir(malozkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malzokodbit) + "',''),ITMSC.SPECODE))";
            }

            if (malgrupkodbas != "" || malgrupkodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.STGRPCODE  BETWEEN '" + tirnak_kacir(malgrupkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malgrupkodbit) + "',''),ITMSC.STGRPCODE))";
            }



            sqlkomut.Parameters.Add("@TARIHBAS", SqlDbType.DateTime);
            sqlkomut.Parameters.Add("@TARIHBIT", SqlDbType.DateTime);

            sqlkomut.Parameters[0].Value = tarihbas;
            sqlkomut.Parameters[1].Value = tarihbit;

            try
            {
                dr1 = sqlkomut.ExecuteReader();
                dr1.Read();
                Sutun0 = dr1.GetValue(0).ToString();

                dr1.Dispose();
                dr1.Close();


                return Convert.ToInt32(Sutun0);

            }
            catch (Exception hata)
            {
                if (hata_goster)
                {
                    MessageBox.Show("Nokta Raporlama Hatası : " + hata.Message.ToString(), "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Sutun0 = "";

                // As in nokta_sayisi_getir_sqlbaglanti, the caller's connection is left closed
                // after a failure.
                baglanti.Close();

                return 0;
            }

        }
        #endregion

        #region Stok Hareketini Ana Birimde Getir
        /// <summary>
        /// Returns the net stock quantity of the items whose code matches the LIKE pattern malkod,
        /// in the warehouses listed in ambarnolar, between har_bas_tarih and har_bit_tarih
        /// inclusive, for the current company and period. Two separate queries sum the inbound
        /// lines (IOCODE 1, 2) and the outbound lines (IOCODE 3, 4). The outbound sum comes back
        /// negative, so adding the two gives the balance. hatagoster is passed on to
        /// sqlsorgularım_logo.sqloku_sorgu.
        /// </summary>
        public static double stok_getir_anabrm(string malkod, string ambarnolar, DateTime har_bas_tarih, DateTime har_bit_tarih, bool hatagoster)
        {
            // ambarnolar goes unquoted into SOURCEINDEX IN (...). For example, "0,1" limits
            // movements to warehouses 0 and 1.
            ambarnolar = sayi_listesi_dogrula(ambarnolar);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            string sqlsrg;
            sqlsrg = "";

            String sqlsrg1;
            sqlsrg1 = "";



            sqlsrg += "SELECT ";

            // The sign factor (2.5-IOCODE)/ABS(2.5-IOCODE) is +1 for IOCODE 1 (1.5/1.5) and 2
            // (0.5/0.5), and -1 for 3 and 4. Each line adds sign × AMOUNT × UINFO2/UINFO1, so
            // AMOUNT 3 with UINFO1 1 and UINFO2 12 adds 36. NULLIF turns a zero AMOUNT, UINFO1 or
            // UINFO2 into NULL, so that line drops out of the SUM instead of causing a division by
            // zero.
            sqlsrg += "[STOK GİRİŞ]= (SELECT TOP 1 SUM(NULLIF(((2.5-STRNS.IOCODE)/ABS(2.5-STRNS.IOCODE)),0) * NULLIF(STRNS.AMOUNT,0)* (NULLIF(STRNS.UINFO2,0)/NULLIF(STRNS.UINFO1,0))) ";
            sqlsrg += "FROM LG_" + mytype_logo.Sirketno + "_" + mytype_logo.Donemno + "_STLINE STRNS WHERE LINETYPE<>2 AND SOURCEINDEX IN (" + ambarnolar + ") AND CANCELLED=0 AND IOCODE IN (1,2) AND STOCKREF=M1.LOGICALREF AND ";
           
            // The date is written as day-month-year without padding and read with style 103, which
            // takes the day first. Day 5 of month 3 becomes '5-3-' followed by the year. Only the
            // date part of the DateTime is used.
            sqlsrg += " (DATE_ >= CONVERT(dateTime, '" + har_bas_tarih.Day.ToString() + "-" + har_bas_tarih.Month.ToString() + "-" + har_bas_tarih.Year.ToString() + " ', 103)) ";
            sqlsrg += " AND (DATE_ <= CONVERT(dateTime, '" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + " ', 103)) ) ";


            // The subquery is correlated through STOCKREF=M1.LOGICALREF, so it runs for each item
            // card the pattern matches. CARDTYPE limits which cards qualify.
            sqlsrg += "FROM LG_" + mytype_logo.Sirketno + "_ITEMS AS M1 WHERE CARDTYPE IN (1,2,3,4,10,11,12,13) AND CODE LIKE '" + tirnak_kacir(malkod) + "' ";

            sqlsrg1 += "SELECT ";
            // Uses the same expression as the inbound query. Because the query is restricted to
            // IOCODE 3 and 4 below, the sign factor makes every term negative.
            sqlsrg1 += "[STOK ÇIKIŞ]= (SELECT TOP 1 SUM(NULLIF(((2.5-STRNS.IOCODE)/ABS(2.5-STRNS.IOCODE)),0) * NULLIF(STRNS.AMOUNT,0)* (NULLIF(STRNS.UINFO2,0)/NULLIF(STRNS.UINFO1,0))) ";
            sqlsrg1 += "FROM LG_" + mytype_logo.Sirketno + "_" + mytype_logo.Donemno + "_STLINE STRNS WHERE LINETYPE<>2 AND SOURCEINDEX IN (" + ambarnolar + ") AND ";


            sqlsrg1 += "CANCELLED=0 AND IOCODE IN (3,4) AND STOCKREF=M1.LOGICALREF AND ";


            sqlsrg1 += "(DATE_ >= CONVERT(dateTime, '" + har_bas_tarih.Day.ToString() + "-" + har_bas_tarih.Month.ToString() + "-" + har_bas_tarih.Year.ToString() + " ', 103)) ";
            sqlsrg1 += "AND (DATE_ <= CONVERT(dateTime, '" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + " ', 103)) ) ";



            // Both queries use the same item pattern and card types, so both sums refer to the
            // same cards.
            sqlsrg1 += "FROM LG_" + mytype_logo.Sirketno + "_ITEMS AS M1 WHERE CARDTYPE IN (1,2,3,4,10,11,12,13) AND CODE LIKE '" + tirnak_kacir(malkod) + "' ";

            // Both parts start at 0, so a part that fails adds nothing.
            double giris = 0;
            double cikis = 0;

            try
            {
                // A result that does not convert to a double, or an exception from the call,
                // leaves giris at 0 instead of stopping the method.
                giris = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg ,hatagoster));
            }
            catch
            {
                giris = 0;
            }

            try
            {
                // The outbound part is read independently, so a failure here does not discard the
                // inbound figure.
                cikis = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg1, hatagoster));
            }
            catch
            {
                cikis = 0;
            }


            // cikis is already negative, so adding gives the balance: giris 100 and cikis -30
            // return 70.
            return (giris + cikis);


        }

        #endregion

        /// <summary>
        /// Returns the FIFO unit cost in the main unit for items matching malkod: the stock on hand
        /// up to har_bit_tarih is valued from the VATMATRAH of its newest receipts. Returns 0 when
        /// the item is missing, when there is no stock, or on a division error.
        /// </summary>
        public static double MaliyetBulAnabrm_Fifo(string ambarnolar, DateTime har_bit_tarih, Boolean hata_goster, string malkod,Boolean iadelerdahil)
        {
            // The warehouse list goes into both queries below. The stock totals always use it,
            // while the receipt list applies it only when it is not empty.
            ambarnolar = sayi_listesi_dogrula(ambarnolar);

            // A fixed early start, so the totals cover every movement in the period tables up to
            // har_bit_tarih. Convert.ToDateTime parses with the current culture, and day and month
            // are the same number here, so their order does not matter.
            DateTime tarihbas = Convert.ToDateTime("01-01-1990");

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();



            string sorgu = "";



            // CODE is column 0, which is why the two totals are read from columns 1 and 2 below.
            sorgu = " SELECT  CODE, ";



            // Inbound and outbound sums use the same signed quantity expression as
            // stok_getir_anabrm, so STOKC is negative and STOKG plus STOKC is the stock on hand.
            sorgu += "[STOKG]= (SELECT TOP 1 SUM(NULLIF(((2.5-STRNS.IOCODE)/ABS(2.5-STRNS.IOCODE)),0) * NULLIF(STRNS.AMOUNT,0)* (NULLIF(STRNS.UINFO2,0)/NULLIF(STRNS.UINFO1,0))) ";
            sorgu += "FROM LG_" + mytype_logo.Sirketno + "_" + mytype_logo.Donemno + "_STLINE STRNS WHERE LINETYPE<>2 AND SOURCEINDEX IN (" + ambarnolar + ") AND CANCELLED=0 AND IOCODE IN (1,2) AND STOCKREF=M1.LOGICALREF AND ";

            // The range runs from the fixed start to har_bit_tarih, whereas stok_getir_anabrm
            // takes both bounds from its caller.
            sorgu += " (DATE_ >= CONVERT(dateTime, '" + tarihbas.Day.ToString() + "-" + tarihbas.Month.ToString() + "-" + tarihbas.Year.ToString() + " ', 103)) ";
            sorgu += " AND (DATE_ <= CONVERT(dateTime, '" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + " ', 103)) ) ,";



            sorgu += "[STOKC]= (SELECT TOP 1 SUM(NULLIF(((2.5-STRNS.IOCODE)/ABS(2.5-STRNS.IOCODE)),0) * NULLIF(STRNS.AMOUNT,0)* (NULLIF(STRNS.UINFO2,0)/NULLIF(STRNS.UINFO1,0))) ";
            sorgu += "FROM LG_" + mytype_logo.Sirketno + "_" + mytype_logo.Donemno + "_STLINE STRNS WHERE LINETYPE<>2 AND SOURCEINDEX IN (" + ambarnolar + ") AND ";


            sorgu += "CANCELLED=0 AND IOCODE IN (3,4) AND STOCKREF=M1.LOGICALREF AND ";


             sorgu += "(DATE_ >= CONVERT(dateTime, '" + tarihbas.Day.ToString() + "-" + tarihbas.Month.ToString() + "-" + tarihbas.Year.ToString() + " ', 103)) ";
            sorgu += "AND (DATE_ <= CONVERT(dateTime, '" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + " ', 103)) ) ";


           
            sorgu += " FROM LG_" + mytype_logo.Sirketno + "_ITEMS AS M1 WHERE CARDTYPE IN (1,2,3,4,10,11,12,13) AND CODE LIKE '" + tirnak_kacir(malkod) + "' ";


            DataTable toplam_stok_tablo = new DataTable();


            data_table_islem.data_tablo_doldur_sql_d_source_met(toplam_stok_tablo, sorgu);

            // No item matches the pattern, so there is nothing to value and 0 is returned.
            if (toplam_stok_tablo.Rows.Count == 0)
                return 0;

            // toplam_stok collects STOKG and then the negative STOKC.
            double toplam_stok = 0;

            try
            {
                // A NULL total, from no movements in that direction, reads as empty text. The
                // conversion then fails and that part is skipped, leaving it at 0.
                toplam_stok += Convert.ToDouble(toplam_stok_tablo.Rows[0][1].ToString());
            }
            catch
            { } 
            
            try
            {
                toplam_stok += Convert.ToDouble(toplam_stok_tablo.Rows[0][2].ToString());
            }
            catch
            {

            }



            DataTable fifo_tablo = new DataTable();

            // Column 0 is the signed quantity of each receipt line and column 1 is its VATMATRAH,
            // the value that costs are taken from.
            sorgu = "SELECT  NULLIF(((2.5-STRNS.IOCODE)/ABS(2.5-STRNS.IOCODE)),0) * NULLIF(STRNS.AMOUNT,0)* (NULLIF(STRNS.UINFO2,0)/NULLIF(STRNS.UINFO1,0)),VATMATRAH FROM LG_" + mytype_logo.Sirketno + "_" + mytype_logo.Donemno + "_STLINE STRNS WHERE ";

            // iadelerdahil adds TRCODE 3 to the kinds of line that may supply a cost. The other
            // codes are the same in both branches.
            if (iadelerdahil)
            {
                sorgu += " TRCODE IN (1,3,14,50,13) ";
               
            }
            else
            {

                sorgu += " TRCODE IN (1,14,50,13) ";
            }
            // Receipt lines are matched by the same code pattern and card types as the totals.
            // Only IOCODE 1 and 2 lines appear, so each quantity is positive.
            sorgu += " AND LINETYPE<>2 AND CANCELLED=0 AND IOCODE IN (1,2)  AND STOCKREF IN(SELECT LOGICALREF FROM LG_" + mytype_logo.Sirketno + "_ITEMS  WHERE CARDTYPE IN (1,2,3,4,10,11,12,13) AND CODE LIKE '" + tirnak_kacir(malkod) + "'  )  ";


            // With an empty list, receipts from every warehouse are candidates.
            if (ambarnolar != "")
            {
                sorgu += " AND SOURCEINDEX IN (" + ambarnolar + ") ";
            }


            // Newest receipts come first. The stock still on hand is valued as coming from the
            // latest receipts, so the loop walks back in time until the stock is covered.
            sorgu += " ORDER BY DATE_ DESC ";



            data_table_islem.data_tablo_doldur_sql_d_source_met(fifo_tablo, sorgu);

          
            double fifo_toplam_tutar = 0;


            // kalan_toplam_stok counts the units that still need a value.
            double kalan_toplam_stok = toplam_stok;


            // Worked example: stock 15, with receipts newest first of 10 units worth 200 and 10
            // units worth 150. First line: 15-10 leaves 5, and the value is 200. Second line: 5-10
            // is -5, the value becomes 350, then the 5 extra units at 15 each are taken back,
            // 350-75 = 275, and the loop stops. The result is 275/15 ≈ 18.33.
            for (int i = 0; i < fifo_tablo.Rows.Count; i++)
            {
                // Both values start at 0 for each line, so nothing carries over from the previous
                // receipt.
                double fifo_adet = 0;

                double fifo_birim_tutar = 0;



                try
                {
                    // A NULL quantity (zero AMOUNT or UINFO) fails conversion and the line is
                    // skipped: it adds nothing and does not reduce the remaining stock.
                    fifo_adet = Convert.ToDouble(fifo_tablo.Rows[i][0].ToString());
                }
                catch
                {
                    continue;
                }

                try
                {
                    // fifo_adet is not 0 here: a line without a quantity was skipped above.
                    fifo_birim_tutar = Convert.ToDouble(fifo_tablo.Rows[i][1].ToString()) / fifo_adet;
                }
                catch
                {

                }

                // The quantity is subtracted first, so the sign of the remainder shows whether
                // this receipt covered the rest of the stock.
                kalan_toplam_stok -= (fifo_adet);

               

                // Adds the line's value as unit value × quantity, which equals its VATMATRAH when
                // the division above succeeded and 0 when it failed.
                fifo_toplam_tutar += (fifo_birim_tutar *fifo_adet);

                if (kalan_toplam_stok < 0)
                {
                    // The overshoot is made positive and the excess units are removed at this
                    // line's unit value, so only the units needed are valued. With a negative
                    // starting stock, e.g. -5 and a first receipt of 10 units worth 200, the
                    // remainder becomes 15 and the value 200-300 = -100. The result -100/-5 = 20
                    // is that receipt's unit value.
                    kalan_toplam_stok = kalan_toplam_stok * -1;

                    fifo_toplam_tutar = fifo_toplam_tutar - (fifo_birim_tutar * kalan_toplam_stok);
                  
                   
                    // Setting the remainder to 0 makes the divisor below equal to the whole stock.
                    kalan_toplam_stok = 0;
                   
                    break;
                }
                else if (kalan_toplam_stok == 0)
                {
                    // The receipt covered the stock exactly, so there is no overshoot to take
                    // back.
                    break;
                }

            }




            try
            {
                // Double division never throws here. Zero stock with zero value gives NaN, which
                // is mapped to 0 below. When receipts run out before the stock is covered, the
                // value is divided by the units it covers.
                double maliyet = fifo_toplam_tutar / (toplam_stok - kalan_toplam_stok);

                if (double.IsNaN(maliyet))
                    maliyet = 0;

                return maliyet;
            }
            catch (Exception ex)
            {
                if (hata_goster)
                    MessageBox.Show(ex.Message);

                return 0;
            }


        }


        #region Alım Cirod Getir
        /// <summary>
        /// Returns the net purchase amount: the sum of ST.LINENET over invoice lines with the same
        /// joins and filters as nokta_sayisi_getir, but without a salesman filter. Lines with
        /// TRCODE 6 count negative, so lines of 1000 and 250 plus a TRCODE 6 line of 100 give 1150.
        /// </summary>
        public static double alim_ciro_getir(string malkodbas, string malkodbit, string malozkodbas, string malzokodbit, string malgrupkodbas, string malgrupkodbit,
            DateTime tarihbas, DateTime tarihbit, string carikod_bas, string carikod_bit, String fat_tur, Boolean hata_goster, String stok_refler)
        {
            fat_tur = sayi_listesi_dogrula(fat_tur);
            stok_refler = sayi_listesi_dogrula(stok_refler);

            SqlCommand sqlkomut = new SqlCommand();

            sqlkomut.Connection = mytype_logo.SqlBaglanti;


            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            // ST.TRCODE is tested line by line, separately from the INVFC.TRCODE filter built from
            // fat_tur.
            sqlkomut.CommandText = "SELECT SUM(CASE WHEN ST.TRCODE NOT IN (6) THEN ST.LINENET ELSE ST.LINENET*-1 END)  FROM LG_" + mytype_logo.Sirketno + "_" + mytype_logo.Donemno + "_STLINE ST WITH(NOLOCK),";

            SqlDataReader dr1;


            string Sutun0 = "";



            sqlkomut.CommandText += "LG_" + mytype_logo.Sirketno + "_" + mytype_logo.Donemno + "_INVOICE INVFC WITH(NOLOCK) , LG_" + mytype_logo.Sirketno + "_CLCARD CLNTC WITH(NOLOCK) ,";



            sqlkomut.CommandText += "LG_" + mytype_logo.Sirketno + "_ITEMS ITMSC WITH(NOLOCK) ";



            sqlkomut.CommandText += "WHERE(INVFC.DATE_ >=@TARIHBAS AND INVFC.DATE_ <=@TARIHBIT )  ";
            sqlkomut.CommandText += "AND (ST.INVOICEREF = INVFC.LOGICALREF) AND (ST.INVOICEREF > 0) ";
            sqlkomut.CommandText += "AND (INVFC.CLIENTREF = CLNTC.LOGICALREF)  AND (INVFC.CANCELLED = 0) ";
            sqlkomut.CommandText += "AND (ST.LINETYPE IN (0, 1, 5, 6)) AND (ST.STOCKREF = ITMSC.LOGICALREF) ";



            if (fat_tur != "")
            {
                sqlkomut.CommandText += "  AND (INVFC.TRCODE IN (" + fat_tur + ")) ";
            }

            if (carikod_bas != "" || carikod_bit != "")
            {
                sqlkomut.CommandText += "AND (CLNTC.CODE BETWEEN '" + tirnak_kacir(carikod_bas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(carikod_bit) + "',''),CLNTC.CODE))  ";
            }

            if (stok_refler != "")
            {
                sqlkomut.CommandText += "AND (ITMSC.LOGICALREF IN(" + stok_refler + ")) ";
            }

            if (malkodbas != "" || malkodbit != "")
            {
                sqlkomut.CommandText += "AND (ITMSC. CODE  BETWEEN '" + tirnak_kacir(malkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malkodbit) + "',''),ITMSC.CODE))";
            }

            if (malozkodbas != "" || malzokodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.SPECODE  BETWEEN '" + tirnak_kacir(malozkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malzokodbit) + "',''),ITMSC.SPECODE))";
            }

            if (malgrupkodbas != "" || malgrupkodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.STGRPCODE  BETWEEN '" + tirnak_kacir(malgrupkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malgrupkodbit) + "',''),ITMSC.STGRPCODE))";
            }



            // Add returns the new parameter, so its value is set in the same statement and the
            // order of the two lines no longer matters.
            sqlkomut.Parameters.Add("@TARIHBAS", SqlDbType.DateTime).Value = tarihbas;
            sqlkomut.Parameters.Add("@TARIHBIT", SqlDbType.DateTime).Value = tarihbit;



            try
            {
                dr1 = sqlkomut.ExecuteReader();
                dr1.Read();
                Sutun0 = dr1.GetValue(0).ToString();

                dr1.Dispose();
                dr1.Close();



                // With no matching lines SUM returns NULL, which reads as an empty string. The
                // conversion then fails and this inner catch returns 0 without a message and
                // without closing the connection.
                try
                {
                    return Convert.ToDouble(Sutun0);
                }
                catch
                {
                    return 0;
                }


            }
            catch (Exception hata)
            {
                // Query errors reach this outer catch, which also closes the shared connection.
                // The next call reopens it through the Closed check.
                if (hata_goster)
                {
                    MessageBox.Show("Alım Net Ciro Raporlama Hatası : " + hata.Message.ToString(), "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Sutun0 = "";

                mytype_logo.SqlBaglanti.Close();

                return 0;
            }

        }
        #endregion

        #region Satış Net Ciro Getir
        /// <summary>
        /// Returns net sales: LINENET summed with lines of TRCODE 2, 3 and 4 subtracted. Lines of
        /// 500 and 300 plus a TRCODE 3 line of 50 give 750. The filters and failure handling match
        /// alim_ciro_getir, including a quiet 0 on an empty result.
        /// </summary>
        public static double satis_net_ciro_getir(string malkodbas, string malkodbit, string malozkodbas, string malzokodbit, string malgrupkodbas, string malgrupkodbit,
            DateTime tarihbas, DateTime tarihbit, string carikod_bas, string carikod_bit, String fat_tur, Boolean hata_goster, String stok_refler)
        {
            fat_tur = sayi_listesi_dogrula(fat_tur);
            stok_refler = sayi_listesi_dogrula(stok_refler);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            SqlCommand sqlkomut = new SqlCommand();

            sqlkomut.Connection = mytype_logo.SqlBaglanti;



            // The sign comes from the line's own TRCODE, so a filter on invoice type still lets
            // negative lines through when their invoice qualifies.
            sqlkomut.CommandText = "SELECT SUM(CASE WHEN ST.TRCODE NOT IN (2,3,4) THEN ST.LINENET ELSE ST.LINENET*-1 END)  FROM LG_" + mytype_logo.Sirketno + "_" + mytype_logo.Donemno + "_STLINE ST WITH(NOLOCK),";

            SqlDataReader dr1;


            string Sutun0 = "";



            sqlkomut.CommandText += "LG_" + mytype_logo.Sirketno + "_" + mytype_logo.Donemno + "_INVOICE INVFC WITH(NOLOCK) , LG_" + mytype_logo.Sirketno + "_CLCARD CLNTC WITH(NOLOCK) ,";



            sqlkomut.CommandText += "LG_" + mytype_logo.Sirketno + "_ITEMS ITMSC WITH(NOLOCK) ";



            sqlkomut.CommandText += "WHERE(INVFC.DATE_ >=@TARIHBAS AND INVFC.DATE_ <=@TARIHBIT )  ";
            sqlkomut.CommandText += "AND (ST.INVOICEREF = INVFC.LOGICALREF) AND (ST.INVOICEREF > 0) ";
            sqlkomut.CommandText += "AND (INVFC.CLIENTREF = CLNTC.LOGICALREF)  AND (INVFC.CANCELLED = 0) ";
            sqlkomut.CommandText += "AND (ST.LINETYPE IN (0, 1, 5, 6)) AND (ST.STOCKREF = ITMSC.LOGICALREF) ";



            if (fat_tur != "")
            {
                sqlkomut.CommandText += "  AND (INVFC.TRCODE IN (" + fat_tur + ")) ";
            }

            if (carikod_bas != "" || carikod_bit != "")
            {
                sqlkomut.CommandText += "AND (CLNTC.CODE BETWEEN '" + tirnak_kacir(carikod_bas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(carikod_bit) + "',''),CLNTC.CODE))  ";
            }

            if (stok_refler != "")
            {
                sqlkomut.CommandText += "AND (ITMSC.LOGICALREF IN(" + stok_refler + ")) ";
            }

            if (malkodbas != "" || malkodbit != "")
            {
                sqlkomut.CommandText += "AND (ITMSC. CODE  BETWEEN '" + tirnak_kacir(malkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malkodbit) + "',''),ITMSC.CODE))";
            }

            if (malozkodbas != "" || malzokodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.SPECODE  BETWEEN '" + tirnak_kacir(malozkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malzokodbit) + "',''),ITMSC.SPECODE))";
            }

            if (malgrupkodbas != "" || malgrupkodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.STGRPCODE  BETWEEN '" + tirnak_kacir(malgrupkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malgrupkodbit) + "',''),ITMSC.STGRPCODE))";
            }



            sqlkomut.Parameters.Add("@TARIHBAS", SqlDbType.DateTime).Value = tarihbas;
            sqlkomut.Parameters.Add("@TARIHBIT", SqlDbType.DateTime).Value = tarihbit;



            try
            {
                dr1 = sqlkomut.ExecuteReader();
                dr1.Read();
                Sutun0 = dr1.GetValue(0).ToString();

                dr1.Dispose();
                dr1.Close();



                // An empty result gives "", which fails conversion and returns 0 here without
                // touching the connection.
                try
                {
                    return Convert.ToDouble(Sutun0);
                }
                catch
                {
                    return 0;
                }


            }
            catch (Exception hata)
            {
                if (hata_goster)
                {
                    MessageBox.Show("Satış Net Ciro Raporlama Hatası : " + hata.Message.ToString(), "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Sutun0 = "";

                mytype_logo.SqlBaglanti.Close();

                return 0;
            }



        }
        #endregion


        #region Satış İlk Tarih
        /// <summary>
        /// Returns the earliest ST.DATE_ among lines that match the same filters as
        /// satis_net_ciro_getir, for the current company and period. When the value cannot be read
        /// or converted it returns DateTime.MaxValue, which sorts after any real date.
        /// </summary>
        public static DateTime satis_ilk_tarih_getir(string malkodbas, string malkodbit, string malozkodbas, string malzokodbit, string malgrupkodbas, string malgrupkodbit,
    DateTime tarihbas, DateTime tarihbit, string carikod_bas, string carikod_bit, String fat_tur, Boolean hata_goster, String stok_refler)
        {
            fat_tur = sayi_listesi_dogrula(fat_tur);
            stok_refler = sayi_listesi_dogrula(stok_refler);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            SqlCommand sqlkomut = new SqlCommand();

            sqlkomut.Connection = mytype_logo.SqlBaglanti;



            // TOP 1 together with the ORDER BY added below picks the earliest line. Without the
            // ORDER BY, which row is returned would not be defined.
            sqlkomut.CommandText = "SELECT TOP 1 ST.DATE_ FROM LG_" + mytype_logo.Sirketno + "_" + mytype_logo.Donemno + "_STLINE ST WITH(NOLOCK),";

            SqlDataReader dr1;


            string Sutun0 = "";



            sqlkomut.CommandText += "LG_" + mytype_logo.Sirketno + "_" + mytype_logo.Donemno + "_INVOICE INVFC WITH(NOLOCK) , LG_" + mytype_logo.Sirketno + "_CLCARD CLNTC WITH(NOLOCK) ,";



            sqlkomut.CommandText += "LG_" + mytype_logo.Sirketno + "_ITEMS ITMSC WITH(NOLOCK) ";



            sqlkomut.CommandText += "WHERE(INVFC.DATE_ >=@TARIHBAS AND INVFC.DATE_ <=@TARIHBIT )  ";
            sqlkomut.CommandText += "AND (ST.INVOICEREF = INVFC.LOGICALREF) AND (ST.INVOICEREF > 0) ";
            sqlkomut.CommandText += "AND (INVFC.CLIENTREF = CLNTC.LOGICALREF)  AND (INVFC.CANCELLED = 0) ";
            sqlkomut.CommandText += "AND (ST.LINETYPE IN (0, 1, 5, 6)) AND (ST.STOCKREF = ITMSC.LOGICALREF) ";



            if (fat_tur != "")
            {
                sqlkomut.CommandText += "  AND (INVFC.TRCODE IN (" + fat_tur + ")) ";
            }

            if (carikod_bas != "" || carikod_bit != "")
            {
                sqlkomut.CommandText += "AND (CLNTC.CODE BETWEEN '" + tirnak_kacir(carikod_bas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(carikod_bit) + "',''),CLNTC.CODE))  ";
            }

            if (stok_refler != "")
            {
                sqlkomut.CommandText += "AND (ITMSC.LOGICALREF IN(" + stok_refler + ")) ";
            }

            if (malkodbas != "" || malkodbit != "")
            {
                sqlkomut.CommandText += "AND (ITMSC. CODE  BETWEEN '" + tirnak_kacir(malkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malkodbit) + "',''),ITMSC.CODE))";
            }

            if (malozkodbas != "" || malzokodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.SPECODE  BETWEEN '" + tirnak_kacir(malozkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malzokodbit) + "',''),ITMSC.SPECODE))";
            }

            if (malgrupkodbas != "" || malgrupkodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.STGRPCODE  BETWEEN '" + tirnak_kacir(malgrupkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malgrupkodbit) + "',''),ITMSC.STGRPCODE))";
            }

            // The ordering is ascending, which makes the first row the earliest date.
            sqlkomut.CommandText += " ORDER BY ST.DATE_";


            sqlkomut.Parameters.Add("@TARIHBAS", SqlDbType.DateTime).Value = tarihbas;
            sqlkomut.Parameters.Add("@TARIHBIT", SqlDbType.DateTime).Value = tarihbit;



            try
            {
                dr1 = sqlkomut.ExecuteReader();
                // When nothing matches there is no row, so Read returns false and GetValue throws.
                // The outer catch then runs, shows the error if hata_goster is set, closes the
                // shared connection and returns MaxValue.
                dr1.Read();
                Sutun0 = dr1.GetValue(0).ToString();

                dr1.Dispose();
                dr1.Close();



                try
                {
                    // The date passes through its text form. ToString and Convert.ToDateTime both
                    // use the current culture, so the value converts back as long as that culture
                    // does not change in between.
                    return Convert.ToDateTime(Sutun0);
                }
                catch
                {
                    return DateTime.MaxValue;
                }


            }
            catch (Exception hata)
            {
                if (hata_goster)
                {
                    MessageBox.Show("Satış ilk Tarih Getir Raporlama Hatası : " + hata.Message.ToString(), "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Sutun0 = "";

                mytype_logo.SqlBaglanti.Close();

                return DateTime.MaxValue;
            }


        }
        #endregion

        #region Satış Brüt Ciro
        /// <summary>
        /// Returns gross sales: the same query as satis_net_ciro_getir, but summing ST.TOTAL
        /// instead of LINENET, with TRCODE 2, 3 and 4 lines subtracted.
        /// </summary>
        public static double satis_brüt_ciro_getir(string malkodbas, string malkodbit, string malozkodbas, string malzokodbit, string malgrupkodbas, string malgrupkodbit,
            DateTime tarihbas, DateTime tarihbit, string carikod_bas, string carikod_bit, String fat_tur, Boolean hata_goster, String stok_refler)
        {
            fat_tur = sayi_listesi_dogrula(fat_tur);
            stok_refler = sayi_listesi_dogrula(stok_refler);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            SqlCommand sqlkomut = new SqlCommand();

            sqlkomut.Connection = mytype_logo.SqlBaglanti;



            sqlkomut.CommandText = "SELECT SUM(CASE WHEN ST.TRCODE NOT IN (2,3,4) THEN ST.TOTAL ELSE ST.TOTAL*-1 END)  FROM LG_" + mytype_logo.Sirketno + "_" + mytype_logo.Donemno + "_STLINE ST WITH(NOLOCK),";

            SqlDataReader dr1;


            string Sutun0 = "";



            sqlkomut.CommandText += "LG_" + mytype_logo.Sirketno + "_" + mytype_logo.Donemno + "_INVOICE INVFC WITH(NOLOCK) , LG_" + mytype_logo.Sirketno + "_CLCARD CLNTC WITH(NOLOCK) ,";



            sqlkomut.CommandText += "LG_" + mytype_logo.Sirketno + "_ITEMS ITMSC WITH(NOLOCK) ";



            sqlkomut.CommandText += "WHERE(INVFC.DATE_ >=@TARIHBAS AND INVFC.DATE_ <=@TARIHBIT )  ";
            sqlkomut.CommandText += "AND (ST.INVOICEREF = INVFC.LOGICALREF) AND (ST.INVOICEREF > 0) ";
            sqlkomut.CommandText += "AND (INVFC.CLIENTREF = CLNTC.LOGICALREF)  AND (INVFC.CANCELLED = 0) ";
            sqlkomut.CommandText += "AND (ST.LINETYPE IN (0, 1, 5, 6)) AND (ST.STOCKREF = ITMSC.LOGICALREF) ";



            if (fat_tur != "")
            {
                sqlkomut.CommandText += "  AND (INVFC.TRCODE IN (" + fat_tur + ")) ";
            }

            if (carikod_bas != "" || carikod_bit != "")
            {
                sqlkomut.CommandText += "AND (CLNTC.CODE BETWEEN '" + tirnak_kacir(carikod_bas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(carikod_bit) + "',''),CLNTC.CODE))  ";
            }

            if (stok_refler != "")
            {
                sqlkomut.CommandText += "AND (ITMSC.LOGICALREF IN(" + stok_refler + ")) ";
            }

            if (malkodbas != "" || malkodbit != "")
            {
                sqlkomut.CommandText += "AND (ITMSC. CODE  BETWEEN '" + tirnak_kacir(malkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malkodbit) + "',''),ITMSC.CODE))";
            }

            if (malozkodbas != "" || malzokodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.SPECODE  BETWEEN '" + tirnak_kacir(malozkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malzokodbit) + "',''),ITMSC.SPECODE))";
            }

            if (malgrupkodbas != "" || malgrupkodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.STGRPCODE  BETWEEN '" + tirnak_kacir(malgrupkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malgrupkodbit) + "',''),ITMSC.STGRPCODE))";
            }



            sqlkomut.Parameters.Add("@TARIHBAS", SqlDbType.DateTime).Value = tarihbas;
            sqlkomut.Parameters.Add("@TARIHBIT", SqlDbType.DateTime).Value = tarihbit;



            try
            {
                dr1 = sqlkomut.ExecuteReader();
                dr1.Read();
                Sutun0 = dr1.GetValue(0).ToString();

                dr1.Dispose();
                dr1.Close();



                return Convert.ToDouble(Sutun0);



            }
            catch (Exception hata)
            {
                if (hata_goster)
                {
                    MessageBox.Show("Nokta Raporlama Hatası : " + hata.Message.ToString(), "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Sutun0 = "";


                mytype_logo.SqlBaglanti.Close();

                return 0;
            }

        }
        #endregion




        #region Satış Net Ciro Firma
        public static double satis_net_ciro_getir_firma(string sirket_no , string donem_no , string malkodbas, string malkodbit, string malozkodbas, 
            string malzokodbit, string malgrupkodbas, string malgrupkodbit, 
            DateTime tarihbas, DateTime tarihbit, string carikod_bas, string carikod_bit, String fat_tur, Boolean hata_goster, String stok_refler)
        {
            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            SqlCommand sqlkomut = new SqlCommand();

            sqlkomut.Connection = mytype_logo.SqlBaglanti;



            // Validation comes after the connection was opened, so a FormatException here leaves
            // the shared connection open.
            sirket_no = tablo_no_dogrula(sirket_no);
            donem_no = tablo_no_dogrula(donem_no);
            fat_tur = sayi_listesi_dogrula(fat_tur);
            stok_refler = sayi_listesi_dogrula(stok_refler);

            sqlkomut.CommandText = "SELECT SUM(CASE WHEN ST.TRCODE NOT IN (2,3,4) THEN ST.LINENET ELSE ST.LINENET*-1 END)  FROM LG_" + sirket_no + "_" + donem_no + "_STLINE ST WITH(NOLOCK),";

            SqlDataReader dr1;


            string Sutun0 = "";



            sqlkomut.CommandText += "LG_" +sirket_no + "_" + donem_no + "_INVOICE INVFC WITH(NOLOCK) , LG_" + sirket_no + "_CLCARD CLNTC WITH(NOLOCK) ,";



            sqlkomut.CommandText += "LG_" + sirket_no + "_ITEMS ITMSC WITH(NOLOCK) ";



            sqlkomut.CommandText += "WHERE(INVFC.DATE_ >=@TARIHBAS AND INVFC.DATE_ <=@TARIHBIT )  ";
            sqlkomut.CommandText += "AND (ST.INVOICEREF = INVFC.LOGICALREF) AND (ST.INVOICEREF > 0) ";
            sqlkomut.CommandText += "AND (INVFC.CLIENTREF = CLNTC.LOGICALREF)  AND (INVFC.CANCELLED = 0) ";
            sqlkomut.CommandText += "AND (ST.LINETYPE IN (0, 1, 5, 6)) AND (ST.STOCKREF = ITMSC.LOGICALREF) ";



            if (fat_tur != "")
            {
                sqlkomut.CommandText += "  AND (INVFC.TRCODE IN (" + fat_tur + ")) ";
            }

            if (carikod_bas != "" || carikod_bit != "")
            {
                sqlkomut.CommandText += "AND (CLNTC.CODE BETWEEN '" + tirnak_kacir(carikod_bas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(carikod_bit) + "',''),CLNTC.CODE))  ";
            }

            if (stok_refler != "")
            {
                sqlkomut.CommandText += "AND (ITMSC.LOGICALREF IN(" + stok_refler + ")) ";
            }

            if (malkodbas != "" || malkodbit != "")
            {
                sqlkomut.CommandText += "AND (ITMSC. CODE  BETWEEN '" + tirnak_kacir(malkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malkodbit) + "',''),ITMSC.CODE))";
            }

            if (malozkodbas != "" || malzokodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.SPECODE  BETWEEN '" + tirnak_kacir(malozkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malzokodbit) + "',''),ITMSC.SPECODE))";
            }

            if (malgrupkodbas != "" || malgrupkodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.STGRPCODE  BETWEEN '" + tirnak_kacir(malgrupkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malgrupkodbit) + "',''),ITMSC.STGRPCODE))";
            }



            sqlkomut.Parameters.Add("@TARIHBAS", SqlDbType.DateTime).Value = tarihbas;
            sqlkomut.Parameters.Add("@TARIHBIT", SqlDbType.DateTime).Value = tarihbit;



            try
            {
                dr1 = sqlkomut.ExecuteReader();
                dr1.Read();
                Sutun0 = dr1.GetValue(0).ToString();

                dr1.Dispose();
                dr1.Close();



                return Convert.ToDouble(Sutun0);



            }
            catch (Exception hata)
            {
                if (hata_goster)
                {
                    MessageBox.Show("Nokta Raporlama Hatası : " + hata.Message.ToString(), "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Sutun0 = "";



                return 0;
            }

        }
        #endregion




        #region Alım Net Ciro Firma
        /// <summary>
        /// Returns net purchases for the given company and period, with TRCODE 6 lines negative as
        /// in alim_ciro_getir. Empty results return 0 quietly through the inner catch, while query
        /// errors close the shared connection.
        /// </summary>
        public static double alim_ciro_getir_firma(string sirket_no, string donem_no, string malkodbas, string malkodbit, string malozkodbas, string malzokodbit, string malgrupkodbas, 
            string malgrupkodbit, DateTime tarihbas, DateTime tarihbit, string carikod_bas, string carikod_bit, String fat_tur, Boolean hata_goster, String stok_refler)
        {
            SqlCommand sqlkomut = new SqlCommand();

            sqlkomut.Connection = mytype_logo.SqlBaglanti;


            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            sirket_no = tablo_no_dogrula(sirket_no);
            donem_no = tablo_no_dogrula(donem_no);
            fat_tur = sayi_listesi_dogrula(fat_tur);
            stok_refler = sayi_listesi_dogrula(stok_refler);

            // The table names use the validated arguments, not mytype_logo.
            sqlkomut.CommandText = "SELECT SUM(CASE WHEN ST.TRCODE NOT IN (6) THEN ST.LINENET ELSE ST.LINENET*-1 END)  FROM LG_" + sirket_no + "_" + donem_no + "_STLINE ST WITH(NOLOCK),";

            SqlDataReader dr1;


            string Sutun0 = "";



            sqlkomut.CommandText += "LG_" + sirket_no + "_" + donem_no + "_INVOICE INVFC WITH(NOLOCK) , LG_" + sirket_no + "_CLCARD CLNTC WITH(NOLOCK) ,";
            


            sqlkomut.CommandText += "LG_" + sirket_no + "_ITEMS ITMSC WITH(NOLOCK) ";



            sqlkomut.CommandText += "WHERE(INVFC.DATE_ >=@TARIHBAS AND INVFC.DATE_ <=@TARIHBIT )  ";
            sqlkomut.CommandText += "AND (ST.INVOICEREF = INVFC.LOGICALREF) AND (ST.INVOICEREF > 0) ";
            sqlkomut.CommandText += "AND (INVFC.CLIENTREF = CLNTC.LOGICALREF)  AND (INVFC.CANCELLED = 0) ";
            sqlkomut.CommandText += "AND (ST.LINETYPE IN (0, 1, 5, 6)) AND (ST.STOCKREF = ITMSC.LOGICALREF) ";



            if (fat_tur != "")
            {
                sqlkomut.CommandText += "  AND (INVFC.TRCODE IN (" + fat_tur + ")) ";
            }

            if (carikod_bas != "" || carikod_bit != "")
            {
                sqlkomut.CommandText += "AND (CLNTC.CODE BETWEEN '" + tirnak_kacir(carikod_bas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(carikod_bit) + "',''),CLNTC.CODE))  ";
            }

            if (stok_refler != "")
            {
                sqlkomut.CommandText += "AND (ITMSC.LOGICALREF IN(" + stok_refler + ")) ";
            }

            if (malkodbas != "" || malkodbit != "")
            {
                sqlkomut.CommandText += "AND (ITMSC. CODE  BETWEEN '" + tirnak_kacir(malkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malkodbit) + "',''),ITMSC.CODE))";
            }

            if (malozkodbas != "" || malzokodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.SPECODE  BETWEEN '" + tirnak_kacir(malozkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malzokodbit) + "',''),ITMSC.SPECODE))";
            }

            if (malgrupkodbas != "" || malgrupkodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.STGRPCODE  BETWEEN '" + tirnak_kacir(malgrupkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malgrupkodbit) + "',''),ITMSC.STGRPCODE))";
            }



            sqlkomut.Parameters.Add("@TARIHBAS", SqlDbType.DateTime).Value = tarihbas;
            sqlkomut.Parameters.Add("@TARIHBIT", SqlDbType.DateTime).Value = tarihbit;



            try
            {
                dr1 = sqlkomut.ExecuteReader();
                dr1.Read();
                Sutun0 = dr1.GetValue(0).ToString();

                dr1.Dispose();
                dr1.Close();



                try
                {
                    return Convert.ToDouble(Sutun0);
                }
                catch
                {
                    return 0;
                }


            }
            catch (Exception hata)
            {
                if (hata_goster)
                {
                    MessageBox.Show("Alım Net Ciro Raporlama Hatası : " + hata.Message.ToString(), "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Sutun0 = "";

                mytype_logo.SqlBaglanti.Close();

                return 0;
            }

        }
        #endregion

       
        #region Satış Net Ciro Kdv Dahil Firma
        /// <summary>
        /// Returns net sales including VAT: the signed sum of LINENET plus the signed sum of
        /// VATAMNT. It also takes extra filters on the client special code and on a salesman code
        /// pattern. A sale with net 1000 and VAT 180 plus a TRCODE 3 line with net 100 and VAT 18
        /// give 900 + 162 = 1062.
        /// </summary>
        public static double satis_kdv_dahil_net_ciro_getir_firma(string sirket_no , string donem_no , string malkodbas , string malkodbit, string malozkodbas, string malzokodbit, string malgrupkodbas, string malgrupkodbit,
        DateTime tarihbas, DateTime tarihbit, string carikod_bas, string carikod_bit ,string cariozelkod , string stkodu, String fat_tur, Boolean hata_goster , String stok_refler)
        {
            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            SqlCommand sqlkomut = new SqlCommand();

            sqlkomut.Connection = mytype_logo.SqlBaglanti;



            sirket_no = tablo_no_dogrula(sirket_no);
            donem_no = tablo_no_dogrula(donem_no);
            fat_tur = sayi_listesi_dogrula(fat_tur);
            stok_refler = sayi_listesi_dogrula(stok_refler);

            // The two SUMs are added in SQL. Over no rows both are NULL, so the total is NULL and
            // the conversion below throws into the catch, which returns 0.
            sqlkomut.CommandText = "SELECT SUM(CASE WHEN ST.TRCODE NOT IN (2,3,4) THEN (ST.LINENET) ELSE (ST.LINENET)*-1 END)+SUM(CASE WHEN ST.TRCODE NOT IN (2,3,4) THEN (ST.VATAMNT) ELSE (ST.VATAMNT)*-1 END)  FROM LG_" +sirket_no+"_"+donem_no+ "_STLINE ST WITH(NOLOCK),";

            SqlDataReader dr1;


            string Sutun0 = "";



            sqlkomut.CommandText += "LG_" + sirket_no + "_" + donem_no + "_INVOICE INVFC WITH(NOLOCK) , LG_" + sirket_no + "_CLCARD CLNTC WITH(NOLOCK) ,";



            sqlkomut.CommandText += "LG_" + sirket_no + "_ITEMS ITMSC WITH(NOLOCK) ";



            sqlkomut.CommandText += "WHERE(INVFC.DATE_ >=@TARIHBAS AND INVFC.DATE_ <=@TARIHBIT )  ";
            sqlkomut.CommandText += "AND (ST.INVOICEREF = INVFC.LOGICALREF) AND (ST.INVOICEREF > 0) ";
            sqlkomut.CommandText += "AND (INVFC.CLIENTREF = CLNTC.LOGICALREF)  AND (INVFC.CANCELLED = 0) ";
            sqlkomut.CommandText += "AND (ST.LINETYPE IN (0, 1, 5, 6)) AND (ST.STOCKREF = ITMSC.LOGICALREF) ";



            if (fat_tur != "")
            {
                sqlkomut.CommandText += "  AND (INVFC.TRCODE IN (" + fat_tur + ")) ";
            }

            if (carikod_bas != "" || carikod_bit != "")
            {
                sqlkomut.CommandText += " AND (CLNTC.CODE BETWEEN '" + tirnak_kacir(carikod_bas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(carikod_bit) + "',''),CLNTC.CODE))  ";
            }

            // cariozelkod is a LIKE pattern on CLNTC.SPECODE, so "A%" takes every client whose
            // special code starts with A.
            if (cariozelkod != "")
            {
                sqlkomut.CommandText += " AND (CLNTC.SPECODE LIKE '" + tirnak_kacir(cariozelkod) + "')  ";
            }

            if (stkodu != "")
            {
                // stkodu matches salesman codes by LIKE instead of the range used in the count
                // methods. sirket_no must fit in Int16 or this line throws outside the try.
                sqlkomut.CommandText += " AND (INVFC.SALESMANREF IN (SELECT LOGICALREF FROM LG_SLSMAN WHERE FIRMNR=" + Convert.ToInt16(sirket_no).ToString() + " AND CODE LIKE '" + tirnak_kacir(stkodu) + "' )) ";
            }

            if (stok_refler != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.LOGICALREF IN(" + stok_refler + ")) ";
            }

            if (malkodbas != "" || malkodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC. CODE  BETWEEN '" + tirnak_kacir(malkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malkodbit) + "',''),ITMSC.CODE))";
            }

            if (malozkodbas != "" || malzokodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.SPECODE  BETWEEN '" + tirnak_kacir(malozkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malzokodbit) + "',''),ITMSC.SPECODE))";
            }

            if (malgrupkodbas != "" || malgrupkodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.STGRPCODE  BETWEEN '" + tirnak_kacir(malgrupkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malgrupkodbit) + "',''),ITMSC.STGRPCODE))";
            }



            sqlkomut.Parameters.Add("@TARIHBAS", SqlDbType.DateTime).Value = tarihbas;
            sqlkomut.Parameters.Add("@TARIHBIT", SqlDbType.DateTime).Value = tarihbit;



            try
            {
                dr1 = sqlkomut.ExecuteReader();
                dr1.Read();
                Sutun0 = dr1.GetValue(0).ToString();

                dr1.Dispose();
                dr1.Close();



                return Convert.ToDouble(Sutun0);



            }
            catch (Exception hata)
            {
                if (hata_goster)
                {
                    // Besides the message, the box also shows the inner exception and the stack
                    // trace.
                    MessageBox.Show("Kdv Dahil Satış Raporu Hatası : " + hata.Message.ToString() + " " + hata.InnerException + " " + hata.StackTrace, "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Sutun0 = "";



                return 0;
            }

        }
        #endregion



        #region Satış Brüt Ciro Firma
        /// <summary>
        /// Returns gross sales (ST.TOTAL) for the given company and period, with TRCODE 2, 3 and 4
        /// lines subtracted. An empty result ends in the catch as 0 and the connection stays open.
        /// </summary>
        public static double satis_brüt_ciro_getir_firma(string sirket_no , string donem_no , string malkodbas , string malkodbit, string malozkodbas, string malzokodbit,
            string malgrupkodbas, string malgrupkodbit, DateTime tarihbas, DateTime tarihbit, 
            string carikod_bas, string carikod_bit, String fat_tur, Boolean hata_goster, String stok_refler)
        {
            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            SqlCommand sqlkomut = new SqlCommand();

            sqlkomut.Connection = mytype_logo.SqlBaglanti;



            sirket_no = tablo_no_dogrula(sirket_no);
            donem_no = tablo_no_dogrula(donem_no);
            fat_tur = sayi_listesi_dogrula(fat_tur);
            stok_refler = sayi_listesi_dogrula(stok_refler);

            sqlkomut.CommandText = "SELECT SUM(CASE WHEN ST.TRCODE NOT IN (2,3,4) THEN ST.TOTAL ELSE ST.TOTAL*-1 END)  FROM LG_" + sirket_no + "_" + donem_no + "_STLINE ST WITH(NOLOCK),";

            SqlDataReader dr1;


            string Sutun0 = "";



            sqlkomut.CommandText += "LG_" + sirket_no + "_" + donem_no + "_INVOICE INVFC WITH(NOLOCK) , LG_" + sirket_no + "_CLCARD CLNTC WITH(NOLOCK) ,";

          

            sqlkomut.CommandText += "LG_" + sirket_no + "_ITEMS ITMSC WITH(NOLOCK) ";



            sqlkomut.CommandText += "WHERE(INVFC.DATE_ >=@TARIHBAS AND INVFC.DATE_ <=@TARIHBIT )  ";
            sqlkomut.CommandText += "AND (ST.INVOICEREF = INVFC.LOGICALREF) AND (ST.INVOICEREF > 0) ";
            sqlkomut.CommandText += "AND (INVFC.CLIENTREF = CLNTC.LOGICALREF)  AND (INVFC.CANCELLED = 0) ";
            sqlkomut.CommandText += "AND (ST.LINETYPE IN (0, 1, 5, 6)) AND (ST.STOCKREF = ITMSC.LOGICALREF) ";



            if (fat_tur != "")
            {
                sqlkomut.CommandText += "  AND (INVFC.TRCODE IN (" + fat_tur + ")) ";
            }

            if (carikod_bas != "" || carikod_bit != "")
            {
                sqlkomut.CommandText += "AND (CLNTC.CODE BETWEEN '" + tirnak_kacir(carikod_bas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(carikod_bit) + "',''),CLNTC.CODE))  ";
            }

            if (stok_refler != "")
            {
                sqlkomut.CommandText += "AND (ITMSC.LOGICALREF IN(" + stok_refler + ")) ";
            }

            if (malkodbas != "" || malkodbit != "")
            {
                sqlkomut.CommandText += "AND (ITMSC. CODE  BETWEEN '" + tirnak_kacir(malkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malkodbit) + "',''),ITMSC.CODE))";
            }

            if (malozkodbas != "" || malzokodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.SPECODE  BETWEEN '" + tirnak_kacir(malozkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malzokodbit) + "',''),ITMSC.SPECODE))";
            }

            if (malgrupkodbas != "" || malgrupkodbit != "")
            {
                sqlkomut.CommandText += " AND (ITMSC.STGRPCODE  BETWEEN '" + tirnak_kacir(malgrupkodbas) + "' AND COALESCE(NULLIF('" + tirnak_kacir(malgrupkodbit) + "',''),ITMSC.STGRPCODE))";
            }



            sqlkomut.Parameters.Add("@TARIHBAS", SqlDbType.DateTime).Value = tarihbas;
            sqlkomut.Parameters.Add("@TARIHBIT", SqlDbType.DateTime).Value = tarihbit;



            try
            {
                dr1 = sqlkomut.ExecuteReader();
                dr1.Read();
                Sutun0 = dr1.GetValue(0).ToString();

                dr1.Dispose();
                dr1.Close();



                return Convert.ToDouble(Sutun0);



            }
            catch (Exception hata)
            {
                if (hata_goster)
                {
                    MessageBox.Show("Nokta Raporlama Hatası : " + hata.Message.ToString(), "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Sutun0 = "";



                return 0;
            }

        }
        #endregion

        #region Alım Son Alışa Göre Maliyet Getir
        public static double alim_maliyet_getir_son_alisa_gore(string sirket_no, string donem_no, string malzeme_kod, Boolean hata_goster)
        {
            sirket_no = tablo_no_dogrula(sirket_no);
            donem_no = tablo_no_dogrula(donem_no);

            SqlCommand sqlkomut = new SqlCommand();

            sqlkomut.Connection = mytype_logo.SqlBaglanti;


            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();



            sqlkomut.CommandText = "SELECT  TOP 1 ";

            sqlkomut.CommandText += "[ADET MALİYET]=(LINENET/( (CASE WHEN (SELECT SPECODE FROM LG_" + sirket_no + "_ITEMS WHERE LOGICALREF=ST.STOCKREF ) LIKE '02%' THEN";
            sqlkomut.CommandText += " (SELECT TOP 1 CONVFACT1*CONVFACT2 FROM LG_" + sirket_no + "_ITMUNITA WITH(NOLOCK)WHERE LINENR=2 AND ITEMREF=ST.STOCKREF)  ELSE 1 END)*";
            sqlkomut.CommandText += "AMOUNT* (CASE WHEN UINFO1=0 THEN 1 ELSE UINFO1  END) *(CASE WHEN UINFO2=0 THEN 1 ELSE UINFO2  END) *(CASE WHEN UINFO3=0 THEN 1 ELSE UINFO3  END) )) ";


            SqlDataReader dr1;


            string Sutun0 = "";



            sqlkomut.CommandText += " FROM LG_" + sirket_no + "_" + donem_no + "_STLINE ST WHERE TRCODE in (1,26) AND STOCKREF IN ";
            sqlkomut.CommandText += "(SELECT LOGICALREF FROM LG_" + sirket_no + "_ITEMS WHERE CODE=@P1)";



            // TOP 1 with DATE_ descending selects the newest line. Lines on the same date come in
            // no defined order.
            sqlkomut.CommandText += " ORDER BY DATE_ DESC";

            sqlkomut.Parameters.Add("@P1", SqlDbType.VarChar).Value = malzeme_kod;

            try
            {
                dr1 = sqlkomut.ExecuteReader();
                dr1.Read();
                Sutun0 = dr1.GetValue(0).ToString();

                dr1.Dispose();
                dr1.Close();


                return Convert.ToDouble(Sutun0);
            }
            catch (Exception hata)
            {
                if (hata_goster)
                {
                    MessageBox.Show("Maliyet Okuma Hatası : " + hata.Message.ToString(), "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Sutun0 = "";
                dr1 = null;


                // Any failure also closes the shared connection before 0 is returned.
                mytype_logo.SqlBaglanti.Close();

                return 0;
            }



        }
        #endregion

        #region Alım Enyüksek Maliyet Getir
        /// <summary>
        /// Returns the highest unit cost among TRCODE 1 lines of the item with code malzeme_kod. It
        /// uses the same formula as alim_maliyet_getir_son_alisa_gore and orders by that formula,
        /// descending.
        /// </summary>
        public static double alim_maliyet_getir_enyuksek_maliyet(string sirket_no, string donem_no, string malzeme_kod, Boolean hata_goster)
        {
            sirket_no = tablo_no_dogrula(sirket_no);
            donem_no = tablo_no_dogrula(donem_no);

            SqlCommand sqlkomut = new SqlCommand();

            sqlkomut.Connection = mytype_logo.SqlBaglanti;


            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            sqlkomut.CommandText = "SELECT  TOP 1 ";

            sqlkomut.CommandText += "[ADET MALİYET]=(LINENET/( (CASE WHEN (SELECT SPECODE FROM LG_" + sirket_no + "_ITEMS WHERE LOGICALREF=ST.STOCKREF ) LIKE '02%' THEN";
            sqlkomut.CommandText += " (SELECT TOP 1 CONVFACT1*CONVFACT2 FROM LG_" + sirket_no + "_ITMUNITA WITH(NOLOCK)WHERE LINENR=2 AND ITEMREF=ST.STOCKREF)  ELSE 1 END)*";
            sqlkomut.CommandText += "AMOUNT* (CASE WHEN UINFO1=0 THEN 1 ELSE UINFO1  END) *(CASE WHEN UINFO2=0 THEN 1 ELSE UINFO2  END) *(CASE WHEN UINFO3=0 THEN 1 ELSE UINFO3  END) )) ";



            SqlDataReader dr1;


            string Sutun0 = "";



            sqlkomut.CommandText += " FROM LG_" + sirket_no + "_" + donem_no + "_STLINE ST WHERE TRCODE=1 AND STOCKREF IN ";
            sqlkomut.CommandText += "(SELECT LOGICALREF FROM LG_" + sirket_no + "_ITEMS WHERE CODE=@P1)";


            // The ORDER BY repeats the select expression, so a change to the cost formula has to
            // be made in both copies to keep the returned row the highest one. A NULL cost sorts
            // last in descending order in SQL Server.
            sqlkomut.CommandText +="  ORDER BY (LINENET/( (CASE WHEN (SELECT SPECODE FROM LG_"+ sirket_no+"_ITEMS WHERE LOGICALREF=ST.STOCKREF ) LIKE '02%' THEN ";
            sqlkomut.CommandText +="  (SELECT TOP 1 CONVFACT1*CONVFACT2 FROM LG_"+ sirket_no +"_ITMUNITA WITH(NOLOCK)WHERE LINENR=2 AND ITEMREF=ST.STOCKREF)  ELSE 1 END)*";
            sqlkomut.CommandText += " AMOUNT* (CASE WHEN UINFO1=0 THEN 1 ELSE UINFO1  END) *(CASE WHEN UINFO2=0 THEN 1 ELSE UINFO2  END) *(CASE WHEN UINFO3=0 THEN 1 ELSE UINFO3  END) )) DESC ";

            sqlkomut.Parameters.Add("@P1", SqlDbType.VarChar).Value = malzeme_kod;

            try
            {
                dr1 = sqlkomut.ExecuteReader();
                dr1.Read();
                Sutun0 = dr1.GetValue(0).ToString();

                dr1.Dispose();
                dr1.Close();


                return Convert.ToDouble(Sutun0);
            }
            catch (Exception hata)
            {
                if (hata_goster)
                {
                    MessageBox.Show("Maliyet Okuma Hatası : " + hata.Message.ToString(), "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Sutun0 = "";
                dr1 = null;


                mytype_logo.SqlBaglanti.Close();

                return 0;
            }



        }
        #endregion

        #region Koli Çarpanı Getir
        public static double koli_carpan_getir(string malkod , string sirketno)
        {
            sirketno = tablo_no_dogrula(sirketno);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();


            string sqlsrg;
            sqlsrg = "";


            sqlsrg += "SELECT ";
            // TOP 1 keeps the subquery to a single value even if an item has more than one unit
            // row with LINENR 2.
            sqlsrg += "(SELECT TOP 1 CONVFACT1*CONVFACT2 FROM LG_"+sirketno+"_ITMUNITA WITH(NOLOCK)WHERE LINENR=2 AND ITEMREF=M1.LOGICALREF) ";
            sqlsrg += "FROM LG_" + sirketno + "_ITEMS AS M1 WHERE CODE LIKE '" + tirnak_kacir(malkod) + "' ";



            try
            {
                return Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg, false));
            }
            catch
            {
                return 0;
            }
        }
        #endregion

        #region Anabirim Fiyat
        /// <summary>
        /// Returns a weighted average of STINVTOT.AVGVALUE for the item matching malkod. The weight
        /// is each row's inbound quantity (TRANSFERRED + PURAMNT + ACTPRODIN + ACTOTHERIN +
        /// ACTWHOUSEIN), over rows with INVENNO 0. Rows with quantity 10 at 5 and 30 at 9 give (50
        /// + 270)/40 = 8. Errors are shown, since true is passed.
        /// </summary>
        public static double anabrm_ortdeger_getir(string malkod, string sirketno , string donemno)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();


            string sqlsrg;
            sqlsrg = "";


            sqlsrg += "SELECT ";
            sqlsrg += "(SELECT SUM((STITOTS.TRANSFERRED+STITOTS.PURAMNT+STITOTS.ACTPRODIN+STITOTS.ACTOTHERIN+STITOTS.ACTWHOUSEIN)*STITOTS.AVGVALUE)/SUM((STITOTS.TRANSFERRED+STITOTS.PURAMNT+STITOTS.ACTPRODIN+STITOTS.ACTOTHERIN+STITOTS.ACTWHOUSEIN)) ";
            sqlsrg += "FROM LG_" + sirketno + "_ITEMS ITMSC WITH(NOLOCK) , LG_" + sirketno + "_" + donemno + "_STINVTOT STITOTS WITH(NOLOCK)  WHERE (ITMSC.CODE=M1.CODE) AND ";
            // Only rows with a positive quantity enter, so the divisor is never zero. With no such
            // rows both SUMs are NULL, and a result that fails conversion returns 0.
            sqlsrg += "((STITOTS.TRANSFERRED+STITOTS.PURAMNT+STITOTS.ACTPRODIN+STITOTS.ACTOTHERIN+STITOTS.ACTWHOUSEIN) > 0) AND (STITOTS.STOCKREF = ITMSC.LOGICALREF) AND ";
            // The lower date is a fixed early value in style 101 (month first), so the date test
            // excludes only rows dated before that early bound.
            sqlsrg += "(STITOTS.DATE_ >= CONVERT(dateTime, '5-19-1919', 101)) AND (STITOTS.INVENNO IN (0))) ";
            sqlsrg += "FROM LG_" + sirketno + "_ITEMS AS M1 WHERE CODE LIKE '" + tirnak_kacir(malkod) + "' ";

            try
            {
                return Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg, true));
            }
            catch
            {
                return 0;
            }
        }
        #endregion

        #region Stok Getir Ana Brm Firma
        /// <summary>
        /// Gives the same net balance as stok_getir_anabrm, for the given company and period, with
        /// error display in sqloku_sorgu turned off.
        /// </summary>
        public static double stok_getir_anabrm_firma(string malkod, string sirketno, string donemno , string ambarnolar,DateTime har_bas_tarih, DateTime har_bit_tarih)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);
            // The warehouse list is checked as numbers because it goes unquoted into SOURCEINDEX
            // IN (...).
            ambarnolar = sayi_listesi_dogrula(ambarnolar);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            string sqlsrg;
            sqlsrg = "";

            String sqlsrg1;
            sqlsrg1 = "";



            sqlsrg += "SELECT ";

            sqlsrg += "[STOK GİRİŞ]= (SELECT TOP 1 SUM(NULLIF(((2.5-STRNS.IOCODE)/ABS(2.5-STRNS.IOCODE)),0) * NULLIF(STRNS.AMOUNT,0)* (NULLIF(STRNS.UINFO2,0)/NULLIF(STRNS.UINFO1,0))) ";
            sqlsrg += "FROM LG_" + sirketno + "_" + donemno + "_STLINE STRNS WHERE LINETYPE<>2 AND SOURCEINDEX IN (" + ambarnolar + ") AND CANCELLED=0 AND IOCODE IN (1,2) AND STOCKREF=M1.LOGICALREF AND ";

            sqlsrg += " (DATE_ >= CONVERT(dateTime, '" + har_bas_tarih.Day.ToString() + "-" + har_bas_tarih.Month.ToString() + "-" + har_bas_tarih.Year.ToString() + " ', 103)) ";
            sqlsrg += " AND (DATE_ <= CONVERT(dateTime, '" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + " ', 103)) ) ";



            sqlsrg += "FROM LG_" + sirketno + "_ITEMS AS M1 WHERE CARDTYPE IN (1,2,3,4,10,11,12,13) AND CODE LIKE '" + tirnak_kacir(malkod) + "' ";

            sqlsrg1 += "SELECT ";
            sqlsrg1 += "[STOK ÇIKIŞ]= (SELECT TOP 1 SUM(NULLIF(((2.5-STRNS.IOCODE)/ABS(2.5-STRNS.IOCODE)),0) * NULLIF(STRNS.AMOUNT,0)* (NULLIF(STRNS.UINFO2,0)/NULLIF(STRNS.UINFO1,0))) ";
            sqlsrg1 += "FROM LG_" + sirketno + "_" + donemno + "_STLINE STRNS WHERE LINETYPE<>2 AND SOURCEINDEX IN (" + ambarnolar + ") AND ";


            sqlsrg1 += "CANCELLED=0 AND IOCODE IN (3,4) AND STOCKREF=M1.LOGICALREF AND ";


            sqlsrg1 += "(DATE_ >= CONVERT(dateTime, '" + har_bas_tarih.Day.ToString() + "-" + har_bas_tarih.Month.ToString() + "-" + har_bas_tarih.Year.ToString() + " ', 103)) ";
            sqlsrg1 += "AND (DATE_ <= CONVERT(dateTime, '" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + " ', 103)) ) ";



            sqlsrg1 += "FROM LG_" + sirketno + "_ITEMS AS M1 WHERE CARDTYPE IN (1,2,3,4,10,11,12,13) AND CODE LIKE '" + tirnak_kacir(malkod) + "' ";

            double giris = 0;
            double cikis = 0;

            try
            {
                // Error display is off, so a failed query leaves this part at 0 without telling
                // the user.
                giris = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg,false));
            }
            catch
            {
                giris = 0;
            }

            try
            {
                cikis = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg1, false));
            }
            catch
            {
                cikis = 0;
            }




            return (giris + cikis);
        }
        #endregion

        #region Stok Getir Adet Firma
        public static double stok_getir_adet_firma(string malkod, string sirketno, string donemno, string brm_seti_ters_ozelkod, string ambarnolar, DateTime har_bas_tarih, DateTime har_bit_tarih)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);
            ambarnolar = sayi_listesi_dogrula(ambarnolar);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            string sqlsrg;
            sqlsrg = "";

            String sqlsrg1;
            sqlsrg1 = "";


            String sqlsrg2;
            sqlsrg2 = "";

            String sqlsrg3;
            sqlsrg3 = "";

            double Sutun0 = 0;
            double Sutun1 = 0;
            double sonuc = 0;



            sqlsrg += "SELECT ";

            sqlsrg += "[STOK GİRİŞ]= (SELECT TOP 1 SUM(NULLIF(((2.5-STRNS.IOCODE)/ABS(2.5-STRNS.IOCODE)),0) * NULLIF(STRNS.AMOUNT,0)* (NULLIF(STRNS.UINFO2,0)/NULLIF(STRNS.UINFO1,0))) ";
            sqlsrg += "FROM LG_" + sirketno + "_" + donemno + "_STLINE STRNS WHERE LINETYPE<>2 AND SOURCEINDEX IN (" + ambarnolar + ") AND CANCELLED=0 AND IOCODE IN (1,2) AND STOCKREF=M1.LOGICALREF AND ";

            sqlsrg += " (DATE_ >= CONVERT(dateTime, '" + har_bas_tarih.Day.ToString() + "-" + har_bas_tarih.Month.ToString() + "-" + har_bas_tarih.Year.ToString() + " ', 103)) ";
            sqlsrg += " AND (DATE_ <= CONVERT(dateTime, '" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + " ', 103)) ) ";
            sqlsrg += "FROM LG_" + sirketno + "_ITEMS AS M1 WHERE CARDTYPE IN (1,2,3,4,10,11,12,13) AND CODE LIKE '" + tirnak_kacir(malkod) + "' ";

            sqlsrg1 += "SELECT ";
            sqlsrg1 += "[STOK ÇIKIŞ]= (SELECT TOP 1 SUM(NULLIF(((2.5-STRNS.IOCODE)/ABS(2.5-STRNS.IOCODE)),0) * NULLIF(STRNS.AMOUNT,0)* (NULLIF(STRNS.UINFO2,0)/NULLIF(STRNS.UINFO1,0))) ";
            sqlsrg1 += "FROM LG_" + sirketno + "_" + donemno + "_STLINE STRNS WHERE LINETYPE<>2 AND SOURCEINDEX IN (" + ambarnolar + ") AND ";
            sqlsrg1 += "CANCELLED=0 AND IOCODE IN (3,4) AND STOCKREF=M1.LOGICALREF AND ";
            sqlsrg1 += "(DATE_ >= CONVERT(dateTime, '" + har_bas_tarih.Day.ToString() + "-" + har_bas_tarih.Month.ToString() + "-" + har_bas_tarih.Year.ToString() + " ', 103)) ";
            sqlsrg1 += "AND (DATE_ <= CONVERT(dateTime, '" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + " ', 103)) ) ";
            sqlsrg1 += "FROM LG_" + sirketno + "_ITEMS AS M1 WHERE CARDTYPE IN (1,2,3,4,10,11,12,13) AND CODE LIKE '" + tirnak_kacir(malkod) + "' ";
            // Reads the factor of the item's second unit line. TOP 1 keeps the subquery to one
            // value.
            sqlsrg2 = "SELECT (SELECT TOP 1 CONVFACT1*CONVFACT2 FROM LG_" + sirketno + "_ITMUNITA WITH(NOLOCK)WHERE LINENR=2 AND ITEMREF=IT.LOGICALREF) FROM LG_" + sirketno + "_ITEMS IT WHERE CODE LIKE'" + tirnak_kacir(malkod) + "' ";
            // The prefix is placed before %, so an empty brm_seti_ters_ozelkod matches every
            // non-NULL SPECODE and the multiplication applies to all items.
            sqlsrg3 = "SELECT CASE  WHEN SPECODE LIKE'" + tirnak_kacir(brm_seti_ters_ozelkod) + "%' THEN 1 ELSE 0 END FROM LG_" + sirketno + "_ITEMS IT WHERE CODE LIKE'" + tirnak_kacir(malkod) + "' ";

            try
            {
                Sutun0 = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg, false));
            }
            catch
            {
                Sutun0 = 0;
            }

            try
            {
                Sutun1 = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg1, false));
            }
            catch
            {
                Sutun1 = 0;
            }

            // The inbound sum is positive and the outbound sum negative, so this is the balance
            // before any unit conversion.
            sonuc = (Sutun0 + Sutun1);


            double carpan = 0;

            // The flag is compared as the text "1", and any other reply skips the multiplication.
            // This call is not inside a try.
            if (sqlsorgularım_logo.sqloku_sorgu(sqlsrg3, false) == "1")
            {
                // A missing second unit line fails conversion, and the factor 0 returns 0.
                try
                {
                    carpan = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg2, false));
                }
                catch
                {
                    carpan = 0;
                }

                sonuc = sonuc * carpan;

            
            }



            return sonuc;
        }
        #endregion

        #region Alım Getir Ana Brım Firma
        /// <summary>
        /// Returns the net purchased quantity for the item pattern, across all warehouses. Inbound
        /// lines with TRCODE 1 count positive and outbound lines with TRCODE 6 count negative, so
        /// 40 received and 5 sent back give 40 + (-5) = 35.
        /// </summary>
        public static double alim_getir_anabrm_firma(string malkod, string sirketno, string donemno, DateTime har_bas_tarih, DateTime har_bit_tarih)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            string sqlsrg;
            sqlsrg = "";

            String sqlsrg1;
            sqlsrg1 = "";



            sqlsrg += "SELECT ";

            sqlsrg += "[STOK GİRİŞ]= (SELECT TOP 1 SUM(NULLIF(((2.5-STRNS.IOCODE)/ABS(2.5-STRNS.IOCODE)),0) * NULLIF(STRNS.AMOUNT,0)* (NULLIF(STRNS.UINFO2,0)/NULLIF(STRNS.UINFO1,0))) ";
            // There is no SOURCEINDEX condition here, unlike the stock methods, so every warehouse
            // counts.
            sqlsrg += "FROM LG_" + sirketno + "_" + donemno + "_STLINE STRNS WHERE LINETYPE<>2  AND CANCELLED=0 AND IOCODE IN (1,2) AND TRCODE IN(1)  AND STOCKREF=M1.LOGICALREF AND ";


            sqlsrg += " (DATE_ >= CONVERT(dateTime, '" + har_bas_tarih.Day.ToString() + "-" + har_bas_tarih.Month.ToString() + "-" + har_bas_tarih.Year.ToString() + " ', 103)) ";
            sqlsrg += " AND (DATE_ <= CONVERT(dateTime, '" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + " ', 103)) ) ";



            sqlsrg += "FROM LG_" + sirketno + "_ITEMS AS M1 WHERE CARDTYPE IN (1,2,3,4,10,11,12,13) AND CODE LIKE '" + tirnak_kacir(malkod) + "' ";

            sqlsrg1 += "SELECT ";
            sqlsrg1 += "[STOK ÇIKIŞ]= (SELECT TOP 1 SUM(NULLIF(((2.5-STRNS.IOCODE)/ABS(2.5-STRNS.IOCODE)),0) * NULLIF(STRNS.AMOUNT,0)* (NULLIF(STRNS.UINFO2,0)/NULLIF(STRNS.UINFO1,0))) ";
            sqlsrg1 += "FROM LG_" + sirketno + "_" + donemno + "_STLINE STRNS WHERE LINETYPE<>2  AND CANCELLED=0 AND IOCODE IN (3,4) AND TRCODE IN(6) AND STOCKREF=M1.LOGICALREF AND ";



            sqlsrg1 += "(DATE_ >= CONVERT(dateTime, '" + har_bas_tarih.Day.ToString() + "-" + har_bas_tarih.Month.ToString() + "-" + har_bas_tarih.Year.ToString() + " ', 103)) ";
            sqlsrg1 += "AND (DATE_ <= CONVERT(dateTime, '" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + " ', 103)) ) ";



            sqlsrg1 += "FROM LG_" + sirketno + "_ITEMS AS M1 WHERE CARDTYPE IN (1,2,3,4,10,11,12,13) AND CODE LIKE '" + tirnak_kacir(malkod) + "' ";

            double giris = 0;
            double cikis = 0;

            try
            {
                giris = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg, false));
            }
            catch
            {
                giris = 0;
            }

            try
            {
                cikis = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg1, false));
            }
            catch
            {
                cikis = 0;
            }



            return (giris + cikis);
        }
        #endregion

        #region Satış Getir Ana Brım Firma
        /// <summary>
        /// Returns the net sales quantity for the item pattern. Inbound lines with TRCODE 3 count
        /// positive and outbound lines with TRCODE 8 count negative, so the result is negative when
        /// more went out than came back: 20 out and 5 back give -15.
        /// </summary>
        public static double satis_getir_anabrm_firma(string malkod, string sirketno, string donemno, DateTime har_bas_tarih, DateTime har_bit_tarih)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            string sqlsrg;
            sqlsrg = "";

            String sqlsrg1;
            sqlsrg1 = "";



            sqlsrg += "SELECT ";

            sqlsrg += "[STOK GİRİŞ]= (SELECT TOP 1 SUM(NULLIF(((2.5-STRNS.IOCODE)/ABS(2.5-STRNS.IOCODE)),0) * NULLIF(STRNS.AMOUNT,0)* (NULLIF(STRNS.UINFO2,0)/NULLIF(STRNS.UINFO1,0))) ";
            // The column alias follows the stock queries, but the TRCODE condition decides what is
            // summed.
            sqlsrg += "FROM LG_" + sirketno + "_" + donemno + "_STLINE STRNS WHERE LINETYPE<>2  AND CANCELLED=0 AND IOCODE IN (1,2) AND TRCODE IN(3)  AND STOCKREF=M1.LOGICALREF AND ";


            sqlsrg += " (DATE_ >= CONVERT(dateTime, '" + har_bas_tarih.Day.ToString() + "-" + har_bas_tarih.Month.ToString() + "-" + har_bas_tarih.Year.ToString() + " ', 103)) ";
            sqlsrg += " AND (DATE_ <= CONVERT(dateTime, '" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + " ', 103)) ) ";



            sqlsrg += "FROM LG_" + sirketno + "_ITEMS AS M1 WHERE CARDTYPE IN (1,2,3,4,10,11,12,13) AND CODE LIKE '" + tirnak_kacir(malkod) + "' ";

            sqlsrg1 += "SELECT ";
            sqlsrg1 += "[STOK ÇIKIŞ]= (SELECT TOP 1 SUM(NULLIF(((2.5-STRNS.IOCODE)/ABS(2.5-STRNS.IOCODE)),0) * NULLIF(STRNS.AMOUNT,0)* (NULLIF(STRNS.UINFO2,0)/NULLIF(STRNS.UINFO1,0))) ";
            sqlsrg1 += "FROM LG_" + sirketno + "_" + donemno + "_STLINE STRNS WHERE LINETYPE<>2  AND CANCELLED=0 AND IOCODE IN (3,4) AND TRCODE IN(8) AND STOCKREF=M1.LOGICALREF AND ";



            sqlsrg1 += "(DATE_ >= CONVERT(dateTime, '" + har_bas_tarih.Day.ToString() + "-" + har_bas_tarih.Month.ToString() + "-" + har_bas_tarih.Year.ToString() + " ', 103)) ";
            sqlsrg1 += "AND (DATE_ <= CONVERT(dateTime, '" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + " ', 103)) ) ";



            sqlsrg1 += "FROM LG_" + sirketno + "_ITEMS AS M1 WHERE CARDTYPE IN (1,2,3,4,10,11,12,13) AND CODE LIKE '" + tirnak_kacir(malkod) + "' ";

            double giris = 0;
            double cikis = 0;

            try
            {
                giris = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg, false));
            }
            catch
            {
                giris = 0;
            }

            try
            {
                cikis = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg1, false));
            }
            catch
            {
                cikis = 0;
            }



            return (giris + cikis);
        }
        #endregion

        #region Siparis Verilen Toplam Anabrm Firma
        /// <summary>
        /// Returns the total ordered quantity on ORFLINE lines with TRCODE 2 dated within the
        /// range, for the item pattern. It scales by UINFO2/UINFO1 like the stock queries, without
        /// a sign factor.
        /// </summary>
        public static double siparis_verilen_getir_toplam_anabrm_firma(string malkod, string sirketno, string donemno, DateTime har_bas_tarih, DateTime har_bit_tarih)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            string sqlsrg;
            sqlsrg = "";


            sqlsrg += "SELECT ";


            sqlsrg += "[Verilen Siparis Miktar]=(SELECT SUM(NULLIF(AMOUNT,0) * (NULLIF(UINFO2,0)/NULLIF(UINFO1,0))) ";
            sqlsrg += " FROM LG_" + sirketno + "_" + donemno + "_ORFLINE  WHERE TRCODE=2 AND ";


            // The text is day first and read with style 104, so day 5 of month 3 gives '5-3-'
            // followed by the year.
            sqlsrg += "DATE_>= CONVERT(datetime,'" + har_bas_tarih.Day.ToString() + "-" + har_bas_tarih.Month.ToString() + "-" + har_bas_tarih.Year.ToString() + "',104) AND ";
            sqlsrg += " DATE_<=CONVERT(datetime,'" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + "',104)  AND STOCKREF=M1.LOGICALREF ) ";

           

            // There is no CARDTYPE condition here, unlike the stock queries, so any item card
            // matching the pattern counts.
            sqlsrg += " FROM LG_" + sirketno + "_ITEMS AS M1 WHERE  CODE LIKE '" + tirnak_kacir(malkod) + "' ";

            double giris = 0;

            try
            {
                giris = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg, false));
            }
            catch
            {
                giris = 0;
            }



            return (giris);
        }
        #endregion

        #region Siparis Verilen Bekleyen Anabrm Firma
        /// <summary>
        /// Returns the open quantity of TRCODE 2 order lines: (AMOUNT − SHIPPEDAMOUNT) ×
        /// UINFO2/UINFO1. AMOUNT 10 with SHIPPEDAMOUNT 4 and a ratio of 1 adds 6.
        /// </summary>
        public static double siparis_verilen_getir_bekleyen_anabrm_firma(string malkod, string sirketno, string donemno, DateTime har_bas_tarih, DateTime har_bit_tarih)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            string sqlsrg;
            sqlsrg = "";


            sqlsrg += "SELECT ";


            // AMOUNT is not wrapped in NULLIF here, so a fully shipped line adds 0 instead of
            // dropping out.
            sqlsrg += "[Verilen Siparis Miktar]=(SELECT SUM( (AMOUNT-SHIPPEDAMOUNT) * (NULLIF(UINFO2,0)/NULLIF(UINFO1,0))) ";
            sqlsrg += " FROM LG_" + sirketno + "_" + donemno + "_ORFLINE  WHERE TRCODE=2 AND ";


            sqlsrg += "DATE_>= CONVERT(datetime,'" + har_bas_tarih.Day.ToString() + "-" + har_bas_tarih.Month.ToString() + "-" + har_bas_tarih.Year.ToString() + "',104) AND ";
            sqlsrg += " DATE_<=CONVERT(datetime,'" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + "',104)  AND STOCKREF=M1.LOGICALREF ) ";



            sqlsrg += " FROM LG_" + sirketno + "_ITEMS AS M1 WHERE  CODE LIKE '" + tirnak_kacir(malkod) + "' ";

            double giris = 0;

            try
            {
                giris = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg, false));
            }
            catch
            {
                giris = 0;
            }



            return (giris);
        }
        #endregion

        #region Siparis Verilen Toplam Net Tl Firma
        /// <summary>
        /// Returns the summed VATMATRAH of TRCODE 2 order lines in the range for the item pattern.
        /// </summary>
        public static double siparis_verilen_getir_toplam_nettl_firma(string malkod, string sirketno, string donemno, DateTime har_bas_tarih, DateTime har_bit_tarih)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            string sqlsrg;
            sqlsrg = "";


            sqlsrg += "SELECT ";


            sqlsrg += "[Verilen Siparis Miktar]=(SELECT SUM(VATMATRAH) ";
            sqlsrg += " FROM LG_" + sirketno + "_" + donemno + "_ORFLINE  WHERE TRCODE=2 AND ";


            sqlsrg += "DATE_>= CONVERT(datetime,'" + har_bas_tarih.Day.ToString() + "-" + har_bas_tarih.Month.ToString() + "-" + har_bas_tarih.Year.ToString() + "',104) AND ";
            sqlsrg += " DATE_<=CONVERT(datetime,'" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + "',104)  AND STOCKREF=M1.LOGICALREF ) ";



            sqlsrg += " FROM LG_" + sirketno + "_ITEMS AS M1 WHERE  CODE LIKE '" + tirnak_kacir(malkod) + "' ";

            double giris = 0;

            try
            {
                giris = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg, false));
            }
            catch
            {
                giris = 0;
            }



            return (giris);
        }
        #endregion

        #region Siparis Verilen Bekleyen Net Tl Firma
        /// <summary>
        /// Returns the open value of TRCODE 2 order lines: VATMATRAH minus the share of the shipped
        /// quantity, VATMATRAH/AMOUNT × SHIPPEDAMOUNT. A line worth 1000 for 10 units with 4
        /// shipped leaves 600.
        /// </summary>
        public static double siparis_verilen_getir_bekleyen_nettl_firma(string malkod, string sirketno, string donemno, DateTime har_bas_tarih, DateTime har_bit_tarih)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            string sqlsrg;
            sqlsrg = "";


            sqlsrg += "SELECT ";


            // NULLIF drops lines with a zero value or a zero AMOUNT from the SUM instead of
            // dividing by zero.
            sqlsrg += "[Verilen Siparis Miktar]=(SELECT SUM(NULLIF(VATMATRAH,0)-(NULLIF(VATMATRAH,0)/NULLIF(AMOUNT,0)*SHIPPEDAMOUNT)) ";
            sqlsrg += " FROM LG_" + sirketno + "_" + donemno + "_ORFLINE  WHERE TRCODE=2 AND ";


            sqlsrg += "DATE_>= CONVERT(datetime,'" + har_bas_tarih.Day.ToString() + "-" + har_bas_tarih.Month.ToString() + "-" + har_bas_tarih.Year.ToString() + "',104) AND ";
            sqlsrg += " DATE_<=CONVERT(datetime,'" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + "',104)  AND STOCKREF=M1.LOGICALREF ) ";



            sqlsrg += " FROM LG_" + sirketno + "_ITEMS AS M1 WHERE  CODE LIKE '" + tirnak_kacir(malkod) + "' ";

            double giris = 0;

            try
            {
                giris = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg, false));
            }
            catch
            {
                giris = 0;
            }



            return (giris);
        }
        #endregion

        #region Siparis Alinan Toplam Anabrm Firma
        /// <summary>
        /// Same as the TRCODE 2 total quantity, but over order lines with TRCODE 1.
        /// </summary>
        public static double siparis_alinan_getir_toplam_anabrm_firma(string malkod, string sirketno, string donemno, DateTime har_bas_tarih, DateTime har_bit_tarih)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            string sqlsrg;
            sqlsrg = "";


            sqlsrg += "SELECT ";


            sqlsrg += "[Verilen Siparis Miktar]=(SELECT SUM(NULLIF(AMOUNT,0) * (NULLIF(UINFO2,0)/NULLIF(UINFO1,0))) ";
            sqlsrg += " FROM LG_" + sirketno + "_" + donemno + "_ORFLINE  WHERE TRCODE=1 AND ";


            sqlsrg += "DATE_>= CONVERT(datetime,'" + har_bas_tarih.Day.ToString() + "-" + har_bas_tarih.Month.ToString() + "-" + har_bas_tarih.Year.ToString() + "',104) AND ";
            sqlsrg += " DATE_<=CONVERT(datetime,'" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + "',104)  AND STOCKREF=M1.LOGICALREF ) ";



            sqlsrg += " FROM LG_" + sirketno + "_ITEMS AS M1 WHERE  CODE LIKE '" + tirnak_kacir(malkod) + "' ";

            double giris = 0;

            try
            {
                giris = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg, false));
            }
            catch
            {
                giris = 0;
            }



            return (giris);
        }
        #endregion

        #region Siparis Alinan Bekleyen Anabrm Firma
        /// <summary>
        /// Open quantity of TRCODE 1 order lines, computed as for TRCODE 2: AMOUNT 10 with 4
        /// shipped adds 6 at a ratio of 1.
        /// </summary>
        public static double siparis_alinan_getir_bekleyen_anabrm_firma(string malkod, string sirketno, string donemno, DateTime har_bas_tarih, DateTime har_bit_tarih)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            string sqlsrg;
            sqlsrg = "";


            sqlsrg += "SELECT ";


            sqlsrg += "[Verilen Siparis Miktar]=(SELECT SUM( (AMOUNT-SHIPPEDAMOUNT) * (NULLIF(UINFO2,0)/NULLIF(UINFO1,0))) ";
            sqlsrg += " FROM LG_" + sirketno + "_" + donemno + "_ORFLINE  WHERE TRCODE=1 AND ";


            sqlsrg += "DATE_>= CONVERT(datetime,'" + har_bas_tarih.Day.ToString() + "-" + har_bas_tarih.Month.ToString() + "-" + har_bas_tarih.Year.ToString() + "',104) AND ";
            sqlsrg += " DATE_<=CONVERT(datetime,'" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + "',104)  AND STOCKREF=M1.LOGICALREF ) ";



            sqlsrg += " FROM LG_" + sirketno + "_ITEMS AS M1 WHERE  CODE LIKE '" + tirnak_kacir(malkod) + "' ";

            double giris = 0;

            try
            {
                giris = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg, false));
            }
            catch
            {
                giris = 0;
            }



            return (giris);
        }
        #endregion

        #region Siparis Alinan Toplam Net Tl Firma
        /// <summary>
        /// Summed VATMATRAH of TRCODE 1 order lines in the range.
        /// </summary>
        public static double siparis_alinan_getir_toplam_nettl_firma(string malkod, string sirketno, string donemno, DateTime har_bas_tarih, DateTime har_bit_tarih)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            string sqlsrg;
            sqlsrg = "";


            sqlsrg += "SELECT ";


            sqlsrg += "[Verilen Siparis Miktar]=(SELECT SUM(VATMATRAH) ";
            sqlsrg += " FROM LG_" + sirketno + "_" + donemno + "_ORFLINE  WHERE TRCODE=1 AND ";


            sqlsrg += "DATE_>= CONVERT(datetime,'" + har_bas_tarih.Day.ToString() + "-" + har_bas_tarih.Month.ToString() + "-" + har_bas_tarih.Year.ToString() + "',104) AND ";
            sqlsrg += " DATE_<=CONVERT(datetime,'" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + "',104)  AND STOCKREF=M1.LOGICALREF ) ";



            sqlsrg += " FROM LG_" + sirketno + "_ITEMS AS M1 WHERE  CODE LIKE '" + tirnak_kacir(malkod) + "' ";

            double giris = 0;

            try
            {
                giris = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg, false));
            }
            catch
            {
                giris = 0;
            }



            return (giris);
        }
        #endregion

        #region Siparis Alinan Bekleyen Net Tl Firma
        /// <summary>
        /// Open value of TRCODE 1 order lines, with the same formula as the TRCODE 2 version.
        /// </summary>
        public static double siparis_alinan_getir_bekleyen_nettl_firma(string malkod, string sirketno, string donemno, DateTime har_bas_tarih, DateTime har_bit_tarih)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();

            string sqlsrg;
            sqlsrg = "";


            sqlsrg += "SELECT ";


            sqlsrg += "[Verilen Siparis Miktar]=(SELECT SUM(NULLIF(VATMATRAH,0)-(NULLIF(VATMATRAH,0)/NULLIF(AMOUNT,0)*SHIPPEDAMOUNT)) ";
            sqlsrg += " FROM LG_" + sirketno + "_" + donemno + "_ORFLINE  WHERE TRCODE=1 AND ";


            sqlsrg += "DATE_>= CONVERT(datetime,'" + har_bas_tarih.Day.ToString() + "-" + har_bas_tarih.Month.ToString() + "-" + har_bas_tarih.Year.ToString() + "',104) AND ";
            sqlsrg += " DATE_<=CONVERT(datetime,'" + har_bit_tarih.Day.ToString() + "-" + har_bit_tarih.Month.ToString() + "-" + har_bit_tarih.Year.ToString() + "',104)  AND STOCKREF=M1.LOGICALREF ) ";



            sqlsrg += " FROM LG_" + sirketno + "_ITEMS AS M1 WHERE  CODE LIKE '" + tirnak_kacir(malkod) + "' ";

            double giris = 0;

            try
            {
                giris = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu(sqlsrg, false));
            }
            catch
            {
                giris = 0;
            }



            return (giris);
        }
        #endregion

        #region Fatura Toplam Kg Getir
        /// <summary>
        /// Returns the total weight of the stock lines on invoices with TRCODE faturatur and
        /// FICHENO LIKE faturano. SQL gives one weight per line, and the rows are added up here.
        /// </summary>
        public static double FaturaToplamKgGetir(string sirketno, string donemno, string faturano, string faturatur)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);
            // faturatur goes after TRCODE = as a single value. A validated list with a comma still
            // reaches SQL as invalid syntax: the error is shown and the result is 0.
            faturatur = sayi_listesi_dogrula(faturatur);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();


            string sqlsrg;
            sqlsrg = "";

            double sonuc = 0;

            sqlsrg = "";

            sqlsrg += "SELECT (SELECT  CASE WHEN (SELECT SPECODE FROM LG_"+sirketno+"_ITEMS WHERE LOGICALREF=ST.STOCKREF  ) LIKE'02%' THEN ";
            sqlsrg += " ( (AMOUNT) * (NULLIF(UINFO2,0)/NULLIF(UINFO1,0))) * (SELECT TOP 1 CONVFACT1*CONVFACT2 ";
            sqlsrg += " FROM LG_" + sirketno + "_ITMUNITA WITH(NOLOCK)WHERE LINENR=2 AND ITEMREF=ST.STOCKREF)*(SELECT WEIGHT FROM LG_" + sirketno + "_ITMUNITA WHERE LINENR=2 AND";
            sqlsrg += "  ITEMREF=ST.STOCKREF ) ELSE ( (AMOUNT) * (NULLIF(UINFO2,0)/NULLIF(UINFO1,0)))*(SELECT WEIGHT FROM LG_" + sirketno + "_ITMUNITA WHERE LINENR=1 AND ITEMREF=ST.STOCKREF ) END)";
            // faturano is a LIKE pattern, so "A%" adds up the lines of every matching invoice of
            // that type.
            sqlsrg += " FROM LG_" + sirketno + "_" + donemno + "_STLINE ST WHERE INVOICEREF IN (SELECT LOGICALREF FROM LG_" + sirketno + "_" + donemno + "_INVOICE WHERE TRCODE=" + faturatur + " AND FICHENO LIKE'" + tirnak_kacir(faturano) + "')";




            DataTable tablo;


            tablo = new DataTable();

            try
            {
                // A failing query is shown and leaves the table empty, so the result is 0.
                data_table_islem.data_tablo_doldur_sql_d_source_met(tablo, sqlsrg);
            }
            catch { }


            int i = 0;

            // There is one row per stock line. Rows whose value fails conversion, such as a NULL
            // from a zero UINFO, are skipped.
            while (i < tablo.Rows.Count)
            {
                try
                {

                    sonuc += Convert.ToDouble(tablo.Rows[i][0].ToString());

                }
                catch { }


                i++;
            }

           


            return sonuc;
        }
        #endregion

        #region Fatura Toplam Birime Bagli Net Kg Getir
        /// <summary>
        /// Returns the total net weight of invoice lines: AMOUNT times the WEIGHT of the unit row
        /// whose UNITLINEREF equals the line's UOMREF, with no UINFO ratio. AMOUNT 3 with weight
        /// 2.5 adds 7.5. Lines with LINETYPE 2 or 4 are excluded.
        /// </summary>
        public static double FaturaToplamKgGetirBirimeBagliNetKg(string sirketno, string donemno, string faturano, string faturatur)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);
            // faturatur is placed after TRCODE= as a single value, as in FaturaToplamKgGetir.
            faturatur = sayi_listesi_dogrula(faturatur);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();


            string sqlsrg;
            sqlsrg = "";

            double sonuc = 0;

            sqlsrg = "";

            // The weight is taken from the unit the line was entered in, so no conversion factor
            // is applied.
            sqlsrg += "SELECT  ( (AMOUNT) *  (SELECT  WEIGHT  FROM LG_" + sirketno + "_ITMUNITA WHERE ITEMREF =ST.STOCKREF AND UNITLINEREF=ST.UOMREF)  )  ";
            
            sqlsrg += " FROM LG_" + sirketno + "_" + donemno + "_STLINE ST WHERE LINETYPE NOT IN (2,4)  AND INVOICEREF IN (SELECT LOGICALREF FROM LG_" + sirketno + "_" + donemno + "_INVOICE WHERE TRCODE=" + faturatur + " AND FICHENO LIKE'" + tirnak_kacir(faturano) + "') ";




            DataTable tablo;


            tablo = new DataTable();

            try
            {
                data_table_islem.data_tablo_doldur_sql_d_source_met(tablo, sqlsrg);
            }
            catch { }


            int i = 0;

            while (i < tablo.Rows.Count)
            {
                try
                {

                    sonuc += Convert.ToDouble(tablo.Rows[i][0].ToString());

                }
                catch { }


                i++;
            }



            return sonuc;
        }
        #endregion

        #region Fatura Toplam Birime Bagli Brut Kg Getir
        /// <summary>
        /// Same as the net weight version, but uses GROSSWEIGHT of the line's unit row.
        /// </summary>
        public static double FaturaToplamKgGetirBirimeBagliBrutKg(string sirketno, string donemno, string faturano, string faturatur)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);
            faturatur = sayi_listesi_dogrula(faturatur);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();


            string sqlsrg;
            sqlsrg = "";

            double sonuc = 0;

            sqlsrg = "";

            sqlsrg += "SELECT  ( (AMOUNT) *  (SELECT  GROSSWEIGHT  FROM LG_" + sirketno + "_ITMUNITA WHERE ITEMREF =ST.STOCKREF AND UNITLINEREF=ST.UOMREF)  )  ";

            sqlsrg += " FROM LG_" + sirketno + "_" + donemno + "_STLINE ST WHERE LINETYPE NOT IN (2,4)  AND INVOICEREF IN (SELECT LOGICALREF FROM LG_" + sirketno + "_" + donemno + "_INVOICE WHERE TRCODE=" + faturatur + " AND FICHENO LIKE'" + tirnak_kacir(faturano) + "') ";




            DataTable tablo;


            tablo = new DataTable();

            try
            {
                data_table_islem.data_tablo_doldur_sql_d_source_met(tablo, sqlsrg);
            }
            catch { }


            int i = 0;

            while (i < tablo.Rows.Count)
            {
                try
                {

                    sonuc += Convert.ToDouble(tablo.Rows[i][0].ToString());

                }
                catch { }


                i++;
            }



            return sonuc;
        }
        #endregion


        #region Fatura Toplam Birime Bagli Brut Hacim Getir
        /// <summary>
        /// Adds AMOUNT × GROSSVOLUME of the line's unit row over the matching invoices.
        /// </summary>
        public static double FaturaToplamHacimGetirBirimeBagliBrutHacim(string sirketno, string donemno, string faturano, string faturatur)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);
            faturatur = sayi_listesi_dogrula(faturatur);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();


            string sqlsrg;
            sqlsrg = "";

            double sonuc = 0;

            sqlsrg = "";

            sqlsrg += "SELECT  ( (AMOUNT) *  (SELECT  GROSSVOLUME  FROM LG_" + sirketno + "_ITMUNITA WHERE ITEMREF =ST.STOCKREF AND UNITLINEREF=ST.UOMREF)  )  ";

            sqlsrg += " FROM LG_" + sirketno + "_" + donemno + "_STLINE ST WHERE LINETYPE NOT IN (2,4)  AND INVOICEREF IN (SELECT LOGICALREF FROM LG_" + sirketno + "_" + donemno + "_INVOICE WHERE TRCODE=" + faturatur + " AND FICHENO LIKE'" + tirnak_kacir(faturano) + "') ";




            DataTable tablo;


            tablo = new DataTable();

            try
            {
                data_table_islem.data_tablo_doldur_sql_d_source_met(tablo, sqlsrg);
            }
            catch { }


            int i = 0;

            while (i < tablo.Rows.Count)
            {
                try
                {

                    sonuc += Convert.ToDouble(tablo.Rows[i][0].ToString());

                }
                catch { }


                i++;
            }



            return sonuc;
        }
        #endregion

        #region Fatura Toplam Birime Bagli Net Hacim Getir
        /// <summary>
        /// Adds AMOUNT × VOLUME_ of the line's unit row over the matching invoices.
        /// </summary>
        public static double FaturaToplamHacimGetirBirimeBagliNetHacim(string sirketno, string donemno, string faturano, string faturatur)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);
            faturatur = sayi_listesi_dogrula(faturatur);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();


            string sqlsrg;
            sqlsrg = "";

            double sonuc = 0;

            sqlsrg = "";

            sqlsrg += "SELECT  ( (AMOUNT) *  (SELECT  VOLUME_  FROM LG_" + sirketno + "_ITMUNITA WHERE ITEMREF =ST.STOCKREF AND UNITLINEREF=ST.UOMREF)  )  ";

            sqlsrg += " FROM LG_" + sirketno + "_" + donemno + "_STLINE ST WHERE LINETYPE NOT IN (2,4)  AND INVOICEREF IN (SELECT LOGICALREF FROM LG_" + sirketno + "_" + donemno + "_INVOICE WHERE TRCODE=" + faturatur + " AND FICHENO LIKE'" + tirnak_kacir(faturano) + "') ";




            DataTable tablo;


            tablo = new DataTable();

            try
            {
                data_table_islem.data_tablo_doldur_sql_d_source_met(tablo, sqlsrg);
            }
            catch { }


            int i = 0;

            while (i < tablo.Rows.Count)
            {
                try
                {

                    sonuc += Convert.ToDouble(tablo.Rows[i][0].ToString());

                }
                catch { }


                i++;
            }



            return sonuc;
        }
        #endregion

        #region Siparis Toplam Kg Getir
        /// <summary>
        /// Uses the same weight formula as FaturaToplamKgGetir, but over ORFLINE lines linked
        /// through ORDFICHEREF to ORFICHE documents with TRCODE siparistur and FICHENO LIKE
        /// faturano.
        /// </summary>
        public static double SiparisToplamKgGetir(string sirketno, string donemno, string faturano, string siparistur)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);
            siparistur = sayi_listesi_dogrula(siparistur);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();


            string sqlsrg;
            sqlsrg = "";

            double sonuc = 0;

            sqlsrg = "";

            sqlsrg += "SELECT (SELECT  CASE WHEN (SELECT SPECODE FROM LG_" + sirketno + "_ITEMS WHERE LOGICALREF=ST.STOCKREF  ) LIKE'02%' THEN ";
            sqlsrg += " ( (AMOUNT) * (NULLIF(UINFO2,0)/NULLIF(UINFO1,0))) * (SELECT TOP 1 CONVFACT1*CONVFACT2 ";
            sqlsrg += " FROM LG_" + sirketno + "_ITMUNITA WITH(NOLOCK)WHERE LINENR=2 AND ITEMREF=ST.STOCKREF)*(SELECT WEIGHT FROM LG_" + sirketno + "_ITMUNITA WHERE LINENR=2 AND";
            sqlsrg += "  ITEMREF=ST.STOCKREF ) ELSE ( (AMOUNT) * (NULLIF(UINFO2,0)/NULLIF(UINFO1,0)))*(SELECT WEIGHT FROM LG_" + sirketno + "_ITMUNITA WHERE LINENR=1 AND ITEMREF=ST.STOCKREF ) END)";
            // Order lines are joined to their document by ORDFICHEREF, not INVOICEREF.
            sqlsrg += " FROM LG_" + sirketno + "_" + donemno + "_ORFLINE ST WHERE ORDFICHEREF IN (SELECT LOGICALREF FROM LG_" + sirketno + "_" + donemno + "_ORFICHE WHERE TRCODE=" + siparistur + " AND FICHENO LIKE'" + tirnak_kacir(faturano) + "')";




            DataTable tablo;


            tablo = new DataTable();

            try
            {
                data_table_islem.data_tablo_doldur_sql_d_source_met(tablo, sqlsrg);
            }
            catch { }


            int i = 0;

            while (i < tablo.Rows.Count)
            {
                try
                {

                    sonuc += Convert.ToDouble(tablo.Rows[i][0].ToString());

                }
                catch { }


                i++;
            }



            return sonuc;
        }
        #endregion

        #region İrsaliye Toplam Kg Getir
        /// <summary>
        /// Uses the same weight formula over STLINE lines linked through STFICHEREF to STFICHE
        /// documents with TRCODE irsaliyetur and FICHENO LIKE irsaliyeno.
        /// </summary>
        public static double IrsaliyeToplamKgGetir(string sirketno, string donemno, string irsaliyeno, string irsaliyetur)
        {
            sirketno = tablo_no_dogrula(sirketno);
            donemno = tablo_no_dogrula(donemno);
            irsaliyetur = sayi_listesi_dogrula(irsaliyetur);

            if (mytype_logo.SqlBaglanti.State.ToString() == "Closed")
                mytype_logo.SqlBaglanti.Open();


            string sqlsrg;
            sqlsrg = "";

            double sonuc = 0;

            sqlsrg = "";

            sqlsrg += "SELECT (SELECT  CASE WHEN (SELECT SPECODE FROM LG_" + sirketno + "_ITEMS WHERE LOGICALREF=ST.STOCKREF  ) LIKE'02%' THEN ";
            sqlsrg += " ( (AMOUNT) * (NULLIF(UINFO2,0)/NULLIF(UINFO1,0))) * (SELECT TOP 1 CONVFACT1*CONVFACT2 ";
            sqlsrg += " FROM LG_" + sirketno + "_ITMUNITA WITH(NOLOCK)WHERE LINENR=2 AND ITEMREF=ST.STOCKREF)*(SELECT WEIGHT FROM LG_" + sirketno + "_ITMUNITA WHERE LINENR=2 AND";
            sqlsrg += "  ITEMREF=ST.STOCKREF ) ELSE ( (AMOUNT) * (NULLIF(UINFO2,0)/NULLIF(UINFO1,0)))*(SELECT WEIGHT FROM LG_" + sirketno + "_ITMUNITA WHERE LINENR=1 AND ITEMREF=ST.STOCKREF ) END)";
            // Lines are selected by STFICHEREF, so only lines of the matching STFICHE documents
            // count.
            sqlsrg += " FROM LG_" + sirketno + "_" + donemno + "_STLINE ST WHERE STFICHEREF IN (SELECT LOGICALREF FROM LG_" + sirketno + "_" + donemno + "_STFICHE WHERE TRCODE=" + irsaliyetur + " AND FICHENO LIKE'" + tirnak_kacir(irsaliyeno) + "')";




            DataTable tablo;


            tablo = new DataTable();

            try
            {
                data_table_islem.data_tablo_doldur_sql_d_source_met(tablo, sqlsrg);
            }
            catch { }


            int i = 0;

            while (i < tablo.Rows.Count)
            {
                try
                {

                    sonuc += Convert.ToDouble(tablo.Rows[i][0].ToString());

                }
                catch { }


                i++;
            }



            return sonuc;
        }
        #endregion

        #region Fiyat Getir
        /// <summary>
        /// Per-unit sales price with VAT removed. A customer-specific list entry valid on tarih is
        /// tried first, then an entry of any customer valid on tarih. The price is divided by the
        /// conversion factor of the list's unit.
        /// </summary>
        public static double SatisFiyatiGetir(DateTime tarih,string carikod,string urunkod)
        {
            double sonuc = 0;

            // sonuc starts at 0, so this first lookup always runs.
            if (sonuc == 0)
            {
                try
                {
                    // Picks a PRCLIST row with PTYPE 2 and ACTIVE 0, valid on tarih, whose
                    // CLIENTCODE matches carikod. When INCVAT is 1, the price is divided by 1.01,
                    // 1.08 or 1.18 for item VAT 1, 8 or 18, and by 1 for any other rate. A price
                    // of 118 at VAT 18 with a list unit factor of 12 gives 118/1.18/12 ≈ 8.33. TOP
                    // 1 has no ORDER BY, so among several valid rows the one chosen is not
                    // defined.
                    sonuc = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu("SELECT TOP 1 (CASE WHEN INCVAT=1 THEN ((PRICE/ (CASE   (SELECT VAT FROM LG_" + mytype_logo.Sirketno + "_ITEMS WHERE CODE LIKE '" + tirnak_kacir(urunkod) + "') WHEN 1 THEN 1.01 WHEN 8 THEN 1.08 WHEN 18 THEN 1.18 ELSE 1 END))) ELSE PRICE END )/(SELECT CONVFACT1*CONVFACT2 FROM LG_" + mytype_logo.Sirketno + "_ITMUNITA WHERE UNITLINEREF=PRC.UOMREF AND ITEMREF=PRC.CARDREF)  FROM LG_" + mytype_logo.Sirketno + "_PRCLIST PRC WHERE (BEGDATE <= CONVERT(dateTime, '" + tarih.Day.ToString() + "-" + tarih.Month.ToString() + "-" + tarih.Year.ToString() + "', 103)) AND  (ENDDATE >= CONVERT(dateTime,  '" + tarih.Day.ToString() + "-" + tarih.Month.ToString() + "-" + tarih.Year.ToString() + "', 103)) AND PTYPE=2 AND ACTIVE=0 AND  CLIENTCODE LIKE '" + tirnak_kacir(carikod) + "' AND CARDREF IN (SELECT LOGICALREF FROM LG_" + mytype_logo.Sirketno + "_ITEMS WHERE CODE LIKE '" + tirnak_kacir(urunkod) + "')",false));
                }
                catch
                { }
            }

            // The fallback runs when the first lookup failed or found nothing. A failing or empty
            // result leaves 0.
            if (sonuc == 0)
            {
                try
                {
                    // Uses the same formula without the CLIENTCODE condition. A first price of
                    // exactly 0 also leads here, since it cannot be told apart from no result.
                    sonuc = Convert.ToDouble(sqlsorgularım_logo.sqloku_sorgu("SELECT TOP 1 (CASE WHEN INCVAT=1 THEN ((PRICE/ (CASE  (SELECT VAT FROM LG_" + mytype_logo.Sirketno + "_ITEMS WHERE CODE LIKE '" + tirnak_kacir(urunkod) + "')  WHEN 1 THEN 1.01 WHEN 8 THEN 1.08 WHEN 18 THEN 1.18 ELSE 1 END))) ELSE PRICE END )/(SELECT CONVFACT1*CONVFACT2 FROM LG_" + mytype_logo.Sirketno + "_ITMUNITA WHERE UNITLINEREF=PRC.UOMREF AND ITEMREF=PRC.CARDREF)  FROM LG_"+mytype_logo.Sirketno+"_PRCLIST PRC WHERE (BEGDATE <= CONVERT(dateTime, '" + tarih.Day.ToString() + "-" + tarih.Month.ToString() + "-" + tarih.Year.ToString() + "', 103)) AND  (ENDDATE >= CONVERT(dateTime,  '" + tarih.Day.ToString() + "-" + tarih.Month.ToString() + "-" + tarih.Year.ToString() + "', 103)) AND PTYPE=2 AND ACTIVE=0 AND  CARDREF IN (SELECT LOGICALREF FROM LG_" + mytype_logo.Sirketno + "_ITEMS WHERE CODE LIKE '" + tirnak_kacir(urunkod) + "')", false));
                }
                catch
                { }
            }

            return sonuc;
        }
        #endregion

        /// <summary>
        /// Doubles every single quote so the value stays inside its SQL string literal: AB'C
        /// becomes AB''C. LIKE wildcards are left as they are. null is returned as null and reads
        /// as empty text when concatenated, but callers compare with "", so a null bound still adds
        /// its filter.
        /// </summary>
        private static string tirnak_kacir(string deger)
        {
            if (deger == null)
                return deger;

            return deger.Replace("'", "''");
        }

        /// <summary>
        /// Checks a comma-separated list of whole numbers and returns it unchanged, spaces
        /// included. "1, 3,-2" passes. "1,,3", "1.5" or "1 3" throw a FormatException that carries
        /// the whole list. Null and an empty string are returned as they are.
        /// </summary>
        private static string sayi_listesi_dogrula(string deger)
        {
            if (string.IsNullOrEmpty(deger))
                return deger;

            foreach (string parca in deger.Split(','))
            {
                long sayi;
                // Each part is trimmed, so spaces around commas are allowed, and parsed with the
                // invariant culture, so no group separators are accepted. A value outside the long
                // range also fails.
                if (!long.TryParse(parca.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out sayi))
                    throw new FormatException("Geçersiz sayı listesi : " + deger);
            }

            return deger;
        }

        /// <summary>
        /// Accepts only the ASCII digits 0 to 9, with no sign or spaces, because the value becomes
        /// part of a table name. "001" passes, while "1_" or "-1" throw. Null and an empty string
        /// are returned as they are.
        /// </summary>
        private static string tablo_no_dogrula(string deger)
        {
            if (string.IsNullOrEmpty(deger))
                return deger;

            // The test is a character range, not char.IsDigit, so digits from other scripts are
            // rejected.
            if (!deger.All(c => c >= '0' && c <= '9'))
                throw new FormatException("Geçersiz firma / dönem numarası : " + deger);

            return deger;
        }
    }
}
