// Stand-in for the Unity Ads manager: a MonoBehaviour the host places in the Main scene.
using UnityEngine;

namespace Common
{
	public class UAdsManager : MonoBehaviour
	{
		public static UAdsManager system { get; private set; }

		public bool isInitialised { get; private set; }

		void Awake()
		{
			system = this;
		}

		public void Init()
		{
			Debug.Log("unity ads init");
			isInitialised = true;
		}
	}
}
