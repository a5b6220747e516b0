/*
 * A singleton with empty per-scene start hooks. Its Update counts only the first Escape press,
 * since QuitPanelIndex stays above zero afterwards.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameRoot : UnityInstanceBase<GameRoot>
{
    int QuitPanelIndex = 0;
    protected override void Awake()
    {
        base.Awake();
    }
    public void LoginRootStart()
    {
        
    }

    public void MainRootStart()
    {

    }

    public void BattleRootStart()
    {

    }

    private void Update()
    {
		if (Input.GetKeyDown(KeyCode.Escape) && QuitPanelIndex == 0)
		{

			QuitPanelIndex++;
		}
	}
}
