using UnityEngine;

/// <summary>
/// Makes the framework's managers on its object and hands them out to every script.
/// </summary>
public class App : MonoBehaviour
{
	public static UIManager UI;
	public static SoundManager Sound;

	void Awake()
	{
		UI = gameObject.AddComponent<UIManager>();
		Sound = gameObject.AddComponent<SoundManager>();
	}
}
