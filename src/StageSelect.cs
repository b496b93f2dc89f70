/*
 * Reveals stage buttons according to the saved stage score and loads scenes by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StageSelect : MonoBehaviour
{
    public GameObject[] scenes;



    // Update is called once per frame
    void Update()
    {
        // Runs every frame and activates entries 0 through stageScore, so a score of 2 shows three
        // entries.
        for (int i = 0; i < GameManager.stageScore + 1; i++)
        {
            scenes[i].SetActive(true);
        }
    }

    public void ChooseStage(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
    }

    public void Back()
    {
        // Build index 1 is the scene Back returns to.
        SceneManager.LoadScene(1);
    }
}
