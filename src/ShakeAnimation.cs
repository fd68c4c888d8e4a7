/*
 * Shakes the object by giving it a new random local offset every frame until duration has elapsed,
 * then puts it back at the position saved in Awake.
 */
using UnityEngine;

public class ShakeAnimation : MonoBehaviour {
    public float duration;				// 진동 지속 시간 
    public float range;					// 흔드는 범위 
    public float addRange;				// 기준  
    private float playTime;
    private Vector3 originPos;

    void Awake () {
        originPos = gameObject.transform.localPosition;        
        playTime = 0;     
    }

    void Update () {
        if(playTime < duration)
        {
            playTime += Time.deltaTime;            
            if(playTime >= duration)
            {
                // Snap back on the frame the time runs out, so the object does not stay at its
                // last offset.
                gameObject.transform.localPosition = originPos;
                return;
            }

            // The limit grows with elapsed time. With range 0.1, addRange 0.2 and playTime 0.5,
            // each axis gets 0 to 0.2. Offsets are never negative.
            float range_x = Random.Range(0, range + addRange * playTime);
            float range_y = Random.Range(0, range + addRange * playTime);

            Vector3 finalPos = new Vector3(range_x + originPos.x, range_y + originPos.y, originPos.z);
            gameObject.transform.localPosition = finalPos;
        }
 
    } 

}
