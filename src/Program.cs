/*
 * Runs MAMessagesForm as the main window on an STA thread, with visual styles on.
 */
using System;
using System.Windows.Forms;

namespace Metro_Alert
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MAMessagesForm());
        }
    }
}
