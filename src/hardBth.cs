/*
 * On click, sets the shared dataSave to one apple, eleven enemies and five walls, then loads the
 * run scene; playerMove treats an enemyNum of 11 as this setting when choosing its score key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class hardBth : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(Onclick);
    }
    void Onclick()
    {
        GameObject data = GameObject.Find("dataObject");
        data.GetComponent<dataSave>().appleNum = 1;
        data.GetComponent<dataSave>().enemyNum = 11;
        data.GetComponent<dataSave>().wallNum = 5;

        SceneManager.LoadScene("run");
    }
}
