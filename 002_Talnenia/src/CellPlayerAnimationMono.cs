/// <summary>
/// Plays a character's wait and idle clips on the attached Animation component, choosing between a
/// normal clip set and a riding clip set. Start loads both name arrays from TableAnimation and then
/// plays idle for mPlayerStatus, so Wait and Idle rely on Start having run first. Each public
/// method sets the clip's layer and wrap mode before playing it.
/// </summary>
public class CellPlayerAnimationMono : UnityEngine.MonoBehaviour, IBehaviour
{
    /// <summary>
    /// Clip names for PlayerStatus.Normal, indexed by CharacterAniEnum values; a null result from
    /// the table turns the component off.
    /// </summary>
    string[] ret;
    /// <summary>
    /// Clip names for PlayerStatus.Riding, indexed the same way as ret.
    /// </summary>
    string[] retriding;

    public PlayerStatus mPlayerStatus = PlayerStatus.Normal;

    /// <summary>
    /// Cleared in Start when the normal clip table or the Animation component is missing; while it
    /// is false, Wait and Idle return without touching the component.
    /// </summary>
    private bool bEnable = true;

    void Start()
    {
        ret = TableAnimation.GetCharactorAnimation(PlayerStatus.Normal, this.animation);
        retriding = TableAnimation.GetCharactorAnimation(PlayerStatus.Riding, this.animation);
        if (ret == null)
        {
            bEnable = false;
        }
        if (this.animation == null)
        {
            bEnable = false;
        }
        // Starts in the looping idle clip for the status set on the component.
        Idle(mPlayerStatus);
    }

    void OnDestory()
    {
        ret = null;
        retriding = null;
    }

    public void Wait(PlayerStatus status)
    {
        if (bEnable == false)
            return;

        switch (status)
        {
            case PlayerStatus.Normal:
                // Wait plays once on LAYER_WAIT without StopAll, so clips on other layers keep
                // running under it.
                this.animation[ret[(int)CharacterAniEnum.WAIT]].layer = (int)PLAYANIMATIONLAYER.LAYER_WAIT;
                this.animation[ret[(int)CharacterAniEnum.WAIT]].wrapMode = UnityEngine.WrapMode.Once;
                this.animation.Play(ret[(int)CharacterAniEnum.WAIT]);
                break;
            case PlayerStatus.Riding:
                this.animation[retriding[(int)CharacterAniEnum.WAIT]].layer = (int)PLAYANIMATIONLAYER.LAYER_WAIT;
                this.animation[retriding[(int)CharacterAniEnum.WAIT]].wrapMode = UnityEngine.WrapMode.Once;
                this.animation.Play(retriding[(int)CharacterAniEnum.WAIT]);
                break;
        }
    }

    public void Idle(PlayerStatus status)
    {
        if (bEnable == false)
            return;

        switch (status)
        {
            case PlayerStatus.Normal:
                this.animation[ret[(int)CharacterAniEnum.IDLE]].layer = (int)PLAYANIMATIONLAYER.LAYER_IDLE;
                this.animation[ret[(int)CharacterAniEnum.IDLE]].wrapMode = UnityEngine.WrapMode.Loop;

                // StopAll halts every other clip, a running wait included; a false result from
                // Play is only logged.
                if (this.animation.Play(ret[(int)CharacterAniEnum.IDLE], UnityEngine.PlayMode.StopAll) == false)
                    Debuger.LogError("CellPlayerAnimationMono.Idle Normal " + ret[(int)CharacterAniEnum.IDLE]);
                break;
            case PlayerStatus.Riding:
                this.animation[retriding[(int)CharacterAniEnum.IDLE]].layer = (int)PLAYANIMATIONLAYER.LAYER_IDLE;
                this.animation[retriding[(int)CharacterAniEnum.IDLE]].wrapMode = UnityEngine.WrapMode.Loop;

                if (this.animation.Play(retriding[(int)CharacterAniEnum.IDLE], UnityEngine.PlayMode.StopAll) == false)
                    Debuger.LogError("CellPlayerAnimationMono.Idle Riding " + retriding[(int)CharacterAniEnum.IDLE]);
                break;
        }
    }
}
