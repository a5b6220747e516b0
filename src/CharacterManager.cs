/*
 * Keeps the fighters of the current battle in a dictionary keyed by global id, with id 0 used as
 * the player, and tracks counts per role in two more tables: one for the live count and one for
 * the configured total. Both count tables are filled lazily from the stage data of the stage
 * selected in MediaTool on first read. AddBattleCurTCha raises both tables, while RemoveCha lowers
 * only the live one. ClearCha resets all three, so the next battle reloads its counts.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using DebugTool;

public class CharacterManager : IManager
{
	private Dictionary<int, ICharacter> chaDic = new Dictionary<int, ICharacter>();

	private Dictionary<RoleType, int> currRoleTDic = new Dictionary<RoleType, int>();
	
	private Dictionary<RoleType, int> confRoleTDic = new Dictionary<RoleType, int>();
	

	StageData stageData
    {
        get
        {
			return UnityInstanceBase<GameFacade>.Instance.dataMng.stageData;
        }
    }

	public ICharacter GetPlayer()
	{
		// Id 0 is the player's slot; a missing key and a null entry both log an error and return
		// null.
		if (chaDic.ContainsKey(0) && chaDic[0] != null)
		{
			return chaDic[0];
		}

		Debuger.LogError("猪脚不存在");
		
		return null;
	}

	public void AddCha(int globalId, ICharacter cha)
	{
		// A duplicate id is ignored, so the first character registered under an id stays.
		if (!chaDic.ContainsKey(globalId))
		{
			chaDic.Add(globalId, cha);
		}
	}

	public void RemoveCha(int globalId)
	{
		if (chaDic.ContainsKey(globalId))
		{
			// The role is read before the entry is removed because the live count needs it; e.g.
			// removing one of 3 fighters of a role leaves that role at 2, while the configured
			// table keeps 3.
			RoleType type = chaDic[globalId].RoleModel.RoleType;

			if (currRoleTDic.ContainsKey(type))
			{
				currRoleTDic[type]--;
			}

			chaDic.Remove(globalId);
		}
	}

	public void ClearCha()
	{
		chaDic.Clear();
		currRoleTDic.Clear();
		confRoleTDic.Clear();
	}
	

	public Dictionary<int, ICharacter> GetAllBattleCha()
	{
		// Returns the live dictionary itself, not a copy, so callers see later adds and removes.
		return chaDic;
	}

	public ICharacter GetBattleCha(int globalId)
	{
		if (chaDic.ContainsKey(globalId))
		{
			return chaDic[globalId];
		}
		Debuger.LogError("您所查找的Id" + globalId + "对应的角色字典里面不存在");
		return null;
	}

	public Dictionary<RoleType, int> GetAllBattleCurTCha()
	{
		if (currRoleTDic.Count == 0) //如果字典已经有数据了就不要去加载配置表,增加了复杂度
		{
			// An emptied table, e.g. after ClearCha, reloads on the next call; a table already
			// filled by AddBattleCurTCha before its first read never loads the stage data.
			foreach (var item in stageData.GetStageRoleDic(MediaTool.Instance.ID))
			{
				currRoleTDic.Add(item.Key, item.Value);
			}
		}

		return currRoleTDic;
	}
	
	public Dictionary<RoleType, int> GetAllBattleConfigTCha()
	{
		if (confRoleTDic.Count == 0) //如果字典已经有数据了就不要去加载配置表,增加了复杂度
		{
			foreach (var item in stageData.GetStageRoleDic(MediaTool.Instance.ID))
			{
				confRoleTDic.Add(item.Key, item.Value);
			}
		}

		return confRoleTDic;
	}

	public void AddBattleCurTCha(RoleType role,int count)
	{
		// Adds the same amount to both tables, so a fighter added mid-battle raises the total and
		// the live count alike; a role not seen yet starts at count.
		if (!confRoleTDic.ContainsKey(role))
		{
			confRoleTDic.Add(role,count);
		}
		else
		{
			confRoleTDic[role] += count;
		}
		if (!currRoleTDic.ContainsKey(role))
		{
			currRoleTDic.Add(role, count);
		}
		else
		{
			currRoleTDic[role] += count;
		}
		
	}
}
