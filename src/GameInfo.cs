/*
 * Plain data container for a player's level, life and attack values.
 */
using UnityEngine;

public class GameInfo
{
    //playerinfo
    public int level;
    public int life;
    public float attackPower;
    public float attackSpeed;
    public float propertyPower;
}
