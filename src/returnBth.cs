using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class returnBth : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(Onclick);
    }
    void Onclick()
    {
        SceneManager.LoadScene("start");

    }
}
