/*
 * Scrolls the mesh material's main texture vertically at one full texture height per second,
 * wrapping the offset to 0 once it reaches 1.
 */
using UnityEngine;

public class BallUvMove : MonoBehaviour
{
	// Update is called once per frame
    void Update()
    {
        if (this.gameObject.activeSelf)
        {
            Vector2 Uv = GetComponent<MeshRenderer>().material.mainTextureOffset;
            Uv.y += Time.deltaTime;
            if (Uv.y >= 1)
            {
                Uv.y = 0;
            }
            GetComponent<MeshRenderer>().material.mainTextureOffset = Uv;
        }
    }
}
