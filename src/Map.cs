/*
 * Serializable record of one map entry, including its enemy spec, enemy count and elite odds.
 */
using System.Collections.Generic;
using System;

[Serializable]   
public class Map
{
    public int ID;
    public int Levels;
    public string Enemy;
    public int EnemyNumber;
    public double Eliteodds;
    public string ExVal;
    public string CloseType;
    public List<string> Data;
}
