/*
 * Shared constants: habitable stat ranges (min in x, max in y) and Planet's stat change
 * multiplier.
 */
using UnityEngine;

public static class GameRules
{
    public static Vector2 atmosRange = new Vector2(40, 60);
    public static Vector2 tempRange = new Vector2(30, 70);
    public static Vector2 waterRange = new Vector2(20, 80);
    public static float statMultiplier = 0.1f;
}
