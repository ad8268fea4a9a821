/*
 * Slides the object left along its local x axis every frame and wraps it around to keep it within
 * about -15 to 15.2. The speed is 2.25 units per second in stages whose key contains
 * "FirstDivision" and 1.25 otherwise.
 */
using UnityEngine;
using Extensions.UnityEngine;

public class MobileBarrierController : MonoBehaviour
{
    void Update()
    {
        float speed = -1.25f;

        if(Singleton<GameManager>.Instance.CurrentStage.Key.Contains("FirstDivision"))
        {
            speed = -2.25f;
        }

        transform.TranslatePositionX(speed * Time.deltaTime, TransformSpace.Local);

        // Wrapping adds the full 30-unit span, so x = -15.1 becomes 14.9, which is still below the
        // 15.2 upper bound and does not bounce back.
        if (transform.localPosition.x < -15)
        {
            transform.TranslatePositionX(30, TransformSpace.Local);
        }

        if (transform.localPosition.x > 15.2f)
        {
            transform.TranslatePositionX(-30, TransformSpace.Local);
        }
    }
}
