// Stand-in for the four public map services: starts the tile server on 127.0.0.1 (port argument, default 8765).
namespace TileServer
{
    /// <summary>Console entry of the tile server stand-in.</summary>
    public static class Program
    {
        /// <summary>Serves until the process is ended.</summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
            new Server(port).Start();
            System.Console.WriteLine($"Tile server stand-in on http://127.0.0.1:{port}/");
            System.Threading.Thread.Sleep(-1);
        }
    }
}
