/*
 * A persistent singleton that starts the game. After a short delay it builds all managers, grants
 * the one-time starter gift, marks itself ready and opens the main scene behind a loading panel.
 * FixedUpdate ticks every manager only once that ready flag is set, and OnDestroy releases them.
 * Scene changes go through LoadingScene, which clears the battle and hands off to a loading panel.
 * Levels reported by Unity as loaded are forwarded to ScenesManager.
 */
using DebugTool;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameFacade : UnityInstanceBase<GameFacade>
{
	public DataManager dataMng;
	public GameManager gameMng;
	public ScenesManager scenesMng;
	public UIManager uiMng;
	public AudioManager audioMng;
	public CharacterManager characterMng;


	/// <summary>
	/// Stays false until helpInit finishes, so FixedUpdate never touches managers that have not
	/// been built yet.
	/// </summary>
	private bool isInit;
	


	protected override void Awake()
	{
		base.Awake();

		StartCoroutine(helpInit());
		
	}
	
	protected IEnumerator helpInit()
	{
		// Managers are built 0.6 s after Awake, so during that window every manager field is null.
		yield return new WaitForSeconds(0.6f);
		
		OnInit();
		StartGame();

		isInit = true;
	}

	private void GiveEquipAndCapital()
	{
		string key = "IsGive";

		// Only the presence of the key counts, not its value, so the gift is granted once until
		// PlayerPrefs is wiped.
		if (PlayerPrefs.HasKey(key))
		{
			return;
		}
		
		PlayerPrefs.SetString(key,"true");
		
		dataMng.bagData.SetBagEquipIds(3);
		dataMng.bagData.SetDressEquipId(3);
		dataMng.capitalData.SetPlayerCapital(true, CapitalType.Gold, 0, 1001);
		dataMng.capitalData.SetPlayerCapital(true, CapitalType.Diamond, 0, 1001);
		
	}

	private void DataAllClear()
	{
		dataMng.signData.SignClear(1001);
		dataMng.capitalData.CapitalClear(1001);
		dataMng.playerData.PlayerClear(1001);
		dataMng.stageData.StageClear(1001);
		dataMng.taskData.TaskClear(1001);
		dataMng.bagData.BagClear(1001);
	}
	

	public void OnInit()
	{
		dataMng = new DataManager();
		gameMng = new GameManager();
		scenesMng = new ScenesManager();
		uiMng = new UIManager();
		audioMng = new AudioManager();
		characterMng = new CharacterManager();

		dataMng.OnInit();
		gameMng.OnInit();
		scenesMng.OnInit();
		uiMng.OnInit();
		audioMng.OnInit();
		characterMng.OnInit();
		
		// Runs after dataMng.OnInit because it writes into the bag and capital stores, which must
		// exist by then.
		GiveEquipAndCapital();
        
		
	}
	
	public void FixedUpdate()
	{
		if (!isInit)
		{
			return;
		}
		
		dataMng.OnUpdate();
		gameMng.OnUpdate();
		scenesMng.OnUpdate();
		uiMng.OnUpdate();
		audioMng.OnUpdate();
		characterMng.OnUpdate();
		
	}

	void OnDestroy()
	{
		OnRelease();
		StopAllCoroutines();
	}

	public void OnRelease()
	{
		if (dataMng != null)
		{
			dataMng.OnRelease();
		}
		if (gameMng != null)
		{
			gameMng.OnRelease();
		}
		if (scenesMng != null)
		{
			scenesMng.OnRelease();
		}
		if (uiMng != null)
		{
			uiMng.OnRelease();
		}
		if (audioMng != null)
		{
			audioMng.OnRelease();
		}
		if (characterMng != null)
		{
			characterMng.OnRelease(); 
		}
		
	}

	public void StartGame()
	{
		Debuger.Log("游戏启动了");
		// Keeps the UI camera and this object alive across scene loads. After 0.5 s the main scene
		// loads with a 3 s loading screen.
		DontDestroyOnLoad(GameObject.Find("UICamera"));

		DontDestroyOnLoad(gameObject);

		TimerTool.Instance.Invoke(0.5f, () =>
		{
			LoadingScene(SceneType.MainScene, 3);
		});
    }

	public void LoadingScene(SceneType sceneType, float loadingTime = 1)
	{
		// Battle state is cleared before every scene change, not only when leaving the battle
		// scene.
		gameMng.battleSystem.Clear();
		GameObject loadingPanelGo = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Panel/LoadingPanel"), GameObject.Find("Canvas").transform);
		LoadingPanel panel = loadingPanelGo.GetComponent<LoadingPanel>();
		panel.SetLoadingScene(loadingTime, sceneType);
		uiMng._dictBasePanel = null; //当场景加载之前的    ui集合需要销毁
		uiMng._stackBasePanel = null;
	}

	public void OnLevelWasLoaded(int level)
	{
		// Only build indexes 0 to 3 are forwarded; any other index is ignored.
		switch (level)
		{
			case 0:
				scenesMng.OnLevelWasLoaded(level);
				break;
			case 1:
				scenesMng.OnLevelWasLoaded(level);
				break;
			case 2:
				scenesMng.OnLevelWasLoaded(level);
				break;
			case 3:
				scenesMng.OnLevelWasLoaded(level);
				break;
		}
	}

	public void PauseGame()
	{
		audioMng.SetBGM(false);
		audioMng.SetSound(false);
		gameMng.PauseGame();
	}

	public void ResumeGame()
	{
		audioMng.SetBGM(true);
		audioMng.SetSound(true);
		gameMng.ResumeGame();
	}

	public void ExitGame()
	{
		gameMng.ExitGame();
	}
}
