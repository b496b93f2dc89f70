using UnityEngine;

public class TureCamera : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Stays hidden for four seconds; the pending Invoke then reactivates it.
        gameObject.SetActive(false);
        Invoke("Change", 4f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void Change()
    {
        gameObject.SetActive(true);
    }
}
