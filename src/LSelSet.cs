/*
 * Each frame scales this sprite by its distance from world x = 0. The scale is 1 at the centre and
 * falls linearly to 0.7 at |x| = ScaleDis. Beyond that range the sprite keeps whatever scale it
 * last had.
 */
using UnityEngine;

public class LSelSet : MonoBehaviour
{
    float ScaleDis = 340f;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 ScaleVec = new Vector2(1, 1);
        if (this.transform.position.x >= 0)
        {
            if (this.transform.position.x <= ScaleDis)
            {
                // At x = 170 this gives (340 - 170) * 0.3 / 340 + 0.7 = 0.85; the negative branch
                // below mirrors it using |x|.
                ScaleVec.x = (ScaleDis - this.transform.position.x) * (1.0f - 0.7f) / ScaleDis + 0.7f;
                ScaleVec.y = ScaleVec.x;
                exSprite es = (exSprite)this.GetComponent(typeof(exSprite));
                es.scale = ScaleVec;
            }
        }
        else
        {
            if (this.transform.position.x < 0)
            {
                if (this.transform.position.x >= -ScaleDis)
                {
                    ScaleVec.x = (ScaleDis - Mathf.Abs(this.transform.position.x)) * (1.0f - 0.7f) / ScaleDis + 0.7f;
                    ScaleVec.y = ScaleVec.x;
                    exSprite es = (exSprite)this.GetComponent(typeof(exSprite));
                    es.scale = ScaleVec;
                }
            }
        }

    }

    
}
