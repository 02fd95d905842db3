/*
 * Starts the Windows Forms application on a single-threaded apartment thread, showing a FormMain
 * built with false until it closes.
 */
using System;
using System.Windows.Forms;

namespace RalsaVik
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before any form is created, or the call throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain(false));
        }
    }
}
