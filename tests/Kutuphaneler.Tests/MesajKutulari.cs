using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The libraries share static connections: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Kutuphaneler.Tests
{
    // Closes every message box the libraries show (the tests run under Xvfb) and keeps its
    // caption and text, so a test can read what the user would have been told.
    public static class MesajKutulari
    {
        static readonly List<string> metinler = new List<string>();
        static Thread izleyici;

        public static void Baslat()
        {
            lock (metinler)
            {
                metinler.Clear();
                if (izleyici != null) return;
                izleyici = new Thread(Izle) { IsBackground = true };
                izleyici.Start();
            }
        }

        public static List<string> Metinler { get { lock (metinler) return new List<string>(metinler); } }

        static void Izle()
        {
            var kapatilanlar = new HashSet<Form>();
            while (true)
            {
                Thread.Sleep(50);
                Form[] acik;
                try { acik = Application.OpenForms.Cast().ToArray(); } catch { continue; }
                foreach (Form kutu in acik)
                {
                    if (!kutu.IsHandleCreated || !kutu.Visible || !kapatilanlar.Add(kutu)) continue;
                    FieldInfo alan = kutu.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    lock (metinler) metinler.Add(kutu.Text + ": " + alan?.GetValue(kutu));
                    kutu.BeginInvoke(new Action(kutu.Close));
                }
            }
        }

        static IEnumerable<Form> Cast(this FormCollection formlar) { foreach (Form f in formlar) yield return f; }
    }
}
