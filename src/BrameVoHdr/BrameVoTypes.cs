using System;
using System.Runtime.InteropServices;

namespace BrameVoHdr
{
    // Types that cross the interface of the driver libcsz.dll. The enums are int32 on the native side,
    // and the structs below are laid out as the driver's C structs (see stubs/libcsz.c).

    public delegate void CallbackDone(object result);

    public enum INTERFACE_PORT
    {
        IF_LAN
    }

    public enum CAPTURE_TRIGGER
    {
        AUTO,                   // triggers by itself when no trigger comes within the timeout
        NORMAL,                 // waits for the trigger, TIMEOUT when none comes
        CAPTURE_TRIGGER_HARD    // external trigger of the equivalent sampling
    }

    public enum CAPTURE_RESULT
    {
        OK,
        TIMEOUT,
        ABORTED,
        ERROR
    }

    public enum CAPTURE_STATUS
    {
        NOT_ALLOCATED,          // not connected
        EMPTY,                  // idle
        WAIT_TRIGGER            // a capture waits for its trigger
    }

    public enum MCAStatus
    {
        ERASED,
        RUNNING,
        COMPLETED,
        STOPPED
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CAPTURE_INFO
    {
        public CAPTURE_RESULT result;
        public int resolution;          // ADC bits
        public int sampling_rate;       // MHz
        public uint chmask;             // captured channels, bit i = CH i+1
        public int length;              // samples per channel
        public int pretrig;             // samples before the trigger
        public long start_ps;           // device time of the first sample [ps]
        public int segments;            // equivalent sampling: interleaved segments, 1 otherwise
        public int serial;              // capture number
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BrameVoStatus2
    {
        public uint remote_version;
        public int connected;
        public CAPTURE_STATUS capture_status;
        public MCAStatus mca_status;
        public int adc_freq;            // MHz
        public int maxch;
    }

    /// <summary>
    /// MCA spectrum. csz_get_mcaheader fills the header fields (up to mcaStatus); data is then read
    /// with csz_get_mcadata (BrameVoWrapper.get_mcainfo). data is given a one-element ByValArray form
    /// because Mono cannot marshal a plain array field of an out struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MCAInfo
    {
        public uint maxch;
        public uint resolution;         // bins per channel
        public uint length;
        public uint StartTime;          // Unix seconds
        public uint EndTime;            // Unix seconds, or the goal in seconds when elapsed_mode != 0
        public uint CurrentTime;        // Unix seconds
        public uint ElapsedTime;        // seconds
        public uint elapsed_mode;
        public uint upp_mode;
        public uint totalcount_l;
        public uint totalcount_h;
        public MCAStatus mcaStatus;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public UInt32[] data;           // maxch * resolution counts, channel-major
        public string Comment;
        public BrameVoStatus2 stat;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ADC_INFO
    {
        public int maxch;
        public int resolution;
        public int freq;
    }

    public class ANALOG_CH_INFO
    {
        public double input_min_voltage;
        public double input_max_voltage;
        public double filter_fc;
        public double gain;
    }

    public class ChannelTrigger
    {
        public BrameVo.TRIGTYPE trigType;
        public int trigLevel;
        public bool isGlobalCapture;
        public int cps;
        public int pedestal;
        public int plsh;
    }

    public class BrameVoStatus
    {
        public int maxch;
        public ANALOG_CH_INFO[] analogChInfo;
        public ChannelTrigger[] channelTrigger;
        public bool OrTrig;
        public int pretrig;
        public int posttrig;
        public bool fixedPosttrig;
        public ulong FPGATime;
        public ulong GPSTime;
        public double Temperature;
        public float VccAux;
        public float VccDdro;
        public float VccInt;
    }

    /// <summary>
    /// UPP status as read by BrameVoWrapper.get_upp_status: the per-channel parameter arrays of
    /// UPPStatus, one row per name in ParamNames.
    /// </summary>
    public class UPPStatus2
    {
        public static readonly string[] ParamNames = {
            "ctrl", "tfa_tau", "tfa_pz", "tfa_a", "tfa_b", "cfd_ratio", "cfd_tau",
            "trapezoid_m1", "trapezoid_m2", "trapezoid_l", "trapezoid_k", "trapezoid_ctrl",
            "trig_delay", "trig_width", "upper_discri", "lower_discri", "coinc_matrix", "veto_matrix" };
        public int length;
        public int maxch;
        public int freq;
        public uint[,] param = new uint[18, BrameVo.MAX_CHANNELS];    // [parameter, channel]
    }

    public partial class BrameVoWrapper
    {
        public unsafe UPPStatus2 get_upp_status()
        {
            UPPStatus s = csz_get_upp_status();
            UPPStatus2 upp = new UPPStatus2();
            upp.length = s.length;
            upp.maxch = s.maxch;
            upp.freq = s.freq;
            uint* p = s.ctrl;               // the 18 arrays follow each other
            for (int i = 0; i < 18 * BrameVo.MAX_CHANNELS; i++)
                upp.param[i / BrameVo.MAX_CHANNELS, i % BrameVo.MAX_CHANNELS] = p[i];
            return upp;
        }
    }
}
