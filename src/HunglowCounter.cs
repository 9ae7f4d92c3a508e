/*
 * Shows a UI number that climbs by 4 every Delay seconds while the game's play state is PLAY, and
 * stops climbing in any other state.
 */
using UnityEngine;
using UnityEngine.UI;
using com.lordazo.DRAROLOR.Core;

public class HunglowCounter : MonoBehaviour 
{

    public float Delay = .5f;
	Text counter;
    float timer;

    bool isPause;

    int quantity = 321453244;

	// Use this for initialization
	void Awake () 
	{
		Game.Instance.CurrentGameState.OnPlayStateChanged += OnPlayStateChanged;
	}

    private void OnDestroy()
    {
        Game.Instance.CurrentGameState.OnPlayStateChanged -= OnPlayStateChanged;
    }

    private void OnPlayStateChanged(com.lordazo.DRAROLOR.Core.PlayStateTypes prevState,
       com.lordazo.DRAROLOR.Core.PlayStateTypes newState)
    {
        if (newState == PlayStateTypes.PLAY)
        {
            isPause = false;
        }
        else
        {
            isPause = true;
        }
    }

    /// <summary>
    /// This method called on start.
    /// </summary>
	void Start () 
	{
		counter = GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (isPause)
        {
            return;
        }
        timer += Time.deltaTime;
        // Subtracting Delay instead of zeroing keeps the leftover time: with Delay 0.5 and a 0.6 s
        // frame, 0.1 s carries into the next step. A long frame still adds only one step of 4.
        if (timer >= Delay)
        {
            timer -= Delay;
            UpdateText();
        }
	}

    void UpdateText()
    {
        quantity = quantity + 4;
        counter.text = string.Empty + quantity;
    }
}
