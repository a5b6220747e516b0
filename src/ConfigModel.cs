/*
 * Plain configuration records with public fields and parameterless constructors: SignModel,
 * RoleModel, RoleGroupModel, StageModel, TaskModel, EquipModel, SupplyModel and PayCardModel.
 * Several fields hold grouped data as strings; Player reads EquipModel.Capacity as clip and
 * reserve separated by '|'. ID is unique for each record, while EpuipId is shared by copies of the
 * same weapon and selects its snowball prefab.
 */
using System;
public class SignModel
{
    public int ID;
    public String Award;
    public SignModel() { }
}
public class RoleModel
{
    public int ID;
    public RoleType RoleType;
    public String Name;
    public float Hp;
    public int PhyDef;
    public int MagicDef;
    public int PhyAtk;
    public int MagicAtk;
    public int AtkTimer;
    public int AtkRadius;
    public int MoveSpeed;
    public String Dec;
    public RoleModel() { }
}
public class RoleGroupModel
{
    public int ID;
    public String Group;
    public RoleGroupModel() { }
}

public class StageModel
{
    public int ID;
    public String Name;
    public int LockTime;
    public int LockCount;
    public int LockHp;
    public String AwardGroup;
    public float AtkAlpha;
    public String Dec;
    public String RoleGroup;
    public StageModel() { }
}
public class TaskModel
{
    public int ID;
    public String Name;
    public String Dec;
    public TaskType TaskType;
    public RoleType RoleType;
    public int LockCount;
    public int LockEquip;
    public String AwardGroup;
    public TaskModel() { }
}
public class EquipModel
{
    public int ID;//全局唯一id
    public int EpuipId;//相同武器id
    public String Name;
    public EquipType EquipType;
    public String Price;
    public int PhyDef;
    public int MagicDef;
    public int PhyAtk;
    public int MagicAtk;
    /// <summary>
    /// Seconds between shots; Player uses it as the attack cooldown.
    /// </summary>
    public float AtkTimer;
    public int AtkRadius;
    public String Capacity;
    public String Dec;
    public EquipModel() { }
}
public class SupplyModel
{
    public int ID;
    public String Name;
    public SupplyType SupplyType;
    public int Value;
    public String Dec;
    public SupplyModel() { }
}
public class PayCardModel
{
    public int ID;
    public String Name;
    public int Price;
    public PayCardType PayCardType;
    /// <summary>
    /// 钻石
    /// </summary>
    public int Diamond;
    /// <summary>
    /// 武器
    /// </summary>
    public String Equips;
    public String Dec;


    public PayCardModel() { }
}
