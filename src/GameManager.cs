/*
 * Holds the game-wide systems and runs their lifecycle in one fixed order, after Init has applied
 * the device settings. It also fronts battle start, pause, resume and quit. Pause and resume work
 * by setting Time.timeScale, and quit releases every manager through the facade before closing the
 * application.
 */
using UnityEngine;

public class GameManager : IManager
{
	public SignSystem signSystem;
	public BattleSystem battleSystem;
	public GradeSystem gradeSystem;
	public CharacterSystem characterSystem;
	public StageSystem stageSystem;
	public TaskSystem taskSystem;
	public BagSystem bagSystem;
	public StoreSystem storeSystem;
	
	public override void OnInit()
	{
		// Device settings are applied before any system is built.
		Init();
		
		signSystem = new SignSystem();
		battleSystem = new BattleSystem();
		gradeSystem = new GradeSystem();
		characterSystem = new CharacterSystem();
		stageSystem = new StageSystem();
		taskSystem = new TaskSystem();
		bagSystem = new BagSystem();
		storeSystem = new StoreSystem();
		
		signSystem.OnInit();
		battleSystem.OnInit();
		gradeSystem.OnInit();
		characterSystem.OnInit();
		stageSystem.OnInit();
		taskSystem.OnInit();
		bagSystem.OnInit();
		storeSystem.OnInit();
	}

	public override void OnUpdate()
	{
		signSystem.OnUpdate();
		battleSystem.OnUpdate();
		gradeSystem.OnUpdate();
		characterSystem.OnUpdate();
		stageSystem.OnUpdate();
		taskSystem.OnUpdate();
		bagSystem.OnUpdate();
		storeSystem.OnUpdate();
	}
	
	public override void OnRelease()
	{
		signSystem.OnRelease();
		battleSystem.OnRelease();
		gradeSystem.OnRelease();
		characterSystem.OnRelease();
		stageSystem.OnRelease();
		taskSystem.OnRelease();
		bagSystem.OnRelease();
		storeSystem.OnRelease();
	}

	void Init()
	{
		// Requests 120 fps and a shadow distance of 120, keeps the screen awake, keeps running in
		// the background, and vibrates once at start.
		Application.targetFrameRate = 120;
		QualitySettings.shadowDistance = 120;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.runInBackground = true;
		Handheld.Vibrate(); 
	}

	#region Battle

	public void StartBattle(int stageId, BattleType battleType)
	{
		battleSystem.StartBattle(stageId, battleType);
	}
	#endregion

	public void PauseGame()
	{
		// A zero time scale also stops Unity's FixedUpdate calls, so the facade's manager ticks
		// halt until ResumeGame sets the scale back to 1.
		Time.timeScale = 0;
	}

	public void ResumeGame()
	{
		Time.timeScale = 1;
	}

	public void ExitGame()
	{
		GameFacade.Instance.OnRelease();
		Application.Quit();
	}
}
