// Stand-in for Prime31's StoreKit plug-in: StoreKitTransaction, a purchase the store answered paid
// (productIdentifier: the product bought). The billing stand-in (Billing.cs) makes one only when a test lets it.

public class StoreKitTransaction
{
	public string productIdentifier;
}
