// Stand-in for the AppsFlyer attribution plug-in: a MonoBehaviour the host places in the Main scene.
using UnityEngine;

namespace Common
{
	public class AF : MonoBehaviour
	{
		public static AF Instance { get; private set; }

		void Awake()
		{
			Instance = this;
		}

		public void Init(bool a, bool b)
		{
			Debug.Log("appsflyer init");
		}
	}
}
