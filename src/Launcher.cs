/*
 * Drives one player's throws. It spawns a monkey held by a joint and builds up force while the
 * player holds or after the computer's think delay. On release it throws the monkey with a
 * velocity proportional to that force. After each throw it passes the turn through GameController
 * and, while throws remain, reloads after fTempoRecarga. Online, the local human's throws are sent
 * to the other players, and Lancar also replays the throws it receives from them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Launcher : MonoBehaviour 
{
	public List<Monkey> arrMonkeys = new List<Monkey>();
	
	public int iPlayer;
	public int iLancados;
	
	//Forca (0 a 1)
	public float fForca;
	public float fTempoCarga = 1.5f;
	public float fVelocidade = 20f;
	public Vector3 vDirecao = new Vector3(0, 1, 1);
	public float fAlturaBarra = 228f;
	public float fTempoRecarga = 1f;
	
	//Computador
	public float fTempoPensar = 1f;
	float fEspera;
	float fForcaAlvo;
	
	Monkey monkeyAtual;
	
	void Start()
	{
		// The seat is this launcher's index in GameController.arrLauncher; launchers at seats
		// beyond the player count are switched off.
		iPlayer = System.Array.IndexOf(GameController.instance.arrLauncher, this);
		
		if(iPlayer >= Global.numberOfPlayers)
			gameObject.SetActiveRecursively(false);
		else
			CarregarMacaco();
	}
	
	void CarregarMacaco()
	{
		GameObject goMonkey = Instantiate(Resources.Load("PulaMacaco/InGame/MonkeyPrefab"), transform.position, transform.rotation) as GameObject;
		
		monkeyAtual = goMonkey.GetComponent<Monkey>();
		monkeyAtual.iMonkeyID = iPlayer;
		monkeyAtual.iMonkeyNumber = iLancados;
		monkeyAtual.SetStyle(iPlayer);
		monkeyAtual.CreateJoint(gameObject);
		arrMonkeys.Add(monkeyAtual);
		
		fEspera = fTempoPensar;
		// The computer waits fTempoPensar seconds, then charges until it reaches a random target
		// between 0.4 and 1.
		fForcaAlvo = Random.Range(0.4f, 1f);
	}
	
	//Depois dos Updates: um toque no pause nao lanca
	void LateUpdate()
	{
		// Force resets whenever throwing is not allowed, so it cannot build up during a pause or
		// during another player's turn.
		if(monkeyAtual == null || !GameController.instance.PodeLancar(iPlayer))
		{
			fForca = 0;
			return;
		}
		
		if(IsComputador())
		{
			fEspera -= Time.deltaTime;
			
			if(fEspera > 0)
				return;
			
			Carregar();
			
			if(fForca >= fForcaAlvo)
				Lancar(fForca);
		}
		else if(IsHumano())
		{
			// Holding inside the player's area charges; the first frame without that hold throws
			// with the stored force.
			if(Input.GetMouseButton(0) && TocouNaArea())
				Carregar();
			else if(fForca > 0)
				Lancar(fForca);
		}
	}
	
	void Carregar()
	{
		// Force rises linearly to 1 over fTempoCarga seconds. With 1.5 s, a frame of 0.1 s adds
		// about 0.067.
		fForca = Mathf.Min(1, fForca + Time.deltaTime / fTempoCarga);
		
		if(IsHumano())
			InGameInterfaceController.instance.barraenergiaController.SetAlturaEnergia(fForca * fAlturaBarra, Barra());
	}
	
	public void Lancar(float pForca)
	{
		//Lancamento de outro jogador (online) antes da recarga
		if(monkeyAtual == null)
		{
			CancelInvoke("CarregarMacaco");
			CarregarMacaco();
		}
		
		monkeyAtual.ReleaseJoint();
		// With force 0.5 and the defaults, vDirecao is scaled by 10. Because (0,1,1) has a length
		// of about 1.41, the resulting speed is about 14.1.
		monkeyAtual.rigidbody.velocity = transform.TransformDirection(vDirecao) * (pForca * fVelocidade);
		monkeyAtual.ChangeToState(Monkey.State.LAUNCH);
		monkeyAtual = null;
		
		iLancados++;
		fForca = 0;
		
		if(IsHumano())
		{
			Global.arremessos++;
			InGameInterfaceController.instance.barraenergiaController.SetAlturaEnergia(0, Barra());
			
			if(GameController.instance.IsOnline())
			{
				Hashtable arrLaunchSettings = new Hashtable();
				arrLaunchSettings.Add((byte)0, iPlayer); //Player
				arrLaunchSettings.Add((byte)1, pForca); //Forca
				
				MultiplayerController.instance.SendMultiplayerMessage(MultiplayerController.MessageType.MONKEY_LAUNCH, arrLaunchSettings, true);
			}
		}
		
		GameController.instance.ProximaVez();
		
		// Reloads only while throws remain.
		if(TemMacaco())
			Invoke("CarregarMacaco", fTempoRecarga);
	}
	
	public bool TemMacaco()
	{
		// iLancados counts the throws made. With 5 monkeys per player, throws are allowed while it
		// is 0 through 4.
		return iLancados < GameController.instance.iMonkeysPorJogador;
	}
	
	bool IsComputador()
	{
		// In single-player modes every seat except 0 is played by the computer.
		return GameController.instance.IsSingle() && iPlayer > 0;
	}
	
	bool IsHumano()
	{
		if(GameController.instance.IsOnline())
			return iPlayer == MultiplayerClient.instance.iPlayer;
		
		return !IsComputador();
	}
	
	/// <summary>
	/// Picks the energy bar. Each player has their own bar only in rapid group modes; all other
	/// modes share bar 0.
	/// </summary>
	int Barra()
	{
		if(Global.gameType == GameController.GameType.RAPIDO_MULTI_OFF || Global.gameType == GameController.GameType.RAPIDO_MULTI_ON)
			return iPlayer;
		
		return 0;
	}
	
	//Rapido em grupo: a tela dividida como nas barras (2: metades, 3: cima e dois embaixo, 4: quartos)
	bool TocouNaArea()
	{
		if(Global.gameType != GameController.GameType.RAPIDO_MULTI_OFF)
			return true;
		
		bool bEsquerda = Input.mousePosition.x < Screen.width / 2f;
		bool bCima = Input.mousePosition.y > Screen.height / 2f;
		
		if(Global.numberOfPlayers == 2)
			return iPlayer == (bEsquerda ? 0 : 1);
		
		if(Global.numberOfPlayers == 3)
			return iPlayer == (bCima ? 1 : (bEsquerda ? 0 : 2));
		
		// With four players the screen is split into quarters: top right is 0, top left is 1,
		// bottom left is 2 and bottom right is 3.
		return iPlayer == (bCima ? (bEsquerda ? 1 : 0) : (bEsquerda ? 2 : 3));
	}
}
