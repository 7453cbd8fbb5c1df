/*
 * Saves an account through SaveDataAccessor and checks that the file exists under
 * persistentDataPath. It then makes AccountManager.Load read the account back from that file, and
 * deletes the file afterwards.
 */
using System.IO;
using UnityEngine;
using VelveRix;
using Xunit;

public class SaveDataTests
{
	[Fact]
	public void SavedAccount_IsReadBackByAccountManagerLoad()
	{
		SaveDataAccessor<SDAccount>.Data = new SDAccount();
		SaveDataAccessor<SDAccount>.Data.account.userID = 1234;
		SaveDataAccessor<SDAccount>.Data.account.passPhrase = "phrase";
		Assert.True(SaveDataAccessor<SDAccount>.Save());
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, SaveDataSetting.Directory, SaveDataSetting.GetFilename("SDAccount"))));
		// Clearing Data in memory forces the load to come from the saved file.
		SaveDataAccessor<SDAccount>.Data = null;
		// AccountManager loads once a process; another test may have loaded it already.
		typeof(AccountManager).GetProperty("IsLoaded").SetValue(null, false);

		Assert.True(AccountManager.Load());
		Assert.Equal(1234, AccountManager.UserID);
		Assert.Equal("phrase", AccountManager.PassPhrase);
		Assert.Equal(1234, RuntimeData.UserID);

		SaveDataAccessor<SDAccount>.Delete();
	}
}
