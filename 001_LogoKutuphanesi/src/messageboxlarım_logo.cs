using System.Windows.Forms;

namespace Logo_Kutuphanesi
{
    public class messageboxlarım_logo
    {
        // Shows an error to the user; the library's way of reporting a failure it has caught.
        public static void hata_mesaj(string mesaj, string baslik)
        {
            MessageBox.Show(mesaj, baslik, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
