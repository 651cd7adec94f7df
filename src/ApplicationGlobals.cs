/*
 * Returns fixed company and product names, which the logger uses for its registry key and log
 * folder, plus fixed major and minor version strings.
 */
namespace Globals
{
    public static class ApplicationGlobals
    {
        public static string getProductName()
        {
            return "Unified Communicator";
        }

        public static string getCompanyName()
        {
            return "DorlaVex";
        }

        public static string getVersionMajor()
        {
            return "21";
        }

        public static string getVersionMinor()
        {
            return "6";
        }
    }
}
