/*
 * Destroys the game object this component sits on whenever AnimationEnd is called.
 */
using UnityEngine;

public class AnimEnd : MonoBehaviour
{
    public void AnimationEnd()
    {
        Destroy(gameObject);
    }
}
