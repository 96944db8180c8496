/*
 * Shows the loading panel, then has Unity switch to the named scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour
{
    public GameObject loadingPanel;

    public void LoadLevel(string scene){
        loadingPanel.SetActive(true);
        SceneManager.LoadScene(scene);
    }
}
