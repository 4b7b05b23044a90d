/*
 * Holds the game's saved settings: music volume, effects volume and the tutorial flag. The first
 * read of instance points the shared path at applicationdata.xml under persistent storage, then
 * loads it.
 */
using System.IO;
using BravaRel.Data;

public class ApplicationData : MJData< ApplicationData >
{
    //singleton
    protected static ApplicationData _instance;
    public static ApplicationData instance
    {
        get
        {
            if ( _instance == null )
            {
                defaultPath = Path.Combine( storagePath, "applicationdata.xml" );
                _instance = ApplicationData.Load();
            }

            return _instance;
        }
    }

    public float fMusicVolume = 0.5f;
    public float fFXVolume = 1.0f;
    public bool bTutorial = true;
}
