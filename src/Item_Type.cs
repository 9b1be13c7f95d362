/// <summary>
/// Item type enumeration with Item_MyBast as 1 and Item_RecItem as 2.
/// </summary>
public enum Item_Type { Item_MyBast = 1, Item_RecItem = 2 }
