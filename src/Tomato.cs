/*
 * An enemy whose death first triggers an explosion. BombSelf gathers the colliders within 10 units
 * of a point 1.2 below its position and passes the other Enemy-tagged characters to its own Atk
 * overload, which clears the attacker ball type and forwards them to AtkOk; base.Die runs
 * afterwards.
 */
using DebugTool;
using System.Collections.Generic;
using UnityEngine;

public class Tomato : ICharacter
{

    public override void OnInit()
    {
        base.OnInit();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    public override void OnRelease()
    {
        base.OnRelease();
    }

    public override void Born()
    {
        base.Born();
    }

    public override void Idle()
    {
        base.Idle();
    }

    public override void Move()
    {
        base.Move();
    }

    public override void Rote()
    {
        base.Rote();
    }

    public override void Atk()
    {
        base.Atk();
    }

    public override void Die()
    {
        this.BombSelf();
        base.Die();
    }

    void BombSelf()
    {
        Vector3 position =this.transform.position;
        Vector3 pos = new Vector3(position.x, position.y - 1.2f, position.z);
        Collider[] colliders=Physics.OverlapSphere(pos, 10);
        List<ICharacter> chas = new List<ICharacter>();
        chas.Clear();
        foreach (var item in colliders)
        {
            // Any AirBox-tagged collider in range destroys this object at once and returns, so no
            // enemy is damaged, even ones already collected.
            if (item.tag == "AirBox")
            {
                Destroy(this.gameObject);
                return;
            }
            if (item.tag == "Enemy" && item.gameObject != this.gameObject)
            {
                chas.Add(item.GetComponent<ICharacter>());
            }
        }
        ICharacter[] iCharacters = null;
        // With no enemies in range, no attack is made.
        if (chas.Count != 0)
        {
            iCharacters = new ICharacter[chas.Count];
            for (int i = 0; i < chas.Count; i++)
            {
                iCharacters[i] = chas[i];
            }
            this.Atk(iCharacters);
        }
    }

    /// <summary>
    /// A params overload, separate from the override Atk(), that hands the given targets to AtkOk
    /// with no ball type.
    /// </summary>
    public virtual void Atk(params ICharacter[] otherChas)
    {
        this.AttackerBallType = EquipType.None;
        AtkOk(otherChas);
    }
}
