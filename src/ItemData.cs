/*
 * One wearable item as the item data file gives it: its art, its place on the girl and its parts.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemData
{
    /// <summary>One dictionary per category, by item name.</summary>
    public static List<Dictionary<string, ItemData>> items = new List<Dictionary<string, ItemData>>();

    public string thumbPath;
    public string imgPath;
    public Vector3 position;
    public List<ItemData> subItems;
}
