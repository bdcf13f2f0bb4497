/// <summary>
/// Why a team replica challenge is sent: a normal start, or leaving the match queue.
/// </summary>
public enum TeamChallengSrc : byte
{
    Normal = 0,
    ExitMatch = 1,
}
