// Stands in for the billing service's record of a completed purchase.
public class KAStoreTransaction
{
	public string _ProductIdentifier;
}
