/*
 * Draws a health bar by setting its first child's width to Hp / MaxHp of the width that child had
 * at Start. It removes itself once parent is gone, and with isMoving it follows parent at
 * OffsetMoving.
 */
using UnityEngine;

//‘”Õ ÷»ﬂ ¿¬“ŒÃ¿“»◊≈— » œ–—“¿»¬¿≈“ —“–Œ ” Khp 
public class HpRectangleScr : MonoBehaviour
{
    //=======================================================
    public GameObject parent;

    //’œ
    public float MaxHp;
    public float Hp;
    public float MaxWidth;

    //≈—À» isMoving, “Œ Ã Œ ƒ¬»ÕÂ“—ﬂ —Œ√À¿—ÕŒ OFFSET
    public bool isMoving;
    public Vector2 OffsetMoving;
    //=======================================================

    //=======================================================
    RectTransform Rectangle;
    //=======================================================

    void Start()
    {
        MaxWidth = transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x;
        Rectangle = transform.GetChild(0).GetComponent<RectTransform>();
    }

    
    void Update()
    {
        Rectangle.sizeDelta = new Vector2(Mathf.Clamp((MaxWidth * Hp / MaxHp), 0f, MaxWidth), Rectangle.sizeDelta.y);
        // Offsets the child by -(MaxWidth - width) / 2: MaxWidth 100 at Hp 25 of 100 gives width
        // 25 and x -37.5.
        Rectangle.anchoredPosition = new Vector2(Mathf.Clamp(-(MaxWidth - MaxWidth * Hp / MaxHp) / 2f, -MaxWidth / 2f, 0) , Rectangle.anchoredPosition.y);
        if (parent == null)
        {
            Destroy(this.gameObject);
        }
        else
        {

            if (isMoving)
            {
                transform.position = new Vector3(parent.transform.position.x + OffsetMoving.x, parent.transform.position.y + OffsetMoving.y);
            }
        }
    }
}
