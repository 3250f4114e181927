// A stand-in for SQL Server that runs the libraries' T-SQL on SQLite: MARS, the SMP framing of MS-TDS (MC-SMP)
// that carries several TDS sessions over one connection once the login is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>
    /// Reads the SMP packets of one connection (16-byte header: SMID 0x53, flags SYN 1 / ACK 2 / FIN 4 / DATA 8,
    /// session id, length, sequence number, window) and hands each session's data to its own TdsOturum thread.
    /// </summary>
    sealed class SmpBaglanti
    {
        internal const byte Syn = 1, Ack = 2, Fin = 4, Data = 8;
        readonly Stream ag;
        readonly TdsOturum ana;
        readonly Dictionary<ushort, SmpAkisi> oturumlar = new Dictionary<ushort, SmpAkisi>();

        public SmpBaglanti(Stream ag, TdsOturum ana) { this.ag = ag; this.ana = ana; }

        public void Calis()
        {
            try
            {
                while (true)
                {
                    byte[] h = TdsOturum.TamOku(ag, 16);
                    if (h == null || h[0] != 0x53) return;
                    ushort sid = BitConverter.ToUInt16(h, 2);
                    uint pencere = BitConverter.ToUInt32(h, 12);
                    byte[] veri = TdsOturum.TamOku(ag, (int)BitConverter.ToUInt32(h, 4) - 16);
                    if (veri == null) return;
                    oturumlar.TryGetValue(sid, out SmpAkisi a);
                    switch (h[1])
                    {
                        case Syn:
                            if (a != null) return;
                            a = oturumlar[sid] = new SmpAkisi(this, sid, pencere);
                            var o = new TdsOturum(a, ana);
                            new Thread(o.Calis) { IsBackground = true, Name = "TdsOturum MARS " + sid }.Start();
                            break;
                        case Ack: if (a == null) return; a.PencereAc(pencere); break;
                        case Data: if (a == null) return; a.PencereAc(pencere); a.Ekle(veri); break;
                        case Fin: // the client closed the session: it ends here too, and FIN answers it
                            if (a == null) return;
                            oturumlar.Remove(sid);
                            a.Kapat();
                            Yaz(a.Baslik(Fin, 0), null);
                            break;
                        default: return;
                    }
                }
            }
            finally { foreach (var a in oturumlar.Values) a.Kapat(); }
        }

        /// <summary>Writes one SMP packet (header, then data) whole, whichever session's thread sends it.</summary>
        public void Yaz(byte[] baslik, byte[] veri)
        {
            lock (ag)
            {
                ag.Write(baslik, 0, baslik.Length);
                if (veri != null) ag.Write(veri, 0, veri.Length);
            }
        }
    }

    /// <summary>
    /// One SMP session as a stream for TdsOturum: Read gives the DATA that came in, each Write goes out as one DATA
    /// packet. Flow control: DATA is sent only up to the window the client gave (its WNDW), and each DATA packet
    /// read opens the client's window by one, announced with an ACK.
    /// </summary>
    sealed class SmpAkisi : Stream
    {
        readonly SmpBaglanti baglanti;
        readonly ushort sid;
        readonly Queue<byte[]> gelen = new Queue<byte[]>();
        byte[] parca;
        int parcaOfs;
        bool kapali;
        uint gonderilen;     // SEQNUM of the last DATA sent (the first is 1)
        uint gonderSiniri;   // the highest SEQNUM the client takes now
        uint alSiniri = 4;   // the highest SEQNUM the client may send now

        public SmpAkisi(SmpBaglanti baglanti, ushort sid, uint pencere) { this.baglanti = baglanti; this.sid = sid; gonderSiniri = pencere; }

        public byte[] Baslik(byte bayrak, int uzunluk)
        {
            var h = new byte[16];
            h[0] = 0x53; h[1] = bayrak;
            BitConverter.GetBytes(sid).CopyTo(h, 2);
            BitConverter.GetBytes(16 + uzunluk).CopyTo(h, 4);
            BitConverter.GetBytes(gonderilen).CopyTo(h, 8);
            BitConverter.GetBytes(alSiniri).CopyTo(h, 12);
            return h;
        }

        public void PencereAc(uint pencere) { lock (this) { gonderSiniri = pencere; Monitor.PulseAll(this); } }

        public void Ekle(byte[] veri) { lock (this) { gelen.Enqueue(veri); Monitor.PulseAll(this); } }

        public void Kapat() { lock (this) { kapali = true; Monitor.PulseAll(this); } }

        public override int Read(byte[] buffer, int offset, int count)
        {
            byte[] ack = null;
            int n;
            lock (this)
            {
                while (parca == null)
                {
                    if (gelen.Count > 0) { parca = gelen.Dequeue(); parcaOfs = 0; }
                    else if (kapali) return 0;
                    else Monitor.Wait(this);
                }
                n = Math.Min(count, parca.Length - parcaOfs);
                Buffer.BlockCopy(parca, parcaOfs, buffer, offset, n);
                parcaOfs += n;
                if (parcaOfs == parca.Length) { parca = null; alSiniri++; ack = Baslik(SmpBaglanti.Ack, 0); }
            }
            if (ack != null) baglanti.Yaz(ack, null);
            return n;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            var veri = new byte[count];
            Buffer.BlockCopy(buffer, offset, veri, 0, count);
            byte[] h;
            lock (this)
            {
                while (!kapali && (int)(gonderilen + 1 - gonderSiniri) > 0) Monitor.Wait(this);
                if (kapali) throw new IOException("The MARS session is closed.");
                gonderilen++;
                h = Baslik(SmpBaglanti.Data, count);
            }
            baglanti.Yaz(h, veri);
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
