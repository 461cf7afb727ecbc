// Stand-in for the maker's Awesome.Iiko.ViewSession library, which is not served: no views are shown here.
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
