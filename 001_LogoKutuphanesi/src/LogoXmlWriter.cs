using System;
using System.Collections.Generic;
using System.Xml;
using System.Data.SqlClient;
using System.Text;




namespace Logo_Kutuphanesi
{
    /// <summary>
    /// Each instance keeps one pending list per record kind plus the target path. The write methods
    /// only read the lists and never change them, so one instance can be written, refilled or
    /// written again in any order, as long as Dosyayol suits the method being called.
    /// </summary>
    public class LogoXmlWriter
    {

        /// <summary>
        /// Stays null until Dosyayol is set. String concatenation treats null as empty, so the
        /// folder-based writers would then target a bare name such as "\StokKart.xml".
        /// XmlWriter.Create(null), used by the full-path writers, throws ArgumentNullException, and
        /// their catch reports it.
        /// </summary>
        private System.String dosyayol;

        /// <summary>
        /// One pending list per record kind. Each list is read by exactly one write method, and the
        /// Ekle_ methods or the matching properties fill it. The sales and purchase price lists
        /// share the TXmlFiyat type but are written to separate files.
        /// </summary>
        private List<TXmlMalzeme> aktarilacakMalzemeler;
        private List<TXmlCari> aktarilacakCariler;
        private List<TXmlFiyat> aktarilacakSatisFiyatlari;
        private List<TXmlFiyat> aktarilacakAlisFiyatlari;
        private List<TXmlSiparis> aktarilacakSiparisler;
        private List<TXmlFatura> aktarilacakFaturalar;
        private List<TXmlMalzemeFisi> aktarilacakMalzemeFisleri;
        /// <summary>
        /// All dispatches in this list go into a single file, and the root element is chosen from
        /// the Tur of the first entry only, so every later entry ends up under that same root
        /// whatever its own Tur.
        /// </summary>
        private List<TXmlIrsaliye> aktarilacakirsaliyeler;
        private List<TXmlCariHesapFis> aktarilacakCariHesapFisleri;
        private List<TXmlKasaFisi> aktarilacakKasaFisleri;

