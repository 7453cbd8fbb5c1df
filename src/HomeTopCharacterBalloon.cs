/*
 * Shows the leader character's speech balloon on the home top page, one line at a time, with
 * animation and an optional voice clip. SetData queues type 4 lines, then type 1 lines, to be
 * shown first; once those run out, each tap picks a random different line. Display waits while the
 * tutorial is unfinished, until the scene fade ends, and until any open dialog has closed.
 * m_TextChanging blocks taps while a change animation plays, and also when there was nothing to
 * show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// トップ：キャラふきだし
/// </summary>
public class HomeTopCharacterBalloon : DWBehaviour
{
    //--------------------------------------------------------------
    // メンバ変数
    //--------------------------------------------------------------

    // セリフラベル
    [DisplayName("セリフラベル")]
    [SerializeField]
    private UILabel m_LabelComment = null;

    [SerializeField]
    [DisplayName("Animation")]
    private Animation m_Animation = null;

    // リーダーキャラのアイテムID
    private int m_ItemId;

    // セリフ内容
    private SerifData[] m_CommentList;
    /// <summary>
    /// Index into m_CommentList of the line on screen. SetData sets it to -1, so the first random
    /// pick may choose any line.
    /// </summary>
    private int m_CurrentIndex;
    // セリフ切り替え中
    private bool m_TextChanging = false;

    // 優先して表示する特別なセリフ
    private Queue<int> m_FirstSerifQueue = new Queue<int>();

    //--------------------------------------------------------------
    // メソッド
    //--------------------------------------------------------------
    public void SetData(int leader_unit_item_id, SerifData[] serif_list)
    {
        m_ItemId = leader_unit_item_id;
        m_CommentList = serif_list;
        m_CurrentIndex = -1;
        if( m_CommentList != null )
        {
            // 特別なセリフは先に表示する
            var serif1idlist = new List<int>();
            var serif4idlist = new List<int>();
            for( int i = 0, count = m_CommentList.Length; i < count; ++i )
            {
                if( m_CommentList[i].type == 1 )
                {
                    serif1idlist.Add( i );
                } else
                if( m_CommentList[i].type == 4 )
                {
                    serif4idlist.Add( i );
                }
            }
            // All type 4 indices are queued before all type 1 indices, each group in list order.
            // For example, types [1, 0, 4, 1] queue indices 2, 0, 3.
            foreach( var serif1id in serif4idlist )
            {
                m_FirstSerifQueue.Enqueue( serif1id );
            }
            foreach( var serif1id in serif1idlist )
            {
                m_FirstSerifQueue.Enqueue( serif1id );
            }
        }
        // The balloon starts hidden and is made visible only through ChangeText.
        this.gameObject.SetActive(false);
        if( TutorialManager.IsFinished() == false )
        {
            return;// まだチュートリアルだよ
        }
        if (SceneManager.IsLoading)
        {
            // While a scene is loading, the balloon waits for the post-fade callback; otherwise it
            // is shown right away.
            SceneManager.PostFadeCallback.Add(OnSceneFadeIn, DelegatePriority.Normal);
        }
        else
        {
            OnSceneFadeIn(null);
        }
    }

    private void OnSceneFadeIn(SceneEventArgs args)
    {
        System.Action textInit = () =>
        {// セリフが無ければ表示しない
            if (ChangeText() == false)
            {
                this.gameObject.SetActive(false);
                // m_TextChanging stays true, so OnButtonClick also returns early and the balloon
                // stays hidden.
                m_TextChanging = true; //（セリフが変わっていないのにアニメを再生させない為）
            } else {
                this.gameObject.SetActive(true);
            }

            PlayAnimAndVoice();
        };


        // ダイアログが開いていれば表示させないようにする
        if( DialogManager.IsActive )
        {
            // The handler removes itself on its first call, so the balloon is set up once, after
            // the last open dialog closes.
            System.Action handler = null;
            handler = () =>
            {
                DialogManager.OnCloseFinishDialogLast -= handler;
                textInit();
            };
            DialogManager.OnCloseFinishDialogLast += handler;
        }
        else
        {
            textInit();
        }
    }

    // タップ
    public void OnButtonClick()
    {
        if( this.gameObject.activeSelf == false ) return; // 非表示時
        if( m_TextChanging ) return; // 演出中
        m_TextChanging = true;
        StartCoroutine( ChangeTextSequence() );
    }

    // 切り替え演出
    private IEnumerator ChangeTextSequence()
    {
        // If ChangeText fails or there is no Animation, no animation or voice plays and taps are
        // allowed again at once.
        bool is_success = ChangeText();
        if( is_success && null != m_Animation )
        {
            PlayAnimAndVoice();
         
            while (m_Animation.isPlaying)
            {
                yield return null;
            }
        }

        m_TextChanging = false;
    }

    // テキストを更新する
    private bool ChangeText()
    {
        if (m_CommentList != null)
        {
            var count = m_CommentList.Length;
            if (0 < count)
            {
                // 特別なセリフが残っているか
                if( m_FirstSerifQueue.Count > 0 )
                {
                    // Queued lines are shown in queue order, whatever the current index is.
                    m_CurrentIndex = m_FirstSerifQueue.Dequeue();
                }
                else
                {
                    // 変わるまで抽選
                    List<int> indexList = new List<int>();
                    for (int i = 0; i < count; i++)
                    {
                        if (i == m_CurrentIndex) continue;
                        indexList.Add(i);
                    }

                    // Picks evenly among all indices except the current one. With 3 lines and
                    // index 1 shown, it chooses 0 or 2; with a single line the list is empty, so
                    // index 0 is shown again.
                    m_CurrentIndex = 0 >= indexList.Count ? 0 : indexList[Random.Range(0, indexList.Count)];
                }

                // Activating the object here lets a hidden balloon appear on its first successful
                // change.
                if( this.gameObject.activeSelf == false )
                {
                    this.gameObject.SetActive( true );
                }
                m_LabelComment.SafeText(m_CommentList[m_CurrentIndex].text);
                return true;
            }
        }

        return false;
    }

    // アニメーション再生
    private void PlayAnimAndVoice()
    {
        // The guard also covers a null entry at the current index.
        if (m_CommentList == null || m_CommentList.Length <= 0 || m_CommentList[m_CurrentIndex] == null)
        {
            return;
        }

        int voice_id = m_CommentList[m_CurrentIndex].voice_id;

        m_Animation.Play();

        // セリフ再生
        if (0 < m_ItemId && 0 < voice_id)
        {
            UnitVoiceMaster master = MasterDataManager.GetUnitVoiceMaster(m_ItemId, voice_id);
            if (master != null)
            {
                AppUtil.StopCurrentSound("VOICE", 0.3f);
                VoicePlayer.Play(master.resource);
            }
        }
    }

    // 非表示
    void OnDisable()
    {
        // Any voice still playing is stopped whenever the balloon is disabled, including when it
        // is hidden after a failed ChangeText.
        AppUtil.StopCurrentSound("VOICE", 1f);
    }
}
