/*
 * Immutable quota snapshot for one billing period, filled once through the constructor: Documents
 * and Characters hold Count against Limit, as Program prints them, TeamDocuments holds the team's
 * document quota and TeamStatus the account's team role.
 */
namespace DeepL.Models.DocumentTranslation
{
    using DeepL.Models.Account;
    using DeepL.Utilities;

    /// <summary>
    /// The quotas of a billing period.
    /// </summary>
    public class Quotas
    {
        public Quotas(TimeInterval billingPeriod, TeamStatus teamStatus, Quota documents, Quota characters, Quota teamDocuments)
        {
            BillingPeriod = billingPeriod;
            TeamStatus = teamStatus;
            Documents = documents;
            Characters = characters;
            TeamDocuments = teamDocuments;
        }

        public TimeInterval BillingPeriod { get; }

        public TeamStatus TeamStatus { get; }

        public Quota Documents { get; }

        public Quota Characters { get; }

        public Quota TeamDocuments { get; }
    }
}
