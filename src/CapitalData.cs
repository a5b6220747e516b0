/// <summary>
/// Passes the player's currency reads, writes and resets straight to PrefsTool, with userId
/// defaulting to 1001. SetPlayerCapital hands isAdd and count on unchanged and returns PrefsTool's
/// bool, which StoreSystem.BuyClickAction uses to decide whether a purchase went through.
/// </summary>
public class CapitalData : IData
{
    public CapitalData()
    {

    }
    public override void OnInit()
    {

    }


    public override void OnRelease()
    {

    }

    public override void OnUpdate()
    {

    }

    public void CapitalClear(int userId = 1001)
    {
        PrefsTool.CapitalClear(userId);
    }
    public int GetPlayerCapital(CapitalType capitalType)
    {
        return PrefsTool.GetPlayerCapital(capitalType);
    }
    public bool SetPlayerCapital(bool isAdd,CapitalType capitalType,int count, int userId = 1001)
    {
        return PrefsTool.SetPlayerCapital(isAdd, capitalType, count, userId);
    }
}
