using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GameVarsObject.Level = 1;
        GameVarsObject.Score = 0;
        GameVarsObject.Lives = 3;
    }

    // Update is called once per frame
    void Update()
    {
        // Any key or button press goes straight to the Score scene.
        if (Input.anyKeyDown == true)
        {

            SceneManager.LoadScene("Score");
        }

    }
}
