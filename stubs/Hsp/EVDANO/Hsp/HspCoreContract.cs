// Stand-in for the HSP SDK's core command ids sent through HspNativeBridge (HSPCore's calls).
namespace EVDANO.Hsp
{
    public enum HspCoreContract
    {
        Initialize,
        GetState,
        Login,
        LoginWithProvider,
        Logout,
        ResetAccount,
        WithdrawAccount,
        RequestMappingToAccount,
        RequestMappingToAccountWithType,
        RequestReMappingToAccount,
        RequestServerUtc,
        LoadShortTermTicket,
        ChangeGuestMemberNo,
        LoadTransferKey,
        TransferAccount,
        GetOAuthAccessToken,
    }
}
