/*
 * Waits a set time, then fades an Image and its child Text toward one color each frame, with the
 * text moving four times as fast.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageColorLerpTo : MonoBehaviour
{
    [SerializeField]
    float lerpSpeed; 

    [SerializeField]
    Color colorToLerpTo;

    Image image;
    Text text;

    [SerializeField]
    float initialWaitTime;

    float nextReadyTime;

    void Start()
    {
        image = GetComponent<Image>();
        text = GetComponentInChildren<Text>();
        nextReadyTime = Time.time + initialWaitTime;
    }
    // Update is called once per frame
    void Update()
    {
        if (Time.time > nextReadyTime)
        {
            // Each frame covers a share of the remaining gap, so the color eases in without a
            // fixed end time.
            image.color = Color.Lerp(image.color, colorToLerpTo, Time.deltaTime * lerpSpeed);
            text.color = Color.Lerp(text.color, colorToLerpTo, Time.deltaTime * lerpSpeed * 4);
        }
    }

}
