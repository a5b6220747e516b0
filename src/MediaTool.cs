/*
 * Singleton holding public fields that other code sets and reads, with no logic.
 */
using UnityEngine;

public class MediaTool : ClassInstanceBase<MediaTool>
{
    public int ID;
    public BattleType battleType;
    public StoreCard StoreCard;
    // 进入新场景时 是0 回的之前的场景时 是1
    public int buildIndex = -1;
    public bool bgmBool = true;
}
