/*
 * Starts the program by running the Home form's message loop on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace RadiologyViewer
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new Home());
        }
    }
}
