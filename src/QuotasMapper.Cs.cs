/*
 * Builds the model Quotas from a gRPC quota response: the billing period, the caller's team
 * status, and three usage quotas for account documents, characters and team documents. When the
 * document or character section is missing, the quotas it would have filled become Quota.Empty
 * instead of failing.
 */
namespace DeepL.Rpc.DocumentTranslation
{
    using System.ComponentModel;
    using DeepL.Models.DocumentTranslation;
    using DeepL.Utilities;
    using GrpcDtModels = DeepL.PB.DocumentTranslation.Common;
    using DtModels = DeepL.Models.DocumentTranslation;
    using Account = DeepL.Models.Account;

    [ImmutableObject(true)]
    internal sealed class QuotasMapper : Mapper<GrpcDtModels.GetQuotaInfoResponse, DtModels.Quotas>
    {
        #region Overrides of Mapper<GetQuotaInfoResponse,Quotas>

        public override Quotas Map(GrpcDtModels.GetQuotaInfoResponse value)
        {
            var docQuota = value.DocumentQuota;
            var textQuota = value.CharacterQuota;
            // The null-conditional yields null when DocumentQuota is absent, and MapTeamRole
            // reports that as Unknown.
            var teamAccount = MapTeamRole(value.DocumentQuota?.TeamRole);

            // Limit comes before count in each Quota, and both document quotas come from the same
            // docQuota section, so both are Empty together.
            return new Quotas(
                new TimeInterval(value.BillingPeriodStart.ToDateTimeOffset(), value.BillingPeriodEnd.ToDateTimeOffset()),
                teamAccount,
                documents: docQuota == null ? Quota.Empty : new Quota(docQuota.AccountDocumentLimit, docQuota.AccountDocumentCount),
                characters: textQuota == null ? Quota.Empty : new Quota(textQuota.CharacterLimit, textQuota.CharacterCount),
                teamDocuments: docQuota == null ? Quota.Empty : new Quota(docQuota.TeamDocumentLimit, docQuota.TeamDocumentCount)
            );
        }

        private static Account.TeamStatus MapTeamRole(GrpcDtModels.TeamRole? teamRole)
        {
            if (teamRole == null)
            {
                return Account.TeamStatus.Unknown;
            }

            // Roles other than the three listed also map to Unknown.
            switch (teamRole)
            {
                case GrpcDtModels.TeamRole.TeamMember:
                    return Account.TeamStatus.MemberWithoutAdminRole;

                case GrpcDtModels.TeamRole.TeamAdmin:
                    return Account.TeamStatus.MemberWithAdminRole;

                case GrpcDtModels.TeamRole.NoTeams:
                    return Account.TeamStatus.NoTeamMembership;

                default:
                    return Account.TeamStatus.Unknown;
            }
        }
        #endregion
    }
}
