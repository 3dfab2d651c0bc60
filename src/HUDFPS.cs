/*
 * Shows the average frame rate on this object's Text every updateInterval seconds, coloured by
 * speed.
 */
using UnityEngine;
using UnityEngine.UI;


public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;
    private float accum;
    private int frames;
    private float timeleft;
    private Text textFPS;

    void Start()
    {
        timeleft = updateInterval;
        textFPS = gameObject.GetComponent<Text>(); 
    }

    void LateUpdate() 
    {
        timeleft -= Time.unscaledDeltaTime;
        // Adds each frame's rate scaled by timeScale; frames of 0.02 s at timeScale 1 each add 50,
        // so the average shows 50.
        accum += Time.timeScale / Time.unscaledDeltaTime;
        ++frames;

        // Интервал закончился - обновим GUI текст и начнём заново
        if ( timeleft <= 0.0 )
        {
            float fps = accum/frames;
            textFPS.text = System.String.Format("{0:F2} FPS",fps);

            //Замена цвета
            if(fps < 15)
            {
                textFPS.color = Color.red;
            }
            else if(fps < 25)
            {
                textFPS.color = Color.yellow;
            }
            else
            {
                textFPS.color = Color.green;
            }

            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }

}
