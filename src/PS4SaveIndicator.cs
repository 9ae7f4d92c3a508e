using UnityEngine;

/// <summary>
/// The "saving" icon shown when a checkpoint writes the save. The scene may hold one; with none,
/// TryPlayAnim does nothing.
/// </summary>
public class PS4SaveIndicator : MonoBehaviour
{
	static PS4SaveIndicator _instance;

	public Animator Animator;

	void Awake()
	{
		_instance = this;
	}

	public static void TryPlayAnim()
	{
		if (_instance == null)
		{
			return;
		}
		_instance.gameObject.SetActive(true);
		if (_instance.Animator != null)
		{
			_instance.Animator.SetTrigger("Play");
		}
	}
}
