/*
 * Converts a drag threshold in centimetres into pixels using the screen DPI and applies it to an
 * EventSystem, taken from this object when none is assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTest : MonoBehaviour
{
    private const float inchToCm = 2.54f;

    [SerializeField]
    private EventSystem eventSystem;
    [SerializeField]
    private float dragThresholdCM = 0.5f;

    void Start()
    {
        if (eventSystem == null)
        {
            eventSystem = GetComponent<EventSystem>();
        }
        SetDragThreshold();
    }

    private void SetDragThreshold()
    {
        if (eventSystem != null)
        {
            // For example, 0.5 cm at 326 dpi gives 0.5 * 326 / 2.54 = 64.17, truncated to 64
            // pixels.
            eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
        }
    }

}
