// Stands in for the game server: runs GameServer on 127.0.0.1 at the port given as first argument.
public static class Program
{
    public static void Main(string[] args)
    {
        GameServer server = new GameServer();
        server.Start(args.Length > 0 ? int.Parse(args[0]) : 18123);
        Console.WriteLine("GameServer listening on " + server.Url);
        Thread.Sleep(Timeout.Infinite);
    }
}
