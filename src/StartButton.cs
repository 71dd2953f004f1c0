using UnityEngine;

/// <summary>
/// This one is used for the start button.
/// </summary>
public class StartButton : ButtonActions
{
    public Animator titleAnim;
    public Animator buttonGrouperAnim;

    private void Update()
    {
        // Any key press starts the title animations and removes this prompt, so it can trigger
        // only once.
        if (Input.anyKey)
        {
            titleAnim.SetTrigger("move");
            buttonGrouperAnim.SetTrigger("enter");
            Destroy(gameObject);
        }
    }
}
