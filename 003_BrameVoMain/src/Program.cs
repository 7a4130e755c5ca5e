using System;
using System.Windows.Forms;

namespace BrameVoMain
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
