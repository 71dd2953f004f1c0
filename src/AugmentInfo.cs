/*
 * HUD row for one augment: setting Augment loads its icon and slider range and marks it displayed,
 * then each frame the slider tracks remaining seconds and the row destroys itself once the augment
 * is finished or has no list.
 */
using UnityEngine;
using UnityEngine.UI;

public class AugmentInfo : MonoBehaviour
{
    public Slider durationSlider;
    public Image icon;

    private Augment augment;
    public Augment Augment { get { return augment; }
        internal set
        {
            augment = value;

            icon.sprite = augment.Icon;
            durationSlider.maxValue = augment.Duration;
            augment.IsDisplayedOnHUD = true;
        } }

    private void Update()
    {
        durationSlider.value = Augment.RemainingSeconds;

        if (Augment.Finished || Augment.List == null)
        {
            Destroy(gameObject);
        }
    }
}
