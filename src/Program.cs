/*
 * Runs frmMain as the main window; Main returns once it closes.
 */
using System;
using System.Windows.Forms;

namespace XPdfRegistryFix
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new frmMain());
        }
    }
}
