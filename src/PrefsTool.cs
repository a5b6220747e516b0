/*
 * Keeps each player's progress in PlayerPrefs, under keys built as "User" + userId + a field name,
 * with userId defaulting to 1001. Getters return a fixed default when a key is absent, and several
 * of them also write that default back, so later reads find the key. Lists such as bag items, worn
 * equipment and purchased cards are stored as one string of ids joined by '|'. Stage and task
 * records are '|'-joined fields as well. Each Clear method resets one area on its own, and
 * InitPrefs adds a starting balance to every currency.
 */
using DebugTool;
using UnityEngine;

public class PrefsTool {
    /// <summary>
    /// Number of stages that StageClear resets, as keys Stage1 through Stage24.
    /// </summary>
    private static int stageCount = 24;
    /// <summary>
    /// Number of tasks that TaskClear resets, as keys Task1 through Task13.
    /// </summary>
    private static int taskCount = 13;

    /// <summary>
    /// This adds to the balances rather than setting them, so calling it twice for the same user
    /// leaves 4000 of each currency.
    /// </summary>
    public static void InitPrefs() {
        SetPlayerCapital(true,CapitalType.Gold,2000);
        SetPlayerCapital(true,CapitalType.Diamond,2000);
        SetPlayerCapital(true,CapitalType.Coupon,2000);
    }

    /// <summary>
    /// Writes zero to all three currency keys directly, without going through the add and subtract
    /// rules of SetPlayerCapital.
    /// </summary>
    public static void CapitalClear(int userId = 1001) {
        string goldKey = "User" + userId + "Gold";
        PlayerPrefs.SetInt(goldKey,0);
        string diamondKey = "User" + userId + "Diamond";
        PlayerPrefs.SetInt(diamondKey,0);
        string couponKey = "User" + userId + "Coupon";
        PlayerPrefs.SetInt(couponKey,0);
    }

    /// <summary>
    /// Passes the request to the matching private getter. A type with no case logs a warning and
    /// reads as 0.
    /// </summary>
    public static int GetPlayerCapital(CapitalType coinType,int userId=1001){
        switch(coinType){
            case CapitalType.Gold:
                return GetPlayerGold(userId);
            case CapitalType.Diamond:
                return GetPlayerDiamond(userId);
            case CapitalType.Coupon:
                return GetPlayerCoupon(userId);
        }
        Debuger.LogWarning("获取信息失败,您的"+coinType+"类型,没有其匹配的数据");
        return 0;
    }

    /// <summary>
    /// With isAdd true, count is always added. With isAdd false, it is subtracted only if the
    /// balance covers it. False comes back, with nothing written, when the balance is short or the
    /// type has no case. For example, with 150 gold, subtracting 200 returns false and leaves 150,
    /// while subtracting 150 leaves 0.
    /// </summary>
    public static bool SetPlayerCapital(bool isAdd,CapitalType capitalType,int count,int userId=1001){
        switch(capitalType){
            case CapitalType.Gold:
                return SetPlayerGold(isAdd,count,userId);
            case CapitalType.Diamond:
                return SetPlayerDiamond(isAdd,count,userId);
            case CapitalType.Coupon:
                return SetPlayerCoupon(isAdd,count,userId);
        }
        Debuger.LogWarning("设置信息失败,您的"+capitalType+"类型,没有其匹配的数据");
        return false;
    }

    /// <summary>
    /// An absent key reads as 0, which is the same value a cleared balance has.
    /// </summary>
    private static int GetPlayerGold(int userId = 1001) {
        string goldKey = "User" + userId + "Gold";
        int result = 0;
        if (PlayerPrefs.HasKey(goldKey)) {
            result = PlayerPrefs.GetInt(goldKey);
        }

        return result;
    }

    private static int GetPlayerDiamond(int userId = 1001) {
        string diamondKey = "User" + userId + "Diamond";
        int result = 0;
        if (PlayerPrefs.HasKey(diamondKey)) {
            result = PlayerPrefs.GetInt(diamondKey);
        }

        return result;
    }

    private static int GetPlayerCoupon(int userId = 1001) {
        string couponKey = "User" + userId + "Coupon";
        int result = 0;
        if (PlayerPrefs.HasKey(couponKey)) {
            result = PlayerPrefs.GetInt(couponKey);
        }

        return result;
    }

