// Runs the game-server stand-in alone, until it is stopped (Ctrl+C); the host starts it in-process.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main()
        {
            var server = new Server();
            server.Start();
            Console.WriteLine("GameServer listening on http://127.0.0.1:{0}/", server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
