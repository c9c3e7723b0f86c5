/*
 * Plays one sound through a Unity AudioSource that Initialize attaches to the scene object
 * "LoadSoundObject". If that object is not found, the source stays null and the setters do
 * nothing. Volume fades run as GoTween tweens on the source's volume, moving toward m_volumeMax or
 * m_volumeMin over the seconds set by FadeSpeed. m_flg is false while a fade runs and true again
 * when it completes, and a finished fade-out also stops playback. Release ends any tween before it
 * destroys the component.
 */
using UnityEngine;

// サウンド再生クラス
public class NASound
{
    private AudioSource m_audiosource;
    /// <summary>
    /// m_volume is the last requested or faded-in level; the fades aim at m_volumeMax and
    /// m_volumeMin, not at this value.
    /// </summary>
    private float		m_volume = 1.0f;
    private float		m_volumeMax = 1.0f;
    private float		m_volumeMin;
    private float		m_speed;
    private byte        m_cnt;
    private bool		m_flg;
    private bool		m_loopFlg;
    private bool		m_FadeIn;
    private GoTween     tweens;
    private string      m_filePath = string.Empty;

    // コンストラクタ
    public NASound()
    {
        // m_flg starts true, so EndFlg reports finished before any fade has run.
        m_flg = true;
        m_loopFlg = false;
        m_FadeIn = false;
    }

    // 初期化
    public void Initialize()
    {
        // This default text only appears in Play's log line.
        Initialize( "Non Set FilePath");
    }
    public void Initialize(string filePath)
    {
        // If no object has this name, nothing is attached, and later setters skip their work.
        GameObject objWork = GameObject.Find( "LoadSoundObject");
        if(objWork != null)
        {
            m_audiosource = objWork.AddComponent( typeof( AudioSource)) as AudioSource;

            m_audiosource.velocityUpdateMode = AudioVelocityUpdateMode.Auto;	// 速度更新 = デフォルト
            m_audiosource.playOnAwake = false;									// ゲーム開始と同時に再生 = しない
            m_audiosource.volume = m_volume;									// 音量 = 1
            // A spatialBlend of 0 makes the sound fully 2D, so the distance and rolloff settings
            // below have no audible effect until PanLevel raises it. Priority 0 is Unity's
            // highest.
            m_audiosource.spatialBlend = 0.0f;									// パン = 2D
            m_audiosource.pitch = 1.0f;											// ピッチ = 1
            m_audiosource.dopplerLevel = 1.0f;									// ドップラー = 1
            m_audiosource.minDistance = 0;										// 最小距離 = 0
            m_audiosource.maxDistance = 500;									// 最大距離 = 500
            m_audiosource.rolloffMode = AudioRolloffMode.Linear;				// 減衰率 = リニア
            m_audiosource.priority = 0;											// 優先度 = 0
            m_audiosource.bypassEffects = true;                                 // エフェクトを迂回
            m_filePath = filePath;
        }
    }

    // 解放
    public void Release()
    {
        // 停止
        if(tweens != null)
        {
            // The tween is finished and destroyed before the AudioSource, so it no longer drives a
            // component that is about to be destroyed.
            tweens.complete();
            tweens.destroy();
            tweens = null;
        }
        if(m_audiosource != null)
        {
            m_audiosource.clip = null;
            Object.Destroy( m_audiosource);
            m_audiosource = null;
        }
    }

    // 終了チェック
    public bool EndFlg()
    {
        return m_flg;
    }

    // インフラグ状態取得
    public bool FadeInFlg()
    {
        return m_FadeIn;
    }

    // オーディオクリップの設定
    public void SetAudioClip(AudioClip audioclip)
    {
        if(m_audiosource != null)
        {
            m_audiosource.clip = audioclip;
        }
    }

    // 再生
    public void Play()
    {
        if(m_audiosource != null)
        {
            m_audiosource.Play();
            NADebug.Log( NADebug.LogUser.System, "NASound - Play - filePath: " + m_filePath);
        }
    }

    // 一時停止
    public void Pause()
    {
        if(m_audiosource != null)
        {
            m_audiosource.Pause();
        }
    }

    // 停止
    public void Stop()
    {
        if(m_audiosource != null)
        {
            m_audiosource.Stop();
        }
    }

    // 再生中チェック
    public bool IsPlaying()
    {
        return m_audiosource.isPlaying;
    }

    // ループ
    public void Loop(bool flg)
    {
        if(m_audiosource != null)
        {
            // m_loopFlg changes only when a source exists, so Loop() keeps matching the source's
            // loop setting.
            m_loopFlg = flg;
            m_audiosource.loop = flg;
        }
    }
    public bool Loop()
    {
        return m_loopFlg;
    }

