using UnityEngine;

public class ButtonGroup_Q5 : ButtonGroup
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
            float delayTime = 14f;

            // Child 0 starts at 14 s, child 4 at 14.5 s, and each child is 0.125 s after the
            // previous one.
            StartCoroutine(StartDelayedAnimation(childAnimator, "appearing_anim", delayTime + i * 0.125f));
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
