/*
 * Starts the editor. LoadActions fills the shared action list before MainForm is made, since the
 * object editor lists DsProject.Actions; the message loop then runs.
 */
using System;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            DsProject.LoadActions();
            Application.Run(new MainForm());
        }
    }
}
