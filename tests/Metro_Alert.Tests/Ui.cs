using System;
using System.Threading;
using System.Windows.Forms;

namespace Metro_Alert.Tests
{
    static class Ui
    {
        /// <summary>Runs the UI thread's messages until the condition holds or ten seconds pass.</summary>
        public static bool WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }
    }
}
