/*
 * Plain data holder pairing an integer ID with a list of strings.
 */
using System.Collections.Generic;
using UnityEngine;

public class DecorMap
{
    public int ID;
    public List<string> Datas;
}
