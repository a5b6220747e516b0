/*
 * Spawns battle characters from the pool, gives each one a sequential global id and registers it
 * with CharacterManager. It destroys characters one at a time or all at once. globalId is the
 * shared counter that creation advances and ClearAllRole resets.
 */
using System;
using System.Collections.Generic;
using DebugTool;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = System.Object;

public class CharacterSystem : ISystem {
	int globalId;

	StageData stageData => UnityInstanceBase<GameFacade>.Instance.dataMng.stageData;
	RoleData roleData => UnityInstanceBase<GameFacade>.Instance.dataMng.roleData;
	CharacterManager characterMng => UnityInstanceBase<GameFacade>.Instance.characterMng;

	public override void OnInit() {
		globalId = 0;
	}
    //创建Role
	public GameObject CreateRole(int roleId) {
		// Outside the battle scene no role is created, and callers get null.
		int sceneIndex = SceneManager.GetActiveScene().buildIndex;
		if (sceneIndex != (int)SceneType.BattleScene) {
			return null;
		}
		RoleModel roleModel = roleData.GetRoleConfig(roleId);
		GameObject roleGame = UnityInstanceBase<PoolTool>.Instance.Spawn("Prefabs/Role/", roleModel.RoleType.ToString());
		// The component class is looked up by the same RoleType name used for the prefab, so each
		// RoleType needs a class of exactly that name that implements ICharacter.
		roleGame.AddComponent(Type.GetType(roleModel.RoleType.ToString()));
        ICharacter character = roleGame.GetComponent<ICharacter>();
        character.RoleModel = roleModel;
        character.GlobalID = globalId;
        characterMng.AddCha(globalId, roleGame.GetComponent<ICharacter>());
        // Incremented after registration, so the first role gets id 0 and the next gets 1.
        globalId++;
        return roleGame;
	}
    //销毁角色
	public void DestoryRole(int globalId) {
        ICharacter character = characterMng.GetBattleCha(globalId);
        UnityEngine.Object.Destroy(character.gameObject);
        characterMng.RemoveCha(globalId);
	}
    //清除场景所有的角色
    public void ClearAllRole() {
        Dictionary<int, ICharacter> allBattleCha = characterMng.GetAllBattleCha();
        foreach (var item in allBattleCha) {
            UnityEngine.Object.Destroy(item.Value.gameObject);
        }
        characterMng.ClearCha();
        globalId = 0;
    }
	public void GetPlayer() {
		
	}
}
