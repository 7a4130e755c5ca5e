using System;
using System.Windows.Forms;

namespace BrameVoMain
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // A failed action is reported and the program goes on, as .NET does on Windows.
            Application.ThreadException += (s, e) => MyMessage.Show(e.Exception.Message);
            Application.Run(new MainForm());
        }
    }
}
