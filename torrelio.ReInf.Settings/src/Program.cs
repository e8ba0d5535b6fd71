using System;
using System.Windows.Forms;
using torrelio.ReInf.Settings.Forms;

namespace torrelio.ReInf.Settings
{
    static class Program
    {
        /// <summary>
        /// Ponto de entrada: abre a janela principal do Settings.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
