/*
 * Removes the collider component of each Apple-tagged object that enters this object's 3D trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ApplePoint : MonoBehaviour
{

    public GameObject player;

    private void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Apple")
        {
            Destroy(other);

        }
    }
}
