using UnityEngine;

/// <summary>
/// Holds the name of the solved puzzle's picture, which is fetched so it can be shared.
/// </summary>
public class FacebookWBCW : MonoBehaviour
{
	public string solvedPuzzlePictureName;

	static FacebookWBCW m_component;

	public static FacebookWBCW comp
	{
		get
		{
			return m_component;
		}
	}

	void Awake()
	{
		m_component = this;
	}
}
