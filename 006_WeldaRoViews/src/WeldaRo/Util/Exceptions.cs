using System;

namespace WeldaRo.Util
{
    public static class Exceptions
    {
        /// <summary>
        /// Writes an exception to the console between two banner lines that name where it was
        /// caught, with its inner exception and, when asked, its stack trace.
        /// </summary>
        public static void PrintException(string identifier, Exception exception, bool printStackTrace)
        {
            string bannerLine = "=================== " + identifier + " ===================";
            Console.WriteLine(bannerLine);
            Console.WriteLine($"Exception thrown in {identifier}");
            Console.WriteLine($"\tType: {exception.GetType().FullName}");
            Console.WriteLine($"\tMessage: {exception.Message}");
            if (exception.InnerException != null)
            {
                Console.WriteLine("Inner exception:");
                Console.WriteLine($"\tType: {exception.InnerException.GetType().FullName}");
                Console.WriteLine($"\tMessage: {exception.InnerException.Message}");
            }
            if (printStackTrace)
            {
                Console.WriteLine("Stack trace:");
                Console.WriteLine(exception.StackTrace);
            }
            Console.WriteLine(new string('=', bannerLine.Length));
        }
    }
}
