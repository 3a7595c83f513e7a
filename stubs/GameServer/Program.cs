// Stands in for the game server: runs GameServer on 127.0.0.1 at the port given as first argument,
// keeping its players in the file given as second argument, if any.
public static class Program
{
    public static void Main(string[] args)
    {
        GameServer server = new GameServer();
        server.Start(args.Length > 0 ? int.Parse(args[0]) : 18123, args.Length > 1 ? args[1] : null);
        Console.WriteLine("GameServer listening on " + server.Url);
        Thread.Sleep(Timeout.Infinite);
    }
}
