/// <summary>
/// Where a team replica challenge comes from, sent as the exit flag of ChallengeRequest: a normal
/// start from the list, or a start after leaving the matching queue.
/// </summary>
public enum TeamChallengSrc : byte
{
    Normal = 0,
    ExitMatch = 1,
}
