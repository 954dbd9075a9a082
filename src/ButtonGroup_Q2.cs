using UnityEngine;

public class ButtonGroup_Q2 : ButtonGroup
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
            float delayTime = 10f;

            // Child 0 starts at 10 s, child 1 at 10.125 s, and each later child another 0.125 s
            // on.
            StartCoroutine(StartDelayedAnimation(childAnimator, "appearing_anim", delayTime + i * 0.125f));
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
