/*
 * Saves account entries and a selected index. The account getter adds a default entry at index 0
 * when the list is empty, then returns the selected entry without checking the index's range.
 */
using UnityEngine;
using System.Collections.Generic;
using VelveRix;

public class SDAccount : SaveDataBase
{
	public AccountList accountData = new AccountList();

	public class AccountList
	{
		public int selectedIndex = 0;
		public List<AccountData> accountList = new List<AccountData>();
	}

	public class AccountData
	{
		public int userID = 0;
		public string passPhrase;
	}

	public AccountData account
	{
		get
		{
			if (accountData.accountList.Count == 0)
			{
				accountData.selectedIndex = 0;
				accountData.accountList.Add(new AccountData());
			}
			return accountData.accountList[accountData.selectedIndex];
		}
	}
}
