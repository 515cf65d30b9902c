/*
 * Running tallies for a shooting session and for a battle; the battle tally adds steals, blocks
 * and dunks, and every field starts at zero.
 */
using UnityEngine;

public class CurrentShootInfo
{
    public int shoot_count;
    public int shoot_score;
    public int shoot_goal;
}

public class CurrentBattleInfo
{
    public int battle_count = 0;
    public int battle_score = 0;
    public int battle_goal = 0;
    public int battle_steal = 0;
    public int battle_block = 0;

    public int battle_dunkcount = 0;
    public int battle_dunkgoal = 0;
}
