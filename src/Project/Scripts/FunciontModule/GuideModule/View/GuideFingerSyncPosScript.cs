using UnityEngine;

public class GuideShowWorldPosotionScript : MonoBehaviour
{
    public Vector3 worldPos;

    // Update is called once per frame
    void Update()
    {
        worldPos = transform.position;
    }
}
