/*
 * Draws a world-anchored slider that calls the inherited TotheTarPoint each fixed step. While
 * ReadOn is true it drains 0.015 per step down to 0, and setting ReadOn to false refills it to its
 * maximum.
 */
using UnityEngine;
using UnityEngine.UI;
public class WorldSir : PartUIClass
{
    public Slider ThisSlider;
    bool IsRead;
    public bool ReadOn
    {
        get { return IsRead; }
        set
        {
            if (value == false)
            {
                ThisSlider.value = ThisSlider.maxValue;
            }
            IsRead = value;
        }
    }
    private void FixedUpdate()
    {
        TotheTarPoint();
        if (IsRead == true)
        {
            // Draining is per fixed step: with a maximum of 3 it empties after 200 steps.
            ThisSlider.value = Mathf.Max(0, ThisSlider.value - 0.015f);
        }
    }
    public void SetSlider(float max)
    {
        ThisSlider.maxValue = max;
        ThisSlider.value = max;
    }
}
