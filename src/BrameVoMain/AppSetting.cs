/*
 * Holds the application's connection, acquisition and view settings as public fields. The
 * constructor sets the defaults: stopped and disconnected, a triggered wave status, two preset
 * host names, an empty target host, 1000 samples, 100,000,000 Hz sampling and all 32 channel-mask
 * bits set.
 */
using System;
using System.Collections.Generic;
using ZScope;
using BrameVoHdr;

namespace BrameVoMain
{
    public class AppSetting
    {
        public bool Connected;
        public RawWaves.AdditionalInfo.WaveStatus waveStat;
        public bool Run;
        public bool SingleShot;
        public bool Eqsample;
        public List<String> Hosts;			   // ホスト名の配列
        public string TargetHost;
        public bool TrigNormal;
        public bool TrigOr;

        public int Length;
        public long SamplingFreq;
        /// <summary>
        /// The constructor does not allocate this array, so it is null on a new instance.
        /// </summary>
        public ChannelStatus[] channelStatus;
        public UInt32 chmask;

        public int EqMag;
        public int Pretrig;
        public int EqTrigDelay;

        public Int64 ViewStartTime;     // Plot command with STARTSAMPLE and ENDSAMPLE
        public Int64 ViewEndTime;

        public AppSetting()
        {
            Connected = false;
            Run = false;
            SingleShot = false;
            TrigNormal = false;
            Eqsample = false;
            TrigOr = false;
            waveStat = RawWaves.AdditionalInfo.WaveStatus.TRIGGERED;
            Hosts = new List<string>();
            Hosts.Add("bramevo");
            Hosts.Add("cszmini");
            TargetHost = "";

            Length = 1000;
            SamplingFreq = 100000000; // 100MHz
            // Every bit is set, so each channel position starts enabled.
            chmask = 0xffffffff;
        }
    }
}
