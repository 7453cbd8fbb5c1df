/*
 * Loads and saves the locally stored account and user save data through SaveDataAccessor, and
 * exposes the stored user ID and pass phrase once loading has succeeded. Load must run once before
 * Save. On success, Load also copies the user ID into RuntimeData and applies the saved audio
 * volumes.
 */
using UnityEngine;
using VelveRix;
using Ionic.Zip;

public static class AccountManager
{
	// 初期化フラグ
	public static bool IsLoaded { get; private set; }

	public static int UserID
	{
		get
		{
			if(IsLoaded == false)
			{
				return 0;
			}
			else
			{
				return SaveDataAccessor<SDAccount>.Data.account.userID;
			}
		}
	}
	public static string PassPhrase
	{
		get
		{
			if(IsLoaded == false)
			{
				return string.Empty;
			}
			else
			{
				return SaveDataAccessor<SDAccount>.Data.account.passPhrase;
			}
		}
	}

	/// <summary>
	/// アカウントデータ読み込み
	/// </summary>
	public static bool Load(int idx = -1)
	{
		if(IsLoaded == true)
		{
			return false;
		}

		// result holds false on success: it starts true and is cleared only when both loads pass.
		bool result = true;
		{
			bool accountResult	= SaveDataAccessor<SDAccount>.Load();
			bool userResult		= SaveDataAccessor<SDUserData>.Load();

			// A missing save file counts as a successful load, so a first launch still completes.
			if(!accountResult && SaveDataAccessor<SDAccount>.LastLoadResult == SaveDataAccessor.LoadResult.NotFound)
			{
				accountResult = true;
			}
			if(!userResult && SaveDataAccessor<SDUserData>.LastLoadResult == SaveDataAccessor.LoadResult.NotFound)
			{
				userResult = true;
			}

			if(accountResult)
			{
				if(userResult)
				{
					// RuntimeDataに格納
					SDAccount accountData	= SaveDataAccessor<SDAccount>.Data;
					SDUserData userData		= SaveDataAccessor<SDUserData>.Data;
					RuntimeData.UserID		= accountData.account.userID;
					// A disabled channel plays at 0; otherwise each player scales the saved
					// volume, e.g. bgmVolume 0.6 gives BGMPlayer 0.3 and seVolume 0.5 gives
					// SEPlayer 0.4.
					float bgm	= userData.user.enableBgmVolume	 ? userData.user.bgmVolume	  : 0;
					float se	= userData.user.enableSeVolume	 ? userData.user.seVolume	  : 0;
					float voice	= userData.user.enableVoiceVolume? userData.user.voiceVolume : 0;
					BGMPlayer.SetVolume(bgm * 0.5f);
					SEPlayer.SetVolume(se * 0.8f);
					VoicePlayer.SetVolume(voice * 1.0f);
					// 読み込み成功
					result					= false;
				}
			}
		}

		if(result == false)
		{
			// 読み込み済みをセット
			IsLoaded = true;
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// アカウントデータ保存
	/// </summary>
	public static bool Save(int userID, string passPhrase)
	{
		if(!IsLoaded)
		{
			DWDebug.LogWarning("アカウントデータが読み込まれていないのに保存しようとしました。");
			return false;
		}

		SDAccount data				= SaveDataAccessor<SDAccount>.Data;
		data.account.userID			= userID;
		data.account.passPhrase		= passPhrase;
		SaveDataAccessor<SDAccount>.Data = data;
		// Both types are written even if the first write fails, and the call reports true only
		// when both succeed.
		bool result1 = SaveDataAccessor.Save(typeof(SDAccount));
		bool result2 = SaveDataAccessor.Save(typeof(SDUserData));

		if(!result1) return false;
		if(!result2) return false;
		return true;
	}
}
