using UnityEngine;

public class ButtonGroup_Q3 : ButtonGroup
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
            Animator childAnimator = child.GetComponent<Animator>();
            childAnimator.CrossFade("pre_appear_anim", 0f);
            float delayTime = 6.25f;
            // The second child gets a later base, so it starts out of order: child 0 at 6.25 s,
            // child 1 at 7.625 s, child 2 at 6.5 s.
            if (i == 1)
                delayTime = 7.5f;

            StartCoroutine(StartDelayedAnimation(childAnimator, "appearing_anim", delayTime + i * 0.125f));
        } 
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
