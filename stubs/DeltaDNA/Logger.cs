// Stand-in for the DeltaDNA SDK's Logger: the logging level the game asks DDNA for.
namespace DeltaDNA
{
    public static class Logger
    {
        public enum Level
        {
            DEBUG
        }
    }
}
