// Stand-in for the Hanoi platform client's call result (Hanoi.OrangeResult).
namespace Hanoi
{
    public class OrangeResult
    {
        public const int SUCCESS = 0;

        public int Code { get; private set; }
        public int DetailCode { get; private set; }
        public string Message { get; private set; }

        public OrangeResult(int code, int detailCode, string message)
        {
            Code = code;
            DetailCode = detailCode;
            Message = message;
        }

        public bool IsSuccess()
        {
            return Code == SUCCESS;
        }
    }
}
