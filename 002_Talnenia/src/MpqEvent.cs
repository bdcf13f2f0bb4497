
/// <summary>
/// Drives MpqEntity through its loading phases as a singleton state of the GameLogicEntity state
/// machine. Enter starts the phase after the last finished one. Execute updates the running phase
/// each frame; when that phase reports finished, Execute marks it Done and changes to this same
/// state, relying on Exit to end the Done phase and the following Enter to start the next. After
/// the touch-continue phase the machine moves to LoginNoEvent and the entity is shut down.
/// </summary>
public class MpqEvent : State<GameLogicEntity>
{
    /// <summary>
    /// Single shared instance, created on the first g_Instance call.
    /// </summary>
    static MpqEvent self;

    public MpqEvent()
    {
    }

    public static MpqEvent g_Instance()
    {

        if (self == null)
        {
            self = new MpqEvent();
        }
        return self;
    }

    protected override void Enter(GameLogicEntity pe)
    {
        pe.mMpqEntity.Enter();

        // Each branch moves the state to a running value, so at most one phase starts per Enter;
        // for example, VersionDone starts LocalStart and leaves Local.
        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.Null)
        {
            pe.mMpqEntity.VersionBegin();
            pe.mMpqEntity.mAssetsState = MpqEntity.AssetsState.Version;
        }
        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.VersionDone)
        {
            pe.mMpqEntity.LocalStart();
            pe.mMpqEntity.mAssetsState = MpqEntity.AssetsState.Local;
        }
        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.LocalDone)
        {
            pe.mMpqEntity.MPQBegin();
            pe.mMpqEntity.mAssetsState = MpqEntity.AssetsState.Mpq;
        }


        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.MpqDone)
        {
            pe.mMpqEntity.CsvBegin();
            pe.mMpqEntity.mAssetsState = MpqEntity.AssetsState.Csv;
        }
        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.CsvDone)
        {
            pe.mMpqEntity.TemplateBegin();
            pe.mMpqEntity.mAssetsState = MpqEntity.AssetsState.Template;
        }

        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.TemplateDone)
        {
            pe.mMpqEntity.LoadRes();
            pe.mMpqEntity.mAssetsState = MpqEntity.AssetsState.LoadRes;
        }

        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.LoadResDone)
        {
            pe.mMpqEntity.LoadTouchContinue();
            pe.mMpqEntity.mAssetsState = MpqEntity.AssetsState.TouchContinue;
        }
    }

    protected override void Execute(GameLogicEntity pe)
    {
        // Paints the progress display before the running phase is updated and checked.
        pe.mMpqEntity.Update();


        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.Version)
        {
            if (pe.mMpqEntity.VersionIsOver())
            {
                pe.mMpqEntity.mAssetsState = MpqEntity.AssetsState.VersionDone;

                // Changing to the same state is how a finished phase hands over: Exit and Enter
                // then see the new Done value.
                pe.GetFSM().ChangeState(g_Instance());
            }
        }

        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.Local)
        {
            pe.mMpqEntity.LocalUpdate();

            if (pe.mMpqEntity.LocalIsOver())
            {
                pe.mMpqEntity.mAssetsState = MpqEntity.AssetsState.LocalDone;
                pe.GetFSM().ChangeState(g_Instance());
            }
        }


        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.Mpq)
        {
            pe.mMpqEntity.MPQUpdate();

            if (pe.mMpqEntity.MPQIsOver())
            {
                pe.mMpqEntity.mAssetsState = MpqEntity.AssetsState.MpqDone;
                pe.GetFSM().ChangeState(g_Instance());
            }
        }

        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.Csv)
        {
            pe.mMpqEntity.CsvUpdate();

            if (pe.mMpqEntity.CsvIsOver())
            {
                pe.mMpqEntity.mAssetsState = MpqEntity.AssetsState.CsvDone;
                pe.GetFSM().ChangeState(g_Instance());
            }
        }


        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.Template)
        {
            pe.mMpqEntity.TemplateUpdate();

            if (pe.mMpqEntity.TemplateIsOver())
            {
                pe.mMpqEntity.mAssetsState = MpqEntity.AssetsState.TemplateDone;
                pe.GetFSM().ChangeState(g_Instance());
            }
        }



        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.LoadRes)
        {
            if (pe.mMpqEntity.ABIsOver())
            {
                pe.mMpqEntity.mAssetsState = MpqEntity.AssetsState.LoadResDone;
                pe.GetFSM().ChangeState(g_Instance());
            }
        }


        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.TouchContinue)
        {
            pe.mMpqEntity.UpdateTouchContinue();

            if (pe.mMpqEntity.TouchContinueIsOver())
            {
                pe.mMpqEntity.mAssetsState = MpqEntity.AssetsState.TouchContinueDone;

                // The last phase leaves this state instead of re-entering it.
                pe.GetFSM().ChangeState(LoginNoEvent.g_Instance());
            }
        }
    }

    protected override void Exit(GameLogicEntity pe)
    {
        // Only the phase whose Done value is current is ended here; a running value matches no
        // branch.
        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.VersionDone)
        {
            pe.mMpqEntity.VersionEnd();
        }

        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.LocalDone)
        {
            pe.mMpqEntity.LocalEnd();
        }

        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.MpqDone)
        {
            pe.mMpqEntity.MPQDone();
        }

        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.CsvDone)
        {
            pe.mMpqEntity.CsvEnd();
        }

        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.TemplateDone)
        {
            pe.mMpqEntity.TemplateEnd();
        }


        if (pe.mMpqEntity.mAssetsState == MpqEntity.AssetsState.TouchContinueDone)
        {
            pe.mMpqEntity.TouchContinueEnd();
            // Quit resets the phase to Null, so a later entry into this state starts over from the
            // version check.
            pe.mMpqEntity.Quit();
        }

    }
}