    // ボリューム
    public void Volume(float volume)
    {
        m_volume = volume;
        if(m_audiosource != null)
        {
            m_audiosource.volume = volume;
        }
    }

    // ボリューム取得
    public float Volume()
    {
        return m_audiosource.volume;
    }

    // ボリューム最大
    public void VolumeMax(float max)
    {
        m_volumeMax = max;
    }
    public float VolumeMax()
    {
        return m_volumeMax;
    }

    // ボリューム最小
    public void VolumeMin(float min)
    {
        m_volumeMin = min;
    }
    public float VolumeMin()
    {
        return m_volumeMin;
    }

    // フェード速度
    public void FadeSpeed(float speed)
    {
        m_speed = speed;
    }

    // 再生回数カウント
    public void PlayCnt(byte cnt)
    {
        // A byte holds 0 to 255; the value is only stored here and read back by PlayCnt().
        m_cnt = cnt;
    }
    public byte PlayCnt()
    {
        return m_cnt;
    }

    // ピッチ
    public void Pitch(float pitch)
    {
        if(m_audiosource != null)
        {
            m_audiosource.pitch = pitch;
        }
    }
    // ピッチ
    public float Pitch()
    {
        return m_audiosource.pitch;
    }

    // パン
    public void Pan(float pan)
    {
        if(m_audiosource != null)
        {
            m_audiosource.panStereo = pan;
        }
    }
    // パン
    public float Pan()
    {
        return m_audiosource.panStereo;
    }

    // パンレベル
    public void PanLevel(float panlevel)
    {
        if(m_audiosource != null)
        {
            m_audiosource.spatialBlend = panlevel;
        }
    }
    // パンレベル
    public float PanLevel()
    {
        return m_audiosource.spatialBlend;
    }

    // ドップラー
    public void DopplerLevel(float dopplerlevel)
    {
        if(m_audiosource!= null)
        {
            m_audiosource.dopplerLevel = dopplerlevel;
        }
    }

    // エフェクト
    public void BypassEffects(bool bypassEffects)
    {
        if(m_audiosource != null)
        {
            m_audiosource.bypassEffects = bypassEffects;
        }
    }
    public bool BypassEffects()
    {
        return m_audiosource.bypassEffects;
    }

    // 経過時間取得
    public float NowTime()
    {
        return m_audiosource.time;
    }

    // フェードイン
    public void FadeIn(float volume)
    {
        // The argument only updates m_volume; the fade still targets m_volumeMax.
        m_volume = volume;
        FadeIn();
    }
    public void FadeIn()
    {
        if(m_audiosource != null)
        {
            m_FadeIn = true;
            // m_flg stays false until FadeInCompleteEnd runs.
            m_flg = false;

            // Volume moves linearly from its current level to m_volumeMax over m_speed seconds;
            // m_speed is 0 unless FadeSpeed was called. A fade still running is ended first.
            if(tweens != null)
            {
                tweens.destroy();
            }
            // floatProp with false sets an absolute end value. Example: volume 0, m_volumeMax 1,
            // m_speed 2: the volume rises by 0.5 per second and reaches 1 after 2 seconds.
            tweens = new GoTween(
                            m_audiosource,
                            m_speed,
                            new GoTweenConfig()
                            .setEaseType(GoEaseType.Linear)
                            .floatProp("volume", m_volumeMax, false)
                            .onComplete(FadeInCompleteEnd)
                            );
            Go.addTween(tweens);
        }
    }

    // フェードアウト
    public void FadeOut(float volume)
    {
        m_volume = volume;
        FadeOut();
    }
    public void FadeOut()
    {
        if(m_audiosource != null)
        {
            // Same steps as FadeIn, but toward m_volumeMin with FadeOutCompleteEnd as the handler;
            // the argument of FadeOut(float) again only updates m_volume.
            m_FadeIn = false;
            m_flg = false;

            if(tweens != null)
            {
                tweens.destroy();
            }
            tweens = new GoTween(
                                m_audiosource,
                                m_speed,
                                new GoTweenConfig()
                                .setEaseType(GoEaseType.Linear)
                                .floatProp("volume", m_volumeMin, false)
                                .onComplete(FadeOutCompleteEnd)
                            );
            Go.addTween(tweens);
        }
    }

    // フェードイン終了
    private void FadeInCompleteEnd(AbstractGoTween onComplete)
    {
        // The level actually reached is copied back, so after a full fade-in m_volume equals
        // m_volumeMax.
        m_volume = m_audiosource.volume;
        m_flg = true;
    }

    // フェードアウト終了
    private void FadeOutCompleteEnd(AbstractGoTween onComplete)
    {
        // Playback stops at the end of a fade-out. m_volume keeps its earlier value while the
        // source stays at m_volumeMin.
        Stop();
        m_flg = true;
    }
}
