// Stand-in for the Sentinel key API (Aladdin.HASP), which no registry serves: a machine with no
// key attached. Every call refuses with KeyIdNotFound and hands back no information; no vendor
// code, scope, update file, setting or date makes it answer StatusOk. Only what LicenseStatus
// calls is here, and the status numbers are this stand-in's own.
namespace Aladdin.HASP
{
    public enum HaspStatus
    {
        StatusOk,
        KeyIdNotFound,
        NotEnoughMemory,
        InvalidUpdateData,
        InvalidUpdateCounter,
        InvalidVendorCode,
        UnknownAlgorithm,
        InvalidSignature,
        LocalCommErr,
        TooManyKeys,
        RemoteCommErr,
        DeviceError,
        InvalidVlib,
        HardwareModified,
        UpdateTooOld,
        UpdateTooNew
    }

    public struct HaspFeature
    {
        public static readonly HaspFeature Default = new HaspFeature();

        public static HaspFeature FromFeature(int feature)
        {
            return Default;
        }
    }

    public class Hasp : System.IDisposable
    {
        public Hasp(HaspFeature feature)
        {
        }

        public HaspStatus Login(string vendorCode)
        {
            return HaspStatus.KeyIdNotFound;
        }

        public HaspStatus Login(string vendorCode, string scope)
        {
            return HaspStatus.KeyIdNotFound;
        }

        public HaspStatus GetSessionInfo(string format, ref string info)
        {
            info = null;
            return HaspStatus.KeyIdNotFound;
        }

        public HaspStatus GetRtc(ref System.DateTime time)
        {
            return HaspStatus.KeyIdNotFound;
        }

        public HaspStatus Logout()
        {
            return HaspStatus.KeyIdNotFound;
        }

        public static HaspStatus GetInfo(string scope, string format, string vendorCode, ref string info)
        {
            info = null;
            return HaspStatus.KeyIdNotFound;
        }

        public static HaspStatus Update(string updateData, ref string info)
        {
            info = null;
            return HaspStatus.KeyIdNotFound;
        }

        public void Dispose()
        {
        }
    }
}
