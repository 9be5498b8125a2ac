// Stand-in for the PS21 amplifier itself (its settings, presets, reboot and VU meters), as
// seen through the ASCII protocol of its serial and TCP links. Values are kept in protocol
// units: half dB for volumes, levels and offsets, ratio*10, attack ms/2, release ms/10, Q*10.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;

namespace AmpSimulator
{
    /// <summary>
    /// The amplifier's state: every item's value, the factory and user presets, the reboot
    /// state and the VU levels computed from a test signal. Not thread safe: callers lock
    /// <see cref="SyncRoot"/>.
    /// </summary>
    public class Amplifier
    {
        /// <summary>How long the amp stays silent after a reboot, in milliseconds.</summary>
        public const int c_RebootSilenceMs = 1500;

        /// <summary>The serial baud rates the amp accepts.</summary>
        public static readonly int[] c_BaudRates = { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };

        /// <summary>The serial formats the amp accepts.</summary>
        public static readonly string[] c_SerialFormats = { "8N1", "8N2", "7E1", "7E2", "7O1", "7O2" };

        /// <summary>The items the amp holds, in the order the program asks for them.</summary>
        public static readonly string[] c_Items =
        {
            "iv0", "iv1", "imute0", "imute1", "ov", "omute", "cpthr", "cprat", "cpatt", "cprel",
            "cpmak", "steff", "eq0", "eqf0", "eq1", "eqf1", "eqq1", "eq2", "eqf2", "eqq2", "eq3",
            "eqf3", "eqq3", "eq4", "eqf4", "xomtype", "xomf", "xostype", "xosf", "spmoff", "spsoff",
            "xohpf", "serbaud", "serfmt", "netip", "netsubm", "netgw", "netport", "sleepdly",
            "sleepthr", "vercpu", "verdsp1", "verdsp2", "verboot"
        };

        /// <summary>The items a preset holds (the audio settings, not the links or versions).</summary>
        public static readonly string[] c_PresetItems =
        {
            "iv0", "iv1", "imute0", "imute1", "ov", "omute", "cpthr", "cprat", "cpatt", "cprel",
            "cpmak", "steff", "eq0", "eqf0", "eq1", "eqf1", "eqq1", "eq2", "eqf2", "eqq2", "eq3",
            "eqf3", "eqq3", "eq4", "eqf4", "xomtype", "xomf", "xostype", "xosf", "spmoff", "spsoff",
            "xohpf", "sleepdly", "sleepthr"
        };

        /// <summary>Integer items: {minimum, maximum} in protocol units.</summary>
        private static readonly Dictionary<string, int[]> c_Ranges = new Dictionary<string, int[]>
        {
            { "iv0", new[] { -128, 0 } }, { "iv1", new[] { -128, 0 } },
            { "imute0", new[] { 0, 1 } }, { "imute1", new[] { 0, 1 } },
            { "ov", new[] { -128, 48 } }, { "omute", new[] { 0, 1 } },
            { "cpthr", new[] { -128, 0 } }, { "cprat", new[] { 10, 100 } },
            { "cpatt", new[] { 1, 250 } }, { "cprel", new[] { 1, 250 } },
            { "cpmak", new[] { 0, 48 } }, { "steff", new[] { -100, 100 } },
            { "eq0", new[] { -24, 24 } }, { "eq1", new[] { -24, 24 } }, { "eq2", new[] { -24, 24 } },
            { "eq3", new[] { -24, 24 } }, { "eq4", new[] { -24, 24 } },
            { "eqf0", new[] { 20, 20000 } }, { "eqf1", new[] { 20, 20000 } }, { "eqf2", new[] { 20, 20000 } },
            { "eqf3", new[] { 20, 20000 } }, { "eqf4", new[] { 20, 20000 } },
            { "eqq1", new[] { 1, 100 } }, { "eqq2", new[] { 1, 100 } }, { "eqq3", new[] { 1, 100 } },
            { "xomtype", new[] { 0, 3 } }, { "xomf", new[] { 20, 20000 } },
            { "xostype", new[] { 0, 3 } }, { "xosf", new[] { 20, 20000 } },
            { "spmoff", new[] { -128, 24 } }, { "spsoff", new[] { -128, 24 } },
            { "xohpf", new[] { 0, 1 } }, { "netport", new[] { 1, 65535 } },
            { "sleepdly", new[] { 0, 120 } }, { "sleepthr", new[] { -80, -30 } }
        };

        /// <summary>VU meter characters and the level in dB each stands for.</summary>
        private const string c_VuChars = "0123456789ABCDEFG";
        private static readonly double[] c_VuLevels =
        {
            -65, -60, -48.5, -38.5, -31.5, -26.5, -22.5, -19, -16.5, -14, -11.5, -9.5, -7.5, -5.5, -3.5, -1.5, 0
        };

