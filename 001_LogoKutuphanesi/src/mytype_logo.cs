/*
 * Keeps database access in static fields shared by the whole process: an open SQL Server
 * connection with its connection string, a Jet OLE DB connection, and a command, transaction and
 * two number strings assigned elsewhere. Each setup call replaces the stored connection, and the
 * OLE DB one is created but not opened.
 */
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace Logo_Kutuphanesi
{
    public class mytype_logo
    {
        
        
        public static SqlTransaction transaction;
        public static SqlConnection SqlBaglanti;
        public static OleDbConnection olebaglanti;
        public static SqlCommand sqlkomut;
        public static string Sirketno;
        public static string Donemno;
        public static string sqlbaglantistring;


        /// <summary>
        /// Nulls become empty strings; opening here means a bad server or login throws, after
        /// sqlbaglantistring is already stored.
        /// </summary>
        public static void sqlbaglantiayarla (string sqladi,string sqlkuladi,string sqlkulsifre,string veritaban)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.WorkstationID = "Evrorel";
            builder.PacketSize = 4096;
            builder.UserID = sqlkuladi ?? "";
            builder.Password = sqlkulsifre ?? "";
            builder.DataSource = sqladi ?? "";
            builder.PersistSecurityInfo = false;
            builder.InitialCatalog = veritaban ?? "";
            // Lets several readers share the one connection at once.
            builder.MultipleActiveResultSets = true;
            sqlbaglantistring = builder.ConnectionString;
            SqlBaglanti = new SqlConnection(sqlbaglantistring);
            SqlBaglanti.Open();

        }

        public static void oledbbaglantiayarla(string veritabanıyol, string sifre)
        {
            OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();
            builder.Provider = "Microsoft.Jet.OLEDB.4.0";
            builder.DataSource = veritabanıyol ?? "";
            builder.PersistSecurityInfo = true;
            // A null password skips this branch and gets an empty password property through ??.
            if (sifre == "")
            {
                olebaglanti = new OleDbConnection(builder.ConnectionString);
            }
            else
            {
                builder["Jet OLEDB:Database Password"] = sifre ?? "";
                olebaglanti = new OleDbConnection(builder.ConnectionString);
            }
        }



    }
}
