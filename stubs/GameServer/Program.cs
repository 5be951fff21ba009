// Stands in for the game server: starts the TCP game port and the HTTP side on 127.0.0.1.
using System;
using System.Threading;

namespace GameServer
{
    static class Program
    {
        // GameServer [tcpPort] [httpPort] [gm accounts...]
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 12001;
            int httpPort = args.Length > 1 ? int.Parse(args[1]) : 12080;
            Server server = new Server();
            for (int i = 2; i < args.Length; i++) server.GmAccounts.Add(args[i]);
            server.Start(port);
            new Web(server).Start(httpPort);
            Console.WriteLine("game server on 127.0.0.1:" + server.Port + ", http on 127.0.0.1:" + httpPort);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
