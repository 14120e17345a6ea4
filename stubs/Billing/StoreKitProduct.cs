// Stand-in for Prime31's StoreKit plug-in: StoreKitProduct, a product as the App Store lists it.
// The game only names the type (ShopItem.storeKitProduct); no member of it is used.

public class StoreKitProduct
{
}
