/*
 * Turns story-side completion callbacks into completion of the actions that are running in the
 * engine's story player. When a unit finishes an add, move or action, every running action of the
 * matching type with that unit id is marked complete. Camera move, rotate and look callbacks all
 * complete any running CameraMove, and a finished shake completes any running CameraShake. The
 * remaining callbacks do nothing.
 */
using UnityEngine;
using Assets.Scripts.Game.BattleGuide.Impl;
using Assets.Scripts.Game.BattleGuide.Action.BattleAction;



namespace Assets.Scripts.Game.BattleGuide
{
	public class BattleGuideEventHandler : IStoryHandler
	{
		private BattleStoryEngine mStoryEngine;
		public BattleGuideEventHandler(BattleStoryEngine engine)
		{
			this.mStoryEngine = engine;
		}

		public void OnEnterStory()
		{}

		public void OnQuitStroy()
		{}

        public void OnCameraMoved()
		{}

        public void OnRestoreCamera()
		{}
		
		public void OnNpcMoved(string name, Vector3 pos)
		{}

		public void OnPlayerMoved(Vector3 pos)
		{}

		public void OnCameraShakeCompleted()
		{}
		
		public void OnNpcFinishAdd(int id)
		{
			// Every match is completed, not only the first, so two queued actions for the same
			// unit both finish together.
			foreach (var evt in mStoryEngine._sp._running){
				if (evt is AddUnit && (evt as AddUnit).unitId == id)
				{
					evt.setComplete();
				}
			}
		}

		public void OnNpcFinishMove(int id)
		{
			foreach (var evt in mStoryEngine._sp._running){
				if (evt is MoveAction && (evt as MoveAction).unitId == id)
				{
					evt.setComplete();
				}
			}
		}

		public void OnNpcFinishAction(int id)
		{
			foreach (var evt in mStoryEngine._sp._running){
				if (evt is DoAction && (evt as DoAction).unitId == id)
				{
					evt.setComplete();
				}
			}
		}

		public void OnNpcFinishSkill(int id)
		{}
		
		public void OnCameraFinishMove()
		{
			foreach (var evt in mStoryEngine._sp._running){
				if (evt is CameraMove)
				{
					evt.setComplete();
				}
			}
		}

		/// <summary>
		/// Rotation has no action type of its own here, so it completes CameraMove actions like a
		/// move does.
		/// </summary>
		public void OnCameraFinishRotate()
		{
			foreach (var evt in mStoryEngine._sp._running){
				if (evt is CameraMove)
				{
					evt.setComplete();
				}
			}
		}

		public void OnCameraFinishZoom()
		{
		}

		/// <summary>
		/// cameraLookAt in the engine also creates a CameraMove, so finishing a look completes it
		/// the same way.
		/// </summary>
		public void OnCameraFinishLook()
		{
			foreach (var evt in mStoryEngine._sp._running){
				if (evt is CameraMove)
				{
					evt.setComplete();
				}
			}
		}

		public void OnCameraFinishShake()
		{
			foreach (var evt in mStoryEngine._sp._running){
				if (evt is CameraShake)
				{
					evt.setComplete();
				}
			}
		}

		/// <summary>
		/// After this call, any callback that reads mStoryEngine would throw.
		/// </summary>
		public void Dispose()
		{
			mStoryEngine = null;
		}
	}
}
