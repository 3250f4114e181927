using Logo_Kutuphanesi;
using Netsis_Kutuphanesi;
using SqlServerStandIn;

namespace Kutuphaneler.Tests
{
    // Each test gets a fresh SQL Server stand-in (stubs/SqlServer) with an empty database, which takes
    // only the password "sifre", and the library's shared connection is opened on it as a caller would.
    public static class SqlOrtami
    {
        static TdsSunucu sunucu;

        public static string SunucuAdi { get { return "127.0.0.1," + sunucu.Port; } }

        // Starts a new stand-in, runs the given T-SQL on it (the test's tables and rows) and
        // connects mytype_logo to it for firm 001, period 01.
        public static TdsSunucu LogoBaglan(params string[] tsql)
        {
            YeniSunucu(tsql);
            mytype_logo.sqlbaglantiayarla(SunucuAdi, "sa", "sifre", "LOGO");
            mytype_logo.Sirketno = "001";
            mytype_logo.Donemno = "01";
            return sunucu;
        }

        // The same for the Netsis part: mytype.SqlBaglanti is built for a new stand-in (the helpers open it).
        public static TdsSunucu NetsisBaglan(params string[] tsql)
        {
            YeniSunucu(tsql);
            mytype.sqlbaglantiayarla(SunucuAdi, "sa", "NETSIS", "sifre");
            return sunucu;
        }

        public static TdsSunucu YeniSunucu(params string[] tsql)
        {
            sunucu?.Dispose();
            sunucu = new TdsSunucu(0, "sifre");
            sunucu.Start();
            foreach (string komut in tsql) sunucu.Calistir(komut);
            return sunucu;
        }
    }
}
