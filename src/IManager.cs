/*
 * Base lifecycle of init, per-tick update and release, with empty defaults so subclasses override
 * only what they need.
 */
using UnityEngine;

public class IManager
{
	public virtual void OnInit()
	{
	}

	public virtual void OnUpdate()
	{
	}

	public virtual void OnRelease()
	{
	}
}
