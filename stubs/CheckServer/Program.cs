// Stand-in for the check service: the command that starts it.
//   mono CheckServer.exe <port> [dataDir]     (port 0 picks a free port; it is printed)
using System;
using System.Threading;

namespace CheckServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 0;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: CheckServer.exe <port> [dataDir]");
                return 2;
            }
            var server = new Server(args.Length > 1 ? args[1] : null);
            server.Start(port);
            Console.WriteLine("CheckServer listening on " + server.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
