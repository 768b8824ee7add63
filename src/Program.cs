/*
 * Starts the application by setting the global user ID and running the integral amount form.
 */
using System;
using System.Windows.Forms;

namespace Enhancement
{
    internal static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // Set before the form is constructed and shown.
            Torvoza.Common.GlobalObject.UserID = "001";
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new IntegralAmountForm());
        }
    }
}