    /// <summary>
    /// The stored balance is read first so the new value is computed from it. A subtraction larger
    /// than the balance is refused, so this path never takes a balance below zero.
    /// </summary>
    private static bool SetPlayerGold(bool isAdd, int gold, int userId = 1001) {
        int currGold = GetPlayerGold(userId);
        string goldKey = "User" + userId + "Gold";
        if (isAdd) {
            PlayerPrefs.SetInt(goldKey, currGold + gold);
            return true;
        } else {
            if (currGold < gold) {
                return false;
            } else {
                PlayerPrefs.SetInt(goldKey, currGold - gold);
                return true;
            }
        }
    }

    /// <summary>
    /// Same add and subtract rule as SetPlayerGold, applied to the diamond key.
    /// </summary>
    private static bool SetPlayerDiamond(bool isAdd, int diamond, int userId = 1001) {
        int currDiamond = GetPlayerDiamond(userId);
        string diamondKey = "User" + userId + "Diamond";
        if (isAdd) {
            PlayerPrefs.SetInt(diamondKey, currDiamond + diamond);
            return true;
        } else {
            if (currDiamond < diamond) {
                return false;
            } else {
                PlayerPrefs.SetInt(diamondKey, currDiamond - diamond);
                return true;
            }
        }
    }

    /// <summary>
    /// Same add and subtract rule as SetPlayerGold, applied to the coupon key.
    /// </summary>
    private static bool SetPlayerCoupon(bool isAdd, int coupon, int userId = 1001) {
        int currCoupon = GetPlayerCoupon(userId);
        string couponKey = "User" + userId + "Coupon";
        if (isAdd) {
            PlayerPrefs.SetInt(couponKey, currCoupon + coupon);
            return true;
        } else {
            if (currCoupon < coupon) {
                return false;
            } else {
                PlayerPrefs.SetInt(couponKey, currCoupon - coupon);
                return true;
            }
        }
    }

    #region 玩家签到

    #region Sign

    /// <summary>
    /// A missing key reads as 0 sign-ins.
    /// </summary>
    public static int GetSignCount(int userId = 1001) {
        string signCount = "User" + userId + "SignCount";
        if (PlayerPrefs.HasKey(signCount)) {
            return PlayerPrefs.GetInt(signCount);
        } else {
            return 0;
        }
    }

    public static void SetSignCount(int signCount, int userId = 1001) {
        string signCountString = "User" + userId + "SignCount";
        PlayerPrefs.SetInt(signCountString, signCount);
    }

    /// <summary>
    /// Stores today's local date with the time part zeroed, as text in the current culture's
    /// default DateTime format. Any comparison with this text must produce it the same way.
    /// </summary>
    public static void SetSignData(int userId = 1001) {
        string signDataString = "User" + userId + "SignData";
        var now = System.DateTime.Now;
        PlayerPrefs.SetString(signDataString, now.Date.ToString());
    }

    /// <summary>
    /// Returns "NullData" when no date was stored. SignClear writes the same text, so callers see
    /// no difference between never signed and cleared.
    /// </summary>
    public static string GetSignData(int userId = 1001) {
        string signDataString = "User" + userId + "SignData";
        if (PlayerPrefs.HasKey(signDataString)) {
            return PlayerPrefs.GetString(signDataString);
        } else {
            return "NullData";
        }
    }

    /// <summary>
    /// Writes 0 and "NullData" instead of deleting the keys, so HasKey stays true afterwards.
    /// </summary>
    public static void SignClear(int userId = 1001) {
        SetSignCount(0, userId);
        string signDataString = "User" + userId + "SignData";
        PlayerPrefs.SetString(signDataString, "NullData");
    }
    #endregion
    #endregion

    #region 玩家数据
    /// <summary>
    /// Falls back to a fixed placeholder name when none is stored. PlayerClear writes "NullName"
    /// instead, so an unset name and a cleared name read differently.
    /// </summary>
    public static string GetPlayerName(int userId = 1001) {
        string playerNameString = "User" + userId + "Name";
        if (PlayerPrefs.HasKey(playerNameString)) {
            return PlayerPrefs.GetString(playerNameString);
        } else {
            return "没名字";
        }
    }

    public static void SetPlayerName(string name, int userId = 1001) {
        string playerNameString = "User" + userId + "Name";
        PlayerPrefs.SetString(playerNameString, name);
    }

    /// <summary>
    /// The level defaults to 1 when absent, which matches what PlayerClear writes.
    /// </summary>
    public static int GetPlayerGrade(int userId = 1001) {
        string playerGradeString = "User" + userId + "Grade";
        if (PlayerPrefs.HasKey(playerGradeString)) {
            return PlayerPrefs.GetInt(playerGradeString);
        } else {
            return 1;
        }
    }

