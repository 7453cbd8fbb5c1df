/*
 * Shows a particle effect that follows the first touch, drawing instances from a pool under
 * m_EffectRoot. Start pre-builds m_InitNum inactive instances, and Update does nothing until that
 * list exists and a camera is set. A Began touch stops the current effect and plays a free or
 * newly made instance at the touch point; Moved or Stationary moves it; Ended, Canceled or no
 * touch stops it. Stopped instances go to m_CheckList, and each frame deactivates those whose
 * particles have died.
 */
using UnityEngine;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// タッチ処理用エフェクト制御
/// タッチした場所にエフェクトを再生する機能を提供
/// </summary>
public class TouchEffectController : DWBehaviour 
{
    /** エフェクトデータ */
    class Data
    {
        public GameObject gameObject;
        public ParticleSystem particleSystem;
    }

    [DisplayName("エフェクトプレハブ")]
    [SerializeField]
    GameObject m_EffectPrefab = null;

    [DisplayName("事前作成数")]
    [SerializeField]
    int m_InitNum = 3;

    [DisplayName("エフェクト親オブジェクト")]
    [SerializeField]
    Transform m_EffectRoot;

    [DisplayName("エフェクト描画カメラ")]
    [SerializeField]
    Camera m_EffectCamera;

    List<Data> m_EffectList;
    Data m_CurrentEffect;
    List<Data> m_CheckList;

    /// <summary>
    /// 開始
    /// </summary>
    void Start () 
    {
        m_EffectList = new List<Data>(m_InitNum);
        m_CheckList = new List<Data>(m_InitNum);

        for (int i = 0; i < m_InitNum; ++i) {

            var instant = ObjectManager.Instantiate(m_EffectPrefab, m_EffectRoot);

            var comp = instant.GetComponentInChildren<ParticleSystem>();
            instant.SetActive(false);

            m_EffectList.Add(new Data() { gameObject = instant, particleSystem = comp });
        }
    }

    /** 更新 */
    void Update() {

        if (null == m_EffectList) {
            return;
        }

        // Without a camera the check-list sweep below is skipped as well.
        if (null == m_EffectCamera) {
            return;
        }

        if (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended)) {
        
            StopCurrentEffect();
        } else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {

            // タッチ開始時にエフェクト生成/再生
            Vector3 touchPosition = Input.GetTouch(0).position;
            // ScreenToWorldPoint reads z as distance from the camera, so 0 puts the effect on the
            // camera's own plane.
            touchPosition.z = 0.0f;

            StopCurrentEffect();

            // エフェクト生成
            m_CurrentEffect = GetAvailableEffect();
            m_CurrentEffect.gameObject.SetActive(true);
            m_CurrentEffect.gameObject.transform.position = m_EffectCamera.ScreenToWorldPoint(touchPosition);
            m_CurrentEffect.particleSystem.Play();

        } else if (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)) {

            // タッチ中はエフェクト移動
            Vector3 touchPosition = Input.GetTouch(0).position;
            touchPosition.z = 0.0f;

            if (null != m_CurrentEffect) {
                m_CurrentEffect.gameObject.transform.position = m_EffectCamera.ScreenToWorldPoint(touchPosition);
            }
        } else {
            StopCurrentEffect();
        }

		// 削除チェック
		if (null != m_CheckList && 0 < m_CheckList.Count) {
			// FindAll keeps entries whose particles are still alive and deactivates the rest as a
			// side effect of the predicate.
			m_CheckList = m_CheckList.FindAll((data) => {
				bool isAlive = data.particleSystem.IsAlive();
                if (isAlive == false)
                {
					data.gameObject.SetActive(false);
				}
				return isAlive;
			});
		}
		
    }

    /**
     * 有効なエフェクトの取得
     */
    Data GetAvailableEffect()
    {
        // An entry is free once its particle system is no longer alive; stopped entries still
        // showing particles are skipped.
        foreach(var data in m_EffectList)
        {
            if (data.particleSystem.IsAlive() == false)
            {
                return data;
            }
        }

        // なげればインスタンス生成
        var instant = ObjectManager.Instantiate(m_EffectPrefab, m_EffectRoot);

        // When every entry is busy the pool grows by one; the instance starts inactive and the
        // caller activates it.
        var comp = instant.GetComponentInChildren<ParticleSystem>();
        instant.SetActive(false);

        var newData = new Data() { gameObject = instant, particleSystem = comp };
        m_EffectList.Add(newData);

        return newData;
    }

    // エフェクト停止
    private void StopCurrentEffect() {
        // Stop lets existing particles finish, so the entry goes to the check list instead of
        // being deactivated here.
        if (null != m_CurrentEffect) {
            m_CurrentEffect.particleSystem.Stop();
            m_CheckList.Add(m_CurrentEffect);
            m_CurrentEffect = null;
        }
    }

}
