using System.Collections;
using UnityEngine;

/// <summary>
/// When the player enters this trigger, the bridge body becomes a dynamic body that falls under
/// gravity, and the bridge object is destroyed 30 seconds later.
/// </summary>
public class BridgeTrigger : MonoBehaviour
{
    public Rigidbody bridgeRigidbody;
    public GameObject bridgeObject;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            bridgeRigidbody.useGravity = true;
            bridgeRigidbody.isKinematic = false;
            // Every player entry starts another timer, and the first one to finish destroys the
            // bridge.
            StartCoroutine(DestroyBridgeAfterDelay(30f));
        }
    }

    private IEnumerator DestroyBridgeAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(bridgeObject);
    }
}
