/*
 * Records which scene is active and runs per-scene setup when Unity reports a loaded level. The
 * init scene shows its logo, the other scenes push their UI panel, and the battle scene first
 * starts a battle for the stage and type held by MediaTool. LoadingScene maps a scene type to its
 * path and loads it at once.
 */
using DebugTool;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenesManager : IManager
{
	public SceneType sceneType;
	/// <summary>
	/// Starts at -100 so it matches no build index until a scene has loaded.
	/// </summary>
	private int mBuildIndex = -100;

	public override void OnInit()
	{
		
	}

	public override void OnUpdate()
	{
		
	}

	public void OnLevelWasLoaded(int level)
	{
		switch (level)
		{
			case 0:
				Debuger.Log("InitScene");
				mBuildIndex = level;
				sceneType = SceneType.InitScene;
				GameObject initShow = GameObject.Find("Canvas").transform.Find("InitShowLogo").gameObject;
				initShow.SetActive(true);
				break;
			case 1:
				Debuger.Log("LoginScene");
				mBuildIndex = level;
				sceneType = SceneType.LoginScene;
				GameFacade.Instance.uiMng.PushScenePanel(sceneType);
				break;
			case 2:
                Debuger.Log("MainScene");
                sceneType = SceneType.MainScene;
                mBuildIndex = level;
				GameFacade.Instance.uiMng.PushScenePanel(sceneType);
				break;
			case 3:
				Debuger.Log("BattleScene");
				sceneType = SceneType.BattleScene;
				mBuildIndex = level;
				// The battle is started before its panel is pushed, so the battle already exists
				// when the panel opens.
				GameFacade.Instance.gameMng.StartBattle(MediaTool.Instance.ID,MediaTool.Instance.battleType);
				GameFacade.Instance.uiMng.PushScenePanel(sceneType);
				break;
		}

		
	}

	public override void OnRelease()
	{
		
	}

	public void LoadingScene(SceneType sceneType)
	{
		this.sceneType = sceneType;
		string name = ReturnSceneName(sceneType);
		// Loads synchronously; for an unknown type, ReturnSceneName logs an error and gives null.
		SceneManager.LoadScene(name);
	}
	

	string ReturnSceneName(SceneType sceneType)
	{
		switch (sceneType)
		{
			case SceneType.InitScene:
				return "Scenes/InitScene";
			case SceneType.LoginScene:
				return "Scenes/LoginScene";
			case SceneType.MainScene:
				return "Scenes/MainScene";
			case SceneType.BattleScene:
				return "Scenes/BattleScene";
		}

		Debug.LogError(sceneType + "-->场景不存在,或者名称错误");
		return null;
	}
}
