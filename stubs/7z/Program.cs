// Stand-in for the 7-Zip console program (7z.exe) that DecompressFile runs as
// 7z x "<zip>" -o"<dir>" -y: it extracts the zip into the folder with System.IO.Compression,
// overwriting files, and prints "Everything is Ok" as 7-Zip does on success.
using System;
using System.IO.Compression;

namespace SevenZip
{
    public static class Program
    {
        /// <summary>
        /// Returns 0 on success, 2 on a failed extraction, 7 on a command line it does not know.
        /// </summary>
        public static int Main(string[] args)
        {
            string zip = null;
            string dir = ".";
            if (args.Length < 2 || args[0] != "x")
            {
                Console.Error.WriteLine("Usage: 7z x <archive> [-o<dir>] [-y]");
                return 7;
            }
            foreach (string arg in args[1..])
            {
                if (arg.StartsWith("-o"))
                    dir = arg.Substring(2);
                else if (!arg.StartsWith("-"))
                    zip = arg;
            }
            try
            {
                ZipFile.ExtractToDirectory(zip, dir, true);
                Console.WriteLine("Everything is Ok");
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("ERROR: " + ex.Message);
                return 2;
            }
        }
    }
}
