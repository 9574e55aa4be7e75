/*
 * Camera component that holds player, water bar and mailbox references and has an empty Start and
 * Update.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject player;
    public GameObject waterBar;
    public GameObject mailBox;

    Vector3 offset;
    float heightWaterBar;

    void Start()
    {
    }

    void Update()
    {
    }

    void updateOffset()
    {
        // The x terms cancel, so the offset keeps only the y and z distances from the player.
        offset = transform.position - new Vector3(transform.position.x, player.transform.position.y, player.transform.position.z);
    }
}
