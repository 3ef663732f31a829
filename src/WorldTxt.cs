/*
 * Holds references to a text, its outline and an animator, and calls the inherited TotheTarPoint
 * every fixed step.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldTxt : PartUIClass
{
    public Text ThisText;
    public Outline ThitOut;
    public Animator ThisAinma;
    
    private void FixedUpdate()
    {
        TotheTarPoint();
    }
}
