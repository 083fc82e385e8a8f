// Stands in for the billing service's listing of one product: its id and price.
public class KAIAPStoreInfo
{
	public string _ProductIdentifier;
	public string _Price;
}