    public static void SetPlayerGrade(int grade, int userId = 1001) {
        string playerGradeString = "User" + userId + "Grade";
        PlayerPrefs.SetInt(playerGradeString, grade);
    }

    public static void SetPlayerExp(int exp, int userId = 1001) {
        string playerExpString = "User" + userId + "Exp";
        PlayerPrefs.SetInt(playerExpString, exp);
    }

    public static int GetPlayerExp(int userId = 1001) {
        string playerExpString = "User" + userId + "Exp";
        int exp = 0;
        if (PlayerPrefs.HasKey(playerExpString)) {
            exp = PlayerPrefs.GetInt(playerExpString);
        }

        return exp;
    }

    /// <summary>
    /// Writes the default values instead of deleting the keys.
    /// </summary>
    public static void PlayerClear(int userId = 1001) {
        SetPlayerName("NullName", userId);
        SetPlayerGrade(1, userId);
        SetPlayerExp(0, userId);
    }
    #endregion
    #region 记录关卡

    /// <summary>
    /// Each stage is stored as "lockTime|lockCount|lockHp". A stage with no record is first written
    /// as "0|0|0", so this getter also writes to PlayerPrefs.
    /// </summary>
    public static string GetStagePassMsg(int stageNum, int userId = 1001) {
        var stageKey = "User" + userId + "Stage" + stageNum;
        if (!PlayerPrefs.HasKey(stageKey)) {
            PlayerPrefs.SetString(stageKey, 0 + "|" + 0 + "|" + 0);
        }

        return PlayerPrefs.GetString(stageKey);
    }

    /// <summary>
    /// The counter is created as 0 on its first read.
    /// </summary>
    public static int GetPassStageCount(int userId = 1001) {
        var stageKey = "User" + userId + "StagePassCount";
        if (!PlayerPrefs.HasKey(stageKey)) {
            PlayerPrefs.SetInt(stageKey, 0);
        }

        return PlayerPrefs.GetInt(stageKey);
    }

    /// <summary>
    /// Adds exactly one per call, whatever stage number triggered it.
    /// </summary>
    private static void SetPassStageCount(int userId = 1001) {
        var stageKey = "User" + userId + "StagePassCount";
        var currCount = GetPassStageCount(userId);
        currCount++;
        PlayerPrefs.SetInt(stageKey, currCount);
    }

    /// <summary>
    /// Deletes the key, so the next GetPassStageCount recreates it as 0.
    /// </summary>
    private static void ClearPassStageCount(int userId = 1001) {
        var stageKey = "User" + userId + "StagePassCount";
        PlayerPrefs.DeleteKey(stageKey);
    }

    /// <summary>
    /// Overwrites the stage record, then raises the pass counter by one only when stageNum is above
    /// it. For example, with the counter at 3, passing stage 4 makes it 4, while replaying stage 2
    /// leaves it at 3.
    /// </summary>
    public static void SetStagePassMsg(int stageNum,int lockTime, int lockCount, int lockHp, int userId = 1001) {
        var stageKey = "User" + userId+"Stage"+stageNum;
        PlayerPrefs.SetString(stageKey, lockTime + "|" + lockCount + "|" + lockHp);
        var currPassCount = GetPassStageCount(userId);
        if (currPassCount<stageNum) {
            SetPassStageCount(userId);
        }
    }

    #endregion

    #region 关卡奖励领取

    /// <summary>
    /// Stores "1" when isAwardOver is true and "0" otherwise, as text under the per-user key
    /// StageIsAward followed by the stage id.
    /// </summary>
    public static void SetStageAwardId(int stageId, bool isAwardOver, int userId = 1001) {
        int id = isAwardOver ? 1 : 0;
        var awardKey = "User" + userId + "StageIsAward" + stageId;
        PlayerPrefs.SetString(awardKey, id + "");
    }

    /// <summary>
    /// Reads that flag as text, first writing "0" when it is absent.
    /// </summary>
    public static string GetStageAwardId(int stageId, int userId = 1001) {
        var awardKey = "User" + userId + "StageIsAward" + stageId;
        if (!PlayerPrefs.HasKey(awardKey)) {
            PlayerPrefs.SetString(awardKey, "0");
        }

        return PlayerPrefs.GetString(awardKey);
    }

    #endregion

