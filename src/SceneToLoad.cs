/*
 * Hooks up the Button on the same GameObject so that a click loads the scene named in SceneName;
 * Start needs that Button to exist.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneToLoad : MonoBehaviour
{
    UnityEngine.UI.Button thisButton;
    public string SceneName;
    // Start is called before the first frame update
    void Start()
    {
        thisButton = GetComponent<UnityEngine.UI.Button>();
        thisButton.onClick.AddListener(() => { OnButtonClick(); });
    }

    private void OnButtonClick()
    {
        SceneManager.LoadScene(SceneName);
    }
}
