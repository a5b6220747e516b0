/*
 * An empty system whose only member is a parameterless constructor that does nothing.
 */
using UnityEngine;

public class AchievementSystem : ISystem
{
    public AchievementSystem()
    {
    }
}
