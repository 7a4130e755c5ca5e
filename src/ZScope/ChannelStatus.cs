using System.Windows.Forms;


namespace ZScope
{
    public class ChannelStatus
    {
        public int voltdiv;         // units of uv
        public int offset;          // units of uv
        public int triglevel;       // ADC counts
        public BrameVoHdr.BrameVo.TRIGTYPE trigtype;     // rising, falling source, software
        public int cps;             // Triggered events per second
        public int pedlevel;		// Digital height of ped level
        #region initialize
        public ChannelStatus()      // some defaults in case not properly initialized
        {
            voltdiv=100000;
            offset = 0;
            triglevel = 0;
            trigtype = 0;
            cps = 0;
            pedlevel = 0;
        }
        #endregion
    };
}
