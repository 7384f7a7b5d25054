using System;
using System.Windows.Forms;

namespace Stopperet_a_Quadaro
{
    /// <summary>
    /// Starts the message loop with the stopwatch form as the main window.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new Stopper());
        }
    }
}
