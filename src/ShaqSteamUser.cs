using UnityEngine;
using Steamworks;

/// <summary>
/// Shaq steam user.
/// </summary>
public class ShaqSteamUser
{
	/// <summary>
	/// Gets the name of the persona.
	/// </summary>
	/// <returns>The persona name.</returns>
    public string GetPersonaName()
    {
        // Requires an initialized Steam API; this class does no check of its own.
        return SteamFriends.GetPersonaName();
    }
}
