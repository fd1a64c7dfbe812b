/*
 * Keeps the game's sound clips on one object that survives scene loads and plays them through a
 * single AudioSource. That source plays its own clip as background music on the loading scene and
 * also fires every one-shot effect. As a result, SetVolume mutes or unmutes music and effects
 * together.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundsManager : MonoBehaviour {    
    public AudioClip audio_btn;    
    public AudioClip audio_chip;    
    public AudioClip audio_dealing1;    
    public AudioClip audio_dealing2;    
    public AudioClip audio_gift;    
    public AudioClip audio_won;    
    public AudioClip audio_next;    
    public AudioClip audio_progress;    
    public AudioClip audio_raiseMax;    
    public AudioClip audio_spin;    
    public AudioClip audio_tab;    
    public AudioClip audio_uncover;    
    public AudioClip audio_tipDealer;
    public AudioClip audio_anotherWin;

    /// <summary>
    /// Assigned in Start, so the play methods rely on Start having run first.
    /// </summary>
    AudioSource audio;    

    void Start()    
    {        
        DontDestroyOnLoad(gameObject);
        audio = GetComponent<AudioSource>();    
    }

    public void CheckBgm()
    {
        // Music plays only on the loading scene; in any other scene the source's own clip is
        // stopped.
        if (SceneManager.GetActiveScene().name.Equals("Scene0_Loading"))
        {
            audio.Play();
        }
        else
        {
            audio.Stop();
        }
    }

    public void SetVolume(bool tf)
    {
        // Volume is either full (1.0) or silent (0.0), with no levels in between.
        if (tf)
        {
            audio.volume = 1.0f;
        }
        else
        {
            audio.volume = 0.0f;
        }
    }    

    public void PlayAudioBtn()    
    {
        audio.PlayOneShot(audio_btn);    
    }    

    public void PlayAudioChip()    
    {        
        audio.PlayOneShot(audio_chip);    
    }    

    public void PlayAudioDealing1()    
    {
        audio.PlayOneShot(audio_dealing1);    
    }    

    public void PlayAudioDealing2()    
    {
        audio.PlayOneShot(audio_dealing2);    
    }    

    public void PlayAudioGift()    
    {
        audio.PlayOneShot(audio_gift);    
    }    

    public void PlayAudioWon()    
    {
        audio.PlayOneShot(audio_won);    
    }

    public void PlayAudioNext()    
    {
        audio.PlayOneShot(audio_next);    
    }    

    public void PlayAudioProgress()    
    {
        audio.PlayOneShot(audio_progress);    
    }    

    public void PlayAudioRaiseMax()    
    {
        // This effect also vibrates, but only when the vibrate setting is on.
        Utils.Vibrate();
        audio.PlayOneShot(audio_raiseMax);    
    }    

    public void PlayAudioSpin()    
    {
        audio.PlayOneShot(audio_spin);    
    }    

    public void PlayAudioTab()    
    {
        audio.PlayOneShot(audio_tab);    
    }    

    public void PlayAudioUncover()    
    {
        audio.PlayOneShot(audio_uncover);    
    }

    public void PlayAudioTipDealer()
    {
        audio.PlayOneShot(audio_tipDealer);
    }

    public void PlayAudioAnotherWin()
    {
        audio.PlayOneShot(audio_anotherWin);
    }    
}