    #region 记录关卡
    /// <summary>
    /// Resets stage records 1 through stageCount to "0|0|0" and sets each award flag to "0". It then
    /// deletes the pass counter so it restarts at 0.
    /// </summary>
    public static void StageClear(int userId = 1001) {
        for (var i = 1; i <= stageCount; i++) {
            var stageKey = "User" + userId + "Stage" + i;
            PlayerPrefs.SetString(stageKey, 0 + "|" + 0 + "|" + 0);
        }

        for (var i = 1; i <= stageCount; i++) {
            SetStageAwardId(i, false, userId);
        }

        ClearPassStageCount(userId);
    }
    #endregion

    #region 任务系统

    /// <summary>
    /// Stores the task as "done|count", with done as 1 or 0. For example, SetTaskMsg(3, false, 2)
    /// writes "0|2" under Task3.
    /// </summary>
    public static void SetTaskMsg(int taskId, bool isOver, int count = 0, int userId = 1001) {
        int id = isOver ? 1 : 0;
        var taskKey = "User" + userId + "Task" + taskId;
        PlayerPrefs.SetString(taskKey, id + "|" + count);
    }

    /// <summary>
    /// A task with no record is created as "0|0" before it is returned.
    /// </summary>
    public static string GetTaskMsg(int taskId, int userId = 1001) {
        var taskKey = "User" + userId + "Task" + taskId;
        if (!PlayerPrefs.HasKey(taskKey)) {
            PlayerPrefs.SetString(taskKey, "0|0");
        }

        return PlayerPrefs.GetString(taskKey);
    }

    /// <summary>
    /// Resets tasks 1 through taskCount, their award flags, the task date and the id list. The
    /// getters then return the same values they would give before anything was stored.
    /// </summary>
    public static void TaskClear(int userId = 1001) {
        for (var i = 1; i <= taskCount; i++) {
            var taskKey = "User" + userId + "Task" + i;
            PlayerPrefs.SetString(taskKey, "0|0");
        }

        for (var i = 1; i <= taskCount; i++) {
            SetTaskAwardId(i, false, userId);
        }

        SetTaskDate("NullData", userId);
        SetTaskIds("NullTaskIds", userId);
    }

    public static void SetTaskDate(string taskDate, int userId = 1001) {
        var taskDateKey = "User" + userId + "TaskDate";
        PlayerPrefs.SetString(taskDateKey, taskDate);
    }

    /// <summary>
    /// Returns "NullData" until a date has been set, and writes that value on the first read.
    /// </summary>
    public static string GetTaskDate(int userId = 1001) {
        var taskDateKey = "User" + userId + "TaskDate";
        if (!PlayerPrefs.HasKey(taskDateKey)) {
            PlayerPrefs.SetString(taskDateKey, "NullData");
        }

        return PlayerPrefs.GetString(taskDateKey);
    }

    /// <summary>
    /// Stores the caller's text exactly as given; GetTaskIds returns "NullTaskIds" until it is set.
    /// </summary>
    public static void SetTaskIds(string taskIds, int userId = 1001) {
        var taskIdsKey = "User" + userId + "TaskIds";
        PlayerPrefs.SetString(taskIdsKey, taskIds);
    }

    public static string GetTaskIds(int userId = 1001) {
        var taskIdsKey = "User" + userId + "TaskIds";
        if (!PlayerPrefs.HasKey(taskIdsKey)) {
            PlayerPrefs.SetString(taskIdsKey, "NullTaskIds");
        }

        return PlayerPrefs.GetString(taskIdsKey);
    }

    /// <summary>
    /// Stores "1" or "0" as text under the per-user key TaskIsAward followed by the task id.
    /// </summary>
    public static void SetTaskAwardId(int taskId, bool isAwardOver, int userId = 1001) {
        int id = isAwardOver ? 1 : 0;
        var taskKey = "User" + userId + "TaskIsAward" + taskId;
        PlayerPrefs.SetString(taskKey, id + "");
    }

    public static string GetTaskAwardId(int taskId, int userId = 1001) {
        var taskKey = "User" + userId + "TaskIsAward" + taskId;
        if (!PlayerPrefs.HasKey(taskKey)) {
            PlayerPrefs.SetString(taskKey, "0");
        }

        return PlayerPrefs.GetString(taskKey);
    }

    #endregion

    #region 背包

