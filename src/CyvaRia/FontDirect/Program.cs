using System;
using System.Windows.Forms;

namespace CyvaRia.FontDirect
{
    /// <summary>
    /// Starts FontDirect.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Name of the program that started FontDirect, named in the restart notice; null when
        /// none was given.
        /// </summary>
        public static string CallerName;

        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                CallerName = args[0];
            }

            Application.Run(new Form1());
        }
    }
}
