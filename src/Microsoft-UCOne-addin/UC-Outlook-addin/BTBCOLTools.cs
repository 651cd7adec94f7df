/*
 * Reads the company and product names from the registry, trying four locations in a fixed order
 * and falling back to built-in defaults. The tries cover HKEY_LOCAL_MACHINE and HKEY_CURRENT_USER,
 * first under the Wow6432Node branch and then under plain SOFTWARE, and the first try that yields
 * both values ends the search. Read errors are logged at debug level through ThisAddIn.logMsg and
 * do not escape the method.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using System.Windows.Forms;

namespace AlriLin
{
    class BTBCOLTools
    {
        /// <summary>
        /// Each try overwrites companyName and reads the product only when the company was found.
        /// After four unsuccessful tries, the outputs therefore hold the last try's values with
        /// defaults filled in. Example: if only the plain HKEY_CURRENT_USER key has CompanyName,
        /// that name is kept and the product becomes the default.
        /// </summary>
        public static bool getUCOneRegDetails(out string companyName, out string communiatorProductName)
        {
            companyName = "";
            communiatorProductName = "";

            try
            {
                // Registry.GetValue returns null when the key is missing, hence the ?? ""; a value
                // that is not a string makes the cast throw, and the catch logs it.
                companyName = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Dorlavex\\InstalledBrandedMELMEFEN", "CompanyName", "") ?? "";
                if (companyName != "")
                {
                    communiatorProductName = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Dorlavex\\InstalledBrandedMELMEFEN", "ProductName", "") ?? "";
                }
            }
            catch (System.Exception e)
            {
                ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, "Error while reading reg key " + e.ToString());
            }

            // Both names are needed to stop; a company name alone falls through to the next
            // location.
            if (communiatorProductName != "" && companyName != "")
                return true;

            try
            {
                companyName = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Wow6432Node\\Dorlavex\\InstalledBrandedMELMEFEN", "CompanyName", "") ?? "";
                if (companyName != "")
                {
                    communiatorProductName = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Wow6432Node\\Dorlavex\\InstalledBrandedMELMEFEN", "ProductName", "") ?? "";
                }
            }
            catch (System.Exception e)
            {
                ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, "Error while reading reg key " + e.ToString());
            }

            if (communiatorProductName != "" && companyName != "")
                return true;

            try
            {
                companyName = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Dorlavex\\InstalledBrandedMELMEFEN", "CompanyName", "") ?? "";
                if (companyName != "")
                {
                    communiatorProductName = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Dorlavex\\InstalledBrandedMELMEFEN", "ProductName", "") ?? "";
                }
            }
            catch (System.Exception e)
            {
                ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, "Error while reading reg key " + e.ToString());
            }

            if (communiatorProductName != "" && companyName != "")
                return true;

            try
            {
                companyName = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Dorlavex\\InstalledBrandedMELMEFEN", "CompanyName", "") ?? "";
                if (companyName != "")
                {
                    communiatorProductName = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Dorlavex\\InstalledBrandedMELMEFEN", "ProductName", "") ?? "";
                }
            }
            catch (System.Exception e)
            {
                ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, "Error while reading reg key " + e.ToString());
            }

            // Defaults apply to each value independently, so a company name found in the registry
            // can pair with the default product name.
            if (companyName == "")
                companyName = "DorlaVex";
            if (communiatorProductName == "")
                communiatorProductName = "UC-One";


            // Every path returns true.
            return true;
        }
    }
}
