// Stand-in for the outside offline-licence library (not served by any registry). It reads no
// licence file: every licence is refused as invalid, and no product name is decoded.
namespace SysLicensGeneration
{
    public enum LicenseStatus
    {
        Demo,
        Expired,
        Licensed,
        Invalid,
        InvalidLicense,
        ExpiredVersion,
        UpdateLicenseFile,
        ResetTimeDetected
    }

    public static class SysLicenseUtil
    {
        public static LicenseStatus GetLicenseStatus()
        {
            return LicenseStatus.InvalidLicense;
        }

        public static string GetProductName()
        {
            return string.Empty;
        }
    }
}
