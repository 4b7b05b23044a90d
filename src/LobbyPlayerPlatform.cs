/*
 * Pairs a player number with a platform, which is CHROME unless set.
 */
using UnityEngine;

public class LobbyPlayerPlatform {
	
	public int iPlayer;
	public LobbyClient.Platform platform = LobbyClient.Platform.CHROME;
}
