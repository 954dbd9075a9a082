using UnityEngine;

public class ButtonGroup_Q1 : ButtonGroup
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public override void DealControls()
    {
        for(int i = 0, childCount = transform.childCount; i < childCount; i++)
        {
            Transform child = transform.GetChild(i);
            // Every child needs an Animator, or CrossFade throws.
            Animator childAnimator = child.GetComponent<Animator>();
            childAnimator.CrossFade("pre_appear_anim", 0f);
            float delayTime = 3.85f;

            // Each child starts 0.125 s after the previous one: child 0 at 3.85 s, child 2 at 4.1
            // s.
            StartCoroutine(StartDelayedAnimation(childAnimator, "appearing_anim", delayTime + i * 0.125f));
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
