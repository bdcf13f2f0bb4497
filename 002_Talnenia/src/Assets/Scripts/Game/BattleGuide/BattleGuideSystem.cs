/*
 * Game system that holds a BattleEffectAction; MFUIBattleTipPanel.Init reads it to decide whether
 * the warning animation plays and with what count.
 */
using Assets.Scripts.Game.BattleGuide.Action.BattleAction;


namespace Assets.Scripts.Game.BattleGuide
{
    public class BattleGuideSystem : GameSystemBase
    {
        public BattleGuideSystem()
        {
        }

		private BattleEffectAction effect;

		public BattleEffectAction Effect {
			get {
				return effect;
			}
			set {
				effect = value;
			}
		}

        protected override void Dispose()
        {
			effect = null;
           base.Dispose();
        }
    }
}
