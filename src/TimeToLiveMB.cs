using System.Collections;
using UnityEngine;
/// <summary>
/// Time to live MB.
/// This component is designed to destroy its object after some time.
/// </summary>
public class TimeToLiveMB : MonoBehaviour 
{
    /// <summary>
    /// Timetolive.
    /// </summary>
    public float TimeToLive = 2;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start () 
    {
        StartCoroutine(WaitAndDie());
    }

    /// <summary>
    /// Waits and die.
    /// </summary>
    /// <returns>The and die.</returns>
    IEnumerator WaitAndDie()
    {    
        // The delay uses scaled time, so it stretches with Time.timeScale.
        yield return new WaitForSeconds(TimeToLive);
        Destroy(gameObject);
    }
}
