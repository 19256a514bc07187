/*
 * At start, limits the legs_walk animation state to the two assigned leg transforms.
 */
using UnityEngine;

public class AnimationSetup : MonoBehaviour
{
    public Animation anim;
    public Transform lLeg;
    public Transform rLeg;

    void Start()
    {
        anim["legs_walk"].AddMixingTransform(lLeg);
        anim["legs_walk"].AddMixingTransform(rLeg);
    }
}
