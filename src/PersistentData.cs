/*
 * A lazily created saved-data singleton holding the purchase flag that Game and GlobalData read
 * and write.
 */
using System.IO;
using BravaRel.Data;

public class PersistentData : MJData< PersistentData >
{
    //singleton
    protected static PersistentData _instance;
    public static PersistentData instance
    {
        get
        {
            if ( _instance == null ) 
			{
                // defaultPath is set before Load runs, and the handler then swaps in any data
                // delivered through OnDataLoaded.
                defaultPath = Path.Combine( storagePath, "evlevio.xml" );
				_instance = PersistentData.Load();
				PersistentData.OnDataLoaded += delegate(PersistentData pData) {
					_instance = pData;
				};
			}
			
			return _instance;
			
        }
    }
	
	public bool gamePurchased;
	
}
