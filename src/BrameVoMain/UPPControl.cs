using System;
using System.Drawing;
using System.Windows.Forms;
using BrameVoHdr;

namespace BrameVoMain
{
    /// <summary>
    /// 放射線信号処理: reads the UPP status of the device with the "getupp" command and shows it.
    /// </summary>
    public class UPPControl : Form
    {
        private Label labelSummary;
        private ListView listViewParams;

        public UPPControl()
        {
            ClientSize = new Size(720, 420);
            var buttonRead = new Button { Text = "読み込み", Dock = DockStyle.Bottom };
            labelSummary = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
            listViewParams = new ListView { View = View.Details, Dock = DockStyle.Fill, GridLines = true, FullRowSelect = true };
            Controls.Add(listViewParams);
            Controls.Add(labelSummary);
            Controls.Add(buttonRead);
            buttonRead.Click += (s, e) => RequestStatus();
            Load += (s, e) => RequestStatus();
        }

        private void RequestStatus()
        {
            BrameVoWrapper.HardwareCommand("getupp", new CallbackDone(UPPReceived));
        }

        // Called from the thread that runs the command queue.
        private void UPPReceived(object result)
        {
            var upp = result as UPPStatus2;
            if (upp == null || IsDisposed)
                return;
            if (InvokeRequired)
                BeginInvoke(new Action(() => ShowStatus(upp)));
            else
                ShowStatus(upp);
        }

        private void ShowStatus(UPPStatus2 upp)
        {
            labelSummary.Text = string.Format("Freq {0} MHz    Length {1}    Max channels {2}", upp.freq, upp.length, upp.maxch);
            int nch = Math.Max(0, Math.Min(upp.maxch, BrameVo.MAX_CHANNELS));
            listViewParams.BeginUpdate();
            listViewParams.Columns.Clear();
            listViewParams.Items.Clear();
            listViewParams.Columns.Add("", 110);
            for (int ch = 0; ch < nch; ch++)
                listViewParams.Columns.Add("CH" + (ch + 1), 64);
            for (int p = 0; p < UPPStatus2.ParamNames.Length; p++)
            {
                var item = new ListViewItem(UPPStatus2.ParamNames[p]);
                for (int ch = 0; ch < nch; ch++)
                    item.SubItems.Add(upp.param[p, ch].ToString());
                listViewParams.Items.Add(item);
            }
            listViewParams.EndUpdate();
        }
    }
}
