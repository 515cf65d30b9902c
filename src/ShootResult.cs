/*
 * Plain record of a shooting session's count, score, goals, result, opponent cups and coins.
 */
using UnityEngine;

public class ShootResult
{
    public int shoot_count;
    public int shoot_score;
    public int shoot_goal;
    public int result;
    public int oppo_cup;
    public int shoot_coin;
}
