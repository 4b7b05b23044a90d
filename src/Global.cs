/*
 * Static values that persist across scene loads and are read and written by other controllers.
 */
using System.Runtime.CompilerServices;
using P31RestKit;
using UnityEngine;

public class Global : MonoBehaviour 
{
    public static int numberOfPlayers = 2;
	public static bool bFirstLoad = true;

    //Sound
    public static bool bFX = true;
    public static bool bMusic = true;

    /// <summary>
    /// Read and cleared by LoadingScreenController to choose between the gameplay and menu scenes.
    /// </summary>
    public static bool bLoadingGame;


        public static GameController.GameType gameType;


    //StatsProva
	public static int arremessos;
	public static int acertos;
}
