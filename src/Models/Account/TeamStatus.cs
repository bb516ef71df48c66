namespace DeepL.Models.Account
{
    /// <summary>
    /// The account's membership of a team.
    /// </summary>
    public enum TeamStatus
    {
        Unknown,
        NoTeamMembership,
        MemberWithoutAdminRole,
        MemberWithAdminRole,
    }
}
