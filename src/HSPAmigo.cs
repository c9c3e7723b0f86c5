/*
 * Declares the obsolete Amigo relationship API: every static method forwards to
 * HspNativeBridge.AmigoCall with one command from DeprecatedCommand.AmigoFunc, the caller's
 * callback and the call's arguments in order, and does no work of its own. Results come back
 * through the nested callback interfaces, whose shape depends on the command: per-member relation
 * results, a count, a list of member numbers, relation records, a point value, extra data, or a
 * bare result. The nested classes and enums describe those results and select query variants.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EVDANO.Hsp;

/// <summary>
/// The Obsolete attribute makes the compiler warn at each use of the class but does not block
/// calls.
/// </summary>
[Obsolete ("HSPAmigo is deprected")]
public class HSPAmigo
{
    #region hsp_deprecated
    public interface HSPAmigoRelationResultCB
    {
        /// <summary>
        /// One entry per member pair, each with its own result code, next to the overall HSPResult.
        /// </summary>
        void OnReceive(List<HSPAmigoRelationResult> relationResultList, HSPResult result);
    }

    public interface HSPAmigoMatesCountCB
    {
        /// <summary>
        /// The count arrives as long, matching the long index and count that the paging queries
        /// take.
        /// </summary>
        void OnReceive(long count, HSPResult result);
    }

    public interface HSPAmigoMatesCB
    {
        void OnReceive(List<long> memberNos, HSPResult result);
    }

    public interface HSPAmigoRelationsCB
    {
        void OnReceive(List<HSPAmigoRelationInfo> relationInfos, HSPResult result);
    }

    public interface HSPAmigoQuerySocialPointCB
    {
        void OnReceive(long socialPoint, HSPResult result);
    }

    public interface HSPAmigoQueryExtraDataCB
    {
        void OnReceive(string extraData, HSPResult result);
    }

    public interface HSPAmigoCB
    {
        void OnResult(HSPResult result);
    }

    /// <summary>
    /// Holds the outcome code for one member/opponent pair.
    /// </summary>
    public class HSPAmigoRelationResult
    {
        public long MemberNo { get; set; }
        public long OpponentMemberNo { get; set; }
        public RelationResultType Result { get; set; }
    }

    /// <summary>
    /// Members have no explicit values, so they number from 0 (RESULT_SUCCESS) to 6
    /// (RESULT_NO_MATE); reordering them changes those numbers.
    /// </summary>
    public enum RelationResultType {
        RESULT_SUCCESS,
        RESULT_SYSTEM_ERROR,
        RESULT_ALREADY_ACCEPTED,
        RESULT_ALREADY_REQUESTED,
        RESULT_ALREADY_BLOCKED,
        RESULT_ALREADY_MATE,
        RESULT_NO_MATE,
    }

    /// <summary>
    /// Picks which side of a proposal a query covers; it is passed to the bridge as the enum value
    /// itself, without an int cast.
    /// </summary>
    public enum ProposedType
    {
        PROPOSED_FROM_ME,
        PROPOSED_TO_ME,
    }

    /// <summary>
    /// One record as delivered to QueryRelations or QueryRelationsAll callbacks.
    /// </summary>
    public class HSPAmigoRelationInfo
    {
        public string GroudId { get; set; }
        public long MemberNo { get; set; }
        public long OpponentMemberNo { get; set; }
        public RelationCode Code { get; set; }
        public long SocialPoint { get; set; }
        public string ExtraData { get; set; }
        public string RegDate { get; set; }
    }

    /// <summary>
    /// Members number from 0 (RELATION_MATE) to 4 (RELATION_NONE) by declaration order.
    /// </summary>
    public enum RelationCode {
        RELATION_MATE,
        RELATION_MATE_PROPOSED,
        RELATION_MATE_PROPOSAL_BLOCK,
        RELATION_MATE_BLOCK,
        RELATION_NONE,
    }

    /// <summary>
    /// Sent to the bridge cast to int, so SOCIAL_POINT_ADD goes as 0 and SOCIAL_POINT_UPDATE as 1;
    /// inserting a member before them would shift what the native side receives.
    /// </summary>
    public enum SocialPointType
    {
        SOCIAL_POINT_ADD,
        SOCIAL_POINT_UPDATE,
    }

    /// <summary>
    /// Also cast to int before sending: FOLLOWER 0, FOLLOWEE 1, MUTUAL_FOLLOW 2.
    /// </summary>
    public enum FollowingType {
        FOLLOWER,
        FOLLOWEE,
        MUTUAL_FOLLOW,
    }
    #endregion hsp_deprecated
    public static void ProposeMates (List<long> memberNos, HSPAmigoRelationResultCB callback)
    {
        // The list-taking commands pass the whole List<long> as one argument rather than spreading
        // its items.
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.ProposeMates, callback, memberNos);
    }

    public static void AcceptMates (List<long> memberNos, HSPAmigoRelationResultCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.AcceptMates, callback, memberNos);
    }

    public static void RejectMates (List<long> memberNos, HSPAmigoRelationResultCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.RejectMates, callback, memberNos);
    }

    public static void DismissMates (List<long> memberNos, HSPAmigoRelationResultCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.DismissMates, callback, memberNos);
    }

    public static void DeleteMatesProposal (List<long> memberNos, HSPAmigoRelationResultCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.DeleteMatesProposal, callback, memberNos);
    }

    public static void BlockMates (List<long> memberNos, HSPAmigoRelationResultCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.BlockMates, callback, memberNos);
    }

    public static void QueryProposedMatesCount (ProposedType type, HSPAmigoMatesCountCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.QueryProposedMatesCount, callback, type);
    }

    public static void QueryProposedMates (ProposedType type, long index, long count, HSPAmigoMatesCB callback)
    {
        // Arguments go in the order type, index, count, and the bridge receives them positionally.
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.QueryProposedMates, callback, type, index, count);
    }

    public static void QueryAmigoMatesCount (HSPAmigoMatesCountCB callback)
    {
        // Commands without arguments pass only the command and the callback.
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.QueryAmigoMatesCount, callback);
    }

    public static void QueryAmigoMates (long index, long count, HSPAmigoMatesCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.QueryAmigoMates, callback, index, count);
    }

    public static void QueryAmigoBlockingMembersCount (HSPAmigoMatesCountCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.QueryAmigoBlockingMembersCount, callback);
    }

    public static void QueryAmigoBlockingMembers (long index, long count, HSPAmigoMatesCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.QueryAmigoBlockingMembers, callback, index, count);
    }

    public static void QueryRelations (List<long> memberNos, HSPAmigoRelationsCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.QueryRelations, callback, memberNos);
    }

    public static void RequestSetSocialPoint (SocialPointType type, long memberNo, long socialPoint, HSPAmigoCB callback)
    {
        // Only the type is cast; memberNo and socialPoint follow as long values, in that order.
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.RequestSetSocialPoint, callback, (int)type, memberNo, socialPoint);
    }

    public static void QuerySocialPoint (long memberNo, HSPAmigoQuerySocialPointCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.QuerySocialPoint, callback, memberNo);
    }

    public static void RequestSetExtraData (long memberNo, string extraData, HSPAmigoCB callback)
    {
        // extraData is passed through as given.
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.RequestSetExtraData, callback, memberNo, extraData);
    }

    public static void QueryExtraData (long memberNo, HSPAmigoQueryExtraDataCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.QueryExtraData, callback, memberNo);
    }

    public static void QueryRelationsAll (List<long> memberNos, HSPAmigoRelationsCB callback)
    {
        // Same argument shape and callback type as QueryRelations, but a different command.
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.QueryRelationsAll, callback, memberNos);
    }

    public static void RequestSetFollowers (List<long> memberNos, HSPAmigoRelationResultCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.RequestSetFollowers, callback, memberNos);
    }

    public static void DismissFollowers (List<long> memberNos, HSPAmigoRelationResultCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.DismissFollowers, callback, memberNos);
    }

    public static void QueryFollowingCount (FollowingType type, HSPAmigoMatesCountCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.QueryFollowingCount, callback, (int)type);
    }

    public static void QueryFollowingList (FollowingType type, long index, long count, HSPAmigoMatesCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.QueryFollowingList, callback, (int)type, index, count);
    }

    public static void QueryMatesLimitCount (HSPAmigoMatesCountCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.QueryMatesLimitCount, callback);
    }

    public static void BlockProposalMates (List<long> memberNos, HSPAmigoRelationResultCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.BlockProposalMates, callback, memberNos);
    }

    public static void CancelBlockMates (List<long> memberNos, HSPAmigoRelationResultCB callback)
    {
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.CancelBlockMates, callback, memberNos);
    }

    public static void RequestAutoAddMates (List<long> memberNos, HSPAmigoCB callback)
    {
        // Unlike the other list commands, this one reports through HSPAmigoCB, a bare result with
        // no per-member outcomes.
        HspNativeBridge.AmigoCall (DeprecatedCommand.AmigoFunc.RequestAutoAddMates, callback, memberNos);
    }
    
}
