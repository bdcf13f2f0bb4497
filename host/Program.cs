// The start of the client: registers the scenes, loads the first one and runs the frame loop.
namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            System.Console.WriteLine("host: not started yet");
            return 0;
        }
    }
}
