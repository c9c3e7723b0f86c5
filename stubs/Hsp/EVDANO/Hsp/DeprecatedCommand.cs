// Stand-in for the HSP SDK's deprecated command ids (HSPAmigo's calls through HspNativeBridge).
namespace EVDANO.Hsp
{
    public class DeprecatedCommand
    {
        public enum AmigoFunc
        {
            ProposeMates,
            AcceptMates,
            RejectMates,
            DismissMates,
            DeleteMatesProposal,
            BlockMates,
            QueryProposedMatesCount,
            QueryProposedMates,
            QueryAmigoMatesCount,
            QueryAmigoMates,
            QueryAmigoBlockingMembersCount,
            QueryAmigoBlockingMembers,
            QueryRelations,
            RequestSetSocialPoint,
            QuerySocialPoint,
            RequestSetExtraData,
            QueryExtraData,
            QueryRelationsAll,
            RequestSetFollowers,
            DismissFollowers,
            QueryFollowingCount,
            QueryFollowingList,
            QueryMatesLimitCount,
            BlockProposalMates,
            CancelBlockMates,
            RequestAutoAddMates,
        }
    }
}
