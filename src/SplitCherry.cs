/*
 * A small cherry summoned by a Cherry's Spell state. It keeps the spot the summon gave it (the
 * base fighter skips the random spawn position for this role) and otherwise fights with the
 * base fighter's states.
 */
public class SplitCherry : ICharacter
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
        base.Die();
    }
}
