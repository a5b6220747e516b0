/// <summary>
/// Wraps PrefsTool for one player's name, grade, experience and reset, with userId defaulting to
/// 1001. It keeps no state, so each getter reads storage again and each setter writes straight
/// through. GradeSystem drives grade and exp through these calls.
/// </summary>
public class PlayerData : IData
{
    public PlayerData()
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

    public string GetPlayerName(int userId = 1001)
    {
        return PrefsTool.GetPlayerName(userId);
    }
    public void SetPlayerName(string name, int userId = 1001)
    {
        PrefsTool.SetPlayerName(name, userId);
    }
    public int GetPlayerGrade(int userId = 1001)
    {
        return PrefsTool.GetPlayerGrade(userId);
    }
    public void SetPlayerGrade(int grade, int userId = 1001)
    {
        PrefsTool.SetPlayerGrade(grade, userId);
    }
    public int GetPlayerExp(int userId = 1001)
    {
        return PrefsTool.GetPlayerExp(userId);
    }
    public void SetPlayerExp(int exp, int userId = 1001)
    {
        PrefsTool.SetPlayerExp(exp, userId);
    }
    public void PlayerClear(int userId = 1001)
    {
        PrefsTool.PlayerClear(userId);
    }



}
