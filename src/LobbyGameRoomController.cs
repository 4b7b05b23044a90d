/*
 * Drives the waiting-room panel. Update polls the current room every frame, and whenever the
 * player count changes it broadcasts this device's platform and rebuilds the player rows from the
 * room's player list. The rows are sorted by player ID and stacked vertically, and the local
 * player's row index becomes its seat number. Platforms reported by other clients are stored
 * through AddPlatform and read back by GetPlatformByNumber while rows are built. Show polls every
 * 0.1 s until the game server connection is up, and gives up and leaves after a timeout.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon.LoadBalancing;
using System.Collections.Generic;

public class LobbyGameRoomController : LobbyMenuBase
{
    public Transform playersHolder;
    public GameObject btnStartGame;
    public UILabel fntPlayerAmount;
    public UILabel fntPlayerName;
    public UILabel fntRoomName;
    public UILabel fntMinPlayers;

    /// <summary>
    /// Rows currently on screen. UpdateGame destroys and recreates all of them on each rebuild.
    /// </summary>
    public List<LobbyPlayer> arrPlayers = new List<LobbyPlayer>();
    /// <summary>
    /// At most one entry per player ID, which AddPlatform enforces. Cleared whenever the local
    /// player leaves.
    /// </summary>
    public List<LobbyPlayerPlatform> arrPlayersPlatforms = new List<LobbyPlayerPlatform>();

    /// <summary>
    /// Last player count Update has seen. Show sets it to 0, so the first frame inside a room always
    /// triggers a rebuild.
    /// </summary>
    int iCurrentPlayers;

    /// <summary>
    /// Grows by 0.1 per JoinGame tick, so the limit below is passed after roughly 75 ticks, about
    /// 7.5 seconds.
    /// </summary>
    float fTimeOut;
    float fMaxTimeout = 7.5f;

    /// <summary>
    /// Gates UpdateGame, so rows are only rebuilt while the panel is shown.
    /// </summary>
    bool bShowing;

    /// <summary>
    /// Hides and closes the room and sets the "comecou" flag through both property calls, but the
    /// match only starts when more than one player was counted.
    /// </summary>
    public void HandleStartGameButton()
    {
		EvleVioManager.LogEvent("Online/Criar Novo Jogo/Iniciar");
        MultiplayerClient.instance.CurrentRoom.IsVisible = false;
        MultiplayerClient.instance.CurrentRoom.IsOpen = false;
        Hashtable htRoomPropertiesToUpdate = new Hashtable();
        htRoomPropertiesToUpdate.Add("comecou", true);
        MultiplayerClient.instance.OpSetCustomPropertiesOfRoom(htRoomPropertiesToUpdate);
        MultiplayerClient.instance.OpSetPropertiesOfRoom(htRoomPropertiesToUpdate);
        if (iCurrentPlayers > 1)
        {
            lobbyController.ClickStartGame();           
        }
    }

    /// <summary>
    /// Linear search. A player with no reported platform falls back to the local device's platform.
    /// </summary>
    public LobbyClient.Platform GetPlatformByNumber(int pPlayerNumber)
    {
        foreach (LobbyPlayerPlatform plat in arrPlayersPlatforms)
        {
            if (plat.iPlayer == pPlayerNumber)
            {
                return plat.platform;
            }
        }

        return MultiplayerClient.instance.currentPlatform;
    }

    /// <summary>
    /// Overwrites the entry for a known player ID and appends otherwise, so repeated reports never
    /// create duplicates.
    /// </summary>
    public void AddPlatform(int pPlayerNumber, LobbyClient.Platform pPlat)
    {
        foreach (LobbyPlayerPlatform plat in arrPlayersPlatforms)
        {
            if (plat.iPlayer == pPlayerNumber)
            {
                plat.platform = pPlat;
                return;
            }
        }

        LobbyPlayerPlatform newPlat = new LobbyPlayerPlatform();
        newPlat.iPlayer = pPlayerNumber;
        newPlat.platform = pPlat;
        arrPlayersPlatforms.Add(newPlat);
    }

    /// <summary>
    /// A host broadcasts LOBBY_KICK with -1 and leaves 0.1 s later through HostDisc, which gives
    /// the kick message a moment to go out before the room is left.
    /// </summary>
    public void HandleVoltarButton()
    {
        foreach (LobbyPlayer player in arrPlayers)
        {
            Destroy(player.gameObject);
        }
        arrPlayers.Clear();
        arrPlayersPlatforms.Clear();
        if (MultiplayerClient.instance.IsHost())
        {
            EvleVioManager.LogEvent("Online/Criar Novo Jogo/Voltar");
            MultiplayerClient.instance.SendLobbyMessage(LobbyClient.LobbyMessageType.LOBBY_KICK, -1);
            Invoke("HostDisc", 0.1f);
        }
        else
        {
            MultiplayerClient.instance.OpLeaveRoom();
            lobbyController.homeController.Show();
        }
    }

    /// <summary>
    /// Reached only through Invoke by its string name, so renaming it silently breaks the host's
    /// exit.
    /// </summary>
    public void HostDisc()
    {
        MultiplayerClient.instance.OpLeaveRoom();
        lobbyController.homeController.Show();
    }

    /// <summary>
    /// Setting GAME_ROOM here matters because UpdateGame refuses to build rows in any other state.
    /// </summary>
    public override void Show()
    {
        base.Show();
        btnStartGame.gameObject.SetActiveRecursively(false);
        fntMinPlayers.gameObject.SetActiveRecursively(false);
        bShowing = true;
        fTimeOut = 0;
        CancelInvoke("HandleVoltarButton");
        iCurrentPlayers = 0;
        lobbyController.currentState = LobbyController.State.GAME_ROOM;        
        if (!MultiplayerClient.instance.IsHost())
        {
            btnStartGame.SetActiveRecursively(false);
        }

        if (MultiplayerClient.instance.State == LoadBalancingClient.ClientState.ConnectedToGameserver)
        {
            lobbyController.messageController.Hide();
        }
        else
        {
            // Not yet on the game server, so JoinGame is polled every 0.1 s to detect the
            // connection or the timeout.
            InvokeRepeating("JoinGame", 0.1f, 0.1f);
        }
    }

    public void JoinGame()
    {
        fTimeOut += 0.1f;
        if (MultiplayerClient.instance.State == LoadBalancingClient.ClientState.ConnectedToGameserver)
        {
            CancelInvoke("JoinGame");
            lobbyController.messageController.Hide();
            return;
        }
        if (fTimeOut > fMaxTimeout)
        {
            CancelInvoke("JoinGame");
            lobbyController.messageController.fntText.text = "Erro ao criar jogo...";
			lobbyController.messageController.Show ();
            // Leaves through HandleVoltarButton after 2.5 s, giving the error message time to be
            // read. This is another string-named Invoke.
            Invoke("HandleVoltarButton", 2.5f);
        }
    }

    /// <summary>
    /// Full rebuild, called from Update only when the player count changes.
    /// </summary>
    public void UpdateGame()
    {       
        if (!bShowing)
        {
            return;
        }

        if (MultiplayerClient.instance.CurrentRoom.PlayerCount > 0 )
        {

            foreach (LobbyPlayer player in arrPlayers)
            {
                Destroy(player.gameObject);
            }
            arrPlayers.Clear();
            MultiplayerClient.instance.arrPlayersName.Clear();
            // Outside GAME_ROOM the old rows are already destroyed here, but no new ones are
            // built.
            if (lobbyController.currentState != LobbyController.State.GAME_ROOM)
            {
                return;
            }
            int i = 0;
            foreach (KeyValuePair<int, PhotonPlayer> player in MultiplayerClient.instance.CurrentRoom.Players)
            {
                PhotonPlayer pp = player.Value;

                GameObject playerInLobby = Instantiate(lobbyController.prefabPlayerInLobby) as GameObject;

                playerInLobby.transform.parent = playersHolder;
                playerInLobby.transform.localScale = Vector3.one;

                LobbyPlayer pil = playerInLobby.GetComponent<LobbyPlayer>();
                pil.fntName.text = pp.Name;
                pil.iID = pp.ID;
                pil.lobbyGameRoomController = this;
                pil.SetIcon(GetPlatformByNumber(pp.ID));

                arrPlayers.Add(pil);
				MultiplayerClient.instance.arrPlayersName.Add(pp.Name);

                // Only the host keeps kick buttons, and only on other players' rows.
                if (MultiplayerClient.instance.IsHost())
                {
                    if (MultiplayerClient.instance.LocalPlayer.ID == pp.ID)
                    {
                        Destroy(pil.btnKickar);
                    }
                }
                else
                {
                    Destroy(pil.btnKickar);
                }
                i++;
            }

            OrganizePlayers();

            // Shows, for example, "3 DE 4" for three players in a four-seat room.
            fntPlayerAmount.text = MultiplayerClient.instance.CurrentRoom.PlayerCount + " DE " + LobbyClient.iMaxPlayersPerGame.ToString();
            fntPlayerName.text = MultiplayerClient.instance.PlayerName;
            // Precondition: the room name contains '#'. Only the part before it is shown, so
            // "Mesa#42" displays as "Mesa".
            fntRoomName.text = MultiplayerClient.instance.CurrentRoom.Name.Substring(0, MultiplayerClient.instance.CurrentRoom.Name.IndexOf('#'));
        }
    }

    /// <summary>
    /// Sorts the rows by ascending iID, then stacks them 85 units apart starting at y=110 (110, 25,
    /// -60, …). The local player's index in this order becomes iPlayer.
    /// </summary>
    public void OrganizePlayers()
    {
        arrPlayers.Sort(delegate(LobbyPlayer x, LobbyPlayer y)
        {
            if (x.iID > y.iID)
            {
                return 1;
            }
            else if (x.iID < y.iID)
            {
                return -1;
            }
            return 0;
        });

        int i = 0;
        foreach (LobbyPlayer player in arrPlayers)
        {
            player.transform.localPosition = new Vector3(0, 110 - i * 85, -1);
            if (MultiplayerClient.instance.LocalPlayer.ID == player.iID)
            {
                MultiplayerClient.instance.iPlayer = i;
            }
            i++;
            
            
        }

    }

    /// <summary>
    /// Rows are only deactivated here. They are destroyed on the next UpdateGame or when the player
    /// leaves.
    /// </summary>
    public override void Hide()
    {
        bShowing = false;
        foreach (LobbyPlayer player in arrPlayers)
        {
            player.gameObject.SetActiveRecursively(false);
        }
        base.Hide();
    }

    void Update()
    {
        if (MultiplayerClient.instance.CurrentRoom == null)
            return;

        if (iCurrentPlayers != MultiplayerClient.instance.CurrentRoom.PlayerCount)
        {
			// Rebroadcasting on every count change lets newly joined players learn this device's
			// platform. The count is stored only after the rebuild.
			MultiplayerClient.instance.SendLobbyMessage(LobbyClient.LobbyMessageType.LOBBY_PLATFORM, MultiplayerClient.instance.currentPlatform);
            UpdateGame();          
            iCurrentPlayers = MultiplayerClient.instance.CurrentRoom.PlayerCount;
        }

        // Host-only toggle: alone, the host sees the minimum-players label; with two or more, the
        // start button appears.
        if(MultiplayerClient.instance.CurrentRoom.PlayerCount == 1)
        {
            if(MultiplayerClient.instance.IsHost())
            {
                btnStartGame.gameObject.SetActiveRecursively(false);
                fntMinPlayers.gameObject.SetActiveRecursively(true);
            }
        }
        else if (MultiplayerClient.instance.CurrentRoom.PlayerCount > 1)
        {
            if (MultiplayerClient.instance.IsHost())
            {
                btnStartGame.gameObject.SetActiveRecursively(true);
                fntMinPlayers.gameObject.SetActiveRecursively(false);
            }
        }

        // A count above the maximum forces this client out through the normal leave path.
        if (MultiplayerClient.instance.CurrentRoom.PlayerCount > LobbyClient.iMaxPlayersPerGame)
        {
            btnStartGame.gameObject.SetActiveRecursively(false);
            lobbyController.messageController.fntText.text = "Disconectado";
            HandleVoltarButton();
        }
    }
}
