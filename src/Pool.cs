/*
 * Reuses inactive copies of one resource. Spawn reactivates the first idle copy or, when none is
 * idle, loads path+name and instantiates a new one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Pool
{
	private List<GameObject> _avaliables = new List<GameObject>();

	public GameObject Spawn(string path, string name)
	{
		GameObject go = null;
		if (_avaliables.Count <= 0)
		{
			go = 
					UnityEngine.Object.Instantiate(Resources.Load(path + name)) as GameObject;


			// The name is set to the pool key because PoolTool routes UnSpawn by GameObject name.
			go.name = name;
		}
		else
		{
			go = _avaliables[0];
			go.SetActive(true);
			_avaliables.Remove(go);
		}
		return go;
	}
     

	public void UnSpawn(GameObject go)
	{
		go.transform.position = new Vector3(-100f, -1000f, -100f);
		go.SetActive(false);
		_avaliables.Add(go);
	}

	public void Clear()
    {
		// Only forgets the idle objects; List.Clear does not destroy them.
		_avaliables.Clear();
    }
}
