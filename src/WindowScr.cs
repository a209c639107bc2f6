/*
 * Destroys the GameObject carrying this component when WindowDestroy is called.
 */
using UnityEngine;

public class WindowScr : MonoBehaviour
{
    public void WindowDestroy()
    {
        Destroy(gameObject);
    }
}
