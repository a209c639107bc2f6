/*
 * Adds itself to UpdateManager in Awake and offers empty UpdateMe, FixedUpdateMe and LateUpdateMe
 * for subclasses.
 */
using UnityEngine;

public class OverridableMonoBehaviour : MonoBehaviour
{

    protected virtual void Awake()
    {
        UpdateManager.AddItem(this);
    }
    public virtual void UpdateMe() { }

    public virtual void FixedUpdateMe() { }

    public virtual void LateUpdateMe() { }
}
