/*
 * Works as a back-or-quit button driven by the dataSave flags: it closes the help panel if that is
 * open, otherwise the paihang panel if that is open, and quits the application only when neither
 * is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class exitBth : MonoBehaviour
{
    GameObject data;
    // Start is called before the first frame update
    void Start()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(Onclick);
        data = GameObject.Find("dataObject");
    }
    void Onclick()
    {
        if(data.GetComponent<dataSave>().isHelpNow)
        {
            Destroy(GameObject.Find("helpPanel(Clone)"));
            data.GetComponent<dataSave>().isHelpNow = false;
        }
        else if(data.GetComponent<dataSave>().isPaiHangNow)
        {
            Destroy(GameObject.Find("paihangPanel(Clone)"));
            data.GetComponent<dataSave>().isPaiHangNow = false;
        }
        else {
          Application.Quit();
        }    
    }
}
