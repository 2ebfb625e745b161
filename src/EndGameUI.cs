/*
 * Fades in an end screen with a coroutine: the canvas over about a second, then a one second
 * pause, the text over about a second, and another pause. Finally, if a ClockController is on this
 * object, it sets the clock to 8:30:00.
 */
using UnityEngine;
using System.Collections;

public class EndGameUI : MonoBehaviour
{
    public CanvasGroup EndGameCanvas;
    public CanvasGroup EndGameText;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void TriggerEndScreen()
    {
        StartCoroutine(FadeInScreen());
    }

    IEnumerator FadeInScreen()
    {
        EndGameCanvas.gameObject.SetActive(true);

        // i grows by frame time, so each fade takes roughly one second of scaled time.
        for(float i = 0; i < 1; i+=Time.deltaTime * 1)
        {
            EndGameCanvas.alpha = i;
            yield return null;
        }

        yield return new WaitForSeconds(1);

        for (float i = 0; i < 1; i += Time.deltaTime * 1)
        {
            EndGameText.alpha = i;
            yield return null;
        }

        yield return new WaitForSeconds(1);

        //Reset the clock
        if(GetComponent<ClockController>())
             GetComponent<ClockController>().SetTime(8, 30, 0);
    }
}
