/*
 * Plays the movie texture on curMovie's RawImage at Start, then invokes MethodOnEnd once the movie
 * stops playing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class StartMovie : MonoBehaviour
{
    public GameObject curMovie;
    public static bool play = false;
    public Button.ButtonClickedEvent MethodOnEnd;
    public void Start()
    {
        MovieTexture movie = curMovie.GetComponent<RawImage>().texture as MovieTexture;
        movie.Play();
        Debug.Log("play");
        StartCoroutine(FindEnd());
    }
    /// <summary>
    /// Polls isPlaying every frame, since yield return 0 waits one frame, so MethodOnEnd runs on
    /// the first frame after playback ends.
    /// </summary>
    IEnumerator FindEnd()
    {
        MovieTexture movie = curMovie.GetComponent<RawImage>().texture as MovieTexture;
        while (movie.isPlaying)
        {
            yield return 0;
        }
        Debug.Log("end");
        MethodOnEnd.Invoke();
    }
}
