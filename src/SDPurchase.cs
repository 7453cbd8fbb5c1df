/*
 * Saves purchase tracking as three lists: product ids still being attempted, purchase records and
 * refund entries.
 */
using UnityEngine;
using System.Collections.Generic;
using VelveRix;

public class SDPurchase : SaveDataBase 
{
	/// <summary>
	/// 購入しようとしているアイテムのリスト。
	/// Validateで失敗した商品や、秘匿情報を含むtransactionIdが取得できなかった商品は再開始後ここに残る。
	/// </summary>
	public List<string> trying = new List<string>();

	/// <summary>
	/// 購入されたレシート。このリストが空になるのはInitialが送られたとき.
	/// 仮に秘匿情報を含むtransactionIdを残すようにすると、ここから漏れる可能性があるので、この情報は除外したものを保持
	/// </summary>
	public List<PurchaseInfo> added = new List<PurchaseInfo>();

	/// <summary>
	/// 返金されたレシート。
	/// </summary>
	public List<PurchaseRefunded> removed = new List<PurchaseRefunded>();

	/// <summary>
	/// Each refund entry keeps its product id and time as strings, both empty by default.
	/// </summary>
	public class PurchaseRefunded
	{
		public string productId = string.Empty;
		public string time = string.Empty;
	}
}