        /// <summary>The three factory presets (lprs 11, 12, 13): flat, loudness, speech.</summary>
        private static readonly Dictionary<string, string>[] c_FactoryPresets =
        {
            Table("0 0 0 0 -20 0 0 10 5 25 0 0 0 100 0 400 7 0 1000 7 0 4000 7 0 10000 0 80 0 80 0 0 0 30 -60"),
            Table("0 0 0 0 -30 0 -40 30 10 50 12 40 12 63 -4 250 10 0 1000 7 4 3150 14 8 8000 2 100 2 100 0 6 1 60 -70"),
            Table("0 -6 0 0 -16 0 -48 50 1 20 16 -100 -12 125 4 2000 20 6 3150 10 2 5000 7 -6 12500 1 150 1 80 0 -20 1 10 -50")
        };

        private readonly object m_SyncRoot = new object();
        private readonly Dictionary<string, string> m_Values = new Dictionary<string, string>();
        private readonly Dictionary<string, string>[] m_UserPresets = new Dictionary<string, string>[4];
        private readonly DateTime m_Start = DateTime.UtcNow;
        private DateTime m_SilentUntil = DateTime.MinValue;
        private int m_BootCount;

        /// <summary>
        /// Creates the amp with factory preset 1, 9600 8N1, a static network address and
        /// four user presets equal to factory preset 1.
        /// </summary>
        public Amplifier()
        {
            foreach (KeyValuePair<string, string> Pair in c_FactoryPresets[0])
            {
                m_Values[Pair.Key] = Pair.Value;
            }
            m_Values["serbaud"] = "9600";
            m_Values["serfmt"] = "8N1";
            m_Values["netip"] = "192.168.1.100";
            m_Values["netsubm"] = "255.255.255.0";
            m_Values["netgw"] = "192.168.1.1";
            m_Values["netport"] = "23";
            m_Values["vercpu"] = "2003";
            m_Values["verdsp1"] = "1012";
            m_Values["verdsp2"] = "1007";
            m_Values["verboot"] = "1002";
            for (int Index = 0; Index < m_UserPresets.Length; Index++)
            {
                m_UserPresets[Index] = new Dictionary<string, string>(c_FactoryPresets[0]);
            }
        }

        /// <summary>The lock every caller holds while using the amp.</summary>
        public object SyncRoot
        {
            get { return m_SyncRoot; }
        }

        /// <summary>Counts reboots; a link seeing it change meets a fresh amp.</summary>
        public int BootCount
        {
            get { return m_BootCount; }
        }

        /// <summary>Tells whether the amp is rebooting (ignores its links) at the given time.</summary>
        /// <param name="Now">the current time (UTC)</param>
        /// <returns>true while rebooting</returns>
        public bool IsSilent(DateTime Now)
        {
            return Now < m_SilentUntil;
        }

        /// <summary>Gives an item's value as the amp reports it.</summary>
        /// <param name="Item">the item name</param>
        /// <returns>the value, or null for an unknown item</returns>
        public string Get(string Item)
        {
            string Value;
            return m_Values.TryGetValue(Item, out Value) ? Value : null;
        }

        /// <summary>
        /// Applies a set. Numbers may carry a fraction (rounded) and are clamped to the item's
        /// range. Serial settings take effect on the link after the next reboot.
        /// </summary>
        /// <param name="Item">the item name</param>
        /// <param name="Value">the value as sent</param>
        /// <returns>the value now held, or null when the set is malformed (then nothing changes)</returns>
        public string Set(string Item, string Value)
        {
            string Held = null;
            int[] Range;
            if (c_Ranges.TryGetValue(Item, out Range))
            {
                double Number;
                if (double.TryParse(Value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out Number)
                    && !double.IsNaN(Number) && !double.IsInfinity(Number))
                {
                    int Whole = (int)Math.Max(Range[0], Math.Min(Range[1], Math.Round(Number, MidpointRounding.AwayFromZero)));
                    Held = Whole.ToString(CultureInfo.InvariantCulture);
                }
            }
            else if (Item == "serbaud")
            {
                int Baud;
                if (int.TryParse(Value, NumberStyles.None, CultureInfo.InvariantCulture, out Baud)
                    && Array.IndexOf(c_BaudRates, Baud) >= 0)
                {
                    Held = Baud.ToString(CultureInfo.InvariantCulture);
                }
            }
            else if (Item == "serfmt")
            {
                if (Array.IndexOf(c_SerialFormats, Value) >= 0)
                {
                    Held = Value;
                }
            }
            else if (Item == "netip" || Item == "netsubm" || Item == "netgw")
            {
                IPAddress Address;
                if (Value.Split('.').Length == 4 && IPAddress.TryParse(Value, out Address))
                {
                    Held = Address.ToString();
                }
            }
            if (Held != null)
            {
                m_Values[Item] = Held;
            }
            return Held;
        }

        /// <summary>Loads a factory preset (11-13) or a user preset (1-4).</summary>
        /// <param name="Preset">the preset number as sent</param>
        /// <returns>false for a preset number the amp does not have</returns>
        public bool LoadPreset(int Preset)
        {
            Dictionary<string, string> Table;
            if (Preset >= 11 && Preset <= 13)
            {
                Table = c_FactoryPresets[Preset - 11];
            }
            else if (Preset >= 1 && Preset <= 4)
            {
                Table = m_UserPresets[Preset - 1];
            }
            else
            {
                return false;
            }
            foreach (KeyValuePair<string, string> Pair in Table)
            {
                m_Values[Pair.Key] = Pair.Value;
            }
            return true;
        }

