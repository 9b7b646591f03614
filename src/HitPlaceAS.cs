/*
 * Plays one randomly chosen clip from hitPlaceClip on the assigned audio source per call.
 */
using UnityEngine;

public class HitPlaceAS : MonoBehaviour {

    public AudioSource audioSource;
    public AudioClip[] hitPlaceClip;
    int i;

    public void PlayRandomClip() {
        i = Random.Range (0, hitPlaceClip.Length);
        audioSource.PlayOneShot (hitPlaceClip [i]);
    }

}
