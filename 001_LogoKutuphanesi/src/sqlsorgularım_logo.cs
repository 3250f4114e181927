/*
 * Static helpers that build SELECT, INSERT, UPDATE and DELETE text by joining the caller's column,
 * table and filter strings, then run it on the shared mytype_logo.SqlBaglanti. Each method opens
 * that connection only when its state is Closed and never closes it, so it stays open between
 * calls. An empty filter drops the WHERE clause. Most errors go to a MessageBox and are swallowed.
 * kayıtkont and sqlkomutcalistir_transaction rethrow, and the single-value readers return null.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;


namespace Logo_Kutuphanesi
{
    public class sqlsorgularım_logo
    {

       
        
//kontroller
public static Boolean kayıtkont(string alan,string tablo,string filtre){
    
    if (mytype_logo.SqlBaglanti.State.ToString() == "Closed") { mytype_logo.SqlBaglanti.Open(); }
    
    SqlCommand komut = new SqlCommand();
    komut.Connection = mytype_logo.SqlBaglanti;
    
    // For example, alan "ID", tablo "X" and filtre "ID=5" give "Select ID From X Where ID=5". The
    // filter goes in verbatim, so the caller supplies any quoting.
    if(filtre=="")
        komut.CommandText = "Select "+alan +" From "+tablo ;
    else
        komut.CommandText = "Select " + alan + " From " + tablo + " Where "+filtre;


    SqlDataReader dr = null;
    try
    {
        dr = komut.ExecuteReader();
        dr.Read();
        // HasRows is true when the query returns at least one row, so the result means only that
        // some matching row exists, whatever its values.
        if (dr.HasRows)
        {
            dr.Close();
            return true;
        }
        else
        {
            dr.Close();
            return false;
        }
    }
    catch (Exception ex)
    {
        // The reader is closed before rethrowing because the shared connection accepts no other
        // command while a reader is open, unless the connection string enables multiple active
        // result sets.
        if (dr != null) { dr.Close(); }
        MessageBox.Show(ex.Message.ToString());
        throw;
    }
    
}        
        
        
        
        
        //sql işlerimiz
public static void sqlinsert(string tablo,string alanlar,string değerler)
{
    if (mytype_logo.SqlBaglanti.State.ToString() == "Closed") { mytype_logo.SqlBaglanti.Open(); }
    
    try
    {
        SqlCommand komut=new SqlCommand();
        komut.Connection = mytype_logo.SqlBaglanti;
        // değerler goes in verbatim, so string values must already carry their quotes: tablo "T",
        // alanlar "A,B", değerler "1,'x'" give "INSERT INTO T (A,B) VALUES( 1,'x' )". Errors are
        // only shown, so the caller cannot tell whether the insert happened.
        komut.CommandText = "INSERT INTO " + tablo + " (" + alanlar + ") VALUES( " + değerler + " )";
        komut.ExecuteNonQuery();

    }
    catch (Exception hata)
    {
        MessageBox.Show(hata.Message.ToString());

    }
}

public static void sqldelete(string tablo,string filtre)
{

    if (mytype_logo.SqlBaglanti.State.ToString() == "Closed") { mytype_logo.SqlBaglanti.Open(); }
    
    // WHERE is always added, so an empty filter yields "DELETE FROM T WHERE  ", which the server
    // rejects. That error shows in the message box.
    try { if (mytype_logo.SqlBaglanti.State.ToString() == "Closed") { mytype_logo.SqlBaglanti.Open(); } SqlCommand sil = new SqlCommand(); sil.Connection = mytype_logo.SqlBaglanti; sil.CommandText = "DELETE FROM " + tablo + " WHERE " + filtre + " "; sil.ExecuteNonQuery(); }
    catch (Exception hata) { MessageBox.Show(hata.Message.ToString()); }
}

public static string[] sql_arry_getir_parelel(string alan,string tablo,string filtre,int alansayisi)
{
    if (mytype_logo.SqlBaglanti.State.ToString() == "Closed") { mytype_logo.SqlBaglanti.Open(); }
    
    SqlCommand komut=new SqlCommand();
    
    komut.Connection = mytype_logo.SqlBaglanti;
    SqlDataReader dr = null;
    // Only the first row is read, and its first alansayisi columns are copied as strings. If there
    // is no row, or alansayisi exceeds the column count, GetValue throws. The message is shown and
    // the array comes back with the remaining slots null.
    string[] geridönenalanlar=new string[alansayisi];

    if(filtre=="")
        komut.CommandText = "Select " + alan + " From " + tablo; 
    else
        komut.CommandText ="Select " + alan + " From " + tablo + " Where " + filtre;

    try
    {
        dr = komut.ExecuteReader();
        dr.Read();
        for (int i = 0; i < alansayisi; i++)
        {
            geridönenalanlar[i] = dr.GetValue(i).ToString();
        }
        dr.Close();

    }
    catch (Exception hata)
    { if (dr != null) { dr.Close(); } MessageBox.Show(hata.Message.ToString()); }

    return geridönenalanlar;
}

//direk set veriyor
public static string[] sql_arry_getir_seri(string alan, string tablo, string filtre)
{
    // Returns the first column of every row, for example three rows give a three-element array.
    // Fill errors are not caught here and reach the caller.
    if (mytype_logo.SqlBaglanti.State.ToString() == "Closed") { mytype_logo.SqlBaglanti.Open(); }

    string sorgu;
    int olusanstkayısı;

    if (filtre == "")
        sorgu = "Select " + alan + " From " + tablo;
    else
        sorgu = "Select " + alan + " From " + tablo + " Where " + filtre;

    SqlDataAdapter oku=new SqlDataAdapter(sorgu,mytype_logo.SqlBaglanti);
    DataSet ds = new DataSet();
    try { ds.Tables[0].Clear(); }
    catch { }
    // Fill leaves an already open connection open, so the shared connection stays usable
    // afterwards.
    oku.Fill(ds);
    olusanstkayısı = ds.Tables[0].Rows.Count;
    string[] geridönenalanlar = new string[olusanstkayısı];
    for (int i=0;i<=(olusanstkayısı-1);i++)
    {
        geridönenalanlar[i]= ds.Tables[0].Rows[i].ItemArray[0].ToString();
    }
    ds = null;
    oku = null;

    return geridönenalanlar;
}




/// <summary>
/// Returns the first column of the first row as text. A database NULL becomes "" through
/// DBNull.ToString, while no row or any error returns null. hata_goster shows the full exception
/// text.
/// </summary>
public static string sqloku(string alan, string tablo, string filtre, bool hata_goster)
{

    if (mytype_logo.SqlBaglanti.State.ToString() == "Closed") { mytype_logo.SqlBaglanti.Open(); }
    
    SqlCommand komut = new SqlCommand();

    komut.Connection = mytype_logo.SqlBaglanti;
    if (filtre == "")
        komut.CommandText = "Select " + alan + " From " + tablo; 
    else
        komut.CommandText = "Select " + alan + " From " + tablo + " Where " + filtre;
    SqlDataReader dr = null;
    string sonuc;

    try
    {
        dr = komut.ExecuteReader();
        dr.Read();
        sonuc = dr.GetValue(0).ToString();
        dr.Dispose();
        dr.Close();
        return sonuc;
    }
    catch (Exception hata)
    {
        if (dr != null) { dr.Close(); }
        if (hata_goster) { MessageBox.Show(hata.ToString() ); }
        sonuc = "";
        return null;
    }



}




public static string sqloku_transaction(string alan, string tablo, string filtre,bool hata_goster,SqlTransaction transaction)
{
    if (mytype_logo.SqlBaglanti.State.ToString() == "Closed") { mytype_logo.SqlBaglanti.Open(); }
    
    SqlCommand komut = new SqlCommand();
    // When the shared connection has a pending transaction, a command without that transaction set
    // fails. The transaction passed in must therefore belong to mytype_logo.SqlBaglanti.
    komut.Transaction = transaction;
    
    
    komut.Connection = mytype_logo.SqlBaglanti;
    if (filtre == "")
        komut.CommandText = "Select " + alan + " From " + tablo;    
    else
        komut.CommandText = "Select " + alan + " From " + tablo + " Where " + filtre;
    SqlDataReader dr = null;
    string sonuc;

    try
    {
        dr = komut.ExecuteReader();
        dr.Read();
        sonuc = dr.GetValue(0).ToString();
        dr.Dispose();
        dr.Close();
        return sonuc;
    }
    catch (Exception hata)
    {
        if (dr != null) { dr.Close(); }
        if (hata_goster) { MessageBox.Show(hata.Message.ToString()); }
        sonuc = "";
        return null;
    }



}


public static string sqloku_sorgu(string sorgu, bool hata_goster)
{
    if (mytype_logo.SqlBaglanti.State.ToString() == "Closed") { mytype_logo.SqlBaglanti.Open(); }
    
    SqlCommand komut = new SqlCommand();

    komut.Connection = mytype_logo.SqlBaglanti;
    komut.CommandText = sorgu;
    SqlDataReader dr;
    string sonuc;
    // Running the query in its own try means a failure before a reader exists returns null without
    // touching dr. The second block handles read failures, such as an empty result.
    try {dr = komut.ExecuteReader(); } catch (Exception hata) { if (hata_goster) { MessageBox.Show(hata.ToString()); } return null; }
    try
    {
        dr.Read();
        sonuc = dr.GetValue(0).ToString();
        dr.Dispose();
        dr.Close();
        return sonuc;
    }
    catch (Exception hata)
    {
        if (hata_goster) { MessageBox.Show(hata.ToString()); }
        sonuc = "";
        // The reader is released before returning null so the shared connection can run the next
        // command.
        dr.Dispose();
        dr.Close();
        return null;
    }
}




public static void sqlkomutcalistir(string sqlsorgu)
{
    if (mytype_logo.SqlBaglanti.State.ToString() == "Closed") { mytype_logo.SqlBaglanti.Open(); }
    
    try
    {
        SqlCommand komut = new SqlCommand();
        komut.Connection = mytype_logo.SqlBaglanti;
        komut.CommandText = sqlsorgu;
        komut.ExecuteNonQuery();
    }
    catch (Exception hata)
    {
        MessageBox.Show(hata.Message.ToString());
    }

}

/// <summary>
/// The flag works in reverse: the message is shown only when hatagosterme is false, and true
/// suppresses it.
/// </summary>
public static void sqlkomutcalistir(string sqlsorgu, Boolean hatagosterme)
{
    if (mytype_logo.SqlBaglanti.State.ToString() == "Closed") { mytype_logo.SqlBaglanti.Open(); }

    try
    {
        SqlCommand komut = new SqlCommand();
        komut.Connection = mytype_logo.SqlBaglanti;
        komut.CommandText = sqlsorgu;
        komut.ExecuteNonQuery();
    }
    catch (Exception hata)
    {
        if (hatagosterme == false)
        { 
            MessageBox.Show(hata.Message.ToString());
        }
        
    }

}
/// <summary>
/// The command's Connection is replaced with the shared one while its text and parameters are kept,
/// so callers can pass parameterized commands.
/// </summary>
public static void sqlkomutcalistir(SqlCommand komut)
{
    if (mytype_logo.SqlBaglanti.State.ToString() == "Closed") { mytype_logo.SqlBaglanti.Open(); }
    
    try
    {
        komut.Connection = mytype_logo.SqlBaglanti;
        komut.ExecuteNonQuery();
    }
    catch (Exception hata)
    {
        MessageBox.Show(hata.Message.ToString());
    }

}


/// <summary>
/// After showing the message the exception is rethrown, so the caller sees the failure and can roll
/// back the transaction.
/// </summary>
public static void sqlkomutcalistir_transaction(string sqlsorgu,SqlTransaction transaction)
{
    if (mytype_logo.SqlBaglanti.State.ToString() == "Closed") { mytype_logo.SqlBaglanti.Open(); }

    try
    {
        SqlCommand komut = new SqlCommand();
        komut.Transaction = transaction;
        komut.Connection = mytype_logo.SqlBaglanti;
        komut.CommandText = sqlsorgu;
        komut.ExecuteNonQuery();
    }
    catch (Exception hata)
    {

        MessageBox.Show(hata.Message.ToString());
        throw;
    }

}

//resim işlerimiz

public static void sql_resim_insert(string tablo, string alan, string değerler, string resimalan, string resimyol)//hazır
{
    // The whole file is read into bytes and bound as the @img Image parameter, while the other
    // values go inline. For example, alan "Ad", resimalan "Foto" and değerler "'x'" give "INSERT
    // INTO T (Ad,Foto)  VALUES('x',@img)".
    if (mytype_logo.SqlBaglanti.State.ToString() == "Closed") { mytype_logo.SqlBaglanti.Open(); }

    try { System.IO.FileStream dosyaoku = new System.IO.FileStream(resimyol, System.IO.FileMode.Open, System.IO.FileAccess.Read); System.IO.BinaryReader dosya = new System.IO.BinaryReader(dosyaoku); Byte[] resim = dosya.ReadBytes((Int32)dosyaoku.Length); dosya.Close(); dosyaoku.Close(); SqlCommand ekle = new SqlCommand("INSERT INTO " + tablo + " (" + alan + "," + resimalan + ")  VALUES(" + değerler + ",@img)", mytype_logo.SqlBaglanti); ekle.Parameters.Add("@img", SqlDbType.Image, resim.Length).Value = resim; ekle.ExecuteNonQuery(); }
    catch (Exception hata) { MessageBox.Show(hata.Message); }
}

public static void sql_resim_update(string tablo, string alan, string filtre, string resimyol)
{
    if (mytype_logo.SqlBaglanti.State.ToString() == "Closed") { mytype_logo.SqlBaglanti.Open(); }

    try
    {
        System.IO.FileStream dosyaoku = new System.IO.FileStream(resimyol, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        System.IO.BinaryReader dosya = new System.IO.BinaryReader(dosyaoku);
        // The file length is cast to Int32, so the byte count must fit in an int.
        Byte[] resim = dosya.ReadBytes((Int32)dosyaoku.Length);
        dosya.Close();
        dosyaoku.Close();
        SqlCommand ekle;
        // With an empty filter, every row of the table gets the same image.
        if(filtre=="")
         ekle = new SqlCommand("UPDATE " + tablo + " SET " + alan + "=@img" , mytype_logo.SqlBaglanti);
        else
            ekle = new SqlCommand("UPDATE " + tablo + " SET " + alan + "=@img  where " + filtre, mytype_logo.SqlBaglanti);
        ekle.Parameters.Add("@img", SqlDbType.Image, resim.Length).Value = resim;
        ekle.ExecuteNonQuery();

    }
    catch (Exception hata)
    {
        MessageBox.Show(hata.Message);
    }

}

public static Byte[] sql_resim_oku(String alan, string tablo, string filtre)
{  if (mytype_logo.SqlBaglanti.State.ToString() == "Closed") { mytype_logo.SqlBaglanti.Open(); }
    
    string sorgu;
    Byte[] dosyaokumakiçin;
    if(filtre=="")
        sorgu = "Select " + alan + " From " + tablo; 
    else
         sorgu = "Select " + alan + " From " + tablo + " Where " + filtre;

    SqlCommand oku = new SqlCommand(sorgu, mytype_logo.SqlBaglanti);
    // The query runs outside the try, so its errors reach the caller. No row, or a NULL value that
    // cannot be cast to byte[], throws inside the try and returns null. The column is looked up by
    // the name alan, so alan must be one column name.
    SqlDataReader dr = oku.ExecuteReader();
    dr.Read();
    try { dosyaokumakiçin = (byte[])(dr[alan]); }
    catch 
    { dr.Close(); return null; }

    dr.Close();
    return dosyaokumakiçin;

}





    }
}
