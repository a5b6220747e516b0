/*
 * A singleton front for object pools, with one Pool per object name, created on the first spawn of
 * that name. UnSpawn finds the pool by the object's current name, so a pooled object must keep the
 * name it was spawned with.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolTool : UnityInstanceBase<PoolTool>
{
	private Dictionary<string, Pool> _pools = new Dictionary<string, Pool>();
	public GameObject Spawn(string path, string name)
	{
		GameObject tmpGo = null;
		if (_pools.ContainsKey(name))
		{
			tmpGo = _pools[name].Spawn(path, name);
		}
		else
		{
			Pool p = new Pool();
			tmpGo = p.Spawn(path,name);
			_pools.Add(name, p);
		}
		return tmpGo;
	}

	public void UnSpawn(GameObject go)
	{
		if (go != null)
		{
			_pools[go.name].UnSpawn(go);
		}
	}

	public void Clear()
	{
		// Empties each pool's idle list but keeps the pools themselves.
		foreach (Pool pool in _pools.Values)
		{
			pool.Clear();
			
		}
	}
}
