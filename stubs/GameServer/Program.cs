// Stands in for the game server: starts the TCP game port and the HTTP side on 127.0.0.1, then takes console commands.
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
            // Typed on the console: notice ID [TEXT...] pushes announcement ID to every role in game;
            // drop ACCOUNT closes the connection of the account's role in game (the client reconnects).
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                int id;
                if (words.Length == 2 && words[0] == "drop") Console.WriteLine("dropped " + server.Drop(words[1]) + " connection(s) of " + words[1]);
                if (words.Length < 2 || words[0] != "notice" || !int.TryParse(words[1], out id)) continue;
                lock (server.Sync)
                    foreach (Session session in server.Online.Values) session.Announce(id, words[2..]);
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
