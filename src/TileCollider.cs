/*
 * Asks the tile manager to spawn the next piece when the player passes through this trigger, then
 * removes itself.
 */
using UnityEngine;

public class TileCollider : MonoBehaviour
{
    GameObject tmg;
    TileManager tmgsc;

    private void Start()
    {
        // An object tagged TileManager must exist when Start runs.
        tmg = GameObject.FindGameObjectWithTag("TileManager");
        tmgsc = tmg.GetComponent<TileManager>();
    }

    private void OnTriggerEnter(Collider myCollision)
    {
        // IsOver stays true until the end planet has been spawned.
        if (tmgsc.IsOver() && myCollision.gameObject.tag == "Player")
        {
            tmgsc.SpawnTile();
            Destroy(gameObject);
        }
    }

    private void Remove()
    {
        tmgsc.DeleteTile();
    }

}
