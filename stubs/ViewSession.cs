// Stand-in for the till's UI-session library (Awesome.Iiko.ViewSession), which no registry serves
// and which is not rebuilt: only the two members the plug-in calls, doing nothing.
namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
        }

        public static void Shutdown()
        {
        }
    }
}
