/*
 * Pairs of short inventory and fashion slot positions, collected in a list.
 */
using System.Collections.Generic;

public class FashionLocItem
{
    public short inventoryLoc;
    public short fashionLoc;
}
public class FashionLocData
{
    public List<FashionLocItem> mLocList = new List<FashionLocItem>();
}
