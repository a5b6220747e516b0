/*
 * Keeps the UI panels of the current scene on a stack. PushPanel pauses the panel on top, takes
 * the requested panel from the cache or instantiates Prefabs/Panel/<PanelType> under the scene's
 * Canvas, enters it and pushes it; PopPanel exits the top panel and resumes the one beneath. A
 * panel stays cached after it is popped (hidden by its own OnExit) and is reused, re-activated if
 * it switched itself off, on the next push. GameFacade nulls the cache and the stack before a
 * scene change, and both are rebuilt empty on the next use.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : IManager
{
	/// <summary>
	/// 已经实例化的面板
	/// </summary>
	public Dictionary<PanelType, BasePanel> _dictBasePanel;
	/// <summary>
	/// 打开着的面板, 栈顶是当前面板
	/// </summary>
	public Stack<BasePanel> _stackBasePanel;

	// GameFacade nulls both before a scene change; they are rebuilt empty on the next use.
	private Dictionary<PanelType, BasePanel> DictBasePanel
	{
		get { return _dictBasePanel ?? (_dictBasePanel = new Dictionary<PanelType, BasePanel>()); }
	}
	private Stack<BasePanel> StackBasePanel
	{
		get { return _stackBasePanel ?? (_stackBasePanel = new Stack<BasePanel>()); }
	}

	public override void OnRelease()
	{
		_dictBasePanel = null;
		_stackBasePanel = null;
	}

	/// <summary>
	/// 打开场景的主面板
	/// </summary>
	public void PushScenePanel(SceneType sceneType)
	{
		switch (sceneType)
		{
			case SceneType.LoginScene:
				PushPanel(PanelType.LoginPanel);
				break;
			case SceneType.MainScene:
				PushPanel(PanelType.MainPanel);
				break;
			case SceneType.BattleScene:
				PushPanel(PanelType.BattlePanel);
				break;
		}
	}

	/// <summary>
	/// 入栈, 显示面板
	/// </summary>
	public BasePanel PushPanel(PanelType panelType)
	{
		if (StackBasePanel.Count > 0)
		{
			StackBasePanel.Peek().OnPause();
		}
		BasePanel panel = GetOrCreatePanel(panelType);
		panel.uiMng = this;
		panel.OnEnter();
		StackBasePanel.Push(panel);
		return panel;
	}

	/// <summary>
	/// 出栈, 关闭当前面板
	/// </summary>
	public void PopPanel()
	{
		if (StackBasePanel.Count <= 0)
		{
			return;
		}
		StackBasePanel.Pop().OnExit();
		if (StackBasePanel.Count > 0)
		{
			StackBasePanel.Peek().OnResume();
		}
	}

	/// <summary>
	/// 获取已经实例化的面板, 没有就返回null
	/// </summary>
	public T GetPanel<T>(PanelType panelType) where T : BasePanel
	{
		BasePanel panel;
		// A panel destroyed with its scene compares equal to null and counts as missing.
		if (DictBasePanel.TryGetValue(panelType, out panel) && panel != null)
		{
			return panel as T;
		}
		return null;
	}

	private BasePanel GetOrCreatePanel(PanelType panelType)
	{
		BasePanel panel = GetPanel<BasePanel>(panelType);
		if (panel != null)
		{
			if (!panel.gameObject.activeSelf)
			{
				panel.gameObject.SetActive(true);
			}
			return panel;
		}
		GameObject prefab = Resources.Load<GameObject>("Prefabs/Panel/" + panelType);
		GameObject panelGo = GameObject.Instantiate(prefab, GameObject.Find("Canvas").transform);
		panel = panelGo.GetComponent<BasePanel>();
		DictBasePanel[panelType] = panel;
		return panel;
	}
}
