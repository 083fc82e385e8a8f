// Stands in for the billing plug-in's inspector entry for a gold (gem) pack; the store screen keeps
// an array of them and reads none of their values.
[System.Serializable]
public class GoldItem
{
}
