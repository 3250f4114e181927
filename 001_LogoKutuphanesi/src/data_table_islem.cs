/*
 * Fills DataTables from SQL text run on a fresh SqlConnection built from
 * mytype_logo.sqlbaglantistring, which each call opens and closes itself. The overloads differ in
 * error handling: fill errors can go to messageboxlarım_logo.hata_mesaj, be rethrown, or turn into
 * a null result.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Logo_Kutuphanesi
{
    public class data_table_islem
    {

        /// <summary>
        /// Returns a new table filled from sqlcumle. If Fill fails, the error is shown and the
        /// empty or partly filled table is still returned. A failure in Open is not caught and
        /// reaches the caller.
        /// </summary>
        public static DataTable data_tablo_doldur_sql_d_source_met(String sqlcumle)
        {
            DataTable tablo = new DataTable();
            SqlConnection conho = new SqlConnection(mytype_logo.sqlbaglantistring );
            conho.Open();
            SqlDataAdapter doldurucu = new SqlDataAdapter(sqlcumle, conho);
            // A CommandTimeout of 0 makes the query wait with no time limit.
            doldurucu.SelectCommand.CommandTimeout = 0;

            try { doldurucu.Fill(tablo); }
            catch (Exception hata) { messageboxlarım_logo.hata_mesaj(hata.ToString(), "Hata oluştu!"); doldurucu = null; }
            finally { try { doldurucu.Dispose(); } catch { doldurucu = null; } doldurucu = null; }

            try { conho.Close(); } catch { conho = null; }
            return tablo;
        }






        public static void data_tablo_doldur_sql_d_source_met(DataTable tablo, String sqlcumle)
        {
            SqlConnection conho = new SqlConnection(mytype_logo.sqlbaglantistring);
            conho.Open();
            SqlDataAdapter doldurucu = new SqlDataAdapter(sqlcumle, conho);
            doldurucu.SelectCommand.CommandTimeout = 0;
            // Clearing first stops rows from an earlier fill of the same table from piling up with
            // the new ones.
            try { tablo.Clear(); } catch { }
            try { doldurucu.Fill(tablo); }
            catch (Exception hata) { messageboxlarım_logo.hata_mesaj(hata.ToString(), "Hata oluştu!"); doldurucu = null; }
            finally { try { doldurucu.Dispose(); } catch { doldurucu = null; } doldurucu = null; }

            try { conho.Close(); } catch { conho = null; }

        }

        /// <summary>
        /// A failed Open is shown and the method returns with the table untouched. When
        /// hataengellemekapali is true, Fill errors are rethrown after the adapter is disposed and
        /// the connection closed; when false they are shown instead.
        /// </summary>
        public static void data_tablo_doldur_sql_d_source_met(DataTable tablo, String sqlcumle, bool hataengellemekapali)
        {
            SqlConnection conho = new SqlConnection(mytype_logo.sqlbaglantistring);
            try { conho.Open();}
            catch (Exception hata) { messageboxlarım_logo.hata_mesaj(hata.ToString(), "Hata oluştu!"); return; }
            
            SqlDataAdapter doldurucu = new SqlDataAdapter(sqlcumle, conho);
            doldurucu.SelectCommand.CommandTimeout = 0;
            if (hataengellemekapali == true)
            {
                
                try { tablo.Clear(); } catch { }
                try { doldurucu.Fill(tablo); } catch { doldurucu.Dispose(); conho.Close(); throw; }
                try { doldurucu.Dispose(); } catch { }
            }
            else
            {
                try { tablo.Clear(); } catch { }
                try { doldurucu.Fill(tablo); }
                catch (Exception hata) { messageboxlarım_logo.hata_mesaj(hata.ToString(), "Hata oluştu!"); doldurucu = null; }
                finally { try { doldurucu.Dispose(); } catch { doldurucu = null; } doldurucu = null; }

            }



            try { conho.Close(); } catch { conho = null; }


        }

        /// <summary>
        /// Any failure, including Open, returns null with no message. No CommandTimeout is set
        /// here, so the SqlCommand default of 30 seconds applies.
        /// </summary>
        public static DataTable DataTableDoldur(String sqlcumle)//hatayı yakalayan var olarak kalacak buda
        {
            SqlConnection conho = null;
            try
            {
                DataTable tablo = new DataTable();
                conho = new SqlConnection(mytype_logo.sqlbaglantistring);
                conho.Open();
                SqlDataAdapter doldurucu = new SqlDataAdapter(sqlcumle, conho);
                doldurucu.Fill(tablo);
                doldurucu.Dispose();
                conho.Close();
                return tablo;
            }
            catch 
            {
                if (conho != null) { conho.Close(); }
                return null;
            }
        }






    }
}
