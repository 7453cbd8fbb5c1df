/// <summary>
/// プレゼントデータ
/// </summary>
public class PresentContents
{
	/// <summary>
	/// プレゼント名 null可
	/// インスタンス化時にnull(でるかもしれない)
	/// </summary>
	public string subject;

	/// <summary>
	/// プレゼント取得済みフラグ true = 取得済み
	/// </summary>
	public bool is_received;

	/// <summary>
	/// プレゼントBOX_ID
	/// </summary>
	public int present_box_id;

	/// <summary>
	/// プレゼントmailID
	/// </summary>
	public int mail_id;

	/// <summary>
	/// プレゼントitemID
	/// </summary>
	public int item_id;

	/// <summary>
	/// プレゼント表示レベル
	/// </summary>
	public int level;

	/// <summary>
	/// プレゼントコンテンツ毎の表示数
	/// </summary>
	public int num;

	/// <summary>
	/// プレゼントboxが読んだかどうかフラグ true = 読んだ
	/// </summary>
	public bool is_read;

	/// <summary>
	/// ユーザーに到着した日時
	/// </summary>
	public int receive_date;

	/// <summary>
	/// プレゼント受け取り期限
	/// </summary>
	public int valid_to;

	public PresentContents()
	{
	}

	/// <summary>
	/// Copies the subject of the first mail whose mail_id matches; with no match the subject stays
	/// as it was, which may be null. A null _mail_list throws in the foreach.
	/// </summary>
	public void ApplySubjectByMail( PresentMail[] _mail_list )
	{
		foreach( PresentMail _data in _mail_list )
		{
			if( this.mail_id == _data.mail_id )
			{
				this.subject = _data.subject;
				break;
			}
		}
	}
}
