/*
 * Pairs a payment master entry with the user's purchase counts and decides whether another
 * purchase is allowed. A null count record reads as zero purchases and is always available.
 */
using UnityEngine;

public class PaymentData 
{
	private PaymentMaster m_Master;
	private PaymentCount m_PaymentCount;

	public PaymentData( PaymentMaster _master, PaymentCount _count_data)
	{
		SetData(_master, _count_data);
	}

	public PaymentMaster Master{ get{ return m_Master; }}
	public PaymentCount PaymentCount{ get{ return m_PaymentCount;} set{ m_PaymentCount = value;}}
	public int CountTotal { get { return (m_PaymentCount == null) ? 0 : m_PaymentCount.count_total;} }
	public int CountDaily { get { return (m_PaymentCount == null) ? 0 : (m_PaymentCount.last_payment_time < m_Master.last_reset_time) ? 0 : m_PaymentCount.count_daily;} }

	public void SetData(PaymentMaster _master, PaymentCount _count_data)
	{
		m_Master = _master;
		m_PaymentCount = _count_data; 
	}

	public bool IsAvailable()
	{
		if(m_PaymentCount == null) { return true; }
		// A limit of 0 means unlimited.
		if( m_Master.limit_count_total != 0 && m_PaymentCount.count_total >= m_Master.limit_count_total) { return false; }
		if(m_Master.limit_count_daily == 0) { return true; }
		if( m_PaymentCount.count_daily < m_Master.limit_count_daily) { return true; }
		// For example, with a daily limit of 3 and a count of 3, the purchase is still allowed
		// when the last payment predates the master's reset time.
		if( m_PaymentCount.last_payment_time < m_Master.last_reset_time) { return true; }

		return false;
	}
}
