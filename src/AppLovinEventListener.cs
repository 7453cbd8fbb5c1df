/*
 * Receives AppLovin event strings. When a rewarded video is approved, it asks the server to verify
 * the reward, retries as the server directs, then shows a result dialog. When a rewarded video is
 * hidden, it starts loading the next one.
 */
using System;
using System.Collections;
using UnityEngine;
using VelveRix;
using System.Collections.Generic;

public class AppLovinEventListener : MonoBehaviour
{
	private void onAppLovinEventReceived(string eventData)
	{
		if( eventData.Contains( "REWARDAPPROVEDINFO" ) )
		{
			// The approval message is split on '|', with the amount in field 1 and the currency in
			// field 2.
			string[ ] data = eventData.Split( new char[ ] { '|' } );
			string amount   = data[1];
			string currency = data[2];
			
			// サーバーのAPPLOVIN_VERIFYにリクエストを投げる
			StartCoroutine(RequestVerify(currency, amount));
		}
		else if( eventData.Contains( "LOADEDREWARDED" ) || eventData.Contains( "LOADREWARDEDFAILED" ) )
		{
		}
		else if( eventData.Contains( "HIDDENREWARDED" ) )
		{
			AppLovin.LoadRewardedInterstitial();
		}
	}
	
	// サーバーにリワード動画視聴完了処理をリクエスト
	private IEnumerator RequestVerify(string currency, string amount)
	{
		RequestData_ApplovinVerify req	= new RequestData_ApplovinVerify();
		req.reward_type					= RuntimeData.CurrentRewardedVideoType;
		req.currency					= currency;
		req.amount						= amount;

		AppHttpRequest.ShowConnecting();

		int errorCount					= 0;
		bool rewardReveived				= false;
		int retryCount					= 0;
		int retryInterval				= 0;
		while(true)
		{
			bool loopFinish = false;
			// リトライ回数
			req.request_count = retryCount;
			// Each pass sends request_count as the number of retries the server has asked for so
			// far.
			yield return AppHttpRequest.Send<ResponseData_ApplovinVerify>(APINames.APPLOVIN_VERIFY, req, (response) => {
				if(response.reward_receive)
				{
					// リワードゲット
					rewardReveived	= true;
					loopFinish		= true;
					switch(req.reward_type)
					{
					// スタミナ回復
					case RewardedVideoType.STAMINA_RECOVER:
					{
						UserData userData = response.user_data;
						RuntimeData.SetStamina(userData.stamina, userData.stamina_recover_sec);
					}
						break;
					}
				}
				else
				{
					// A positive retry_count asks for another pass after retry_interval seconds;
					// otherwise the loop ends without a reward.
					if(response.retry_count > 0)
					{
						// リトライあり
						retryCount++;
						retryInterval = response.retry_interval;
					}
					else
					{
						// リトライじゃない時
						loopFinish		= true;
					}
				}
			}, (errCode, response) => {
				// エラー
				errorCount++;
				return true;
			});
			
			if(loopFinish)
			{
				break;
			}
			// Errors are counted across passes, so three failed sends end the loop; between errors
			// the last interval from the server is still waited.
			if(errorCount >= 3 /* 3回エラーだったら */)
			{
				break;
			}
			if(0 < retryInterval)
			{
				yield return new WaitForSeconds(retryInterval);
			}
		}

		AppHttpRequest.HideConnecting();
		
		// ダイアログ表示
		if(rewardReveived)
		{
			string title	= null;
			string msg		= null;
			// Only stamina recovery has texts here; any other type opens the dialog with a null
			// title and message.
			switch(req.reward_type)
			{
			case RewardedVideoType.STAMINA_RECOVER:
				title		= TextData.GetText(53310);
				msg			= TextData.GetText(53311);
				break;
			}

			AppSceneBase.CommonMenuManager.OpenAlertDialog(title, msg, DialogButtonStyle.OK, null);
		}
		else
		{
			AppSceneBase.CommonMenuManager.OpenAlertDialog(
				TextData.GetText(10000), //お知らせ
				TextData.GetText(53390), //リワードゲットできていないときに表示
				DialogButtonStyle.Close);
		}
	}
}
