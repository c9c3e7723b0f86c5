// Stand-in for the Hanoi platform client's error codes (Hanoi.OrangeException).
namespace Hanoi
{
    public class OrangeException
    {
        public const int ERROR_MAINTENANCE = 1;
        public const int ERROR_INVALID_SDK_STATE = 2;
        public const int ERROR_LOGIN_RESPONSE = 3;
        public const int ERROR_ILLEGAL_ARGUMENT = 4;
        public const int ERROR_CLIENT_CALL_THREAD = 5;
        public const int ERROR_UNDER_AGE = 6;
        public const int ERROR_NOT_YET_ADULT = 7;
        public const int ERROR_NOT_SUPPORTED = 8;
        public const int ERROR_2900_ERROR = 2900;
        public const int ERROR_2901_ERROR = 2901;
        public const int ERROR_2902_ERROR = 2902;
    }
}
