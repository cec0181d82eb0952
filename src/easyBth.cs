/*
 * On click, sets the shared dataSave object to three apples, five enemies and fifteen walls, then
 * loads the run scene, where playerMove reads those counts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class easyBth : MonoBehaviour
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
        data.GetComponent<dataSave>().appleNum = 3;
        data.GetComponent<dataSave>().enemyNum = 5;
        data.GetComponent<dataSave>().wallNum = 15;

        SceneManager.LoadScene("run");

    }
}