        /// <summary>Saves the current audio settings into a user preset (1-4).</summary>
        /// <param name="Preset">the preset number as sent</param>
        /// <returns>false for a preset number the amp does not have</returns>
        public bool SavePreset(int Preset)
        {
            if (Preset < 1 || Preset > 4)
            {
                return false;
            }
            foreach (string Item in c_PresetItems)
            {
                m_UserPresets[Preset - 1][Item] = m_Values[Item];
            }
            return true;
        }

        /// <summary>Reboots: the amp ignores its links for <see cref="c_RebootSilenceMs"/>.</summary>
        /// <param name="Now">the current time (UTC)</param>
        public void Reboot(DateTime Now)
        {
            m_SilentUntil = Now.AddMilliseconds(c_RebootSilenceMs);
            m_BootCount++;
        }

        /// <summary>
        /// Computes the four VU characters (post-EQ, gain reduction, post left, post right)
        /// from a test signal (a slowly swelling 1 kHz tone on both inputs) run through the
        /// input volumes and mutes, the EQ, the compressor, the output volume, offset and mute.
        /// </summary>
        /// <param name="Now">the current time (UTC)</param>
        /// <returns>the 4 characters of a VU frame</returns>
        public string VuLevels(DateTime Now)
        {
            double Seconds = (Now - m_Start).TotalSeconds;
            double Swell = 5.0 * Math.Sin(2 * Math.PI * Seconds / 5.0) + 2.0 * Math.Sin(2 * Math.PI * Seconds / 1.3);
            double Power = 0.0;
            if (Number("imute0") == 0)
            {
                Power += Math.Pow(10.0, (-14.0 + Swell + Number("iv0") / 2.0) / 10.0);
            }
            if (Number("imute1") == 0)
            {
                Power += Math.Pow(10.0, (-20.0 + Swell + Number("iv1") / 2.0) / 10.0);
            }
            double PostEq = (Power > 0.0) ? 10.0 * Math.Log10(Power) : double.NegativeInfinity;
            for (int Band = 0; Band <= 4; Band++)
            {
                double Octaves = Math.Log(1000.0 / Number("eqf" + Band), 2.0);
                double Q = (Band == 0 || Band == 4) ? 1.0 : Number("eqq" + Band) / 10.0;
                bool InShelf = (Band == 0 && Octaves < 0) || (Band == 4 && Octaves > 0);
                double Weight = InShelf ? 1.0 : 1.0 / (1.0 + Octaves * Q * Octaves * Q);
                PostEq += Number("eq" + Band) / 2.0 * Weight;
            }
            double Threshold = Number("cpthr") / 2.0;
            double Reduction = (PostEq > Threshold) ? (PostEq - Threshold) * (1.0 - 10.0 / Number("cprat")) : 0.0;
            double Post = PostEq - Reduction + Number("cpmak") / 2.0 + Number("ov") / 2.0 + Number("spmoff") / 2.0;
            if (Number("omute") != 0)
            {
                Post = double.NegativeInfinity;
            }
            double Side = 1.5 * Math.Sin(2 * Math.PI * Seconds / 3.7) * (Number("steff") + 100) / 200.0;
            return new string(new[] { VuChar(PostEq), VuChar(-Reduction), VuChar(Post + Side), VuChar(Post - Side) });
        }

        /// <summary>Gives the serial settings held now (a serial link takes them up when it (re)opens).</summary>
        /// <param name="BaudRate">the baud rate</param>
        /// <param name="Format">the format, e.g. 8N1</param>
        public void GetSerialSettings(out int BaudRate, out string Format)
        {
            BaudRate = Number("serbaud");
            Format = m_Values["serfmt"];
        }

        /// <summary>Maps a level in dB to the VU character just at or below it.</summary>
        /// <param name="Level">the level in dB (negative infinity for silence)</param>
        /// <returns>the VU character</returns>
        private static char VuChar(double Level)
        {
            int Index = 0;
            while (Index + 1 < c_VuLevels.Length && Level >= c_VuLevels[Index + 1])
            {
                Index++;
            }
            return c_VuChars[Index];
        }

        /// <summary>Reads an integer item.</summary>
        /// <param name="Item">the item name</param>
        /// <returns>its value</returns>
        private int Number(string Item)
        {
            return int.Parse(m_Values[Item], CultureInfo.InvariantCulture);
        }

        /// <summary>Builds a preset from its values, given in the order of <see cref="c_PresetItems"/>.</summary>
        /// <param name="Values">the values separated by spaces</param>
        /// <returns>the preset</returns>
        private static Dictionary<string, string> Table(string Values)
        {
            string[] Parts = Values.Split(' ');
            Dictionary<string, string> Preset = new Dictionary<string, string>();
            for (int Index = 0; Index < c_PresetItems.Length; Index++)
            {
                Preset[c_PresetItems[Index]] = Parts[Index];
            }
            return Preset;
        }
    }
}
