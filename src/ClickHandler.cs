using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ClickHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Expects a Button on the same object; without one this throws on the next line.
        Button button = GetComponent<Button>();
        button.onClick.AddListener(Onclick);
    }
    void Onclick()
    {
        // Starts a game with whatever counts dataSave already holds.
        SceneManager.LoadScene("run");
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