        /// <summary>
        /// Creates all ten lists empty, so the Ekle_ calls and the write methods work without any
        /// property being set first; dosyayol is left null and must be assigned before a write.
        /// </summary>
        public LogoXmlWriter()
        {
            aktarilacakMalzemeler = new List<TXmlMalzeme>();
            aktarilacakSatisFiyatlari = new List<TXmlFiyat>();
            aktarilacakAlisFiyatlari = new List<TXmlFiyat>();
            aktarilacakSiparisler = new List<TXmlSiparis>();
            aktarilacakFaturalar = new List<TXmlFatura>();
            aktarilacakirsaliyeler = new List<TXmlIrsaliye>();
            aktarilacakCariHesapFisleri = new List<TXmlCariHesapFis>();
            aktarilacakKasaFisleri = new List<TXmlKasaFisi>();
            aktarilacakCariler = new List<TXmlCari>();
            aktarilacakMalzemeFisleri = new List<TXmlMalzemeFisi>();
        }
        /// <summary>
        /// The value is used as a folder by writeXmlMalzeme, writeXmlCari and both price writers,
        /// which add a backslash and a file name. It is used unchanged as the complete file name by
        /// writeXmlSatisSiparisi, writeXmlFatura and writeXmlIrsaliye. It is used as a prefix by
        /// the slip writers, which add "_CariHesapFis.xml", "_KasaIslemleri.xml" or
        /// "MalzemeFisleri.xml".
        /// </summary>
        public String Dosyayol
        {
            get { return dosyayol; }
            set { dosyayol = value; }
        }
        /// <summary>
        /// String.Format with "{0:0.00}" follows the current culture, so on a machine whose decimal
        /// separator is a comma, 1234.5 comes out as "1234,50"; swapping every comma for a period
        /// gives "1234.50". The 0.00 pattern has no group separator, so the decimal separator is
        /// the only comma that can appear in the text passed here.
        /// </summary>
        private String tutarLOGO(String pTutar)
        {
            
            return pTutar.Replace(',', '.');
        }
        /// <summary>
        /// Writes every pending item card to StokKart.xml inside the Dosyayol folder, under an
        /// ITEMS root with one ITEM per card. There is no empty-list check, so an empty list still
        /// produces a file holding only the root element. Units are nested only when a unit set
        /// code is present, and each of the three unit slots is written only when its own code is
        /// non-empty.
        /// </summary>
        public void writeXmlMalzeme()
        {
            // CloseOutput makes the writer own the file stream it opens, so the single
            // writer.Close call in finally also releases the file handle; without it the file
            // could stay locked after the method returns.
            System.Xml.XmlWriterSettings ayar = new System.Xml.XmlWriterSettings();
            // şifrelemeyi na göre yapacağımı gördüm. örneğin.  turkce karakter sorunu.

            ayar.CloseOutput = true;
            // On .NET Framework, Encoding.Default is the machine's active ANSI code page. The
            // bytes written, and the encoding named in the XML declaration, therefore depend on
            // the Windows settings of the machine that runs the export.
            ayar.Encoding = System.Text.Encoding.Default;

            // Declared outside try so that finally can reach it. It stays null when the list check
            // returns early or when Create throws, and the null test in finally covers both cases.
            System.Xml.XmlWriter writer = null;
            try
            {
                // XmlWriter.Create opens the file for writing and replaces any file already at
                // that path. OmitXmlDeclaration is left false, so the declaration is written
                // automatically before the ITEMS root.
                writer = System.Xml.XmlWriter.Create(dosyayol + "\\StokKart.xml", ayar);
                writer.WriteStartElement("ITEMS");
                foreach (TXmlMalzeme item in aktarilacakMalzemeler)
                {
                    writer.WriteStartElement("ITEM");
                    // Every record in every file here is marked DBOP="INS". No method in this
                    // class writes any other value, so the output only ever describes records to
                    // be inserted.
                    writer.WriteAttributeString("DBOP", "INS");
                    writer.WriteElementString("CARD_TYPE", item.Cardtype.ToString());
                    writer.WriteElementString("CODE", item.Kodu);
                    writer.WriteElementString("NAME", item.Adi);
                    writer.WriteElementString("AUXIL_CODE", item.Ozelkodu);
                    writer.WriteElementString("AUXIL_CODE2", item.Ozelkodu2);
                    writer.WriteElementString("AUXIL_CODE3", item.Ozelkodu3);
                    writer.WriteElementString("GROUP_CODE", item.GrupKodu);
                    // These flag and creator values are the same for every card and do not come
                    // from TXmlMalzeme. Only the code, name, special and group codes, VAT rates
                    // and units vary per record.
                    writer.WriteElementString("USEF_PURCHASING", "1");
                    writer.WriteElementString("USEF_SALES", "1");
                    writer.WriteElementString("USEF_MM", "1");
                    // Purchase VAT comes from Aliskdv and sales VAT from SatisKdv, while both
                    // return VAT elements reuse the single Kdv value. Each rate passes through
                    // tutarLOGO, so a rate of 18 is written as 18.00 under any culture.
                    writer.WriteElementString("VAT", tutarLOGO(String.Format("{0:0.00}", item.Aliskdv)));
                    writer.WriteElementString("SELVAT", tutarLOGO(String.Format("{0:0.00}", item.SatisKdv)));
                    writer.WriteElementString("RETURNVAT", tutarLOGO(String.Format("{0:0.00}", item.Kdv)));
                    writer.WriteElementString("RETURNPRVAT", tutarLOGO(String.Format("{0:0.00}", item.Kdv)));
                    writer.WriteElementString("AUTOINCSL", "1");
                    writer.WriteElementString("CREATED_BY", "1");
                    writer.WriteElementString("DATA_REFERENCE", "~");
                    // UNITSET_CODE and the whole UNITS block are written only when a unit set code
                    // is present. A card with an empty set code gets no units at all, even when
                    // Birim1_kodu is filled. The test compares only against "", so a null set code
                    // also passes it.
                    if(item.Birimsetikodu != "")
                    {
                        writer.WriteElementString("UNITSET_CODE", item.Birimsetikodu);
                        writer.WriteStartElement("UNITS");
                        // The three unit blocks are identical apart from the Birim1_, Birim2_ and
                        // Birim3_ prefixes. Each is written only when its unit code is non-empty,
                        // so a card with slots 1 and 3 filled gets two UNIT elements in that
                        // order. A change to one block has to be repeated in the other two.
                        if(item.Birim1_kodu != "")
                        {
                            writer.WriteStartElement("UNIT");
                            writer.WriteElementString("UNIT_CODE", item.Birim1_kodu);
                            writer.WriteElementString("USEF_MTRLCLASS", "1");
                            writer.WriteElementString("USEF_PURCHCLAS", "1");
                            writer.WriteElementString("USEF_SALESCLAS", "1");
                            // Volume, weight, gross values and both conversion factors use the
                            // same 0.00 pattern, so they are rounded to two decimals before they
                            // are written; a conversion factor of 0.3333 reaches the file as 0.33.
                            writer.WriteElementString("VOLUME", tutarLOGO(String.Format("{0:0.00}", item.Birim1_hacim)));
                            writer.WriteElementString("WEIGHT", tutarLOGO(String.Format("{0:0.00}", item.Birim1_agirlik)));
                            writer.WriteElementString("GROSS_VOLUME", tutarLOGO(String.Format("{0:0.00}", item.Birim1_bruthacim)));
                            writer.WriteElementString("GROSS_WEIGHT", tutarLOGO(String.Format("{0:0.00}", item.Birim1_brutagirlik)));
                            writer.WriteElementString("CONV_FACT1", tutarLOGO(String.Format("{0:0.00}", item.Birim1_cevrim1)));
                            writer.WriteElementString("CONV_FACT2", tutarLOGO(String.Format("{0:0.00}", item.Birim1_cevrim2)));
                            writer.WriteElementString("VOLUME_CODE", item.Birim1_hacimkodu);
                            writer.WriteElementString("WEIGHT_CODE", item.Birim1_agirlikkodu);
                            // The gross volume and gross weight codes reuse the net hacimkodu and
                            // agirlikkodu values, so a unit cannot carry different codes for its
                            // gross measures.
                            writer.WriteElementString("GROSS_VOL_CODE", item.Birim1_hacimkodu);
                            writer.WriteElementString("GROSS_WGHT_CODE", item.Birim1_agirlikkodu);
                            writer.WriteElementString("DATA_REFERENCE", "~");
                            // BARCODE_LIST is always opened for a unit that is written. When the
                            // barcode is empty the list is closed again at once and left empty.
                            // Inside it, a BARCODE element wraps a child also named BARCODE that
                            // holds the code itself.
                            writer.WriteStartElement("BARCODE_LIST");
                            if(item.Birim1_barkodu != "")
                            {
                                writer.WriteStartElement("BARCODE");
                                writer.WriteElementString("BARCODE", item.Birim1_barkodu);
                                writer.WriteElementString("XML_ATTRIBUTE", "1");
                                writer.WriteElementString("DATA_REFERENCE", "~");
                                writer.WriteEndElement();
                            }
                            // These two calls close BARCODE_LIST and then UNIT. XmlWriter always
                            // closes the innermost open element, so the end calls must mirror the
                            // start calls exactly, or later elements would land at the wrong
                            // depth.
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }
                        if(item.Birim2_kodu != "")
                        {
                            writer.WriteStartElement("UNIT");
                            writer.WriteElementString("UNIT_CODE", item.Birim2_kodu);
                            writer.WriteElementString("USEF_MTRLCLASS", "1");
                            writer.WriteElementString("USEF_PURCHCLAS", "1");
                            writer.WriteElementString("USEF_SALESCLAS", "1");
                            writer.WriteElementString("VOLUME", tutarLOGO(String.Format("{0:0.00}", item.Birim2_hacim)));
                            writer.WriteElementString("WEIGHT", tutarLOGO(String.Format("{0:0.00}", item.Birim2_agirlik)));
                            writer.WriteElementString("GROSS_VOLUME", tutarLOGO(String.Format("{0:0.00}", item.Birim2_bruthacim)));
                            writer.WriteElementString("GROSS_WEIGHT", tutarLOGO(String.Format("{0:0.00}", item.Birim2_brutagirlik)));
                            writer.WriteElementString("CONV_FACT1", tutarLOGO(String.Format("{0:0.00}", item.Birim2_cevrim1)));
                            writer.WriteElementString("CONV_FACT2", tutarLOGO(String.Format("{0:0.00}", item.Birim2_cevrim2)));
                            writer.WriteElementString("VOLUME_CODE", item.Birim2_hacimkodu);
                            writer.WriteElementString("WEIGHT_CODE", item.Birim2_agirlikkodu);
                            writer.WriteElementString("GROSS_VOL_CODE", item.Birim2_hacimkodu);
                            writer.WriteElementString("GROSS_WGHT_CODE", item.Birim2_agirlikkodu);
                            writer.WriteElementString("DATA_REFERENCE", "~");
                            writer.WriteStartElement("BARCODE_LIST");
                            if(item.Birim2_barkodu != "")
                            {
                                writer.WriteStartElement("BARCODE");
                                writer.WriteElementString("BARCODE", item.Birim2_barkodu);
                                writer.WriteElementString("XML_ATTRIBUTE", "1");
                                writer.WriteElementString("DATA_REFERENCE", "~");
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }
                        if (item.Birim3_kodu != "")
                        {
                            writer.WriteStartElement("UNIT");
                            writer.WriteElementString("UNIT_CODE", item.Birim3_kodu);
                            writer.WriteElementString("USEF_MTRLCLASS", "1");
                            writer.WriteElementString("USEF_PURCHCLAS", "1");
                            writer.WriteElementString("USEF_SALESCLAS", "1");
                            writer.WriteElementString("VOLUME", tutarLOGO(String.Format("{0:0.00}", item.Birim3_hacim)));
                            writer.WriteElementString("WEIGHT", tutarLOGO(String.Format("{0:0.00}", item.Birim3_agirlik)));
                            writer.WriteElementString("GROSS_VOLUME", tutarLOGO(String.Format("{0:0.00}", item.Birim3_bruthacim)));
                            writer.WriteElementString("GROSS_WEIGHT", tutarLOGO(String.Format("{0:0.00}", item.Birim3_brutagirlik)));
                            writer.WriteElementString("CONV_FACT1", tutarLOGO(String.Format("{0:0.00}", item.Birim3_cevrim1)));
                            writer.WriteElementString("CONV_FACT2", tutarLOGO(String.Format("{0:0.00}", item.Birim3_cevrim2)));
                            writer.WriteElementString("VOLUME_CODE", item.Birim3_hacimkodu);
                            writer.WriteElementString("WEIGHT_CODE", item.Birim3_agirlikkodu);
                            writer.WriteElementString("GROSS_VOL_CODE", item.Birim3_hacimkodu);
                            writer.WriteElementString("GROSS_WGHT_CODE", item.Birim3_agirlikkodu);
                            writer.WriteElementString("DATA_REFERENCE", "~");
                            writer.WriteStartElement("BARCODE_LIST");
                            if (item.Birim3_barkodu != "")
                            {
                                writer.WriteStartElement("BARCODE");
                                writer.WriteElementString("BARCODE", item.Birim3_barkodu);
                                writer.WriteElementString("XML_ATTRIBUTE", "1");
                                writer.WriteElementString("DATA_REFERENCE", "~");
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }
                        // It sits inside the set-code check because UNITS is only opened there;
                        // moving it outside would close ITEM instead when no unit set code is
                        // present.
                        writer.WriteEndElement(); //unit
                    }
                    writer.WriteEndElement();    //ITEM
                }
                writer.WriteEndElement();     //ITEMS
            }
            catch (Exception ex)
            {
                // Only ex.Message is shown, and the method then returns normally. The caller gets
                // no signal that the file is missing or incomplete.
                messageboxlarım_logo.hata_mesaj(ex.Message, "Logo Xml Oluşturma Hatası");
            }
            finally
            {
                // Runs after success, after an error and after an early return. Close flushes
                // buffered output and, because of CloseOutput, also closes the underlying file
                // stream.
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }
        /// <summary>
        /// Writes every pending account card to CariKart.xml in the Dosyayol folder under an AR_APS
        /// root, one AR_AP per card. As with the item cards there is no empty-list check, so an
        /// empty list yields a file with an empty root. Only codes, names, address, location,
        /// contact and tax fields vary per record; every risk, browse and limit setting further
        /// down is fixed.
        /// </summary>
        public void writeXmlCari()
        {

            System.Xml.XmlWriterSettings ayar = new System.Xml.XmlWriterSettings();
            // şifrelemeyi na göre yapacağımı gördüm. örneğin.  turkce karakter sorunu.

            ayar.CloseOutput = true;
            ayar.Encoding = System.Text.Encoding.Default;

            System.Xml.XmlWriter writer = null;
            try
            {
                writer = System.Xml.XmlWriter.Create(dosyayol + "\\CariKart.xml", ayar);
                writer.WriteStartElement("AR_APS");
                foreach (TXmlCari item in aktarilacakCariler)
                {
                    // The address is upper-cased with VB's UCase, which follows the current
                    // culture's casing rules, and is then cut at 49 characters into two parts. A
                    // 120-character address puts characters 0 to 48 in ADDRESS1 and the remaining
                    // 71 in ADDRESS2. Both inner branches do the same thing, so no upper limit
                    // applies and all text after character 48 goes into ADDRESS2.
                    String adres = Microsoft.VisualBasic.Strings.UCase(item.Adres); /// büyük harfe çevir.
                    int len = Microsoft.VisualBasic.Strings.Len(adres);
                    String adrestut1 = "";
                    String adrestut2 = "";
                    // The comparison is strict, so an address of exactly 49 characters takes the
                    // else branch: ADDRESS1 gets all 49, and Substring(49, 0) leaves ADDRESS2
                    // empty.
                    if (len < 49)
                    {
                        adrestut1 = adres.Substring(0, len);
                    }
                    else
                    {
                        if (len < 98)
                        {
                            adrestut1 = adres.Substring(0, 49);
                            adrestut2 = adres.Substring(49, len - 49);
                        }

                        else
                        {
                            adrestut1 = adres.Substring(0, 49);
                            adrestut2 = adres.Substring(49, len - 49);
                        }
                    }
                    writer.WriteStartElement("AR_AP");
                    writer.WriteAttributeString("DBOP", "INS");
                    writer.WriteElementString("ACCOUNT_TYPE", item.Cardtype.ToString());
                    writer.WriteElementString("CODE", item.Kodu);
                    writer.WriteElementString("TITLE", item.Adi);
                    writer.WriteElementString("ADDRESS1", adrestut1);
                    writer.WriteElementString("ADDRESS2", adrestut2);
                    // DISTRICT is always written empty; TXmlCari supplies no value for it.
                    writer.WriteElementString("DISTRICT", "");
                    writer.WriteElementString("TOWN", item.Ilce);
                    writer.WriteElementString("CITY", item.Il);
                    writer.WriteElementString("COUNTRY", item.Ulke);
                    writer.WriteElementString("TELEPHONE1", item.Tel);
                    writer.WriteElementString("FAX", item.Fax);
                    writer.WriteElementString("TAX_ID", item.Vergino);
                    writer.WriteElementString("TAX_OFFICE", item.VergiDairesi);
                    writer.WriteElementString("AUTH_CODE", item.Yetkikodu);
                    writer.WriteElementString("AUXIL_CODE", item.Ozelkodu);
                    writer.WriteElementString("AUXIL_CODE2", item.Ozelkodu2);
                    writer.WriteElementString("AUXIL_CODE3", item.Ozelkodu3);
                    writer.WriteElementString("GROUP_CODE", item.GrupKodu);
                    // From here to the end of the card every element has a constant value that
                    // does not depend on the TXmlCari record, so changing one changes every
                    // exported account. The numbering skips RISK_TYPE2 and RISK_TYPE6, which are
                    // not written.
                    writer.WriteElementString("CORRESP_LANG", "1");
                    writer.WriteElementString("RISKFACT_CHQ", "1");
                    writer.WriteElementString("RISKFACT_PROMNT", "1");
                    writer.WriteElementString("ORD_DAY", "127");
                    writer.WriteElementString("PURCHBRWS", "1");
                    writer.WriteElementString("SALESBRWS", "1");
                    writer.WriteElementString("IMPBRWS", "1");
                    writer.WriteElementString("EXPBRWS", "1");
                    writer.WriteElementString("FINBRWS", "1");
                    writer.WriteElementString("RISK_TYPE1", "1");
                    writer.WriteElementString("RISK_TYPE3", "1");
                    writer.WriteElementString("RISK_TYPE4", "1");
                    writer.WriteElementString("RISK_TYPE5", "1");
                    writer.WriteElementString("RISK_TYPE7", "1");
                    writer.WriteElementString("RISK_TYPE8", "1");
                    writer.WriteElementString("RSKLIM_CNTRL", "1");
                    writer.WriteElementString("ACTION_CREDHOLD_DESP", "2");
                    writer.WriteElementString("ACTION_CREDHOLD_ACC", "2");
                    writer.WriteElementString("ACC_RISK_TOTAL", "2");
                    writer.WriteElementString("DESP_RISK_OVER_SUGG", "2");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                messageboxlarım_logo.hata_mesaj(ex.Message, "Logo Xml Oluşturma Hatası");
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }

        }
        /// <summary>
        /// Writes the sales price list to SatisFiyat.xml in the Dosyayol folder under
        /// ITEM_SALES_PRICE, one PRICE_RECORD per entry. Its body matches writeXmlAlisFiyat apart
        /// from the list, the file name and the root element, so edits usually belong in both.
        /// There is no empty-list check.
        /// </summary>
        public void writeXmlSatisFiyat()
        {
            System.Xml.XmlWriterSettings ayar = new System.Xml.XmlWriterSettings();
            // şifrelemeyi na göre yapacağımı gördüm. örneğin.  turkce karakter sorunu.

            ayar.CloseOutput = true;
            ayar.Encoding = System.Text.Encoding.Default;

            System.Xml.XmlWriter writer = null;
            try
            {
                writer = System.Xml.XmlWriter.Create(dosyayol + "\\SatisFiyat.xml", ayar);
                writer.WriteStartElement("ITEM_SALES_PRICE");
                foreach (TXmlFiyat item in aktarilacakSatisFiyatlari)
                {
                    writer.WriteStartElement("PRICE_RECORD");
                    writer.WriteAttributeString("DBOP", "INS");
                    // Kodu goes to CARD_CODE and the item code to OWNER_CODE, so each price record
                    // is tied to an item only through MalzemeKodu.
                    writer.WriteElementString("CARD_CODE", item.Kodu);
                    writer.WriteElementString("OWNER_CODE", item.MalzemeKodu);
                    writer.WriteElementString("PRICE", tutarLOGO(String.Format("{0:0.00}", item.Fiyat)));
                    writer.WriteElementString("UNIT_CODE", item.Birimkodu);
                    // CURRENCY is the same fixed value for every record. VAT_INCL is written only
                    // when KdvDahil is true; otherwise the element is left out instead of being
                    // written as 0.
                    writer.WriteElementString("CURRENCY", "160");
                    if (item.KdvDahil == true)
                    {
                        writer.WriteElementString("VAT_INCL", "1");
                    }
                    // The price start and end dates use month.day.year order, while the slip methods
                    // below write day.month.year.
                    writer.WriteElementString("DATE_STARTED", String.Format("{0:MM.dd.yyyy}", item.Baslangictarihi));
                    writer.WriteElementString("DATE_ENDED", String.Format("{0:MM.dd.yyyy}", item.Bitistarihi));
                    // CREATED_BY and END_TIME are constants copied into every price record;
                    // neither comes from TXmlFiyat.
                    writer.WriteElementString("CREATED_BY", "1");
                    writer.WriteElementString("END_TIME", "389757701");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                messageboxlarım_logo.hata_mesaj(ex.Message, "Logo Xml Oluşturma Hatası");
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }
        /// <summary>
        /// Purchase counterpart of writeXmlSatisFiyat. It uses the same PRICE_RECORD layout and the
        /// same fixed values, reads aktarilacakAlisFiyatlari, and writes AlisFiyat.xml under
        /// ITEM_PURCHASE_PRICE, with dates in the same MM.dd.yyyy pattern as the sales price
        /// writer.
        /// </summary>
        public void writeXmlAlisFiyat()
        {
            System.Xml.XmlWriterSettings ayar = new System.Xml.XmlWriterSettings();
            // şifrelemeyi na göre yapacağımı gördüm. örneğin.  turkce karakter sorunu.

            ayar.CloseOutput = true;
            ayar.Encoding = System.Text.Encoding.Default;

            System.Xml.XmlWriter writer = null;
            try
            {
                writer = System.Xml.XmlWriter.Create(dosyayol + "\\AlisFiyat.xml", ayar);
                writer.WriteStartElement("ITEM_PURCHASE_PRICE");
                foreach (TXmlFiyat item in aktarilacakAlisFiyatlari)
                {
                    writer.WriteStartElement("PRICE_RECORD");
                    writer.WriteAttributeString("DBOP", "INS");
                    writer.WriteElementString("CARD_CODE", item.Kodu);
                    writer.WriteElementString("OWNER_CODE", item.MalzemeKodu);
                    writer.WriteElementString("PRICE", tutarLOGO(String.Format("{0:0.00}", item.Fiyat)));
                    writer.WriteElementString("UNIT_CODE", item.Birimkodu);
                    writer.WriteElementString("CURRENCY", "160");
                    if (item.KdvDahil == true)
                    {
                        writer.WriteElementString("VAT_INCL", "1");
                    }
                    writer.WriteElementString("DATE_STARTED", String.Format("{0:MM.dd.yyyy}", item.Baslangictarihi));
                    writer.WriteElementString("DATE_ENDED", String.Format("{0:MM.dd.yyyy}", item.Bitistarihi));
                    writer.WriteElementString("CREATED_BY", "1");
                    writer.WriteElementString("END_TIME", "389757701");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                messageboxlarım_logo.hata_mesaj(ex.Message, "Logo Xml Oluşturma Hatası");
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }
        /// <summary>
        /// Writes all pending sales orders to the file named by Dosyayol under SALES_ORDERS, one
        /// ORDER_SLIP per order. For each order line it writes one TYPE 0 transaction, followed by
        /// one TYPE 2 transaction for each positive discount, with discount amounts compounded on
        /// the line's Brut. IskontolarSirali only decides whether each discount transaction carries
        /// a MASTER_CODE from 1 to 6 naming its slot.
        /// </summary>
        public void writeXmlSatisSiparisi(bool IskontolarSirali)
        {
            System.Xml.XmlWriterSettings ayar = new System.Xml.XmlWriterSettings();
            ayar.CloseOutput = true;
            ayar.Encoding = System.Text.Encoding.Default;
            System.Xml.XmlWriter writer = null;
            try
            {
                // The return inside try still runs finally. writer is still null at that point, so
                // nothing is closed and no existing file at the path is created or overwritten.
                if (aktarilacakSiparisler.Count == 0)
                {
                    return;
                }
                // Dosyayol is used as the complete file name here, with nothing appended.
                writer = System.Xml.XmlWriter.Create(dosyayol, ayar);
                writer.WriteStartElement("SALES_ORDERS");
                foreach (TXmlSiparis item in aktarilacakSiparisler)
                {
                    writer.WriteStartElement("ORDER_SLIP");
                    writer.WriteAttributeString("DBOP", "INS");
                    writer.WriteElementString("NUMBER", item.SiparisNo);
                    // In .NET custom date formats the dot is a literal character, not a
                    // culture-dependent separator, so this date always reads day, month and
                    // four-digit year, with day and month padded to two digits.
                    writer.WriteElementString("DATE", String.Format("{0:dd.MM.yyyy}", item.Tarih));
                    writer.WriteElementString("DOC_NUMBER", item.BelgeNo);
                    writer.WriteElementString("ARP_CODE", item.CariKodu);
                    writer.WriteElementString("ORDER_STATUS", item.Durum.ToString());
                    writer.WriteElementString("SALESMAN_CODE", item.StKodu);
                    writer.WriteElementString("GL_CODE", item.CariHesapMuhasebeKodu);
                    writer.WriteElementString("AUXIL_CODE", item.OzelKodu);
                    writer.WriteElementString("PAYMENT_CODE", item.OdemeKodu);
                    writer.WriteElementString("TOTAL_NET", tutarLOGO(String.Format("{0:0.00}", item.ToplamTutar)));
                    writer.WriteElementString("SOURCE_WH", item.Ambar.ToString());
                    // When GenelVade is non-empty, a second PAYMENT_CODE element follows the one
                    // written from OdemeKodu, so the slip then carries two PAYMENT_CODE elements
                    // with OdemeKodu first.
                    if (item.GenelVade != "")
                    {
                        writer.WriteElementString("PAYMENT_CODE", item.GenelVade.ToString());
                    }
                    //Aciklama
                    String Aciklama = Microsoft.VisualBasic.Strings.UCase(item.Aciklama);
                    // The upper-cased note is cut into up to four 49-character slices for NOTES1
                    // to NOTES4. A 120-character note puts characters 0 to 48 in NOTES1, 49 to 97
                    // in NOTES2 and the last 22 in NOTES3, and leaves NOTES4 empty. A
                    // 200-character note caps the fourth slice at 49, so characters from index 196
                    // on are dropped.
                    int LenAciklama = Microsoft.VisualBasic.Strings.Len(Aciklama);
                    String Aciklama1 = ""; String Aciklama2 = ""; String Aciklama3 = ""; String Aciklama4 = "";
                    // Each threshold is a multiple of 49 and every comparison is strict, so a note
                    // of exactly 98 characters takes the three-slice branch, where Substring(98,
                    // 0) leaves NOTES3 empty.
                    if (LenAciklama < 49)
                    {
                        Aciklama1 = Aciklama.Substring(0, LenAciklama);
                    }
                    else
                    {
                        if (LenAciklama < 98)
                        {
                            Aciklama1 = Aciklama.Substring(0, 49);
                            Aciklama2 = Aciklama.Substring(49, LenAciklama - 49);
                        }

                        else
                        {
                            if (LenAciklama < 147)
                            {
                                Aciklama1 = Aciklama.Substring(0, 49);
                                Aciklama2 = Aciklama.Substring(49, 49);
                                Aciklama3 = Aciklama.Substring(98, LenAciklama - 98);
                            }
                            else
                            {
                                Aciklama1 = Aciklama.Substring(0, 49);
                                Aciklama2 = Aciklama.Substring(49, 49);
                                Aciklama3 = Aciklama.Substring(98, 49);
                                Aciklama4 = Aciklama.Substring(147, LenAciklama - 147);
                                // The remainder from index 147 is taken first and replaced only
                                // when it is longer than 49, which gives the same result as taking
                                // at most 49 characters from index 147.
                                if (Aciklama4.Length > 49)
                                {
                                    Aciklama4 = Aciklama.Substring(147, 49);
                                }
                            }
                        }
                    }
                    writer.WriteElementString("NOTES1", Aciklama1);
                    writer.WriteElementString("NOTES2", Aciklama2);
                    writer.WriteElementString("NOTES3", Aciklama3);
                    writer.WriteElementString("NOTES4", Aciklama4);


                    // Each order line writes its goods transaction first and its discount
                    // transactions right after, so in the file every TYPE 2 row directly follows
                    // the TYPE 0 row it belongs to.
                    writer.WriteStartElement("TRANSACTIONS");

                    foreach (SiparisKalem siparisKalem in item.Kalemler)
                    {
                        writer.WriteStartElement("TRANSACTION");
                        writer.WriteElementString("TYPE", "0");
                        writer.WriteElementString("MASTER_CODE", siparisKalem.MalzemeKodu);
                        writer.WriteElementString("QUANTITY", tutarLOGO(String.Format("{0:0.00}", siparisKalem.Miktar)));
                        writer.WriteElementString("PRICE", tutarLOGO(String.Format("{0:0.00}", siparisKalem.Fiyat)));
                        // PC_PRICE repeats PRICE, and both TOTAL and TOTAL_NET carry the gross
                        // Brut; discounts are not subtracted here but sent as separate TYPE 2 rows
                        // after this one.
                        writer.WriteElementString("PC_PRICE", tutarLOGO(String.Format("{0:0.00}", siparisKalem.Fiyat)));
                        writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", siparisKalem.Brut)));
                        writer.WriteElementString("TOTAL_NET", tutarLOGO(String.Format("{0:0.00}", siparisKalem.Brut)));
                        writer.WriteElementString("VAT_RATE", tutarLOGO(String.Format("{0:0.00}", siparisKalem.KdvOrani)));
                        writer.WriteElementString("UNIT_CONV1", tutarLOGO(String.Format("{0:0.00}", siparisKalem.Cevrim1)));
                        writer.WriteElementString("UNIT_CONV2", tutarLOGO(String.Format("{0:0.00}", siparisKalem.Cevrim2)));
                        writer.WriteElementString("UNIT_CODE", siparisKalem.Birimkodu);
                        // Reservation is set per order, not per line: when Rezerver is true, every
                        // line of the order gets ORDER_RESERVE 1 and a RESERVE_DATE equal to the
                        // order date.
                        if(item.Rezerver==true)
                        {
                            writer.WriteElementString("ORDER_RESERVE","1");
                            writer.WriteElementString("RESERVE_DATE", String.Format("{0:dd.MM.yyyy}", item.Tarih));
                        }
                        // A line payment code is written only when SatirOdemeKodu is non-empty;
                        // the header's payment code elements are written regardless of this.
                        if(siparisKalem.SatirOdemeKodu!="")
                        {
                            writer.WriteElementString("PAYMENT_CODE", siparisKalem.SatirOdemeKodu);
                        }
                        writer.WriteElementString("SALESMAN_CODE", siparisKalem.Stkod);
                        // The line's Ambar value is written both as the source warehouse and as
                        // the source cost group, so the two are always the same.
                        writer.WriteElementString("SOURCE_WH", siparisKalem.Ambar.ToString());
                        writer.WriteElementString("SOURCE_COST_GRP", siparisKalem.Ambar.ToString());
                        writer.WriteElementString("GL_CODE1", siparisKalem.MalzemeMuhasebeHesabi);
                        writer.WriteElementString("GL_CODE2", siparisKalem.MalzemeKdvHesabi);
                        writer.WriteEndElement();

                        // Each discount is taken from what is left after the earlier ones, not
                        // from Brut. With Brut 1000, Isk1 10 and Isk2 5, isktut1 = 1000/100*10 =
                        // 100 and toplam becomes 900, then isktut2 = 900/100*5 = 45 and toplam
                        // becomes 855. A slot with rate 0 leaves toplam unchanged and its amount
                        // stays 0.
                        double isktut1 = 0;
                        double isktut2 = 0;
                        double isktut3 = 0;
                        double isktut4 = 0;
                        double isktut5 = 0;
                        double isktut6 = 0;
                        double toplam = siparisKalem.Brut;


                        // Amounts are computed for any non-zero rate, but a row is written below
                        // only for rates above zero. A negative rate therefore still changes
                        // toplam, and with it every later discount amount, while getting no row of
                        // its own.
                        if (siparisKalem.Isk1 != 0)
                        {
                            isktut1 = (toplam / 100) * siparisKalem.Isk1;
                            toplam = (toplam - isktut1);
                        }
                        if (siparisKalem.Isk2 != 0)
                        {
                            isktut2 = (toplam / 100) * siparisKalem.Isk2;
                            toplam = (toplam - isktut2);
                        }
                        if (siparisKalem.Isk3 != 0)
                        {
                            isktut3 = (toplam / 100) * siparisKalem.Isk3;
                            toplam = (toplam - isktut3);
                        }
                        if (siparisKalem.Isk4 != 0)
                        {
                            isktut4 = (toplam / 100) * siparisKalem.Isk4;
                            toplam = (toplam - isktut4);
                        }
                        if (siparisKalem.Isk5 != 0)
                        {
                            isktut5 = (toplam / 100) * siparisKalem.Isk5;
                            toplam = (toplam - isktut5);
                        }
                        if (siparisKalem.Isk6 != 0)
                        {
                            isktut6 = (toplam / 100) * siparisKalem.Isk6;
                            toplam = (toplam - isktut6);
                        }
                        #region Iskontolar
                        // Each row carries the rate and the amount from the cascade above, both
                        // formatted to two decimals, plus the line's salesman code. When
                        // IskontolarSirali is false, the six possible rows differ only in those
                        // numbers.
                        if (siparisKalem.Isk1 > 0) //İSKONTO1
                        {
                            
                            writer.WriteStartElement("TRANSACTION");
                            writer.WriteElementString("TYPE", "2");
                            // The slot number goes out as text, "1" here up to "6" for the sixth
                            // discount, and only when the caller passed IskontolarSirali true.
                            if (IskontolarSirali == true)
                            {
                                writer.WriteElementString("MASTER_CODE", "1");
                            }
                            writer.WriteElementString("DISCOUNT_RATE", tutarLOGO(String.Format("{0:0.00}", siparisKalem.Isk1)));
                            writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", isktut1)));
                            writer.WriteElementString("SALESMAN_CODE", siparisKalem.Stkod);
                            writer.WriteEndElement();
                        }
                        if (siparisKalem.Isk2 > 0) // İSKONTO 2
                        {
                            writer.WriteStartElement("TRANSACTION");
                            writer.WriteElementString("TYPE", "2");
                            if (IskontolarSirali == true)
                            {
                                writer.WriteElementString("MASTER_CODE", "2");
                            }
                            writer.WriteElementString("DISCOUNT_RATE", tutarLOGO(String.Format("{0:0.00}", siparisKalem.Isk2)));
                            writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", isktut2)));
                            writer.WriteElementString("SALESMAN_CODE", siparisKalem.Stkod);
                            writer.WriteEndElement();
                        }
                        if (siparisKalem.Isk3 > 0) // İSKONTO 3
                        {

                            writer.WriteStartElement("TRANSACTION");
                            writer.WriteElementString("TYPE", "2");
                            if (IskontolarSirali == true)
                            {
                                writer.WriteElementString("MASTER_CODE", "3");
                            }
                            writer.WriteElementString("DISCOUNT_RATE", tutarLOGO(String.Format("{0:0.00}", siparisKalem.Isk3)));
                            writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", isktut3)));
                            writer.WriteElementString("SALESMAN_CODE", siparisKalem.Stkod);
                            writer.WriteEndElement();
                        }
                        if (siparisKalem.Isk4 > 0) //İSKONTO 4
                        {
                            writer.WriteStartElement("TRANSACTION");
                            writer.WriteElementString("TYPE", "2");
                            if (IskontolarSirali == true)
                            {
                                writer.WriteElementString("MASTER_CODE", "4");
                            }
                            writer.WriteElementString("DISCOUNT_RATE", tutarLOGO(String.Format("{0:0.00}", siparisKalem.Isk4)));
                            writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", isktut4)));
                            writer.WriteElementString("SALESMAN_CODE", siparisKalem.Stkod);
                            writer.WriteEndElement();
                        }
                        if (siparisKalem.Isk5 > 0) // İSKONTO5
                        {
                            writer.WriteStartElement("TRANSACTION");
                            writer.WriteElementString("TYPE", "2");
                            if (IskontolarSirali == true)
                            {
                                writer.WriteElementString("MASTER_CODE", "5");
                            }
                            writer.WriteElementString("DISCOUNT_RATE", tutarLOGO(String.Format("{0:0.00}", siparisKalem.Isk5)));
                            writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", isktut5)));
                            writer.WriteElementString("SALESMAN_CODE", siparisKalem.Stkod);
                            writer.WriteEndElement();
                        }
                        if (siparisKalem.Isk6 > 0) // İSKONTO 6
                        {
                            writer.WriteStartElement("TRANSACTION");
                            writer.WriteElementString("TYPE", "2");
                            if (IskontolarSirali == true)
                            {
                                writer.WriteElementString("MASTER_CODE", "6");
                            }
                            writer.WriteElementString("DISCOUNT_RATE", tutarLOGO(String.Format("{0:0.00}", siparisKalem.Isk6)));
                            writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", isktut6)));
                            writer.WriteElementString("SALESMAN_CODE", siparisKalem.Stkod);
                            writer.WriteEndElement();
                        }
                        #endregion 
                    }
                    writer.WriteEndElement();  // END TRANSACTIONS

                    // CREATED_BY is written after TRANSACTIONS closes, so it is the last child of
                    // every order slip.
                    writer.WriteElementString("CREATED_BY", "1");
                    writer.WriteEndElement(); // End ORDER_SLIP
                }
                //item döngüsü
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                // Unlike the card and price writers, this reports ex.ToString(), which includes
                // the exception type and stack trace, not just the message.
                messageboxlarım_logo.hata_mesaj(ex.ToString(), "Logo Sipariş Xml Oluşturma Hatası");
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }
        /// <summary>
        /// Writes pending sales invoices to the file named by Dosyayol under SALES_INVOICES, and
        /// returns without creating a file when the list is empty. The header, the four-part notes
        /// and the goods-plus-discount transactions follow the same scheme as
        /// writeXmlSatisSiparisi. In addition, each invoice carries a DISPATCHES block with one
        /// DISPATCH built from the invoice's own header fields. No reservation elements are
        /// written.
        /// </summary>
        public void writeXmlFatura(Boolean IskontolarSirali)
        {

            System.Xml.XmlWriterSettings ayar = new System.Xml.XmlWriterSettings();
            // şifrelemeyi na göre yapacağımı gördüm. örneğin.  turkce karakter sorunu.

            ayar.CloseOutput = true;
            ayar.Encoding = System.Text.Encoding.Default;

            System.Xml.XmlWriter writer = null;
            try
            {
                if (aktarilacakFaturalar.Count == 0)
                {
                    return;
                }
                writer = System.Xml.XmlWriter.Create(dosyayol, ayar);
                writer.WriteStartElement("SALES_INVOICES");
                foreach (TXmlFatura item in aktarilacakFaturalar)
                {
                    writer.WriteStartElement("INVOICE");
                    writer.WriteAttributeString("DBOP", "INS");
                    writer.WriteElementString("NUMBER", item.No);
                    writer.WriteElementString("DATE", String.Format("{0:dd.MM.yyyy}", item.Tarih));
                    // DOC_DATE repeats the invoice date; the record has no separate document date.
                    writer.WriteElementString("DOC_DATE", String.Format("{0:dd.MM.yyyy}", item.Tarih));
                    writer.WriteElementString("ARP_CODE", item.CariKodu);
                    writer.WriteElementString("TYPE", item.Tur.ToString());
                    writer.WriteElementString("DOC_NUMBER", item.BelgeNo);
                    writer.WriteElementString("SALESMAN_CODE", item.StKodu);
                    writer.WriteElementString("GL_CODE", item.CariHesapMuhasebeKodu);
                    writer.WriteElementString("AUXIL_CODE", item.OzelKodu);
                    writer.WriteElementString("PAYMENT_CODE", item.OdemeKodu);
                    writer.WriteElementString("TOTAL_NET", tutarLOGO(String.Format("{0:0.00}", item.ToplamTutar)));
                    writer.WriteElementString("SOURCE_WH", item.Ambar.ToString());
                    // As in the order writer, a non-empty GenelVade adds a second PAYMENT_CODE
                    // after the one taken from OdemeKodu.
                    if (item.GenelVade != "")
                    {
                        writer.WriteElementString("PAYMENT_CODE", item.GenelVade.ToString());

                    }
                    //Aciklama
                    String Aciklama = Microsoft.VisualBasic.Strings.UCase(item.Aciklama);
                    // Same 49-character four-slice split as in the order writer; a 60-character
                    // note gives a 49-character NOTES1 and an 11-character NOTES2.
                    int LenAciklama = Microsoft.VisualBasic.Strings.Len(Aciklama);
                    String Aciklama1 = ""; String Aciklama2 = ""; String Aciklama3 = ""; String Aciklama4 = "";
                    if (LenAciklama < 49)
                    {
                        Aciklama1 = Aciklama.Substring(0, LenAciklama);
                    }
                    else
                    {
                        if (LenAciklama < 98)
                        {
                            Aciklama1 = Aciklama.Substring(0, 49);
                            Aciklama2 = Aciklama.Substring(49, LenAciklama - 49);
                        }

                        else
                        {
                            if (LenAciklama < 147)
                            {
                                Aciklama1 = Aciklama.Substring(0, 49);
                                Aciklama2 = Aciklama.Substring(49, 49);
                                Aciklama3 = Aciklama.Substring(98, LenAciklama - 98);
                            }
                            else
                            {
                                Aciklama1 = Aciklama.Substring(0, 49);
                                Aciklama2 = Aciklama.Substring(49, 49);
                                Aciklama3 = Aciklama.Substring(98, 49);
                                Aciklama4 = Aciklama.Substring(147, LenAciklama - 147);
                                if (Aciklama4.Length > 49)
                                {
                                    Aciklama4 = Aciklama.Substring(147, 49);
                                }
                            }
                        }
                    }
                    writer.WriteElementString("NOTES1", Aciklama1);
                    writer.WriteElementString("NOTES2", Aciklama2);
                    writer.WriteElementString("NOTES3", Aciklama3);
                    writer.WriteElementString("NOTES4", Aciklama4);

                    // Every invoice gets exactly one DISPATCH whose TYPE, NUMBER and
                    // INVOICE_NUMBER repeat the invoice's Tur and No, marked INVOICED 1. The
                    // salesman element here is spelled SALESMANCODE, while the invoice header uses
                    // SALESMAN_CODE.
                    writer.WriteStartElement("DISPATCHES");
                    writer.WriteStartElement("DISPATCH");
                    writer.WriteElementString("TYPE", item.Tur.ToString());
                    writer.WriteElementString("NUMBER", item.No);
                    writer.WriteElementString("INVOICE_NUMBER", item.No);
                    writer.WriteElementString("AUXIL_CODE", item.OzelKodu);
                    writer.WriteElementString("DATE", String.Format("{0:dd.MM.yyyy}", item.Tarih));
                    writer.WriteElementString("DOC_NUMBER", item.BelgeNo);
                    writer.WriteElementString("ARP_CODE", item.CariKodu);
                    writer.WriteElementString("INVOICED", "1");
                    writer.WriteElementString("GL_CODE", item.CariHesapMuhasebeKodu);
                    writer.WriteElementString("SOURCE_WH", item.Ambar.ToString());
                    writer.WriteElementString("SALESMANCODE", item.StKodu);
                    // The first call closes DISPATCH and the second closes DISPATCHES, so
                    // TRANSACTIONS is opened as a sibling of DISPATCHES inside INVOICE.
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.WriteStartElement("TRANSACTIONS");
                    // Invoice lines are FaturaKalem objects. Their goods row has the same fields
                    // and the same conditional payment code as an order line.
                    foreach (FaturaKalem faturaKalem in item.Kalemler)
                    {
                        #region Mal
                        writer.WriteStartElement("TRANSACTION");
                        writer.WriteElementString("TYPE", "0");
                        writer.WriteElementString("MASTER_CODE", faturaKalem.MalzemeKodu);
                        writer.WriteElementString("QUANTITY", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Miktar)));
                        writer.WriteElementString("PRICE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Fiyat)));
                        writer.WriteElementString("PC_PRICE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Fiyat)));
                        writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Brut)));
                        writer.WriteElementString("TOTAL_NET", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Brut)));
                        writer.WriteElementString("VAT_RATE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.KdvOrani)));
                        writer.WriteElementString("UNIT_CONV1", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Cevrim1)));
                        writer.WriteElementString("UNIT_CONV2", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Cevrim2)));
                        writer.WriteElementString("UNIT_CODE", faturaKalem.Birimkodu);
                        if (faturaKalem.SatirOdemeKodu != "")
                        {
                            writer.WriteElementString("PAYMENT_CODE", faturaKalem.SatirOdemeKodu);
                        }
                        writer.WriteElementString("SALESMAN_CODE", faturaKalem.Stkod);
                        writer.WriteElementString("SOURCE_WH", faturaKalem.Ambar.ToString());
                        writer.WriteElementString("SOURCE_COST_GRP", faturaKalem.Ambar.ToString());
                        writer.WriteElementString("GL_CODE1", faturaKalem.MalzemeMuhasebeHesabi);
                        writer.WriteElementString("GL_CODE2", faturaKalem.MalzemeKdvHesabi);
                        writer.WriteEndElement();
                        #endregion
                        // Same compounding discount calculation as for orders: with Brut 200, Isk1
                        // 25 and Isk2 10, the amounts are 200/100*25 = 50 and 150/100*10 = 15, and
                        // toplam ends at 135.
                        double isktut1 = 0;
                        double isktut2 = 0;
                        double isktut3 = 0;
                        double isktut4 = 0;
                        double isktut5 = 0;
                        double isktut6 = 0;
                        double toplam = faturaKalem.Brut;


                        if (faturaKalem.Isk1 != 0)
                        {
                            isktut1 = (toplam / 100) * faturaKalem.Isk1;
                            toplam = (toplam - isktut1);
                        }
                        if (faturaKalem.Isk2 != 0)
                        {
                            isktut2 = (toplam / 100) * faturaKalem.Isk2;
                            toplam = (toplam - isktut2);
                        }
                        if (faturaKalem.Isk3 != 0)
                        {
                            isktut3 = (toplam / 100) * faturaKalem.Isk3;
                            toplam = (toplam - isktut3);
                        }
                        if (faturaKalem.Isk4 != 0)
                        {
                            isktut4 = (toplam / 100) * faturaKalem.Isk4;
                            toplam = (toplam - isktut4);
                        }
                        if (faturaKalem.Isk5 != 0)
                        {
                            isktut5 = (toplam / 100) * faturaKalem.Isk5;
                            toplam = (toplam - isktut5);
                        }
                        if (faturaKalem.Isk6 != 0)
                        {
                            isktut6 = (toplam / 100) * faturaKalem.Isk6;
                            toplam = (toplam - isktut6);
                        }
                        #region Iskontolar
                        // Discount rows follow the same rules as in the order writer: written only
                        // for positive rates, with an optional slot MASTER_CODE and the compounded
                        // amount.
                        if (faturaKalem.Isk1 > 0) //İSKONTO1
                        {

                            writer.WriteStartElement("TRANSACTION");
                            writer.WriteElementString("TYPE", "2");
                            if (IskontolarSirali == true)
                            {
                                writer.WriteElementString("MASTER_CODE", "1");
                            }
                            writer.WriteElementString("DISCOUNT_RATE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Isk1)));
                            writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", isktut1)));
                            writer.WriteElementString("SALESMAN_CODE", faturaKalem.Stkod);
                            writer.WriteEndElement();
                        }
                        if (faturaKalem.Isk2 > 0) // İSKONTO 2
                        {
                            writer.WriteStartElement("TRANSACTION");
                            writer.WriteElementString("TYPE", "2");
                            if (IskontolarSirali == true)
                            {
                                writer.WriteElementString("MASTER_CODE", "2");
                            }
                            writer.WriteElementString("DISCOUNT_RATE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Isk2)));
                            writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", isktut2)));
                            writer.WriteElementString("SALESMAN_CODE", faturaKalem.Stkod);
                            writer.WriteEndElement();
                        }
                        if (faturaKalem.Isk3 > 0) // İSKONTO 3
                        {

                            writer.WriteStartElement("TRANSACTION");
                            writer.WriteElementString("TYPE", "2");
                            if (IskontolarSirali == true)
                            {
                                writer.WriteElementString("MASTER_CODE", "3");
                            }
                            writer.WriteElementString("DISCOUNT_RATE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Isk3)));
                            writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", isktut3)));
                            writer.WriteElementString("SALESMAN_CODE", faturaKalem.Stkod);
                            writer.WriteEndElement();
                        }
                        if (faturaKalem.Isk4 > 0) //İSKONTO 4
                        {
                            writer.WriteStartElement("TRANSACTION");
                            writer.WriteElementString("TYPE", "2");
                            if (IskontolarSirali == true)
                            {
                                writer.WriteElementString("MASTER_CODE", "4");
                            }
                            writer.WriteElementString("DISCOUNT_RATE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Isk4)));
                            writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", isktut4)));
                            writer.WriteElementString("SALESMAN_CODE", faturaKalem.Stkod);
                            writer.WriteEndElement();
                        }
                        if (faturaKalem.Isk5 > 0) // İSKONTO5
                        {
                            writer.WriteStartElement("TRANSACTION");
                            writer.WriteElementString("TYPE", "2");
                            if (IskontolarSirali == true)
                            {
                                writer.WriteElementString("MASTER_CODE", "5");
                            }
                            writer.WriteElementString("DISCOUNT_RATE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Isk5)));
                            writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", isktut5)));
                            writer.WriteElementString("SALESMAN_CODE", faturaKalem.Stkod);
                            writer.WriteEndElement();
                        }
                        if (faturaKalem.Isk6 > 0) // İSKONTO 6
                        {
                            writer.WriteStartElement("TRANSACTION");
                            writer.WriteElementString("TYPE", "2");
                            if (IskontolarSirali == true)
                            {
                                writer.WriteElementString("MASTER_CODE", "6");
                            }
                            writer.WriteElementString("DISCOUNT_RATE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Isk6)));
                            writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", isktut6)));
                            writer.WriteElementString("SALESMAN_CODE", faturaKalem.Stkod);
                            writer.WriteEndElement();
                        }
                        #endregion 
                    }
                    writer.WriteEndElement();  // END TRANSACTIONS
                    writer.WriteElementString("CREATED_BY", "1");
                    // CREATED_BY sits between TRANSACTIONS and this end call, so it is the last
                    // child of INVOICE.
                    writer.WriteEndElement(); // End INVOICE

                    //item döngüsü
                }
                writer.WriteEndElement();

            }
            catch (Exception ex)
            {
                // Reports the full exception text, including its type and stack trace, then
                // returns normally, leaving the caller without an error signal.
                messageboxlarım_logo.hata_mesaj(ex.ToString(), "Logo Fatura Xml Oluşturma Hatası");
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }
        /// <summary>
        /// Writes pending dispatches to the file named by Dosyayol, and returns before any file is
        /// created when the list is empty. The root element is chosen once from the first
        /// dispatch's Tur, and every dispatch follows under it with its goods and compounded
        /// discount transactions. The layout follows the invoice writer, with a fixed TIME, an
        /// empty ORIG_NUMBER and a return-cost flag on lines for Tur 3 and 6.
        /// </summary>
        public void writeXmlIrsaliye(Boolean IskontolarSirali)
        {
            System.Xml.XmlWriterSettings ayar = new System.Xml.XmlWriterSettings();
            // şifrelemeyi na göre yapacağımı gördüm. örneğin.  turkce karakter sorunu.

            ayar.CloseOutput = true;
            ayar.Encoding = System.Text.Encoding.Default;

            System.Xml.XmlWriter writer = null;
            try
            {
                if (aktarilacakirsaliyeler.Count == 0)
                {
                    return;
                }
                writer = System.Xml.XmlWriter.Create(dosyayol, ayar);
                // A Tur of 1 or 6 on the first entry opens PURCHASE_DISPATCHES, and a Tur of 3 or
                // 8 opens SALES_DISPATCHES. The test for 6 is a separate if, so for Tur 1 the
                // else-if chain after it still runs but matches nothing. Only the first entry is
                // checked.
                if (aktarilacakirsaliyeler[0].Tur == 1)
                {
                    writer.WriteStartElement("PURCHASE_DISPATCHES");
                }
                if(aktarilacakirsaliyeler[0].Tur == 6)
                {
                    writer.WriteStartElement("PURCHASE_DISPATCHES");
                }
                else if (aktarilacakirsaliyeler[0].Tur == 3)
                {
                    writer.WriteStartElement("SALES_DISPATCHES");
                }
                else if (aktarilacakirsaliyeler[0].Tur == 8)
                {
                    writer.WriteStartElement("SALES_DISPATCHES");
                }
                foreach (TXmlIrsaliye item in aktarilacakirsaliyeler)
                {
                    writer.WriteStartElement("DISPATCH");
                    writer.WriteAttributeString("DBOP", "INS");
                    writer.WriteElementString("TYPE", item.Tur.ToString());
                    writer.WriteElementString("NUMBER", item.No);
                    // DATE and DOC_DATE both come from Tarih, formatted day first with literal
                    // dots.
                    writer.WriteElementString("DATE", String.Format("{0:dd.MM.yyyy}", item.Tarih));
                    writer.WriteElementString("DOC_DATE", String.Format("{0:dd.MM.yyyy}", item.Tarih));
                    // TIME is the same fixed value for every dispatch; the time of day stored in
                    // Tarih is not used.
                    writer.WriteElementString("TIME", "168306688");
                    writer.WriteElementString("ARP_CODE", item.CariKodu);
                    writer.WriteElementString("DOC_NUMBER", item.BelgeNo);
                    writer.WriteElementString("SALESMANCODE", item.StKodu);
                    writer.WriteElementString("GL_CODE", item.CariHesapMuhasebeKodu);
                    writer.WriteElementString("AUXIL_CODE", item.OzelKodu);
                    writer.WriteElementString("TOTAL_NET", tutarLOGO(String.Format("{0:0.00}", item.ToplamTutar)));
                    writer.WriteElementString("SOURCE_WH", item.Ambar.ToString());
                    // Unlike the order and invoice headers, no PAYMENT_CODE is taken from
                    // OdemeKodu here, so a payment code appears in the header only when GenelVade
                    // is non-empty.
                    if (item.GenelVade != "")
                    {
                        writer.WriteElementString("PAYMENT_CODE", item.GenelVade.ToString());

                    }
                    //Aciklama
                    String Aciklama = Microsoft.VisualBasic.Strings.UCase(item.Aciklama);
                    // Same four-slice 49-character split of the upper-cased note as in the order
                    // and invoice writers.
                    int LenAciklama = Microsoft.VisualBasic.Strings.Len(Aciklama);
                    String Aciklama1 = ""; String Aciklama2 = ""; String Aciklama3 = ""; String Aciklama4 = "";
                    if (LenAciklama < 49)
                    {
                        Aciklama1 = Aciklama.Substring(0, LenAciklama);
                    }
                    else
                    {
                        if (LenAciklama < 98)
                        {
                            Aciklama1 = Aciklama.Substring(0, 49);
                            Aciklama2 = Aciklama.Substring(49, LenAciklama - 49);
                        }

                        else
                        {
                            if (LenAciklama < 147)
                            {
                                Aciklama1 = Aciklama.Substring(0, 49);
                                Aciklama2 = Aciklama.Substring(49, 49);
                                Aciklama3 = Aciklama.Substring(98, LenAciklama - 98);
                            }
                            else
                            {
                                Aciklama1 = Aciklama.Substring(0, 49);
                                Aciklama2 = Aciklama.Substring(49, 49);
                                Aciklama3 = Aciklama.Substring(98, 49);
                                Aciklama4 = Aciklama.Substring(147, LenAciklama - 147);
                                if (Aciklama4.Length > 49)
                                {
                                    Aciklama4 = Aciklama.Substring(147, 49);
                                }
                            }
                        }
                    }
                    writer.WriteElementString("NOTES1", Aciklama1);
                    writer.WriteElementString("NOTES2", Aciklama2);
                    writer.WriteElementString("NOTES3", Aciklama3);
                    writer.WriteElementString("NOTES4", Aciklama4);
                    // ORIG_NUMBER is always written empty, before TRANSACTIONS opens.
                    writer.WriteElementString("ORIG_NUMBER", "");
                    writer.WriteStartElement("TRANSACTIONS");

                    // Dispatch lines reuse FaturaKalem. The line elements here are spelled
                    // SALEMANCODE and SOURCECOSTGRP, not SALESMAN_CODE and SOURCE_COST_GRP as on
                    // order and invoice lines, and no per-line SOURCE_WH is written.
                    foreach (FaturaKalem faturaKalem in item.Kalemler)
                    {
                        writer.WriteStartElement("TRANSACTION");
                        writer.WriteElementString("TYPE", "0");
                        writer.WriteElementString("MASTER_CODE", faturaKalem.MalzemeKodu);
                        writer.WriteElementString("QUANTITY", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Miktar)));
                        writer.WriteElementString("PRICE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Fiyat)));
                        writer.WriteElementString("PC_PRICE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Fiyat)));
                        writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Brut)));
                        writer.WriteElementString("TOTAL_NET", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Brut)));
                        writer.WriteElementString("VAT_RATE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.KdvOrani)));
                        writer.WriteElementString("UNIT_CONV1", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Cevrim1)));
                        writer.WriteElementString("UNIT_CONV2", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Cevrim2)));
                        writer.WriteElementString("UNIT_CODE", faturaKalem.Birimkodu);
                        // The return-cost flag depends on the dispatch's own Tur, not on the root
                        // chosen from the first entry; Tur 3 and Tur 6 get it, and Tur 1 and Tur 8
                        // do not.
                        if (item.Tur == 3 || item.Tur == 6)
                        {
                            writer.WriteElementString("RET_COST_TYPE", "1");
                        }
                        if (faturaKalem.SatirOdemeKodu != "")
                        {
                            writer.WriteElementString("PAYMENT_CODE", faturaKalem.SatirOdemeKodu);
                        }
                        writer.WriteElementString("SALEMANCODE", faturaKalem.Stkod);
                        writer.WriteElementString("SOURCECOSTGRP", faturaKalem.Ambar.ToString());
                        writer.WriteElementString("GL_CODE1", faturaKalem.MalzemeMuhasebeHesabi);
                        writer.WriteElementString("GL_CODE2", faturaKalem.MalzemeKdvHesabi);
                        writer.WriteEndElement();
                        // Same compounding discount calculation as in the order and invoice
                        // writers, run once per line from its Brut.
                        double isktut1 = 0;
                        double isktut2 = 0;
                        double isktut3 = 0;
                        double isktut4 = 0;
                        double isktut5 = 0;
                        double isktut6 = 0;
                        double toplam = faturaKalem.Brut;


                        if (faturaKalem.Isk1 != 0)
                        {
                            isktut1 = (toplam / 100) * faturaKalem.Isk1;
                            toplam = (toplam - isktut1);
                        }
                        if (faturaKalem.Isk2 != 0)
                        {
                            isktut2 = (toplam / 100) * faturaKalem.Isk2;
                            toplam = (toplam - isktut2);
                        }
                        if (faturaKalem.Isk3 != 0)
                        {
                            isktut3 = (toplam / 100) * faturaKalem.Isk3;
                            toplam = (toplam - isktut3);
                        }
                        if (faturaKalem.Isk4 != 0)
                        {
                            isktut4 = (toplam / 100) * faturaKalem.Isk4;
                            toplam = (toplam - isktut4);
                        }
                        if (faturaKalem.Isk5 != 0)
                        {
                            isktut5 = (toplam / 100) * faturaKalem.Isk5;
                            toplam = (toplam - isktut5);
                        }
                        if (faturaKalem.Isk6 != 0)
                        {
                            isktut6 = (toplam / 100) * faturaKalem.Isk6;
                            toplam = (toplam - isktut6);
                        }
                        #region Iskontolar
                        // Discount rows here still use SALESMAN_CODE, even though the goods row
                        // above uses SALEMANCODE.
                        if (faturaKalem.Isk1 > 0) //İSKONTO1
                        {

                            writer.WriteStartElement("TRANSACTION");
                            writer.WriteElementString("TYPE", "2");
                            if (IskontolarSirali == true)
                            {
                                writer.WriteElementString("MASTER_CODE", "1");
                            }
                            writer.WriteElementString("DISCOUNT_RATE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Isk1)));
                            writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", isktut1)));
                            writer.WriteElementString("SALESMAN_CODE", faturaKalem.Stkod);
                            writer.WriteEndElement();
                        }
                        if (faturaKalem.Isk2 > 0) // İSKONTO 2
                        {
                            writer.WriteStartElement("TRANSACTION");
                            writer.WriteElementString("TYPE", "2");
                            if (IskontolarSirali == true)
                            {
                                writer.WriteElementString("MASTER_CODE", "2");
                            }
                            writer.WriteElementString("DISCOUNT_RATE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Isk2)));
                            writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", isktut2)));
                            writer.WriteElementString("SALESMAN_CODE", faturaKalem.Stkod);
                            writer.WriteEndElement();
                        }
                        if (faturaKalem.Isk3 > 0) // İSKONTO 3
                        {

                            writer.WriteStartElement("TRANSACTION");
                            writer.WriteElementString("TYPE", "2");
                            if (IskontolarSirali == true)
                            {
                                writer.WriteElementString("MASTER_CODE", "3");
                            }
                            writer.WriteElementString("DISCOUNT_RATE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Isk3)));
                            writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", isktut3)));
                            writer.WriteElementString("SALESMAN_CODE", faturaKalem.Stkod);
                            writer.WriteEndElement();
                        }
                        if (faturaKalem.Isk4 > 0) //İSKONTO 4
                        {
                            writer.WriteStartElement("TRANSACTION");
                            writer.WriteElementString("TYPE", "2");
                            if (IskontolarSirali == true)
                            {
                                writer.WriteElementString("MASTER_CODE", "4");
                            }
                            writer.WriteElementString("DISCOUNT_RATE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Isk4)));
                            writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", isktut4)));
                            writer.WriteElementString("SALESMAN_CODE", faturaKalem.Stkod);
                            writer.WriteEndElement();
                        }
                        if (faturaKalem.Isk5 > 0) // İSKONTO5
                        {
                            writer.WriteStartElement("TRANSACTION");
                            writer.WriteElementString("TYPE", "2");
                            if (IskontolarSirali == true)
                            {
                                writer.WriteElementString("MASTER_CODE", "5");
                            }
                            writer.WriteElementString("DISCOUNT_RATE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Isk5)));
                            writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", isktut5)));
                            writer.WriteElementString("SALESMAN_CODE", faturaKalem.Stkod);
                            writer.WriteEndElement();
                        }
                        if (faturaKalem.Isk6 > 0) // İSKONTO 6
                        {
                            writer.WriteStartElement("TRANSACTION");
                            writer.WriteElementString("TYPE", "2");
                            if (IskontolarSirali == true)
                            {
                                writer.WriteElementString("MASTER_CODE", "6");
                            }
                            writer.WriteElementString("DISCOUNT_RATE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Isk6)));
                            writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", isktut6)));
                            writer.WriteElementString("SALESMAN_CODE", faturaKalem.Stkod);
                            writer.WriteEndElement();
                        }
                        #endregion 
                    }
                    writer.WriteEndElement();  // END TRANSACTIONS
                    writer.WriteElementString("CREATED_BY", "1");
                    // CREATED_BY is the last child of each DISPATCH, written after TRANSACTIONS
                    // closes.
                    writer.WriteEndElement(); // End DISPATCH
                    //itemdöngüsü
                }
                writer.WriteEndElement();

            }
            catch (Exception ex)
            {
                // Reports the full exception text and returns normally, so a failed dispatch
                // export is visible only through the message.
                messageboxlarım_logo.hata_mesaj(ex.ToString(), "Logo İrsaliye Xml Oluşturma Hatası");
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }
        /// <summary>
        /// Writes pending account slips to Dosyayol followed by "_CariHesapFis.xml", under
        /// ARP_VOUCHERS; an empty list returns before any file is created. Each slip writes its
        /// header, then one TRANSACTION per CariHesapFisKalemi with debit or credit amounts,
        /// optional currency fields and a one-entry PAYMENT_LIST, and finally the account and bank
        /// codes after TRANSACTIONS. Optional fields are tested against null rather than "", so an
        /// empty string is still written as an element.
        /// </summary>
        public void writeXmlCariHesapFisi()
        {
            System.Xml.XmlWriterSettings ayar = new System.Xml.XmlWriterSettings();
            ayar.CloseOutput = true;
            ayar.Encoding = System.Text.Encoding.Default;
            System.Xml.XmlWriter writer = null;
            try
            {
                if (aktarilacakCariHesapFisleri.Count == 0)
                {
                    return;
                }
                // Dosyayol is used as a prefix here: a value ending in "export" yields
                // "export_CariHesapFis.xml" next to it.
                writer = System.Xml.XmlWriter.Create(dosyayol + "_CariHesapFis.xml", ayar); 
                writer.WriteStartElement("ARP_VOUCHERS");
                foreach (TXmlCariHesapFis item in aktarilacakCariHesapFisleri)
                {
                    writer.WriteStartElement("ARP_VOUCHER");
                    writer.WriteAttributeString("DBOP", "INS");
                    writer.WriteElementString("NUMBER", item.No);
                    // Unlike the other slip writers, the description goes to NOTES1 whole, with no
                    // upper-casing and no 49-character split.
                    writer.WriteElementString("NOTES1", item.Aciklama);
                    writer.WriteElementString("DATE", String.Format("{0:dd.MM.yyyy}", item.Tarih));
                    writer.WriteElementString("TYPE", item.Type.ToString());
                    // The receipt number is written as AUXIL_CODE; it is the only element that
                    // carries MakbuzNo.
                    writer.WriteElementString("AUXIL_CODE", item.MakbuzNo);
                    // The salesman code is written on the slip header here and again on each
                    // transaction below, both only when PlasiyerKodu is not null.
                    if (item.PlasiyerKodu != null)
                    {
                        writer.WriteElementString("SALESMAN_CODE", item.PlasiyerKodu);
                    }
                    writer.WriteStartElement("TRANSACTIONS");
                    foreach (CariHesapFisKalemi cariHesapFisKalemi in item.Kalemler)
                    {
                        writer.WriteStartElement("TRANSACTION");
                        writer.WriteElementString("ARP_CODE", cariHesapFisKalemi.Carikodu);
                        if (cariHesapFisKalemi.Bankakodu != null)
                        {
                            writer.WriteElementString("BANKACC_CODE", cariHesapFisKalemi.Bankakodu);
                        }
                        // GL_CODE1 and GL_CODE2 come from the slip, not from the line, so every
                        // line of a slip gets the same account and bank ledger codes. BANK_GL_CODE
                        // repeats the bank ledger code.
                        if (item.CariMuhasebeKodu != null)
                        {
                            writer.WriteElementString("GL_CODE1", item.CariMuhasebeKodu);
                        }
                        if (item.BankaMuhasebekodu != null)
                        {
                            writer.WriteElementString("GL_CODE2", item.BankaMuhasebekodu);
                            writer.WriteElementString("BANK_GL_CODE", item.BankaMuhasebekodu);
                        }
                        if(cariHesapFisKalemi.SatirAciklama!=null)
                        {
                            writer.WriteElementString("DESCRIPTION", cariHesapFisKalemi.SatirAciklama);
                        }
                        // MODULENR is fixed for every transaction and is written again inside each
                        // PAYMENT below.
                        writer.WriteElementString("MODULENR", "5");
                        // SIGN is 0 only when ToplamBorc is positive; anything else, including a
                        // line where both totals are zero, gets 1. With ToplamBorc 0 and
                        // ToplamAlacak 250 the line carries SIGN 1 and CREDIT 250.00.
                        if (cariHesapFisKalemi.ToplamBorc > 0) //BORÇ
                        {
                            writer.WriteElementString("SIGN", "0");
                        }
                        else
                        {
                            writer.WriteElementString("SIGN", "1");
                        }

                        // The debit and credit blocks are independent. A line with both totals
                        // positive writes both DEBIT and CREDIT, and if both currency totals are
                        // also positive, the currency elements appear twice.
                        if (cariHesapFisKalemi.ToplamBorc > 0) //BORÇ
                        {
                            writer.WriteElementString("DEBIT", tutarLOGO(String.Format("{0:0.00}", cariHesapFisKalemi.ToplamBorc)));
                            // Currency elements appear only when the foreign-currency total is
                            // positive, and the TC and RC pairs get the same rate and amount. With
                            // DovizKuru 30.5 and ToplamDovizliBorc 100, both rates read 30.50 and
                            // both amounts read 100.00.
                            if (cariHesapFisKalemi.ToplamDovizliBorc > 0)
                            {
                                writer.WriteElementString("CURR_TRANS", cariHesapFisKalemi.DovizTipi.ToString());
                                writer.WriteElementString("TC_XRATE", tutarLOGO(String.Format("{0:0.00}", cariHesapFisKalemi.DovizKuru)));
                                writer.WriteElementString("TC_AMOUNT", tutarLOGO(String.Format("{0:0.00}", cariHesapFisKalemi.ToplamDovizliBorc)));
                                writer.WriteElementString("RC_XRATE", tutarLOGO(String.Format("{0:0.00}", cariHesapFisKalemi.DovizKuru)));
                                writer.WriteElementString("RC_AMOUNT", tutarLOGO(String.Format("{0:0.00}", cariHesapFisKalemi.ToplamDovizliBorc)));
                            }
                        }
                        // A line with a non-positive ToplamBorc and a positive ToplamAlacak writes
                        // only CREDIT, which matches the SIGN 1 chosen above.
                        if (cariHesapFisKalemi.ToplamAlacak > 0) // ALACAK
                        {
                            writer.WriteElementString("CREDIT", tutarLOGO(String.Format("{0:0.00}", cariHesapFisKalemi.ToplamAlacak)));
                            if(cariHesapFisKalemi.ToplamDovizliAlacak>0)
                            {
                                writer.WriteElementString("CURR_TRANS", cariHesapFisKalemi.DovizTipi.ToString());
                                writer.WriteElementString("TC_XRATE", tutarLOGO(String.Format("{0:0.00}",cariHesapFisKalemi.DovizKuru)));
                                writer.WriteElementString("TC_AMOUNT", tutarLOGO(String.Format("{0:0.00}",cariHesapFisKalemi.ToplamDovizliAlacak)));
                                writer.WriteElementString("RC_XRATE", tutarLOGO(String.Format("{0:0.00}",cariHesapFisKalemi.DovizKuru)));
                                writer.WriteElementString("RC_AMOUNT", tutarLOGO(String.Format("{0:0.00}", cariHesapFisKalemi.ToplamDovizliAlacak)));
                            }
                        }
                        // The line's document number is written unconditionally, even when it is
                        // null or empty.
                        writer.WriteElementString("DOC_NUMBER", cariHesapFisKalemi.BelgeNo);
                        if (cariHesapFisKalemi.OdemePlanKodu != null)
                        {
                            writer.WriteElementString("PAYMENT_CODE", cariHesapFisKalemi.OdemePlanKodu);
                        }
                        if (item.PlasiyerKodu != null)
                        {
                            writer.WriteElementString("SALESMAN_CODE", item.PlasiyerKodu);
                        }
                            // Each line carries exactly one PAYMENT. Its DATE is the line's Vade,
                            // its PROCDATE is the slip date, its SIGN follows the same rule as the
                            // line, and its TRCODE repeats the slip type.
                            writer.WriteStartElement("PAYMENT_LIST");
                                writer.WriteStartElement("PAYMENT");
                                    writer.WriteElementString("DATE", String.Format("{0:dd.MM.yyyy}",cariHesapFisKalemi.Vade));
                                    writer.WriteElementString("PROCDATE", String.Format("{0:dd.MM.yyyy}",item.Tarih));
                                    writer.WriteElementString("MODULENR", "5");
                                if (cariHesapFisKalemi.ToplamBorc > 0) //BORÇ
                                {
                                    writer.WriteElementString("SIGN", "0");
                                }
                                else
                                {
                                    writer.WriteElementString("SIGN", "1");
                                }
                                writer.WriteElementString("TRCODE", item.Type.ToString());
                                    // TRCURR and the two rates are written only for positive
                                    // values, so a local-currency line with DovizTipi 0 and
                                    // DovizKuru 0 gets none of them.
                                    if (cariHesapFisKalemi.DovizTipi > 0)
                                    {
                                        writer.WriteElementString("TRCURR", cariHesapFisKalemi.DovizTipi.ToString());
                                    }
                                    if (cariHesapFisKalemi.DovizKuru > 0)
                                    {
                                        writer.WriteElementString("TRRATE", tutarLOGO(String.Format("{0:0.00}", cariHesapFisKalemi.DovizKuru)));
                                        writer.WriteElementString("REPORTRATE", tutarLOGO(String.Format("{0:0.00}", cariHesapFisKalemi.DovizKuru)));
                                    }
                                    // TOTAL and TRNET both carry the sum of the foreign-currency
                                    // debit and credit, and both are left out when that sum is not
                                    // positive; with 100 debit and 0 credit both read 100.00. The
                                    // local ToplamBorc and ToplamAlacak never reach the payment
                                    // entry.
                                    if((cariHesapFisKalemi.ToplamDovizliAlacak+cariHesapFisKalemi.ToplamDovizliBorc)>0)
                                    {
                                        writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", cariHesapFisKalemi.ToplamDovizliAlacak+cariHesapFisKalemi.ToplamDovizliBorc)));
                                    }
                                    if ((cariHesapFisKalemi.ToplamDovizliAlacak + cariHesapFisKalemi.ToplamDovizliBorc) > 0)
                                    { 
                                        writer.WriteElementString("TRNET", tutarLOGO(String.Format("{0:0.00}", cariHesapFisKalemi.ToplamDovizliAlacak+cariHesapFisKalemi.ToplamDovizliBorc)));
                                    }
                                // The three end calls close PAYMENT, PAYMENT_LIST and TRANSACTION
                                // in that order.
                                writer.WriteEndElement();
                            writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    //transactions bitiş
                    writer.WriteEndElement();
                    // ARP_CODE, BANKACC_CODE and BNGL_CODE are written after TRANSACTIONS closes
                    // and without null checks, so inside ARP_VOUCHER they follow all the lines.
                    writer.WriteElementString("ARP_CODE", item.CariKodu);
                    writer.WriteElementString("BANKACC_CODE", item.Bankakodu); 
                    writer.WriteElementString("BNGL_CODE", item.BankaMuhasebekodu);
                    writer.WriteElementString("CREATED_BY", "1");
                    writer.WriteEndElement(); //End ARP_VOUCHER
                }
                //item döngüsü
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                // Reports the full exception text and returns normally; the slip file may be left
                // incomplete.
                messageboxlarım_logo.hata_mesaj(ex.ToString(), "Logo Cari Hesap Fişi Xml Oluşturma Hatası");
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }
        /// <summary>
        /// Writes pending cash transactions to Dosyayol followed by "_KasaIslemleri.xml", under
        /// SD_TRANSACTIONS; an empty list returns before any file is created. Each entry becomes
        /// one SD_TRANSACTION holding an ATTACHMENT_ARP with a single TRANSACTION that books the
        /// same Tutar as CREDIT against the account.
        /// </summary>
        public void writeXmlKasaFisi()
        {
            System.Xml.XmlWriterSettings ayar = new System.Xml.XmlWriterSettings();
            // şifrelemeyi na göre yapacağımı gördüm. örneğin.  turkce karakter sorunu.

            ayar.CloseOutput = true;
            ayar.Encoding = System.Text.Encoding.Default;

            System.Xml.XmlWriter writer = null;
            try
            {
                if (aktarilacakKasaFisleri.Count == 0)
                {
                    return;
                }
                writer = System.Xml.XmlWriter.Create(dosyayol + "_KasaIslemleri.xml", ayar);
                writer.WriteStartElement("SD_TRANSACTIONS");
                foreach (TXmlKasaFisi item in aktarilacakKasaFisleri)
                {
                    writer.WriteStartElement("SD_TRANSACTION");
                    writer.WriteAttributeString("DBOP", "INS");
                    writer.WriteElementString("TYPE", item.Type.ToString());
                    writer.WriteElementString("SD_CODE", item.Kasakodu);
                    writer.WriteElementString("DATE", String.Format("{0:dd.MM.yyyy}", item.Tarih));
                    
                    // HOUR and MINUTE come from the time part of Tarih through ToString with no
                    // padding, so a time of 14:05 is written as 14 and 5.
                    writer.WriteElementString("HOUR", item.Tarih.Hour.ToString());
                    writer.WriteElementString("MINUTE", item.Tarih.Minute.ToString());
                    writer.WriteElementString("NUMBER", item.No);
                    // The same Tutar is written as AMOUNT here and as CREDIT in the attached
                    // transaction, so the two values always match.
                    writer.WriteElementString("AMOUNT", tutarLOGO(String.Format("{0:0.00}",item.Tutar)));
                    writer.WriteElementString("DESCRIPTION", item.Aciklama);
                    // MASTER_TITLE receives the account code, and the same code goes to ARP_CODE
                    // in the attached transaction; AUXIL_CODE is always empty.
                    writer.WriteElementString("MASTER_TITLE", item.CariKodu);
                    writer.WriteElementString("AUXIL_CODE", "");
                    writer.WriteElementString("DATA_REFERENCE", "~");
                    // Every cash entry gets exactly one attached TRANSACTION. All of its fields
                    // are written unconditionally, even when a value is null or empty.
                    writer.WriteStartElement("ATTACHMENT_ARP");
                    writer.WriteStartElement("TRANSACTION");
                        writer.WriteElementString("SALESMAN_CODE", item.PlasiyerKodu);
                        writer.WriteElementString("ARP_CODE", item.CariKodu);
                        writer.WriteElementString("GL_CODE1", item.CariMuhasebeKodu);
                        writer.WriteElementString("GL_CODE2", item.Kasamuhasebekodu);
                        writer.WriteElementString("DOC_NUMBER", item.Makbuzno);
                        writer.WriteElementString("DESCRIPTION", item.SatirAciklamasi);
                        writer.WriteElementString("CREDIT", tutarLOGO(String.Format("{0:0.00}",item.Tutar)));
                    // These two calls close TRANSACTION and ATTACHMENT_ARP; the following end call
                    // closes SD_TRANSACTION.
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();    //SD_TRASACTION
                }
                writer.WriteEndElement();     //SD_TRANSACTIONS
            }
            catch (Exception ex)
            {
                // Reports the full exception text and returns normally.
                messageboxlarım_logo.hata_mesaj(ex.ToString(), "Logo Kasa İşlem Fişi Xml Oluşturma Hatası");
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }

        }
        /// <summary>
        /// Writes pending material slips to Dosyayol followed by "MalzemeFisleri.xml", under
        /// MATERIAL_SLIPS; an empty list returns before any file is created. Each SLIP carries its
        /// header, the 49-character split notes as FOOTNOTE1 to FOOTNOTE4, and one TRANSACTION per
        /// FaturaKalem line. No discount rows are written here, so Isk1 to Isk6 on the lines are
        /// not used.
        /// </summary>
        public void writeXmlMalzemeFisi()
        {
            System.Xml.XmlWriterSettings ayar = new System.Xml.XmlWriterSettings();
            // şifrelemeyi na göre yapacağımı gördüm. örneğin.  turkce karakter sorunu.

            ayar.CloseOutput = true;
            ayar.Encoding = System.Text.Encoding.Default;

            System.Xml.XmlWriter writer = null;
            try
            {
                if (aktarilacakMalzemeFisleri.Count == 0)
                {
                    return;
                }
                // Nothing separates the Dosyayol value from the file name, so a folder path must
                // already end with a backslash: "export\" yields "export\MalzemeFisleri.xml",
                // while "export" yields "exportMalzemeFisleri.xml".
                writer = System.Xml.XmlWriter.Create(dosyayol + "MalzemeFisleri.xml", ayar);
                writer.WriteStartElement("MATERIAL_SLIPS");
                foreach (TXmlMalzemeFisi item in aktarilacakMalzemeFisleri)
                {
                    writer.WriteStartElement("SLIP");
                    writer.WriteAttributeString("DBOP", "INS");
                    writer.WriteElementString("NUMBER", item.No);
                    writer.WriteElementString("DATE", String.Format("{0:dd.MM.yyyy}", item.Tarih));
                    writer.WriteElementString("TYPE", item.Tur.ToString());
                    writer.WriteElementString("DOC_NUMBER", item.BelgeNo);
                    writer.WriteElementString("AUXIL_CODE", item.OzelKodu);
                    writer.WriteElementString("TOTAL_NET", tutarLOGO(String.Format("{0:0.00}", item.ToplamTutar)));
                    writer.WriteElementString("SOURCE_WH", item.Ambar.ToString());
                    //Aciklama
                    String Aciklama = Microsoft.VisualBasic.Strings.UCase(item.Aciklama);
                    // Same four-slice split of the upper-cased note as in the order, invoice and
                    // dispatch writers, but the slices go to FOOTNOTE elements instead of NOTES.
                    int LenAciklama = Microsoft.VisualBasic.Strings.Len(Aciklama);
                    String Aciklama1 = ""; String Aciklama2 = ""; String Aciklama3 = ""; String Aciklama4 = "";
                    if (LenAciklama < 49)
                    {
                        Aciklama1 = Aciklama.Substring(0, LenAciklama);
                    }
                    else
                    {
                        if (LenAciklama < 98)
                        {
                            Aciklama1 = Aciklama.Substring(0, 49);
                            Aciklama2 = Aciklama.Substring(49, LenAciklama - 49);
                        }

                        else
                        {
                            if (LenAciklama < 147)
                            {
                                Aciklama1 = Aciklama.Substring(0, 49);
                                Aciklama2 = Aciklama.Substring(49, 49);
                                Aciklama3 = Aciklama.Substring(98, LenAciklama - 98);
                            }
                            else
                            {
                                Aciklama1 = Aciklama.Substring(0, 49);
                                Aciklama2 = Aciklama.Substring(49, 49);
                                Aciklama3 = Aciklama.Substring(98, 49);
                                Aciklama4 = Aciklama.Substring(147, LenAciklama - 147);
                                if (Aciklama4.Length > 49)
                                {
                                    Aciklama4 = Aciklama.Substring(147, 49);
                                }
                            }
                        }
                    }
                    writer.WriteElementString("FOOTNOTE1", Aciklama1);
                    writer.WriteElementString("FOOTNOTE2", Aciklama2);
                    writer.WriteElementString("FOOTNOTE3", Aciklama3);
                    writer.WriteElementString("FOOTNOTE4", Aciklama4);
                    writer.WriteStartElement("TRANSACTIONS");
                    foreach (FaturaKalem faturaKalem in item.Kalemler)
                    {
                        writer.WriteStartElement("TRANSACTION");
                        // Material slip lines use LINE_TYPE and ITEM_CODE, not the TYPE and
                        // MASTER_CODE used on order, invoice and dispatch lines.
                        writer.WriteElementString("LINE_TYPE", "0");
                        writer.WriteElementString("ITEM_CODE", faturaKalem.MalzemeKodu);
                        writer.WriteElementString("QUANTITY", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Miktar)));
                        // UNIT_CODE is left out when the line's unit code is empty; a null code
                        // passes this check.
                        if(faturaKalem.Birimkodu!="")
                        {
                            writer.WriteElementString("UNIT_CODE", faturaKalem.Birimkodu);
                        }
                        // The third and fourth conversion factors are fixed at 1, while the first
                        // two come from the line and are rounded to two decimals.
                        writer.WriteElementString("UNIT_CONV4", "1");
                        writer.WriteElementString("UNIT_CONV3", "1");
                        writer.WriteElementString("UNIT_CONV1", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Cevrim1)));
                        writer.WriteElementString("UNIT_CONV2", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Cevrim2)));
                        writer.WriteElementString("PRICE", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Fiyat)));
                        // TOTAL carries the gross Brut; there is no TOTAL_NET or VAT rate on
                        // material slip lines.
                        writer.WriteElementString("TOTAL", tutarLOGO(String.Format("{0:0.00}", faturaKalem.Brut)));
                        // The line's Ambar value is written both as SOURCEINDEX and as
                        // SOURCECOSTGRP.
                        writer.WriteElementString("SOURCEINDEX", faturaKalem.Ambar.ToString());
                        writer.WriteElementString("SOURCECOSTGRP", faturaKalem.Ambar.ToString());
                        // GL_CODE1 is written only when non-empty, and no GL_CODE2 is written on
                        // material slip lines.
                        if(faturaKalem.MalzemeMuhasebeHesabi!="")
                        {
                            writer.WriteElementString("GL_CODE1", faturaKalem.MalzemeMuhasebeHesabi);
                        }
                        // Every material slip line is marked BILLED 1, whatever the slip type.
                        writer.WriteElementString("BILLED", "1");
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement(); //Transactions
                    writer.WriteElementString("CREATED_BY", "1");
                    writer.WriteEndElement(); //SLIP
                }
                 writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                // The exception text is passed twice here, once as the message and once appended
                // to the title.
                messageboxlarım_logo.hata_mesaj(ex.ToString(), "Logo MalzemeFişi Xml Oluşturma Hatası" + ex.ToString());
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Each property hands out the live list, so changes made through the getter are seen by
        /// the next write. Assigning null makes the matching Ekle_ method throw
        /// NullReferenceException to its caller, and makes the matching write method fail inside
        /// its try, where the error is only shown.
        /// </summary>
        public List<TXmlMalzeme> AktarilacakMalzemeler
        {
            get { return aktarilacakMalzemeler; }
            set { aktarilacakMalzemeler = value; }
        }
        public List<TXmlCari> AktarilacakCariler
        {
            get { return aktarilacakCariler; }
            set { aktarilacakCariler = value; }
        }
        /// <summary>
        /// Both price properties hold TXmlFiyat records, but a record is written only by the writer
        /// for the list it was added to: this list by writeXmlSatisFiyat, the purchase list by
        /// writeXmlAlisFiyat.
        /// </summary>
        public List<TXmlFiyat> AktarilacakSatisFiyatLari
        {
            get { return aktarilacakSatisFiyatlari; }
            set { aktarilacakSatisFiyatlari = value; }
        }
        public List<TXmlFiyat> AktarilacakAlisFiyatLari
        {
            get { return aktarilacakAlisFiyatlari; }
            set { aktarilacakAlisFiyatlari = value; }
        }
        public List<TXmlSiparis> AktarilacakSiparisler
        {
            get { return aktarilacakSiparisler; }
            set { aktarilacakSiparisler = value; }
        }
        public List<TXmlFatura> AktarilacakFaturalar
        {
            get { return aktarilacakFaturalar; }
            set { aktarilacakFaturalar = value; }
        }
        public List<TXmlMalzemeFisi> AktarilacakMalzemeFisleri
        {
            get { return aktarilacakMalzemeFisleri; }
            set { aktarilacakMalzemeFisleri = value; }
        }
        /// <summary>
        /// Setting this list replaces every pending dispatch. The first element of the new list
        /// decides the root element of the next dispatch file.
        /// </summary>
        public List<TXmlIrsaliye> AktarilacakIrsaliyeler
        {
            get { return aktarilacakirsaliyeler; }
            set { aktarilacakirsaliyeler = value; }
        }
        public List<TXmlCariHesapFis> AktarilacakCariHesapFisleri
        {
            get { return aktarilacakCariHesapFisleri; }
            set { aktarilacakCariHesapFisleri = value; }
        }
        public List<TXmlKasaFisi> AktarilacakKasaFisleri
        {
            get { return aktarilacakKasaFisleri; }
            set { aktarilacakKasaFisleri = value; }
        }

        /// <summary>
        /// Adds the card and returns its index, which is Count - 1 after the add: the first call on
        /// an empty list returns 0 and the third returns 2. No duplicate check is made, so adding
        /// the same card twice writes it twice. The index stays valid only while nothing is removed
        /// from or inserted into the list through the property.
        /// </summary>
        public int Ekle_AktarilacakMalzeme(TXmlMalzeme malzeme)
        {
            aktarilacakMalzemeler.Add(malzeme);
            return aktarilacakMalzemeler.Count-1;
        }
        /// <summary>
        /// Same add-and-return-index pattern, for the account card list written by writeXmlCari.
        /// </summary>
        public int Ekle_AktarilacakCari(TXmlCari cari)
        {
            aktarilacakCariler.Add(cari);
            return aktarilacakCariler.Count-1;
        }
        /// <summary>
        /// Adds to the sales price list only; the same TXmlFiyat object can also be passed to
        /// Ekle_AktarilacakAlisFiyati if it belongs in both files.
        /// </summary>
        public int Ekle_AktarilacakSatisFiyati(TXmlFiyat fiyat)
        {
            aktarilacakSatisFiyatlari.Add(fiyat);
            return aktarilacakSatisFiyatlari.Count-1;
        }
        /// <summary>
        /// Adds to the purchase price list read by writeXmlAlisFiyat and returns the new index.
        /// </summary>
        public int Ekle_AktarilacakAlisFiyati(TXmlFiyat fiyat)
        {
            aktarilacakAlisFiyatlari.Add(fiyat);
            return aktarilacakAlisFiyatlari.Count-1;
        }
        /// <summary>
        /// Adds an order whose Kalemler are walked line by line by writeXmlSatisSiparisi; the
        /// returned index counts orders, not lines.
        /// </summary>
        public int Ekle_AktarilacakSatisSiparisi(TXmlSiparis Siparis)
        {
            aktarilacakSiparisler.Add(Siparis);
            return aktarilacakSiparisler.Count-1;
        }
        /// <summary>
        /// Adds an invoice for writeXmlFatura and returns its index in the invoice list.
        /// </summary>
        public int Ekle_AktarilacakFatura(TXmlFatura Fatura)
        {
            aktarilacakFaturalar.Add(Fatura);
            return aktarilacakFaturalar.Count-1;
        }
        /// <summary>
        /// Adds a material slip for writeXmlMalzemeFisi and returns its index.
        /// </summary>
        public int Ekle_AktarilacakMalzemeFisi(TXmlMalzemeFisi MalzemeFisi)
        {
            aktarilacakMalzemeFisleri.Add(MalzemeFisi);
            return aktarilacakMalzemeFisleri.Count-1;
        }
        /// <summary>
        /// Adds a dispatch and returns its index. The first dispatch added decides the root element
        /// of the dispatch file.
        /// </summary>
        public int Ekle_AktarilacakIrsaliye(TXmlIrsaliye Irsaliye)
        {
            aktarilacakirsaliyeler.Add(Irsaliye);
            return aktarilacakirsaliyeler.Count-1;
        }
        /// <summary>
        /// Adds an account slip for writeXmlCariHesapFisi and returns its index in that list.
        /// </summary>
        public int Ekle_AktarilacakCariHesapFisi(TXmlCariHesapFis fis)
        {
            aktarilacakCariHesapFisleri.Add(fis);
            return aktarilacakCariHesapFisleri.Count - 1;
        }
        /// <summary>
        /// Adds a cash transaction for writeXmlKasaFisi and returns its index in that list.
        /// </summary>
        public int Ekle_AktarilacakKasaFisi(TXmlKasaFisi fis)
        {
            aktarilacakKasaFisleri.Add(fis);
            return aktarilacakKasaFisleri.Count - 1;
        }

    }
}
