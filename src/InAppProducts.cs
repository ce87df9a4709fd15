/*
 * Holds the in-app product list as a platform- and store-specific asset and tracks which products
 * are bought. Every read of instance rebuilds a productId dictionary and reloads bought flags from
 * MgLocalPrefs and PlayerPrefs. GetUnlock answers whether a product is usable. UpdateBoughtProduct
 * and UpdateBoughtProducts set flags and persist a value of 1 in MgLocalPrefs. When purchase-all
 * is enabled, its id unlocks every product at once.
 */
using UnityEngine;
using System.Collections.Generic;
using FullInspector;

public class InAppProducts : FullInspector.BaseScriptableObject<FullInspector.FullSerializerSerializer> {	

	[System.Serializable]
	protected class ProductInfo {		
		public string		productId;
		[FullInspector.InspectorTooltip("Если isFree, ТО ПРОДУКТ НЕ РЕГИСТРИРУЕМ в iTunesConnect или GooglePlay!")]
		public bool			isFree;
		[FullInspector.InspectorHidePrimary]
		[System.NonSerialized]
		public bool			isBought;
	}
	
	const string assetName 		= "InAppProducts";
	const string subPath		= "Settings/";
	static InAppProducts _instance;

	/// <summary>
	/// Maps productId to the same ProductInfo objects held in _products, so a flag set through
	/// either is seen by both.
	/// </summary>
	Dictionary<string, InAppProducts.ProductInfo> _productsDic;	

	[FullInspector.InspectorOrder(2)]
	[FullInspector.InspectorComment(CommentType.Warning, "Оптовая покупка через InApp")]
	[SerializeField]
	[FullInspector.ShowInInspector]
	bool _canIapPurchaseAll;
	[FullInspector.InspectorHeader("Список единичных продуктов")]
	[FullInspector.InspectorOrder(1)]
	[FullInspector.InspectorMargin(20)]
	[SerializeField]
	[FullInspector.ShowInInspector]
	List<ProductInfo> _products = new List<ProductInfo>();
	/// <summary>
	/// Filled once, on the first call that finds it empty; later changes to _products are not
	/// reflected.
	/// </summary>
	List<string> __iapProductIds;
	

	[FullInspector.InspectorOrder(2.5)]
	[FullInspector.InspectorHeader("ProductId оптововой покупки (купить все)")]
	[FullInspector.InspectorMargin(20)]
	[SerializeField]
	[FullInspector.ShowInInspector]
	[FullInspector.InspectorShowIf("_canIapPurchaseAll")]
	string _productIdPurchaseAll = string.Empty;
	
	[FullInspector.InspectorDivider]
	[FullInspector.InspectorMargin(12)]
	[FullInspector.InspectorOrder(3)]
	[FullInspector.InspectorTooltip("Мин. свободное место(Mb) на устройстве, необходимое для запуска диалога встроеных покупок!")]
	public int minFreeSpace = 15;	

	public static InAppProducts instance {
		get {
			if (_instance == null) { 				
				// The asset name gains platform and store suffixes from PrjSettings, e.g.
				// "InAppProducts_P_S".
				_instance = MgUnityHelper.CreateFromResources<InAppProducts>(subPath, PrjSettings.GetAssetNameToActivePlatform(assetName), ".asset");
			}			
			
			// Runs on every access, not just creation, so each read of instance rebuilds the
			// dictionary and re-reads prefs.
			_instance._InitCache();
			
			return _instance;
		}
	}

	[System.Obsolete("use InAppProducts.instance")]	
	public static InAppProducts Instance	{
		get {
			return instance;
		}
	}

	/// Свойство должно возвращать true при разработке и тестировании однотоварных игр.
	/// Для мультитоварных игр свойство CanIapPurchaseAll, как правило, возвращает false	
	/// так как внутриигровые покупки осуществляются поштучно.
	/// Если CanIapPurchaseAll = true покупка возможна как по оптом (all) так и по штучно (all)

	public bool CanIapPurchaseAll {
		get {			
			return _canIapPurchaseAll;
		}
	}
	
	public string ProductIdPurchaseAll {
		get {
			return _productIdPurchaseAll;
		}
	}

	void _InitCache() {
		
		int count = _products.Count;
		_productsDic = new Dictionary<string, InAppProducts.ProductInfo>(count);
		for (int i = 0; i < count; i++) {
			// Dictionary.Add throws on a duplicate or null key, so product ids must be unique and
			// non-null.
			_productsDic.Add(_products[i].productId, _products[i]);
		}
		
		_GetProductsFromCache();
	}
	

