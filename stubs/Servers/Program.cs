// Stand-in for the passport, game and voice servers that the client talks to (127.0.0.1 only).
namespace Servers
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            System.Console.WriteLine("servers: not started yet");
            return 0;
        }
    }
}
