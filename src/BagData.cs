/*
 * Reads and writes the player's bag and equipped-item id lists through PrefsTool, which keeps each
 * list as one string of ids joined by '|'. "NullEquip" marks an empty bag and "NullDress" marks
 * that no item is equipped. Equipment definitions come from XmlTool's equipConfig.
 */
using System.Collections.Generic;
using DebugTool;

public class BagData : IData {
    public BagData() {
        
    }
    public override void OnInit() {

    }
    public override void OnRelease() {

    }
    public override void OnUpdate() {

    }
    //获取配置
    public Dictionary<int, EquipModel> GetEquipConfig() {
        return  ClassInstanceBase<XmlTool>.Instance.equipConfig;
    }
    /// <summary>
    /// Turns the stored bag string into ids, so "3|7|12" gives [3, 7, 12]. It returns null when the
    /// bag is empty, and int.Parse throws FormatException if any part is not a whole number.
    /// </summary>
    public int[] GetBagEquipIds() {
        string bagStr =PrefsTool.GetBagEquipIds();
        if (bagStr != "NullEquip") {
            string[]  bagArry= PrefsTool.GetBagEquipIds().Split('|');
            int arryLong = bagArry.Length;
            int[]  bagArryInt = new int[arryLong];
            for (int i = 0; i < arryLong; i++) {
                bagArryInt[i] =int.Parse(bagArry[i]);
            }
            return bagArryInt;
        } else {
            Debuger.LogWarning("说明猪脚没有武器");
            return null;
        }

    }
    /// <summary>
    /// Adds an id only if it is not already in the bag, so buying the same item twice stores it
    /// once.
    /// </summary>
    public void SetBagEquipIds(int equipId) {
        int[] bagIds = GetBagEquipIds();
        List<int> bagIdList=new List<int>();
        if (bagIds!=null) {
            foreach (var item in bagIds) {
                bagIdList.Add(item);
            }
        }
        if (!bagIdList.Contains(equipId)) {
            PrefsTool.SetBagEquipId(equipId);
        }
           
    }
    /// <summary>
    /// Returns null when the bag string is "NullEquip" or the first dressed entry is "NullDress".
    /// Otherwise it parses the '|' list the same way GetBagEquipIds does.
    /// </summary>
    public int[] GetDressEquipIds() {
        string bagStr = PrefsTool.GetBagEquipIds();
        if (bagStr != "NullEquip") {
            string[] bagArry = PrefsTool.GetDressEquipIds().Split('|');
        if (bagArry[0]=="NullDress") {
            Debuger.LogWarning("说明没用装备过武器");
            return null;
        }
        int arryLong = bagArry.Length;
        int[] bagArryInt = new int[arryLong];
        for (int i = 0; i < arryLong; i++) {
            bagArryInt[i] = int.Parse(bagArry[i]);
            }
            return bagArryInt;
        } else {
            Debuger.LogWarning("说明猪脚没有武器");
            return null;
        }
       
    }
    public void SetDressEquipId(int equipId) {
        PrefsTool.SetDressEquipId(equipId);
    }

    public void DressClear(int userId = 1001) {
        PrefsTool.DressClear(userId);
    }

    public void BagClear(int userId = 1001) {
        PrefsTool.BagClear(userId);
    }
}
