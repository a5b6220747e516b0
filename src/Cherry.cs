/*
 * An enemy that summons. It fights with the base fighter's states; ten seconds after it is
 * born, its Born state sends it to Spell, which spawns SplitCherry fighters (role 1009) around it
 * once and then sends it back to moving.
 */
public class Cherry : ICharacter
{
}
