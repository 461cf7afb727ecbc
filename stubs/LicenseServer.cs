// Stand-in for iiko's licence server, which can't be had here: it refuses every licence module.
namespace Resto.Front.Api
{
    public static class LicenseServer
    {
        public static bool IsLicensed(int moduleId)
        {
            return false;
        }
    }
}
