// Stands in for the billing plug-in's inspector entry for a store item; the store screen keeps one
// and reads none of its values.
[System.Serializable]
public class StoreItem
{
}
