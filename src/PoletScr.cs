using UnityEngine;

public class PoletScr : MonoBehaviour
{
    public int Side =1;
    Transform _transform;
    public float FloorY;
    public Sprite _sprite;
    public Transform BloodFloor;
    // Start is called before the first frame update
    void Start()
    {
        // Side sets the direction of the random X force: 1 pushes right, -1 left.
        GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(150, 200) * Side, 100)*100);
        _transform = transform;
        
    }
    private void Update()
    {
        // Paints the splash onto the floor once it falls below FloorY.
        if(_transform.position.y < FloorY)
        {
            Destroy(gameObject);
            BloodFloor.GetComponent<PaintTest>().DrawDecal(_transform.position, _sprite.texture);

        }
    }
}
