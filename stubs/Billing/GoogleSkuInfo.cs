// Stand-in for Prime31's Google IAB plug-in: GoogleSkuInfo, a product as Google Play lists it
// (productId, and the price text the shop shows). The billing stand-in (Billing.cs) lists them.

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}
