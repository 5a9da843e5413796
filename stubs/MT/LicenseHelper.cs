// Stand-in for the vendor's licence client. It always refuses: every call returns a non-zero
// code and touches no network or file.
namespace MT.Entity.License
{
    public class LicenseModel
    {
        public int code { get; set; }
        public string Msg { get; set; }
    }
}

namespace MT.Common.Enum
{
    public enum LicenseCodeEnum
    {
        ResetLicenseSuccess = 0
    }
}

namespace MT.Common.Helper
{
    using MT.Entity.License;

    public static class LicenseHelper
    {
        private const int Refused = 2;

        private static LicenseModel Refuse() => new LicenseModel { code = Refused, Msg = "The licence is refused." };

        public static LicenseModel CheckLocalLicense() => Refuse();

        public static LicenseModel CheckNetworkLicense() => Refuse();

        public static LicenseModel SetLicenseByOnLine(string code) => Refuse();

        public static LicenseModel SetLiceseByOffLine(string code) => Refuse();

        public static LicenseModel ResetLicense(string code) => Refuse();
    }
}
