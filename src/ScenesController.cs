using BravaRel.Factory;
using BravaRel.FlowAPI;

public class ScenesController
{
	public enum Scenes { SceneMenu, SceneGameplay }

	// The loading scene: LoadingScreenController then loads the target chosen by Global.bLoadingGame.
	public const string loadingScene = "SceneLoading";

	public static ScenesController instance
	{
		get { return MJSingleton.GetScriptSingleton<ScenesController>(); }
	}

	public void LoadScene(Scenes pScene)
	{
		Global.bLoadingGame = pScene == Scenes.SceneGameplay;
		MJFlow.GoToScene(loadingScene);
	}
}
