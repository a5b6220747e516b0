/*
 * Supply crate dropped into battle. It spawns at a random height and falls under physics. When a
 * Big or Bomb snowball hits it, it gives the player ammo or a stat boost once and disappears. It
 * also expires on a timer.
 */
using UnityEngine;
using DG;

public class SupplyBox : MonoBehaviour {
    public SupplyModel supplyModel;
    /// <summary>
    /// Resolves the player on every access; the 'as' cast gives null if the managed character is
    /// not a Player.
    /// </summary>
    public Player player {
        get {
            return UnityInstanceBase<GameFacade>.Instance.characterMng.GetPlayer() as Player;
        }
    }
    private UIManager uiMng {
        get {
            return UnityInstanceBase<GameFacade>.Instance.uiMng;
        }
    }

    float surTime = 12f;
    //销毁在帧末才生效,奖励只给一次
    bool isAward;
    void Start () {
        // Spawn ranges are x −80..80, y 60..90 and z −40..−36.
        var x = UnityEngine.Random.Range(-80f, 80f);
        var y = UnityEngine.Random.Range(60f, 90f);
        var z = UnityEngine.Random.Range(-40f, -36f);
        transform.position = new Vector3(x, y, z);
        // The Rigidbody added here is what makes the box fall; it is removed on landing.
        Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
        rigidbody.mass = 1f;
        rigidbody.drag = 1;
        // Removed after 20 seconds even if it never lands or is never hit.
        Destroy( this.gameObject, 20f);
    }
    void Update () {}
    void OnTriggerStay(Collider other) {
        if (other.CompareTag("SnowBall") && !isAward) {
            var ball = other.GetComponent<ISnowBall>();
            switch (ball.Mtype) {
                // A Role-type ball returns before isAward is set, so the box stays.
                case EquipType.Role:
                    return;
                case EquipType.Big:
                    AwardPlayer(ball.Mtype);
                    break;
                case EquipType.Bomb:
                    AwardPlayer(ball.Mtype);
                    break;
            }
            isAward = true;
            Destroy(this.gameObject);
        }
    }
    //触碰地面
    private void OnTriggerEnter(Collider other) {
        // Landing removes the Rigidbody so the box rests, and schedules removal surTime (12)
        // seconds later. The 20-second timer from Start still runs, so whichever deadline comes
        // first applies.
        if (other.CompareTag("Plane")) {
            Destroy(this.gameObject.GetComponent<Rigidbody>());
            Destroy(this.gameObject,surTime);
        }
    }
    //奖励玩家
    private void AwardPlayer(EquipType equipType) {
        var battlePanel = uiMng.GetPanel<BattlePanel>(PanelType.BattlePanel);
        // Ball supplies add Value to the cap of the matching ball type; Hp, Def and Atk add Value
        // to the player's current attributes.
        switch (supplyModel.SupplyType) {
            case SupplyType.Ball:
                switch (equipType) {
                    case EquipType.Big:
                        player.CurBigBCap += supplyModel.Value;
                        battlePanel.SetAwardTxt("奖励子弹" + supplyModel.Value);
                        break;
                    case EquipType.Bomb:
                        player.CurBombBCap += supplyModel.Value;
                        battlePanel.SetAwardTxt("奖励子弹" + supplyModel.Value);
                        break;
                }
                break;
            case SupplyType.Hp:
                player.CurrAttr.Hp += supplyModel.Value;
                battlePanel.SetAwardTxt("增加血量" + supplyModel.Value);
                break;
            case SupplyType.Def:
                player.CurrAttr.PhyDef += supplyModel.Value;
                battlePanel.SetAwardTxt("增加防御" + supplyModel.Value);
                break;
            case SupplyType.Atk:
                player.CurrAttr.PhyAtk += supplyModel.Value;
                battlePanel.SetAwardTxt("增加攻击" + supplyModel.Value);
                break;
        }
    }

}
