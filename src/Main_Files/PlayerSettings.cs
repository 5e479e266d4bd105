using UnityEngine;
using UnityEngine.UI;

public class PlayerSettings : MonoBehaviour
{
    public AudioSource musicPlayer;
    public AudioSource sfxPlayer;
    public Slider musicVolSlider;
    public Slider sfxVolSlider;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Slider values become the volume directly, so the sliders should run 0 to 1 like AudioSource
    /// volume.
    /// </summary>
    public void ChangeMusicVolume()
    {
        musicPlayer.volume = musicVolSlider.value;
    }

    public void ChangeSFXVolume()
    {
        sfxPlayer.volume = sfxVolSlider.value;
    }
}
