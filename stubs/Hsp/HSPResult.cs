// Stand-in for the HSP SDK's HSPResult: the outcome of an SDK call. GetCode() combines the
// function (high bits) and the code, as the game's composite codes show: 0x210003 (login service,
// bad request: an invalid transfer code), 524296 = 0x80008 (payment, user cancelled) and
// 524292 = 0x80004 (payment, not logged in).
using System;

public class HSPResult : IDisposable
{
    public const int HSPRESULT_FUNCTION_PLUGIN = 0x010000;
    public const int HSPRESULT_FUNCTION_PAYMENT = 0x080000;
    public const int HSPRESULT_FUNCTION_LOGINSERVICE = 0x210000;
    public const int HSPRESULT_FUNCTION_LAUNCHINGSERVICE = 0x220000;
    public const int HSPRESULT_FUNCTION_HSPSVCPROFILE = 0x230000;

    public const int HSPRESULT_SUCCESS = 0;
    public const int HSPRESULT_FAIL_INTERNAL_PROBLEM = 1;
    public const int HSPRESULT_FAIL_INVALID_STATE = 2;
    public const int HSPRESULT_FAIL_BAD_REQUEST = 3;
    public const int HSPRESULT_FAIL_MAINTENANCE = 5;
    public const int HSPRESULT_FAIL_ILLEGAL_THREAD_CALL = 6;
    public const int HSPRESULT_FAIL_NOT_SUPPORTED = 7;
    public const int HSPRESULT_FAIL_USER_CANCELED = 8;
    public const int HSPRESULT_FAIL_USER_STATE_NOK = 9;
    public const int HSPRESULT_FAIL_USER_WITHDRAW = 10;
    public const int HSPRESULT_FAIL_USER_DROPOUT = 11;
    public const int HSPRESULT_FAIL_PARENTS_NO_AGREED = 12;
    public const int HSPRESULT_FAIL_AGE_UNDER_18 = 13;

    private int m_function;
    private int m_code;
    private int m_detailCode;
    private string m_message;

    public HSPResult(int function, int code, int detailCode, string message)
    {
        m_function = function;
        m_code = code;
        m_detailCode = detailCode;
        m_message = message;
    }

    public bool IsSuccess() { return m_code == HSPRESULT_SUCCESS; }

    /// <summary>The function in the high bits, the code in the low 16 bits.</summary>
    public int GetCode() { return m_function | m_code; }

    public int GetDetailCode() { return m_detailCode; }

    public string GetMessage() { return m_message; }

    public void Dispose() { }
}
