// Stand-in for the in-app billing plug-in (PurchaseManager, PurchaseInfo, ProductInfo): a store that answers unpaid.
using System;
using System.Collections.Generic;

public class ProductInfo
{
	public string ProductId;
	public double Price;
}

public class PurchaseInfo
{
	public enum State { Purchased, Deferred, Refunded }

	public string ProductId;
	public string TransactionId;
	public string Signature;
	public string OriginalJson;
	public double Price;
	public State PurchaseState;
}

/// <summary>No purchase ever completes and nothing is restored, unless a test has set one with SetPurchase.</summary>
public static class PurchaseManager
{
	public static Action<PurchaseInfo> OnItemAdded;
	public static Action<string> OnItemRemoved;
	public static Action OnStoreClosed;
	public static Action<bool> OnRestoreFinished;

	static readonly List<PurchaseInfo> pending = new List<PurchaseInfo>();

	/// <summary>For tests: the store holds this purchase; it is handed over by Buy or Restore of its product until Received.</summary>
	public static void SetPurchase(PurchaseInfo purchase) { pending.Add(purchase); }

	public static void Initialize(string key) { }

	public static bool LoadProductList(Action<string> finished, string[] productIds)
	{
		finished?.Invoke(null);
		return true;
	}

	public static ProductInfo GetProduct(string productId)
	{
		var p = pending.Find(x => x.ProductId == productId);
		return p == null ? null : new ProductInfo { ProductId = productId, Price = p.Price };
	}

	public static bool Buy(string productId)
	{
		var p = pending.Find(x => x.ProductId == productId);
		if (p != null) OnItemAdded?.Invoke(p);
		OnStoreClosed?.Invoke();
		return true;
	}

	public static bool Restore(string[] productIds)
	{
		foreach (var p in pending.FindAll(x => Array.IndexOf(productIds, x.ProductId) >= 0)) OnItemAdded?.Invoke(p);
		OnRestoreFinished?.Invoke(true);
		return true;
	}

	public static void Received(string productId) { pending.RemoveAll(x => x.ProductId == productId); }
}
