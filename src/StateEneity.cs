/*
 * Holds HP, MP and Energy values, set together by the constructor with no range checks.
 */
using UnityEngine;

public class StateEneity 
{
    public int HP;
    public int MP;
    public int Energy;

    public StateEneity(int hp, int mp, int energy)
    {
        HP = hp;
        MP = mp;
        Energy = energy;
    }
}
