/*
 * Shows a UI object one second after something tagged Player enters this object's trigger.
 */
using UnityEngine;

public class StageClear : MonoBehaviour
{
    public GameObject UI;

    void OnTriggerEnter(Collider myCollision)
    {
        if (myCollision.gameObject.tag == "Player")
        {
            Invoke("UItrigger", 1f);
        }
    }

    public void UItrigger()
    {
        UI.SetActive(true);
    }
}
