/*
 * Replays every ParticleSystem and legacy Animation in this object and its children, inactive ones
 * included, either looping or once; Start plays once, and both modes are in the component's
 * context menu.
 */
using UnityEngine;

/// <summary>
/// 粒子和动画控制接口
/// </summary>
public class ParticleAndAnimation : MonoBehaviour {
    void Start() {
        PlayOnce();
    }

    /// <summary>
    /// 循环播放
    /// </summary>
    [ContextMenu("Play Loop")]
    public void PlayLoop() {
        ParticleSystem[] componentArray = this.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem p in componentArray) {
            p.loop = true;
            p.Play();
        }

        Animation[] aniArray = this.GetComponentsInChildren<Animation>(true);
        foreach (Animation a in aniArray) {
            // The wrap mode is set before Play so the clip started here uses it.
            a.wrapMode = WrapMode.Loop;
            a.Play();
        }
    }

    /// <summary>
    /// 播放一次
    /// </summary>
    [ContextMenu("Play Once")]
    public void PlayOnce() {
        ParticleSystem[] componentArray = this.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem p in componentArray) {
            p.loop = false;
            p.Play();
        }

        Animation[] aniArray = this.GetComponentsInChildren<Animation>(true);
        foreach (Animation a in aniArray) {
            a.wrapMode = WrapMode.Once;
            a.Play();
        }
    }
}
