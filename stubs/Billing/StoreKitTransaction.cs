// Stand-in for Prime31's StoreKit plug-in: StoreKitTransaction, a purchase the store answered paid
// (productIdentifier: the product bought). The billing stand-in (Billing.cs) answers unpaid, so it makes none.

public class StoreKitTransaction
{
	public string productIdentifier;
}
