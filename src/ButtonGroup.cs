using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButtonGroup : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Empty here; each question group overrides it with its own timing.
    /// </summary>
    public virtual void DealControls()
    {

    }

    /// <summary>
    /// Waits startDelayTime seconds, then switches to animState with no blend time.
    /// </summary>
    public IEnumerator StartDelayedAnimation(Animator animator, string animState, float startDelayTime)
    {   
        yield return new WaitForSeconds(startDelayTime);
        animator.CrossFade(animState, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
