using UnityEngine;

/// <summary>
/// The canvas that the console popups of ShaqUI are placed on. The scene holds one.
/// </summary>
public class PS4Canvas : MonoBehaviour
{
	public static PS4Canvas Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}
}
