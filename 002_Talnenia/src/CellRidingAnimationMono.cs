/// <summary>
/// Drives the mount's own Animation component for idle, wait and run clips, acting only for
/// PlayerStatus.Riding; calls with PlayerStatus.Normal do nothing. Clip names are fetched lazily
/// from TableAnimation by InitData. Each public method calls InitData first, so the methods also
/// work when called before Start. SetSpeed stores a rate that the run clip uses the next time Run
/// is called.
/// </summary>
[UnityEngine.RequireComponent(typeof(UnityEngine.Animation))]
public class CellRidingAnimationMono : UnityEngine.MonoBehaviour, IBehaviour
{
    /// <summary>
    /// Public so a clip table can be assigned ahead of time; InitData queries the table only while
    /// this is null.
    /// </summary>
    public string[] ret;

    /// <summary>
    /// Goes false when no riding clip table is found, and InitData never sets it back to true.
    /// </summary>
    public bool bEnable = true;
    public PlayerStatus mPlayerStatus = PlayerStatus.Normal;

    void Start()
    {
        InitData();
    }

    void OnDestory()
    {
        ret = null;
    }

    void InitData()
    {
        // While ret is still null the table is queried again on every call.
        if (ret == null)
        {
            ret = TableAnimation.GetRidingAnimation(PlayerStatus.Riding, this.animation);
        }
        if (ret == null)
        {
            bEnable = false;
        }
    }

    public void Wait(PlayerStatus status)
    {
        InitData();

        if (bEnable == false)
            return;

        switch (status)
        {
            case PlayerStatus.Normal:
                break;
            case PlayerStatus.Riding:
                this.gameObject.animation[ret[(int)CharacterAniEnum.WAIT]].layer = (int)PLAYANIMATIONLAYER.LAYER_WAIT;
                this.gameObject.animation[ret[(int)CharacterAniEnum.WAIT]].wrapMode = UnityEngine.WrapMode.Once;
                this.gameObject.animation.Play(ret[(int)CharacterAniEnum.WAIT]);
                break;
        }
    }

    public void Idle(PlayerStatus status)
    {
        InitData();

        if (bEnable == false)
            return;

        switch (status)
        {
            case PlayerStatus.Normal:
                break;
            case PlayerStatus.Riding:
                this.animation[ret[(int)CharacterAniEnum.IDLE]].layer = (int)PLAYANIMATIONLAYER.LAYER_IDLE;
                this.animation[ret[(int)CharacterAniEnum.IDLE]].wrapMode = UnityEngine.WrapMode.Loop;
                // Idle resets the rate to 1, so a speed set for running does not carry over into
                // idle.
                this.animation[ret[(int)CharacterAniEnum.IDLE]].speed = 1.0f;
                if (this.animation.Play(ret[(int)CharacterAniEnum.IDLE], UnityEngine.PlayMode.StopAll) == false)
                {
                    Debuger.LogError("CellRidingAnimationMono.Idle  Riding " + ret[(int)CharacterAniEnum.IDLE]);
                }
                break;
        }
    }

    public void Run(PlayerStatus status)
    {
        InitData();

        if (bEnable == false)
            return;

        switch (status)
        {
            case PlayerStatus.Normal:
                break;
            case PlayerStatus.Riding:

                this.animation[ret[(int)CharacterAniEnum.RUN]].layer = (int)PLAYANIMATIONLAYER.LAYER_RUN;
                this.animation[ret[(int)CharacterAniEnum.RUN]].wrapMode = UnityEngine.WrapMode.Loop;
                // Uses the rate last passed to SetSpeed, 1.0 by default; for example,
                // SetSpeed(1.5f) followed by Run(Riding) plays the run clip 50% faster.
                this.animation[ret[(int)CharacterAniEnum.RUN]].speed = mAnimationSpeed;

                if (this.animation.Play(ret[(int)CharacterAniEnum.RUN], UnityEngine.PlayMode.StopAll) == false)
                    Debuger.LogError("CellRidingAnimationMono.Run  Riding " + ret[(int)CharacterAniEnum.RUN]);
                break;
        }
    }

    /// <summary>
    /// Only the run clip reads this; Idle always uses 1, and Wait leaves the clip's speed
    /// unchanged.
    /// </summary>
    private float mAnimationSpeed = 1.0f;

    public void SetSpeed(float animationspeed)
    {
        mAnimationSpeed = animationspeed;
    }
}
