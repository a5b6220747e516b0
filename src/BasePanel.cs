/*
 * A base for UI panels with enter, pause, resume and exit hooks. Entering plays a short pop: it
 * scales to 1.02 over 0.1 s and back to 1 over another 0.1 s. HideAnim shrinks the panel to zero.
 */
using DG.Tweening;
using UnityEngine;

public class BasePanel : MonoBehaviour
{
	public UIManager uiMng;

	public AudioManager audioMng
	{
		get { return GameFacade.Instance.audioMng; }
	}

	public virtual void OnEnter()
	{
		EnterAnim();
	}

	public virtual void OnPause()
	{
	}

	public virtual void OnResume()
	{
	}

	public virtual void OnExit()
	{
	}

	public virtual void EnterAnim()
	{
		float scale = 1.02f;
		transform.localScale = Vector3.one;
		transform.DOScale(Vector3.one * scale, 0.1f).OnComplete(() =>
		{
			transform.DOScale(Vector3.one, 0.1f);
		});
	}

	public virtual void HideAnim()
	{
		transform.DOScale(Vector3.zero, 0.1f);
	}

}
