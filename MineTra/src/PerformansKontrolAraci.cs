using System;
using System.IO;
using System.Windows.Forms;

namespace MineTra
{
    public static class PerformansKontrolAraci
    {
        private const String LogFile = "ContosoPerformansAnaliz.txt";
        public static String Seperator = "\r\n--------------------------------------------------------------\r\n";

        private static void InternalWrite(String log)
        {            
            try
            {
                // Relative path, so the file lands in the working directory; appends and closes on
                // each call.
                using (StreamWriter w = File.AppendText(LogFile))
                {
                    w.WriteLine(log + "\r\n");
                }
            }
            catch
            {
                //Eat the error, we don't want the Log Writer crashing anything, nor do we necissarily want to notify the user.
            }
        }

        public static void Write(String log)
        {            
            // Logs the current time followed by its millisecond part, since the default DateTime
            // text stops at seconds; a call at 10:15:30.250 writes "…10:15:30+250:".
            InternalWrite(string.Format("{0}+{1}: \r\n{2}", DateTime.Now,DateTime.Now.Millisecond,log));
        }

    }
}
