/*
 * Runs a match. It keeps the rules, whose turn it is and the pause and win flags, and each frame
 * it applies pause to Time.timeScale and checks for a winner. Launchers ask PodeLancar before a
 * throw and call ProximaVez after it. The winner is the player with the most bananas on the score
 * panel, with ties going to the higher best throw. In online games the host repeatedly sends the
 * tree's rotation to the others.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour 
{
	public enum GameType
	{
		CLASSICO_SINGLE,
		CLASSICO_MULTI_OFF,
		CLASSICO_MULTI_ON,
		RAPIDO_SINGLE,
		RAPIDO_MULTI_OFF,
		RAPIDO_MULTI_ON,
		TRIAL,
	}
	
	private static GameController _instance = null;
	/// <summary>
	/// Finds the scene's controller on first use and caches it. Awake also sets it, and OnDestroy
	/// clears it.
	/// </summary>
	public static GameController instance
	{
		get
		{
			if(_instance == null)
				_instance = (GameController)FindObjectOfType(typeof(GameController));
			
			return _instance;
		}
	}
	
	public Launcher[] arrLauncher = new Launcher[4];
	public TreeBridge treeBridge;
	
	public List<Monkey> arrMonkeyOnTree = new List<Monkey>();
	public float[] arrAlturaMelhorArremesso = new float[4];
	
	public bool bPause;
	public bool bWin;
	public bool bStartedMultiplayer;
	
	//Regras
	public int iMonkeysPorJogador = 5;
	public int iBananasRapido = 3;
	public float fSyncTree = 0.5f;
	
	//Vez do jogador (Classico)
	public int iVez;
	
	void Awake()
	{
		_instance = this;
		
		if(IsOnline())
			Global.numberOfPlayers = MultiplayerClient.instance.CurrentRoom.PlayerCount;
		
		Global.arremessos = 0;
		Global.acertos = 0;
	}
	
	void OnDestroy()
	{
		// Restores normal time, because timeScale is global and a match paused at 0 would
		// otherwise keep the next scene frozen.
		Time.timeScale = 1;
		
		if(_instance == this)
			_instance = null;
	}
	
	void Update()
	{
		Time.timeScale = bPause ? 0 : 1;
		
		if(bWin || bPause)
			return;
		
		// Starting the sync only when it is not already invoking keeps a single repeating timer.
		if(IsOnline() && MultiplayerClient.instance.IsHost() && bStartedMultiplayer && !IsInvoking("SyncTree"))
			InvokeRepeating("SyncTree", 0, fSyncTree);
		
		int[] arrBananas = InGameInterfaceController.instance.placarController.arrBananas;
		int iVencedor = 0;
		
		// Example: bananas {2,3,3} and heights {0,1.5,2.0} give player 2. Player 1 beats player 0
		// on bananas, then player 2 ties with player 1 and wins on the higher best throw.
		for(int i = 1; i < Global.numberOfPlayers; i++)
		{
			if(arrBananas[i] > arrBananas[iVencedor] || (arrBananas[i] == arrBananas[iVencedor] && arrAlturaMelhorArremesso[i] > arrAlturaMelhorArremesso[iVencedor]))
				iVencedor = i;
		}
		
		// Rapid games end when someone reaches iBananasRapido bananas; every game also ends once
		// FimDosMacacos holds.
		if((IsRapido() && arrBananas[iVencedor] >= iBananasRapido) || FimDosMacacos())
		{
			bWin = true;
			ScoreScreenController.instance.ShowScoreScreen(iVencedor);
		}
	}
	
	//Todos os macacos lancados e nenhum ainda no ar
	bool FimDosMacacos()
	{
		for(int i = 0; i < Global.numberOfPlayers; i++)
		{
			// Any launcher with throws left, or any thrown monkey not yet in GRAB, means the game
			// goes on.
			if(arrLauncher[i].TemMacaco())
				return false;
			
			foreach(Monkey monkey in arrLauncher[i].arrMonkeys)
			{
				if(monkey.GetActualState() != Monkey.State.GRAB)
					return false;
			}
		}
		
		return true;
	}
	
	public bool PodeLancar(int pPlayer)
	{
		if(bPause || bWin || (IsOnline() && !bStartedMultiplayer))
			return false;
		
		// Rapid modes let everyone throw at once; classic mode lets only the player whose turn it
		// is throw.
		return IsRapido() || iVez == pPlayer;
	}
	
	public void ProximaVez()
	{
		// Tries each following seat in order, wrapping around and ending with the current seat.
		// With 3 players and iVez 2, it checks 0, then 1, then 2. If no launcher has monkeys left,
		// iVez stays as it is.
		for(int i = 1; i <= Global.numberOfPlayers; i++)
		{
			int iProxima = (iVez + i) % Global.numberOfPlayers;
			
			if(arrLauncher[iProxima].TemMacaco())
			{
				iVez = iProxima;
				return;
			}
		}
	}
	
	public bool IsRapido()
	{
		return Global.gameType == GameType.RAPIDO_SINGLE || Global.gameType == GameType.RAPIDO_MULTI_OFF
			|| Global.gameType == GameType.RAPIDO_MULTI_ON || Global.gameType == GameType.TRIAL;
	}
	
	public bool IsSingle()
	{
		return Global.gameType == GameType.CLASSICO_SINGLE || Global.gameType == GameType.RAPIDO_SINGLE || Global.gameType == GameType.TRIAL;
	}
	
	public bool IsOnline()
	{
		return Global.gameType == GameType.CLASSICO_MULTI_ON || Global.gameType == GameType.RAPIDO_MULTI_ON;
	}
	
	public void DeactivateLaunchers()
	{
		foreach(Launcher launcher in arrLauncher)
			launcher.gameObject.SetActiveRecursively(false);
	}
	
	//Host: envia o giro da arvore
	void SyncTree()
	{
		Hashtable arrTree = new Hashtable();
		arrTree.Add((byte)0, treeBridge.transform.eulerAngles.y);
		
		MultiplayerController.instance.SendMultiplayerMessage(MultiplayerController.MessageType.SYNC_TREE, arrTree, false);
	}
}
