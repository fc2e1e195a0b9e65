/*
 * Serializable bundle of one clip, its sound-manager Audio handle, and the buttons, slider and
 * text that control and show it.
 */
using UnityEngine;
using UnityEngine.UI;
using EazyTools.SoundManager;

/// <summary>
/// 音效Baby挂Demo文件使用
/// </summary>
[System.Serializable]
public struct EazySoundDemoAudioControls
{
    public AudioClip audioclip;

    public EazyTools.SoundManager.Audio audio;

    public Button playButton;
    public Button pauseButton;
    public Button stopButton;


    public Slider volumeSlider;
    public Text pausedStatusTxt;
}
