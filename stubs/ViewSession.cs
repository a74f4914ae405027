// Stand-in for the view library Awesome.Iiko.ViewSession, which is not served: the real one shows
// the till's WPF views, which are not rebuilt here, so both calls do nothing.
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
