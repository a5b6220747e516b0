/*
 * A small cherry summoned by a Cherry's Spell state. It keeps the spot the summon gave it (the
 * base fighter skips the random spawn position for this role) and otherwise fights with the
 * base fighter's states.
 */
public class SplitCherry : ICharacter
{
}
