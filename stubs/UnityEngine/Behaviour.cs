// Stand-in of the Unity engine (UnityEngine.Behaviour): a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value)
					return;
				mEnabled = value;
				if (mGameObject != null && mGameObject.activeInHierarchy && this is MonoBehaviour && ((MonoBehaviour)this).mAwoken)
					Engine.SendLifeMessage(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}
}
