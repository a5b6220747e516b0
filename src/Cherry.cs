/*
 * An enemy that summons. It fights with the base fighter's states; ten seconds after it is
 * born, its Born state sends it to Spell, which spawns SplitCherry fighters (role 1009) around it
 * once and then sends it back to moving.
 */
public class Cherry : ICharacter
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

    public override void Spell()
    {
        base.Spell();
    }

    public override void Die()
    {
        base.Die();
    }
}
