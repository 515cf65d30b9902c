/*
 * Plain record of one battle's totals: counts, scores, goals, steals, blocks, dunks, the result,
 * opponent cups and coins, all starting at zero.
 */
using UnityEngine;

public class BattleResult
{
    public int battle_count = 0;
    public int battle_score = 0;
    public int battle_goal = 0;
    public int battle_oppo_score = 0;
    public int battle_steal = 0;
    public int battle_block = 0;

    public int result = 0;
    public int oppo_cup = 0;
    public int battle_coin = 0;

    public int battle_dunkcount = 0;
    public int battle_dunkgoal = 0;
}
