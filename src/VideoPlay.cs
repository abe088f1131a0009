/*
 * Starts the movie texture on curMovie's RawImage at Start and sets it to loop.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoPlay : MonoBehaviour
{
    public GameObject curMovie;
    MovieTexture movie;
    private void Start()
    {
        movie = curMovie.GetComponent<RawImage>().texture as MovieTexture;
        movie.loop = true;
        movie.Play();
    }
    private void Update()
    {

    }
}
