// Example host: starts the main window that loads both plug-ins.
using System;
using System.Windows.Forms;

namespace Host
{
    /// <summary>The example's entry.</summary>
    public static class Program
    {
        /// <summary>Runs the main window.</summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
