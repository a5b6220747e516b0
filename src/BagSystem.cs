/*
 * Keeps BagData's dressed-equipment list up to date when a bag card's dress button is clicked,
 * replacing any dressed item of the same equipment type.
 */
using UnityEngine;

public class BagSystem : ISystem
{
    BagData bagData { get { return UnityInstanceBase<GameFacade>.Instance.dataMng.bagData; } }
    public BagSystem()
    {
    }

    public override void OnInit()
    {
        base.OnInit();
    }

    /// <summary>
    /// Clears the list, re-adds equipId if dressing, then re-adds each earlier id whose type
    /// differs from equipId's. For example, dressed [A(Big), B(Bomb)] plus dressing C(Big) gives
    /// [C, B]. With no list yet, equipId is stored even when isDress is false. An id missing from
    /// the config makes the dictionary indexer throw.
    /// </summary>
    public void DressEquipClick(int equipId,bool isDress)
    {
        var equipDic = bagData.GetEquipConfig();
        int[] dressEquipIds = bagData.GetDressEquipIds();
        if (null == dressEquipIds)
        {
            bagData.SetDressEquipId(equipId);
        }
        else
        {
            //全部清除
            bagData.DressClear(1001);


            if (isDress)
            {
                bagData.SetDressEquipId(equipId);
            }

            foreach (var id in dressEquipIds)
            {
                if (equipDic[id].EquipType != equipDic[equipId].EquipType)
                {
                    bagData.SetDressEquipId(id);
                }
            }
        }
    }
}
