/*
 * Gives access to the role configuration that XmlTool loaded, either as the whole dictionary or as
 * one entry by id.
 */
using System.Collections.Generic;
using DebugTool;
using UnityEngine;


public class RoleData : IData {
    public RoleData() {
        
    }

    public override void OnInit() {
        base.OnInit();
    }
    //获取配置
    public Dictionary<int, RoleModel> GetRoleConfig() {
        return ClassInstanceBase<XmlTool>.Instance.roleConfig;
    }
    //根据Id获取配置
    public RoleModel GetRoleConfig(int roleId) {
        // An unknown roleId makes the indexer throw KeyNotFoundException.
        return ClassInstanceBase<XmlTool>.Instance.roleConfig[roleId];
    }
}
