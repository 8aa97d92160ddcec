/*
 * Holds integer return codes (success 0, cancel 1, error -1, library not found -2) and constant
 * settings for the external library.
 */
namespace BradeVel.Drivers.SIES7TCP.TagData
{
    public class RETURN_CODE
    {
        public const int
            SUCCESS = 0,
            CANCEL = 1,
            ERROR = -1,
            DLL_NOT_FOUND = -2;
    }

    public class ExternalDLL
    {
        public const string
            DllName = "AGLink40_x64",
            ActivationKey = "YOUR-ACTIVATION-KEY";
        public const int
            SerialNo = 0;
    }


    
}
