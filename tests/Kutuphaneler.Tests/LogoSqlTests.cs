using Logo_Kutuphanesi;
using Xunit;

namespace Kutuphaneler.Tests
{
    public class LogoSqlTests
    {
        [Fact]
        public void SqlBaglantisiAcilir()
        {
            SqlOrtami.LogoBaglan("CREATE TABLE LG_001_ITEMS (LOGICALREF INT, CODE VARCHAR(25))", "INSERT INTO LG_001_ITEMS VALUES (1, 'M1')");
            Assert.Equal(System.Data.ConnectionState.Open, mytype_logo.SqlBaglanti.State);
            Assert.Equal("M1", sqlsorgularım_logo.sqloku_sorgu("SELECT CODE FROM LG_001_ITEMS WITH(NOLOCK) WHERE LOGICALREF=1", false));
        }
    }
}
