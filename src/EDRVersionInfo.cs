using System.Diagnostics;

namespace ATVPlateFinLTDiagram
{
    /// <summary>
    /// These are const, so their values are compiled into callers, and changing them requires
    /// rebuilding those callers.
    /// </summary>
    class EDRVersionInfo
    {
        public const string CompanyName = "Contoso Process Software";
        public const string LegalTrademark = "Contoso is a registered trademark of Contoso Process Software";
        public const string LegalCopyright = "Copyright © Contoso Process Software 2008-2020";
        
        public const string ProductName = "Contoso Exchanger Design & Rating";
        public const string VisibleVersionName = "V12";

        public const short CopyrightFrom = 2008;
        public const short CopyrightTo = 2020;

        public const string FileVersion = "38.0.0.380";

        /// <summary>
        /// In a regular string each "\\\\" yields two literal backslashes.
        /// </summary>
        public const string registryKeyPath = "Software\\\\AspenTech\\\\B-JAC\\\\13.2\\\\";

    }
}
