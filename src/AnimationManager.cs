using UnityEngine;

/// <summary>
/// Forwards to GrowRipples so that a callback on this object can trigger ChangePosition.
/// </summary>
public class AnimationManager : MonoBehaviour
{
    public GrowRipples growRipplesScript;

    //callback function to call growRipplesScript function
    public void CallChangePosition()
    {
        growRipplesScript.ChangePosition();
    }
}
