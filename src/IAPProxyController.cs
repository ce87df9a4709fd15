// Stand-in for the billing service: nothing is bought through it; only Purchase (a test's call) unlocks a product.
public class IAPProxyController : GlobalSingletonBehaviour<IAPProxyController>
{
	public void Purchase(string productId)
	{
		InAppProducts.instance.UpdateBoughtProduct(productId);
	}
}