    /// <summary>
    /// Returns "NullEquip" without writing anything when nothing is stored; otherwise returns the
    /// ids joined by '|'.
    /// </summary>
    public static string GetBagEquipIds(int userId = 1001) {
        var bagKey = "User" + userId + "BagEquipIds";
        if (!PlayerPrefs.HasKey(bagKey)) {
            return "NullEquip";
        }

        return PlayerPrefs.GetString(bagKey);
    }

    /// <summary>
    /// Appends to the list: the first id is stored alone and later ones follow a '|'. For example,
    /// adding 5 and then 8 gives "5|8". Duplicate ids are kept.
    /// </summary>
    public static void SetBagEquipId(int equipId, int userId = 1001) {
        var bagKey = "User" + userId + "BagEquipIds";
        if (!PlayerPrefs.HasKey(bagKey)) {
            PlayerPrefs.SetString(bagKey, equipId + "");
        } else {
            var equipIds = PlayerPrefs.GetString(bagKey);
            PlayerPrefs.SetString(bagKey, equipIds + "|" + equipId);
        }
    }

    /// <summary>
    /// Returns "NullDress" when no worn equipment has been recorded.
    /// </summary>
    public static string GetDressEquipIds(int userId = 1001) {
        var bagKey = "User" + userId + "DressEquipIds";
        if (!PlayerPrefs.HasKey(bagKey)) {
            return "NullDress";
        }

        return PlayerPrefs.GetString(bagKey);
    }

    /// <summary>
    /// Same append rule as SetBagEquipId, applied to the worn-equipment list.
    /// </summary>
    public static void SetDressEquipId(int equipId, int userId = 1001) {
        var bagKey = "User" + userId + "DressEquipIds";
        if (!PlayerPrefs.HasKey(bagKey)) {
            PlayerPrefs.SetString(bagKey, equipId + "");
        } else {
            var equipIds = PlayerPrefs.GetString(bagKey);
            PlayerPrefs.SetString(bagKey, equipIds + "|" + equipId);
        }
    }

    /// <summary>
    /// Deleting the key makes GetDressEquipIds return "NullDress" again.
    /// </summary>
    public static void DressClear(int userId = 1001) {
        var dressKey = "User" + userId + "DressEquipIds";
        PlayerPrefs.DeleteKey(dressKey);
    }

    /// <summary>
    /// Deletes both the bag list and the worn list, so both getters return their placeholder
    /// strings.
    /// </summary>
    public static void BagClear(int userId = 1001) {
        var bagKey = "User" + userId + "BagEquipIds";
        PlayerPrefs.DeleteKey(bagKey);
        var dressKey = "User" + userId + "DressEquipIds";
        PlayerPrefs.DeleteKey(dressKey);
    }

    #endregion

    #region 社会卡

    /// <summary>
    /// Deleting the key makes GetPayCardIds return "NullPayCard".
    /// </summary>
    public static void PayCardClear(int userId = 1001) {
        var payCardKey = "User" + userId + "PayCardIds";
        PlayerPrefs.DeleteKey(payCardKey);
    }

    /// <summary>
    /// Appends the card id with the same '|' rule as the bag, so buying the same card again adds
    /// its id a second time.
    /// </summary>
    public static void SetPayCardIds(int payCardId, int userId = 1001) {
        var payCardKey = "User" + userId + "PayCardIds";
        if (!PlayerPrefs.HasKey(payCardKey)) {
            PlayerPrefs.SetString(payCardKey, payCardId + "");
        } else {
            var payCardIds = PlayerPrefs.GetString(payCardKey);
            PlayerPrefs.SetString(payCardKey, payCardIds + "|" + payCardId);
        }
    }

    public static string GetPayCardIds(int userId = 1001) {
        var payCardKey = "User" + userId + "PayCardIds";
        if (!PlayerPrefs.HasKey(payCardKey)) {
            return "NullPayCard";
        }

        return PlayerPrefs.GetString(payCardKey);
    }

    #endregion

    #region 广告

    /// <summary>
    /// Stores the text as given; GetAdvertData returns "Null" until it is set.
    /// </summary>
    public static void SetAdvertData(string data, int userId = 1001) {
        var advertKey = "User" + userId + "AdvertData";
        PlayerPrefs.SetString(advertKey, data);
    }

    public static string GetAdvertData(int userId = 1001) {
        var advertKey = "User" + userId + "AdvertData";
        if (PlayerPrefs.HasKey(advertKey)) {
            return PlayerPrefs.GetString(advertKey);
        }

        return "Null";
    }

    #endregion
}
