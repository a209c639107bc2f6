using UnityEngine;

public class PlacedBlock : MonoBehaviour
{
    Material _material;
    public int _count;

    // Start is called before the first frame update
    void Start()
    {
        _material = GetComponent<SpriteRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        // Goes back to the normal color only when no collider is left overlapping; the count is
        // raised on enter and lowered on exit.
        if (_count == 0)
        {
            _material.SetInt("_TypeColor", 0);
        }
        // Keeps the block 150 units ahead of its parent in the facing direction, or 225 units when
        // the parent is not flipped.
        transform.position = transform.parent.position + new Vector3(150 * (UniScrs.GetAnimFlipX(transform.parent.gameObject)?-1f:1.5f) ,0);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        _material.SetInt("_TypeColor", 1);
        _count++;
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        _count--;
        
    }
}
