/*
 * Wraps ADO.NET access for a Windows Forms program around connections held in static fields. The
 * setup methods build a SQL Server or Jet OLE DB connection string and store the unopened
 * connection, and the query helpers use those fields or a connection the caller passes in. Fill
 * helpers open a closed connection, run a query through a data adapter and load a DataTable, while
 * separate helpers total or compare numeric columns of a filled table. Command helpers run
 * SqlCommands on the first shared connection, and the last class builds rate upserts and price
 * updates on them, so a setup method must run before any helper that touches its field.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Text;
using System.ComponentModel;

namespace Netsis_Kutuphanesi
{
    /// <summary>
    /// Holds process-wide connection state shared by every class below; replacing a field through a
    /// setup method changes the connection all later calls use.
    /// </summary>
    public class mytype
    { public static string sqlconnect_string;
        /// <summary>
        /// Main connection used by the fill helpers without a connection parameter and by every
        /// sqlsorgularım method; it is left null until sqlbaglantiayarla runs.
        /// </summary>
        public static SqlConnection SqlBaglanti;
        public static SqlConnection SqlBaglanti2;
        public static OleDbConnection olebaglanti;
        public static bool Hata; public static string Hata_Mesaj; // set by NetOpenIslemleri.SirketAc / SirketKapat
        /// <summary>
        /// Only builds the connection and does not open it; helpers open it on first use.
        /// MultipleActiveResultSets=True lets another command run on this single shared connection
        /// while a reader is still open.
        /// </summary>
        public static void sqlbaglantiayarla(string netsissqladi, string netsissqlkullanici, string netsisVeritabani, string netsissqlsifre)
        {
            SqlBaglanti = new SqlConnection("workstation id=Evrorel;packet size=4096;user id=" + netsissqlkullanici + ";password =" + netsissqlsifre + ";data source=" + netsissqladi + ";persist security info=False;initial catalog=" + netsisVeritabani + ";MultipleActiveResultSets=True");
            // ClearAllPools drops every pooled SqlClient connection in the process, so later opens
            // log in again with the new settings instead of reusing a pooled one; errors from
            // clearing are ignored.
            try { SqlConnection.ClearAllPools(); SqlConnection.ClearPool(SqlBaglanti); }
            catch { }
            
        }

        /// <summary>
        /// Same string layout as sqlbaglantiayarla, but it fills the second field and clears only
        /// that connection's own pool, so pooled connections of the main one survive.
        /// </summary>
        public static void sqlbaglantiayarla2(string netsissqladi, string netsissqlkullanici, string netsisVeritabani, string netsissqlsifre)
        {
            SqlBaglanti2 = new SqlConnection("workstation id=Evrorel;packet size=4096;user id=" + netsissqlkullanici + ";password =" + netsissqlsifre + ";data source=" + netsissqladi + ";persist security info=False;initial catalog=" + netsisVeritabani + ";MultipleActiveResultSets=True");
            try { SqlConnection.ClearPool(SqlBaglanti2); }
            catch { }
            
        }
        /// <summary>
        /// Builds a Jet OLE DB connection for a database file; an empty password omits the database
        /// password key entirely, while any other value is appended as that key.
        /// </summary>
        public static void oledbbaglantiayarla(string veritabanıyol, string sifre)
        {
            if (sifre == "")
            {
                olebaglanti = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + veritabanıyol + ";Persist Security Info=True"); ;
            }
            else
            {
                olebaglanti = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + veritabanıyol + ";Persist Security Info=True;Jet OLEDB:Database Password=" + sifre);
            }

        }
    }   
    public enum TcikisYeriNetsis { cyStokKod, cyAnaMalGrp, cyMasrafMer, cySerbest }
    public enum TAmbarHarTurNetsis { htUretim, htDepolar, htDevir, htKonsinye, htMuhtelif }
    public class Datatable_islem
    {
        /// <summary>
        /// Runs on a connection owned by the caller and leaves it open afterwards; unlike the other
        /// SQL fill helpers it does not catch Fill errors, so they reach the caller.
        /// </summary>
        public static DataTable data_tablo_doldur_sql_d_source_sqlcon_met(string sqlcumle, SqlConnection sqlconnesne)
        {
            DataTable dtsource = new DataTable();
            // The state is compared by its enum name, so only the Closed state triggers Open; a
            // Broken connection is passed to the adapter as is.
            if (sqlconnesne.State.ToString() == "Closed") { sqlconnesne.Open(); }
            SqlDataAdapter da1 = new SqlDataAdapter(sqlcumle, sqlconnesne);
            try { dtsource.Clear(); }
            catch { }
            da1.Fill(dtsource); da1 = null;
            return dtsource;
        }
        /// <summary>
        /// Fills the caller's table in place from the main connection, so rows from an earlier fill
        /// are cleared first and columns the table already has are kept.
        /// </summary>
        public static void data_tablo_doldur_sql_d_source_met(DataTable tablo, string sqlcumle)
        {
            if (mytype.SqlBaglanti.State.ToString() == "Closed") { mytype.SqlBaglanti.Open(); }
            SqlDataAdapter da1;
            da1 = new SqlDataAdapter(sqlcumle, mytype.SqlBaglanti);
            // A timeout of zero lets the query run with no time limit instead of the default.
            da1.SelectCommand.CommandTimeout = 0;
            try { tablo.Clear(); }
            catch { }
            try
            {
                da1.Fill(tablo);
            }
            catch (Exception hata)
            {
                // On a failed Fill, da1 becomes null, so the Dispose in finally throws. Its catch
                // then closes the shared connection a second time. The error is shown and the
                // table stays cleared or partly filled.
                MessageBox.Show(hata.Message.ToString());
                da1 = null; 
                try { mytype.SqlBaglanti.Close(); } catch { }
              
    
            }
            finally
            {
                try { da1.Dispose(); }
                catch { 
                    da1 = null; 
                    mytype.SqlBaglanti.Close(); }
                da1 = null;
            }
        }
        /// <summary>
        /// Takes a prepared command, points it at the main connection and returns a new table. It
        /// does not open the connection itself; a data adapter opens a closed connection for Fill
        /// and closes it again afterwards. The caller's command is disposed in the finally block,
        /// so it cannot be reused after the call.
        /// </summary>
        public static DataTable data_tablo_doldur_sql_d_source_met(SqlCommand komut)
        {
            DataTable dtsource = new DataTable();
            komut.Connection = mytype.SqlBaglanti;
            SqlDataAdapter da1 = new SqlDataAdapter(komut);
            da1.SelectCommand.CommandTimeout = 0;
            try { dtsource.Clear(); }
            catch { }

            try
            {
                da1.Fill(dtsource);
            }
            catch (Exception hata)
            {
                MessageBox.Show(hata.Message.ToString());
                // After a failed Fill an empty or partly filled table is still returned, so
                // callers cannot tell an error from an empty result except by the message box.
                da1 = null; 
            }
            finally
            {
                try { da1.Dispose(); }
                catch { 
                    da1 = null; 
                }
                da1 = null;
                try { komut.Dispose();
                komut = null; }
                catch { }
            }
            return dtsource;
        }
        /// <summary>
        /// Fills like data_tablo_doldur_sql_d_source_met and then re-decodes every string cell of
        /// the table.
        /// </summary>
        public static void data_tablo_doldur_sql_d_source_met_NetsisTurkceSorunu(DataTable tablo, string sqlcumle)
        {
            if (mytype.SqlBaglanti.State.ToString() == "Closed") { mytype.SqlBaglanti.Open(); }
            SqlDataAdapter da1;
            da1 = new SqlDataAdapter(sqlcumle, mytype.SqlBaglanti);
            da1.SelectCommand.CommandTimeout = 0;
            try { tablo.Clear(); }
            catch { }
            try
            {
                da1.Fill(tablo);
            }
            catch (Exception hata)
            {
                MessageBox.Show(hata.Message.ToString());
                da1 = null;
                try { mytype.SqlBaglanti.Close(); }
                catch { }
            }
            finally
            {
                try
                {
                    da1.Dispose();
                    // The string conversion runs inside finally, so it also runs over whatever
                    // rows a failed Fill left behind.
                    for (int s = 0; s < tablo.Columns.Count; s++)
                    {
                        if (tablo.Columns[s].DataType == System.Type.GetType("System.String"))
                        {
                            for (int x = 0; x < tablo.Rows.Count; x++)
                            {
                                // Each string is turned back into code page 1252 bytes and decoded
                                // with the runtime's default code page. For example, on a machine
                                // whose default is code page 1254, a cell read as 'þ' (byte 0xFE
                                // in 1252) becomes 'ş', the character 0xFE stands for in 1254.
                                // Cells that cannot be written back are skipped.
                                try { tablo.Rows[x][s] = System.Text.Encoding.Default.GetString(System.Text.Encoding.GetEncoding(1252).GetBytes(tablo.Rows[x][s].ToString())); }
                                catch { }
                            }
                        }

                    }
                }
                catch
                {
                    da1 = null; 
                    mytype.SqlBaglanti.Close();
                }
                da1 = null;
            }
        }
        // OleDbDataAdapter ile veritabanı cümle ile çalıştırıp datatable'yi ilgili sorgu ile doldurmak amaçlı yazıldı
        public static void data_table_doldur_ole_d_source_met(DataTable dttable, string olequerycumle)
        {
            // The shared Jet connection is opened here and left open after the fill.
            if (mytype.olebaglanti.State.ToString() == "Closed") { mytype.olebaglanti.Open(); } //kapalı ise açıyoruz
            OleDbDataAdapter da1 = new OleDbDataAdapter(olequerycumle, mytype.olebaglanti); //dataadapter komut ve bağlantı construct tanımı
            try { dttable.Clear(); } catch { }
            // Fill errors are not caught here and reach the caller.
            da1.Fill(dttable);
            da1 = null;
        }
        /// <summary>
        /// The transaction must belong to sqlconnesne; the select is enlisted in it so the rows
        /// read include changes made earlier in that same transaction.
        /// </summary>
        [Description("Datatable Sql Bağlantı ve Sorgusu ile ttransaction kullanarak doldurma")]
        public static void data_tablo_doldur_sql_d_source_sqlcon_transaction(DataTable tablo, string sqlcumle, SqlConnection sqlconnesne, SqlTransaction trans)
        {
            if (sqlconnesne.State.ToString() == "Closed") { sqlconnesne.Open(); }
            SqlDataAdapter da1 = new SqlDataAdapter(sqlcumle, sqlconnesne); //dataadapter komut ve bağlantı construct tanımı
                da1.SelectCommand.Transaction = trans;
            try { tablo.Clear(); }
            catch (Exception hata) { MessageBox.Show(hata.Message, "DataTable Fill SqlConnection and SqlTransaction class"); }
            da1.Fill(tablo);
            da1 = null;
        }
        //DataTable'ın sütün değerlerini topluyoru geriye double bir değer döndür.
        //doubleparse sorunu nedeniyle try-cath ile korudum
        public static double datatable_sutun_alttopla(DataTable datatablo, int sutun_index)
        {
            double altoptop = 0;
            for (int ix = 0; ix < datatablo.Rows.Count; ix++)
            {
                try { altoptop = altoptop + System.Convert.ToDouble(datatablo.Rows[ix][sutun_index].ToString()); }
                catch { }
            }
            return altoptop;
        }
        //DataTable'ın iki sütün değerlerini çarpıp toplar geriye double bir değer döndür.
        //doubleparse ve oluşacak 0 ve boşluk değer nedeniyle catch tanımı ile korudum
        public static double datatable_iki_sutun_carp_alttopla(DataTable datatablo, int sutun_index1, int sutun_index2)
        {
            double altoptop=0;
            for (int i = 0; i < datatablo.Rows.Count; i++)
            {
                try { altoptop = altoptop + (System.Convert.ToDouble(datatablo.Rows[i][sutun_index1].ToString()) * (System.Convert.ToDouble(datatablo.Rows[i][sutun_index2].ToString())));}
                catch { }
            }
            return altoptop;
        }
        /// <summary>
        /// Copies query results into an existing table by position rather than by column name, so
        /// tablo needs at least kolonsayısı columns in the same order as the query's first
        /// kolonsayısı columns, each able to take that value. With kolonsayısı 3, columns 0, 1 and
        /// 2 of every result row are copied.
        /// </summary>
        public static void data_table_doldur_sql_manual_liste(DataTable tablo, string sqlcumle,int kolonsayısı)
        {
            if (mytype.SqlBaglanti.State.ToString() == "Closed") { mytype.SqlBaglanti.Open(); }
            System.Data.SqlClient.SqlDataAdapter da1 = new System.Data.SqlClient.SqlDataAdapter(sqlcumle,mytype.SqlBaglanti);
           System.Data.DataSet ds1 = new DataSet();
            try
            {
                // Rows.Clear empties tablo first, so the index of each newly added row matches i
                // in the copy loop below. The dataset has no tables yet at this point, so its part
                // of the statement fails and the shared catch ignores it.
                tablo.Rows.Clear(); ds1.Tables[0].Clear();
            }
            catch { }
            try
            {
                da1.Fill(ds1);
                for(int i = 0;i<= ds1.Tables[0].Rows.Count-1;i++)
                {
                    // Rows.Add with no values appends a row holding column defaults, which the
                    // inner loop then overwrites column by column.
                    tablo.Rows.Add();
                    for (int k = 0; k <= kolonsayısı-1; k++)
                    {
                       tablo.Rows[i][k] = ds1.Tables[0].Rows[i].ItemArray[k];
                    }
                   }    
               
            }
            catch(Exception hata){
                // An error during Fill or the copy leaves rows already added in tablo and is
                // reported only by message box.
                MessageBox.Show(hata.Message, "Hata Table To Sql for met. mod Manual");
            }
            ds1 = null;da1 = null;
        }
        // iki hücre arasındaki farkın % olarak karşılaştırılması
        //Çalışırken veri tipi gözetmeli 
        public static void datatable_iki_sutun_fark_(DataTable datatablo, int sutun_index1, int sutun_index2,int sonuc_yaz_sutun_index)
        {

            for (int ix = 0; ix < datatablo.Rows.Count; ix++)
            {
                try { datatablo.Rows[ix][sonuc_yaz_sutun_index] = (( System.Convert.ToDouble(datatablo.Rows[ix][sutun_index2].ToString())) / (System.Convert.ToDouble(datatablo.Rows[ix][sutun_index1].ToString()))*100)-100; }
                catch { }
            }
        }

        // OleDbDataAdapter ile veritabanı cümle ile çalıştırıp datatable'yi ilgili sorgu ile doldurmak amaçlı yazıldı
        public static void data_table_doldur_ole_d_source_met_command(DataTable dttable, OleDbCommand selectcommand)
        {
            if (mytype.olebaglanti.State.ToString() == "Closed") { mytype.olebaglanti.Open(); } //kapalı ise açıyoruz
            // The caller's command is moved onto the shared Jet connection, replacing any
            // connection it already had.
            selectcommand.Connection = mytype.olebaglanti;
            OleDbDataAdapter da1 = new OleDbDataAdapter(selectcommand); 
            try { dttable.Clear(); } catch { }
            da1.Fill(dttable);
            da1 = null;
        }

    }
    public class sqlsorgularım
    {
        /// <summary>
        /// Returns true when the query yields at least one row; the values themselves are never
        /// read. On any error it closes the shared connection and also returns false, so an error
        /// and an empty result look the same to callers.
        /// </summary>
        public static bool kayıtkont_komut_nesne(SqlCommand komut, bool mesajgoster)
        {
            //Bu sorguda daima bir deger döndürmeli cümle içinde 
            if (mytype.SqlBaglanti.State.ToString() == "Closed") { mytype.SqlBaglanti.Open(); }
            komut.Connection = mytype.SqlBaglanti;
            try
            {
               
                SqlDataReader dr1;
                dr1 = komut.ExecuteReader();
                dr1.Read();
                if (dr1.HasRows == true)
                {
                    dr1.Close();
                    return true;
                }
                else
                {
                    dr1.Close();
                    return false;
                }
            }
            catch (Exception hata)
            {

                mytype.SqlBaglanti.Close();
                if (mesajgoster == true) { MessageBox.Show(hata.Message.ToString()); }
                return false;
            }
        }
        /// <summary>
        /// Runs a non-query on the shared connection and leaves it open. Errors are swallowed, and
        /// only shown when mesajgoster is true, so callers get no sign of failure.
        /// </summary>
        public static void sqlkomutcalistir_komut_nesne(SqlCommand komut,bool mesajgoster)
        {
            //sql komut nesnesini çalıştırır
            if (mytype.SqlBaglanti.State.ToString() == "Closed") { mytype.SqlBaglanti.Open(); }
            try
            {
                
                komut.Connection = mytype.SqlBaglanti;
                komut.ExecuteNonQuery();
            }
            catch (Exception hata1)
            {
                if (mesajgoster == true) { MessageBox.Show(hata1.Message.ToString()); }
            }
       }
        /// <summary>
        /// Same as sqlkomutcalistir_komut_nesne but reports the outcome: true once ExecuteNonQuery
        /// returns, even if no rows were affected, and false on any error.
        /// </summary>
        public static bool sqlkomutcalistir_komut_nesne_islem_durumu(SqlCommand komut, bool mesajgoster)
        {
            //sql komut nesnesini çalıştırır
            if(mytype.SqlBaglanti.State.ToString()=="Closed"){ mytype.SqlBaglanti.Open(); }
            try
            {
               
                komut.Connection = mytype.SqlBaglanti;
                komut.ExecuteNonQuery();
                return true;
            }
            catch (Exception hata1)
            {
                if (mesajgoster == true) { MessageBox.Show(hata1.Message.ToString()); }
                return false;
            }
        }
        /// <summary>
        /// Returns the first column of the first row as text, or null both for a database NULL and
        /// on error. A query that returns no rows makes Read return false, so IsDBNull throws and
        /// the catch returns null. The shared connection stays open on every path.
        /// </summary>
        public static string sqloku_komut_nesne(SqlCommand komut,bool hata_goster)
        {
            //geriye string bir deger döndürür
            SqlConnection conn = mytype.SqlBaglanti;
            if (conn.State.ToString() == "Closed") { conn.Open(); }
            komut.Connection = conn;
            string deger;
            SqlDataReader dr1 = null;
            try
            {  dr1 = komut.ExecuteReader();
                dr1.Read();
                if (dr1.IsDBNull(0) == true)
                {
                    dr1.Close();
                    dr1.Dispose();
                    return null;
                }
                else
                {
                    deger = dr1.GetValue(0).ToString();
                    dr1.Close();
                    dr1.Dispose(); 
                    return deger;
                }
            }
            catch (Exception hata)
            {
               
                if (hata_goster == true) { MessageBox.Show(hata.Message.ToString()); }
                deger = "";
                if (dr1 != null) { dr1.Close(); }
                dr1 = null;
                return null;
            }
        }
        /// <summary>
        /// Reads the first column of the first row as text like sqloku_komut_nesne, but takes plain
        /// SQL text and closes the shared connection on both success and error, so the next helper
        /// call must reopen it. A NULL value comes back as an empty string here rather than null.
        /// </summary>
        public static string sqloku_sorgu(string sorgu,  bool hata_goster)
        {
            // geriye string bir deger döndürür
            if (mytype.SqlBaglanti.State.ToString() == "Closed") { mytype.SqlBaglanti.Open(); }
            SqlCommand dr = new SqlCommand();
            dr.Connection = mytype.SqlBaglanti;
            dr.CommandText = sorgu;
            SqlDataReader dr1;
            string deger;
            try
            {
                 dr1 = dr.ExecuteReader();
                dr1.Read();
                deger = dr1.GetValue(0).ToString();
                // Closing the shared connection also ends the reader. The catch closes it too.
                mytype.SqlBaglanti.Close();
                return deger;
            }
            catch (Exception hata)
            {
                if (hata_goster == true) { MessageBox.Show(hata.Message.ToString()); }
                deger = "";
                mytype.SqlBaglanti.Close();
                return null;
            }

        }
    }

    public class NetsisIslemlerSql
    {
        /// <summary>
        /// Upserts one rate row keyed by rate number and day: it updates the buying and selling
        /// values if a row exists, otherwise inserts one. Effective rates and spare columns are set
        /// to 0 on both paths. An error in the existence check counts as no row found and leads to
        /// the insert.
        /// </summary>
        public static void KurKaydet(DateTime tarih,int dovizsirano, double alisfiyat, double satisfiyat)
        {
            SqlCommand komut1 = new SqlCommand();
            // The table is named with a fixed database, so this runs against that database
            // whatever initial catalog the shared connection uses.
            komut1.CommandText = "SELECT TARIH FROM [NETSIS].[dbo].[DOVIZ] WHERE SIRA=@P0 AND TARIH=@P1";
            // SqlClient binds parameters by name, so adding @P1 before @P0 does not matter. Only
            // the date part of tarih is stored, making all times on one day match the same row.
            komut1.Parameters.Add("@P1", SqlDbType.SmallDateTime).Value = tarih.Date;
            komut1.Parameters.Add("@P0", SqlDbType.Int).Value = dovizsirano;
            if (sqlsorgularım.kayıtkont_komut_nesne(komut1, true) == true) {
                SqlCommand komut2 = new SqlCommand();
                komut2.CommandText = "UPDATE [NETSIS].[dbo].[DOVIZ] SET DOV_ALIS=@P2,DOV_SATIS=@P3,EFF_ALIS=0,EFF_SATIS=0 WHERE SIRA=@P0 AND TARIH=@P1";
                komut2.Parameters.Add("@P1", SqlDbType.SmallDateTime).Value = tarih.Date;
                komut2.Parameters.Add("@P0", SqlDbType.Int).Value = dovizsirano;
                komut2.Parameters.Add("@P2", SqlDbType.Float).Value = alisfiyat;
                komut2.Parameters.Add("@P3", SqlDbType.Float).Value = satisfiyat;
                sqlsorgularım.sqlkomutcalistir_komut_nesne_islem_durumu(komut2, true);
            }
            else {
                SqlCommand komut2 = new SqlCommand();
                komut2.CommandText = "INSERT INTO [NETSIS].[dbo].[DOVIZ] (TARIH,SIRA,DOV_ALIS,DOV_SATIS,EFF_ALIS,EFF_SATIS,F_YEDEK1,F_YEDEK2,I_YEDEK1) VALUES(@P1,@P0,@P2,@P3,0,0,0,0,0)";
                komut2.Parameters.Add("@P1", SqlDbType.SmallDateTime).Value = tarih.Date;
                komut2.Parameters.Add("@P0", SqlDbType.Int).Value = dovizsirano;
                komut2.Parameters.Add("@P2", SqlDbType.Float).Value = alisfiyat;
                komut2.Parameters.Add("@P3", SqlDbType.Float).Value = satisfiyat;
                sqlsorgularım.sqlkomutcalistir_komut_nesne_islem_durumu(komut2, true);
            }
        }
        /// <summary>
        /// Sets one sale price column for every row with this stock code. The table name is
        /// unqualified, so it resolves in the shared connection's initial catalog; a code with no
        /// match updates nothing without any error. The seven methods below differ only in the
        /// column they set.
        /// </summary>
        public static void SatisFiyat1Guncelle(double fiyat,string Stokkodu)
        {
            SqlCommand komut2 = new SqlCommand();
            komut2.CommandText = "UPDATE  [TBLSTSABIT] SET SATIS_FIAT1=@P1  WHERE STOK_KODU=@P2  ";
            komut2.Parameters.Add("@P1", SqlDbType.Float).Value = fiyat;
            komut2.Parameters.Add("@P2", SqlDbType.VarChar).Value = Stokkodu;
            // The true/false result is discarded; failures surface only through the message box
            // this call shows.
            sqlsorgularım.sqlkomutcalistir_komut_nesne_islem_durumu(komut2, true);
        }
        public static void SatisFiyat2Guncelle(double fiyat, string Stokkodu)
        {
            SqlCommand komut2 = new SqlCommand();
            komut2.CommandText = "UPDATE  [TBLSTSABIT] SET SATIS_FIAT2=@P1  WHERE STOK_KODU=@P2  ";
            komut2.Parameters.Add("@P1", SqlDbType.Float).Value = fiyat;
            komut2.Parameters.Add("@P2", SqlDbType.VarChar).Value = Stokkodu;
            sqlsorgularım.sqlkomutcalistir_komut_nesne_islem_durumu(komut2, true);
        }
        public static void SatisFiyat3Guncelle(double fiyat, string Stokkodu)
        {
            SqlCommand komut2 = new SqlCommand();
            komut2.CommandText = "UPDATE  [TBLSTSABIT] SET SATIS_FIAT3=@P1  WHERE STOK_KODU=@P2  ";
            komut2.Parameters.Add("@P1", SqlDbType.Float).Value = fiyat;
            komut2.Parameters.Add("@P2", SqlDbType.VarChar).Value = Stokkodu;
            sqlsorgularım.sqlkomutcalistir_komut_nesne_islem_durumu(komut2, true);
        }
        public static void SatisFiyat4Guncelle(double fiyat, string Stokkodu)
        {
            SqlCommand komut2 = new SqlCommand();
            komut2.CommandText = "UPDATE  [TBLSTSABIT] SET SATIS_FIAT4=@P1  WHERE STOK_KODU=@P2  ";
            komut2.Parameters.Add("@P1", SqlDbType.Float).Value = fiyat;
            komut2.Parameters.Add("@P2", SqlDbType.VarChar).Value = Stokkodu;
            sqlsorgularım.sqlkomutcalistir_komut_nesne_islem_durumu(komut2, true);
        }
        /// <summary>
        /// Same pattern as the sale price updates, setting a purchase price column instead.
        /// </summary>
        public static void AlisFiyat1Guncelle(double fiyat, string Stokkodu)
        {
            SqlCommand komut2 = new SqlCommand();
            komut2.CommandText = "UPDATE  [TBLSTSABIT] SET ALIS_FIAT1=@P1  WHERE STOK_KODU=@P2  ";
            komut2.Parameters.Add("@P1", SqlDbType.Float).Value = fiyat;
            komut2.Parameters.Add("@P2", SqlDbType.VarChar).Value = Stokkodu;
            sqlsorgularım.sqlkomutcalistir_komut_nesne_islem_durumu(komut2, true);
        }
        public static void AlisFiyat2Guncelle(double fiyat, string Stokkodu)
        {
            SqlCommand komut2 = new SqlCommand();
            komut2.CommandText = "UPDATE  [TBLSTSABIT] SET ALIS_FIAT2=@P1  WHERE STOK_KODU=@P2  ";
            komut2.Parameters.Add("@P1", SqlDbType.Float).Value = fiyat;
            komut2.Parameters.Add("@P2", SqlDbType.VarChar).Value = Stokkodu;
            sqlsorgularım.sqlkomutcalistir_komut_nesne_islem_durumu(komut2, true);
        }
        public static void AlisFiyat3Guncelle(double fiyat, string Stokkodu)
        {
            SqlCommand komut2 = new SqlCommand();
            komut2.CommandText = "UPDATE  [TBLSTSABIT] SET ALIS_FIAT3=@P1  WHERE STOK_KODU=@P2  ";
            komut2.Parameters.Add("@P1", SqlDbType.Float).Value = fiyat;
            komut2.Parameters.Add("@P2", SqlDbType.VarChar).Value = Stokkodu;
            sqlsorgularım.sqlkomutcalistir_komut_nesne_islem_durumu(komut2, true);
        }
        public static void AlisFiyat4Guncelle(double fiyat, string Stokkodu)
        {
            SqlCommand komut2 = new SqlCommand();
            komut2.CommandText = "UPDATE  [TBLSTSABIT] SET ALIS_FIAT4=@P1  WHERE STOK_KODU=@P2  ";
            komut2.Parameters.Add("@P1", SqlDbType.Float).Value = fiyat;
            komut2.Parameters.Add("@P2", SqlDbType.VarChar).Value = Stokkodu;
            sqlsorgularım.sqlkomutcalistir_komut_nesne_islem_durumu(komut2, true);
        }
    }

}
