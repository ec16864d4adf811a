/*
 * Scrolls the texture of this object's Image material by setting its offset to Time.time times
 * ScrollX and ScrollY; for example, after 2 s at 0.5 the offset is (1, 1).
 */
using UnityEngine;
using UnityEngine.UI;

public class UW : MonoBehaviour
{
    float ammount = 0;
    public float ScrollX = 0.5f;
    public float ScrollY = 0.5f;

    // Update is called once per frame
    void Update()
    {


        
        float OffsetX = Time.time * ScrollX;
        float OffsetY = Time.time * ScrollY;
        GetComponent<Image>().material.mainTextureOffset = new Vector2(OffsetX, OffsetY);
    }
}
