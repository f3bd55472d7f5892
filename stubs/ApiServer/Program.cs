// Stand-in for the ticketing back end (auth, admin and user APIs), which cannot be had here.
// Program: `mono ApiServer.exe [port] [seed.json]` serves http://127.0.0.1:PORT/ until stopped.
namespace ApiServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            var server = Server.Start(port, args.Length > 1 ? args[1] : null);
            Console.WriteLine("ApiServer (stand-in for the ticketing back end) on " + server.BaseUrl + "/api");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