	void _GetProductsFromCache() {

		List<string> boughtIds = new List<string>();
		var localPrefs = MgLocalPrefs.instance;

		// A stored purchase-all value above 0 in either store marks every product bought and skips
		// the per-product checks.
		if (_canIapPurchaseAll && !string.IsNullOrEmpty(_productIdPurchaseAll)) {
			
			if (localPrefs.HasKey(_productIdPurchaseAll)) {
				int val = 0;
				if (localPrefs.GetInt(_productIdPurchaseAll, ref val)) {
					if (val > 0) {
						boughtIds.Add(_productIdPurchaseAll);
						UpdateBoughtProducts(boughtIds);
						boughtIds.Clear();
						return;
					}
				}
			}
			
			if (PlayerPrefs.HasKey(_productIdPurchaseAll) && PlayerPrefs.GetInt(_productIdPurchaseAll) > 0) {				
				boughtIds.Add(_productIdPurchaseAll);
				UpdateBoughtProducts(boughtIds);
				boughtIds.Clear();
				return;
			}
		}

		if (_products == null) {
			return;
		}
		
		foreach (var product in _products) {
			
			if (string.IsNullOrEmpty(product.productId)) {
				continue;
			}
			
			if (localPrefs.HasKey(product.productId)) {
				int val = 0;
				if (localPrefs.GetInt(product.productId, ref val)) {
					if (val > 0) {
						boughtIds.Add(product.productId);
					}
				}
			}	

			// The Contains check keeps an id found in both stores from being listed twice.
			if (PlayerPrefs.HasKey(product.productId) && PlayerPrefs.GetInt(product.productId) > 0 && !boughtIds.Contains(product.productId)) {
				boughtIds.Add(product.productId);
			}
		}
		
		// UpdateBoughtProducts writes 1 back into MgLocalPrefs, so a purchase found only in
		// PlayerPrefs is copied there.
		UpdateBoughtProducts(boughtIds);
		boughtIds.Clear();	
	}
	
	/// <summary>
	/// Определить куплен продукт или нет. 
	/// Если IAPProduct.isFree == true - всегда возвращает true;
	/// </summary>	
	public bool GetUnlock(string productId) {

		// A paid app unlocks everything, even an empty or unknown id.
		if (AppSettings.instance.appInfo.activeAppType == MageAppType.paid) {
			return true;
		}

		if (string.IsNullOrEmpty(productId)) {
			return false;
		}

		ProductInfo product;
		if (_productsDic.TryGetValue(productId, out product)) {
			// Free products count as unlocked without being bought; ids not in the list return
			// false.
			return product.isFree || product.isBought;
		}
		
		return false;
	}

	public List<string> GetInAppProductIds() {
		
		if (__iapProductIds == null) {
			__iapProductIds = new List<string>(_products.Count);
		}

		if (__iapProductIds.Count < 1) {

			// The purchase-all id comes first, then non-free ids in list order; free products are
			// never registered with a store.
			if (_canIapPurchaseAll && !string.IsNullOrEmpty(_productIdPurchaseAll)) {
				__iapProductIds.Add(_productIdPurchaseAll);
			}
			
			if (_products != null) {
				foreach (ProductInfo product in _products) {
					if (!product.isFree) {
						__iapProductIds.Add(product.productId);
					}
				}
			}
		}
		
		// A copy is returned so callers cannot alter the cached list.
		return new List<string>(__iapProductIds);
	}
	/// <summary>
	/// Количество купленных продуктов
	/// </summary>
	public int GetCountBoughtProducts()	{
		
		int count = 0;
		for (int i = 0; i < _products.Count; i++) {
			if (_products[i].isBought) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Обновить статус в баз (покупка Intapp / FVT)
	/// </summary>
	public void UpdateBoughtProduct(string productId) {

		if (_products == null) {
			return;
		}

		// Purchase-all flags every product but stores only the purchase-all key; on reload
		// _GetProductsFromCache restores them all through that key.
		if (_canIapPurchaseAll && !string.IsNullOrEmpty(_productIdPurchaseAll) && productId == _productIdPurchaseAll) {
			
			for (int i = 0; i < _products.Count; i++) {
				_products[i].isBought = true;
			}
			
			MgLocalPrefs.instance.SetInt(_productIdPurchaseAll, 1);
			MgLocalPrefs.instance.Save(true);
		}
		else {
			ProductInfo product;
			// Unknown ids are ignored and nothing is saved.
			if (_productsDic.TryGetValue(productId, out product)) {
				product.isBought = true;
				MgLocalPrefs.instance.SetInt(product.productId, 1);
				MgLocalPrefs.instance.Save(true);
			}
		}
	}

	/// <summary>
	/// Обновить статусы в базе (покупка Intapp / FVT)
	/// </summary>
	public void UpdateBoughtProducts(List<string> productIds) {

		if (_products == null) {
			return;
		}

		// If the list holds the purchase-all id, the other ids are ignored and only the
		// purchase-all path runs.
		if (_canIapPurchaseAll && !string.IsNullOrEmpty(_productIdPurchaseAll) && productIds.Exists(p => p == _productIdPurchaseAll)) {
			UpdateBoughtProduct(_productIdPurchaseAll);
			return;
		}

		foreach (var product in _products) {
			if (productIds.Exists(p => p == product.productId)) {
				product.isBought = true;					
				MgLocalPrefs.instance.SetInt(product.productId, 1);
			}
		}

		// One Save after the loop, made even when no id matched.
		MgLocalPrefs.instance.Save(true);
	}
}
