// Stand-in server for the vendor's servers: runs until Ctrl+C. Usage: StandInServer [port] (default 5080).
using System;
using System.Threading;

namespace StandInServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            using (var server = Server.Start(port))
            {
                Console.WriteLine("Stand-in server listening on " + server.BaseUrl + " (Ctrl+C stops it)");
                stop.WaitOne();
            }
        }
    }
}
