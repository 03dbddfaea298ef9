// Stand-in for the game server: console entry that runs CdkServer until killed or its input ends.
using System;

namespace GameServer
{
    public static class Program
    {
        /// <summary>
        /// Usage: GameServer [port] (default 10002); the admin password is the environment variable
        /// CDK_ADMIN_PASSWORD.
        /// </summary>
        public static int Main(string[] args)
        {
            int port = 10002;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: GameServer [port]");
                return 2;
            }
            string password = Environment.GetEnvironmentVariable("CDK_ADMIN_PASSWORD");
            if (string.IsNullOrEmpty(password))
            {
                Console.WriteLine("CDK_ADMIN_PASSWORD is not set: every code registration is refused");
            }
            var server = new CdkServer(port, password, Console.Out);
            server.Start();
            while (Console.In.ReadLine() != null)
            {
            }
            server.Stop();
            return 0;
        }
    }
}
