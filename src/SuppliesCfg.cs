/*
 * Item row loaded from JSON: name, type, integer value, model name and price.
 */
using System;
//道具表
public class SuppliesCfg
{
    public string ID;
    public string Name;
    public string Type;
    public int Value;
    public string ModelName;
    public int Price;
}
