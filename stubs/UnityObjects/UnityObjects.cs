// Stand-in for the Logo Objects COM server (UnityObjects), which is a host program and is not rebuilt.
// Only the types and members that lobjectsdll calls: objects keep what was set on them, and a posted
// slip is recorded on its UnityApplication so that a caller can read back what was sent.
using System.Collections.Generic;

namespace UnityObjects
{
    public enum DataObjectType { doMaterialSlip }

    public class UnityApplication
    {
        int sonNumara;
        public readonly List<Data> PostedSlips = new List<Data>();

        public Data NewDataObject(DataObjectType tur) { return new Data(this, tur); }

        // Packs a time of day as the host does: hour, minute and second in one integer.
        public void PackTime(int saat, int dakika, int saniye, ref object sonuc) { sonuc = (saat << 24) | (dakika << 16) | (saniye << 8); }

        internal string YeniNumara() { return (++sonNumara).ToString("D8"); }
    }

    public class Data
    {
        readonly UnityApplication uygulama;
        public readonly DataObjectType Type;
        public Fields DataFields { get; private set; } = new Fields();
        public ValidateErrors ValidateErrors { get; } = new ValidateErrors();
        public string ErrorDesc { get; private set; } = "";
        public string ErrorDescDetail { get; private set; } = "";

        internal Data(UnityApplication uygulama, DataObjectType tur) { this.uygulama = uygulama; Type = tur; }

        public void New() { DataFields = new Fields(); }

        // A slip with no lines is refused with one validation error; otherwise a "~" number is
        // replaced by the next number and the slip is recorded on the application.
        public bool Post()
        {
            ValidateErrors.Clear();
            if (DataFields.FieldByName("TRANSACTIONS").Lines.Count == 0)
            {
                ErrorDesc = "Fis kaydedilemedi";
                ErrorDescDetail = "Fisin satiri yok";
                ValidateErrors.Add(new ValidateError { ID = 1, Error = "Satir yok" });
                return false;
            }
            Field numara = DataFields.FieldByName("NUMBER");
            if ((numara.Value as string) == "~") numara.Value = uygulama.YeniNumara();
            uygulama.PostedSlips.Add(this);
            return true;
        }
    }

    public class Fields
    {
        readonly Dictionary<string, Field> alanlar = new Dictionary<string, Field>();

        public Field FieldByName(string ad)
        {
            if (!alanlar.TryGetValue(ad, out Field alan)) alanlar[ad] = alan = new Field();
            return alan;
        }
    }

    public class Field
    {
        Lines satirlar;
        public object Value { get; set; }
        public Lines Lines { get { return satirlar ?? (satirlar = new Lines()); } }
    }

    public class Lines
    {
        readonly List<Fields> satirlar = new List<Fields>();
        public int Count { get { return satirlar.Count; } }
        public Fields this[int i] { get { return satirlar[i]; } }
        public bool AppendLine() { satirlar.Add(new Fields()); return true; }
    }

    public class ValidateErrors : List<ValidateError> { }

    public class ValidateError
    {
        public int ID { get; set; }
        public string Error { get; set; }
    }
}
