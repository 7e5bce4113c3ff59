// Stand-in for the game's server (not rebuilt here): `dotnet run --project stubs/GameServer [port]` serves the client on loopback.
using System;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        var server = new GameServer(args.Length > 0 ? int.Parse(args[0]) : 6298);
        Console.WriteLine("game server stand-in on 127.0.0.1:" + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }
}
