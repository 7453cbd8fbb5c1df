/*
 * Turns payment master records into PaymentData objects, each paired with the PaymentCount record
 * for its payment id, or with null when no count record matches. Convert pairs every master with
 * the first count record that has the same payment_id. GetPaymentDataList takes only the masters
 * of one payment group and matches counts on both shop goods id and payment id through
 * GetPaymentCount. Both arrays are public fields that must be filled before either method is
 * called.
 */
using System.Collections.Generic;

/// <summary>
/// 支払い方法をまとめたクラス
/// </summary>
public class PaymentDataGroup
{
	/// <summary>
	/// 支払い方法マスター配列
	/// </summary>
	public PaymentMaster[] payment_master_list;

	/// <summary>
	/// 支払い方法数配列
	/// </summary>
	public PaymentCount[] payment_count_list;

	public PaymentDataGroup()
	{
	}

	/// <summary>
	/// PaymentDataにコンバート
	/// </summary>
	/// <returns>PaymentDataインスタンス</returns>
	public PaymentData[] Convert()
	{
		if( payment_master_list == null )
		{
			return null;
		}
		List<PaymentData> payment_data_list = new List<PaymentData>();
		foreach( PaymentMaster master in payment_master_list )
		{
			// Array.Find returns null when no count has this payment_id, so PaymentData can be
			// built with a null count.
			PaymentCount count = ( payment_count_list == null ) ? null : System.Array.Find( payment_count_list, ( PaymentCount x ) => { return x.payment_id == master.payment_id; } );
			PaymentData data = new PaymentData( master, count );
			if (data != null)
			{
				payment_data_list.Add(data);
			}
		}
		return payment_data_list.ToArray();
	}

	/// <summary>
	/// 指定した支払い方法マスター配列+毎日、毎週、購入限界数をPaymentData配列に変換して取得
	/// </summary>
	/// <param name="payment_group_id">支払い方法グループID</param>
	/// <param name="shop_goods_id">ショップ商品ID</param>
	/// <returns>PaymentDataインスタンス配列</returns>
	public PaymentData[] GetPaymentDataList( int payment_group_id, int shop_goods_id )
	{
		// payment_master_list must be set before this call, because Array.FindAll throws
		// ArgumentNullException for a null array. A group with no masters yields an empty array.
		PaymentMaster[] master_list = System.Array.FindAll(payment_master_list, (PaymentMaster x) => { return x.payment_group_id == payment_group_id; });
		PaymentData[] data_list = new PaymentData[master_list.Length];
		for( int i = 0; i < master_list.Length; i++ )
		{
			PaymentCount data_count = GetPaymentCount( shop_goods_id, master_list[i].payment_id );
			data_list[i] = new PaymentData( master_list[i], data_count );
		}
		return data_list;
	}

	/// <summary>
	/// 指定したショップ商品+支払い方法IDの購入数を取得
	/// </summary>
	/// <param name="shop_goods_id">ショップ商品ID</param>
	/// <param name="payment_id">支払い方法ID</param>
	/// <returns>PaymentCountインスタンス</returns>
	public PaymentCount GetPaymentCount( int shop_goods_id, int payment_id )
	{
		if( payment_count_list == null )
		{
			return null;
		}
		// When several records share the same goods and payment id, the first one in array order
		// is returned.
		foreach( PaymentCount count in payment_count_list )
		{
			if( count.shop_goods_id == shop_goods_id &&
				count.payment_id == payment_id ) {
				return count;
			}
		}
		return null;
	}
}
