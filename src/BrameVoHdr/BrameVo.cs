/*
 * Collects static helpers for a scope-style application: string-to-number parsing that falls back
 * to zero, linear range mapping, formatting of picosecond times with units, Unix-time conversion
 * and a data folder under the user's personal folder. It also holds shared static state that
 * callers assign: a running-state callback read by IsRunning, and three color palettes.
 */
using System;
using System.IO;
using System.Drawing;

namespace BrameVoHdr
{
    public static class BrameVo
    {

        #region public Constants
        public const Int32 MAX_CHANNELS = 32;                       // Maximum Channel
        #endregion

        #region public Types
        public enum VCONTROL_TYPE
        {
            VCONTROL_VDIV,
            VCONTROL_OFFSET,
            VCONTROL_TRIGTYPE,
            VCONTROL_TRIGLEVEL
        }

        public enum VCONTROL_ACTION
        {
            VCONTROL_TURN,      // wheel: the sign of the value gives the direction
            VCONTROL_PRESS      // click: reset
        }

        public enum TRIGTYPE
        {
            TRIGTYPE_OFF,
            TRIGTYPE_UPPER,
            TRIGTYPE_LOWER,
            TRIGTYPE_CROSS,
            TRIGTYPE_DISCRI,
            TRIGTYPE_RISE,
            TRIGTYPE_FALL,
            TRIGTYPE_LINKAGE,
            TRIGTYPE_USER,
        }

        public enum EXTTRIGTYPE
        {
            EXTTRIGTYPE_OFF,
            EXTTRIGTYPE_RISE,
            EXTTRIGTYPE_FALL,
            EXTTRIGTYPE_HIGH
        }

        /// <summary>
        /// Prototype of the callback that reports whether acquisition is running
        /// </summary>
        public delegate Boolean CallbackIsRunning();
        #endregion

        #region Appl public functions
        /// <summary>
        /// Asci to Int variable
        /// </summary>
        /// <param name="s">string</param>
        /// <returns>Integer</returns>
        public static Int32 atoi(string s)
        {
            Int32 i;

            // Any TryParse failure returns 0, so "abc", null and out-of-range text all give the
            // same result as a real "0"; parsing follows the current culture.
            if (Int32.TryParse(s, out i))
                return i;
            return 0;
        }

        public static Int64 atoi64(string s)
        {
            Int64 i;

            if (Int64.TryParse(s, out i))
                return i;
            return 0;
        }

        public static float atof(string s)
        {
            float f;

            // The decimal separator comes from the current culture, and unparseable text yields 0.
            if (float.TryParse(s, out f))
                return f;
            return 0;
        }

        public static UInt32 htoi(string s)
        {
            // Unlike the parsers above, invalid or overflowing hex text throws instead of
            // returning 0.
            return Convert.ToUInt32(s, 16);
        }

        public static double Map(double x, double a, double b, double A, double B)
        {
            // Maps x linearly from the range [a,b] onto [A,B]; e.g. x=5, a=0, b=10, A=0, B=100
            // gives 50. When a equals b the double division gives infinity or NaN.
            return ((B - A) / (b - a)) * (x - a) + A;
        }

        /// <summary>
        /// Convert time data as [ps] to time string
        /// </summary>
        /// <param name="time"></param>
        /// <param name="ShowUnit"></param>
        /// <returns></returns>
        public static string TimeString(long time, bool ShowUnit = true)
        {
            string[] divname = { "ps", "ns", "us", "ms", "s", "min", "hour", "day" };
            string str = "";
            int index = 0;
            int Mod = 0;
            int digits = 3;
            bool bNegative = false;
            if (time == 0)
            {
                // Zero returns "0" with no unit, even when ShowUnit is true.
                return "0";
            }
            if (time < 0)
            {
                time = -time;
                bNegative = true;
            }

            // Each pass divides by 1000 and moves to the next unit, keeping the last remainder in
            // Mod as thousandths; e.g. 1500000 ps becomes 1500 ns with Mod 0, then 1 us with Mod
            // 500, giving "1.5us".
            while (time >= 1000)
            {
                Mod = (int)(time % 1000);
                time = time / 1000;
                index += 1;

                // Once seconds are reached (index 4), the steps switch to 60, 60 and 24 for min,
                // hour and day, and the remainder is rescaled to thousandths; e.g. 90 s gives Mod
                // 30*1000/60 = 500, time 1, index 5, so "1.5min". The break stops the loop because
                // no larger unit exists.
                if (index == 4 && time >= 60)
                {
                    Mod = (int)((time % 60) * 1000.0 / 60.0);
                    time = time / 60;
                    index++;

                    if (time >= 60)
                    {
                        Mod = (int)((time % 60) * 1000.0 / 60.0);
                        time = time / 60;
                        index++;

                        if (time >= 24)
                        {
                            Mod = (int)((time % 24) * 1000.0 / 24.0);
                            time = time / 24;
                            index++;
                        }
                    }
                    break;
                }
            }
            // Drops trailing zeros from the fraction and shrinks the pad width to match: Mod 500
            // becomes 5 with one digit (".5"), and Mod 50 becomes 5 with two digits (".05").
            while (Mod != 0 && (Mod % 10) == 0)
            {
                Mod = Mod / 10;
                digits--;
            }
            if (bNegative) str = "-";
            str += time.ToString();
            if (Mod != 0) str += "." + Mod.ToString().PadLeft(digits, '0');
            if (ShowUnit)
            {
                str += divname[index];
            }
            return str;
        }

        public static Boolean IsRunning()
        {
            // With no callback assigned, acquisition is reported as not running.
            if (callbackIsRunning != null) return callbackIsRunning();
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="UnixTime32"></param>
        /// <returns></returns>
        public static DateTime FromUnixTime32(UInt32 UnixTime32)
        {
            // The value is read as seconds since the Unix epoch in UTC and returned in the local
            // time zone.
            return DateTimeOffset.FromUnixTimeSeconds(UnixTime32).LocalDateTime;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static UInt32 ToUnixTime32(DateTime dt)
        {
            // A DateTime with Unspecified or Local kind is treated as local time before being
            // converted to UTC seconds.
            return (UInt32)new DateTimeOffset(dt).ToUnixTimeSeconds();
        }

        public static string GetDataFolderPath()
        {
            string sz = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);            
            sz = Path.Combine(sz, "CSZScope");
            // The folder is created on demand, so callers can write into the returned path
            // straight away.
            if (!Directory.Exists(sz))
            {
                Directory.CreateDirectory(sz);
            }
            return sz;
        }

        public static string GetTimebasedFilename()
        {
            string sz = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            sz = Path.Combine(sz, "CSZScope");
            if (!Directory.Exists(sz))
            {
                Directory.CreateDirectory(sz);
            }
            return sz;
        }

        #endregion

        #region Public Struct
        /// <summary>
        /// ChannelColor is not allocated here, and copying the struct copies only the array
        /// reference, so the copies share the same channel colors.
        /// </summary>
        public struct ColorPalette
        {
            public Color BackGround;
            public Color InnerBackGround;
            public Color FileBackGround;
            public Color FileInnerBackGround;
            public Color ForeGround;
            public Color Frame;
            public Color Axis;
            public Color SubAxis;
            public Color Cursor;
            public Color InfoPanel;
            public Color SuccessRun;
            public Color ErrorStop;
            public Color Warning;
            public Color[] ChannelColor;
        }

        public static CallbackIsRunning callbackIsRunning;
        public static ColorPalette  LightPalette;
        public static ColorPalette  DarkPalette;

        public static ColorPalette  CurrentPalette;        
        #endregion

    }
}
