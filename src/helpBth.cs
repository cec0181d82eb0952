/*
 * Toggles a help panel under the Canvas and records in the persistent dataSave whether it is open.
 * Opening first destroys an open paihang panel so that only one panel shows. Closing finds the
 * instance by its clone name.
 */
using UnityEngine;
using UnityEngine.UI;

public class helpBth : MonoBehaviour
{
    public GameObject helpPanel;
    GameObject Canvas;
    GameObject data;
    // Start is called before the first frame update
    void Start()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(Onclick);
        Canvas = GameObject.Find("Canvas");
        data = GameObject.Find("dataObject");
    }
    void Onclick()
    {
        if (!data.GetComponent<dataSave>().isHelpNow)
        {
            if (data.GetComponent<dataSave>().isPaiHangNow)
            {
                Destroy(GameObject.Find("paihangPanel(Clone)"));
                data.GetComponent<dataSave>().isPaiHangNow = false;
            }
            GameObject obj = Instantiate(helpPanel);
            // Passing false for worldPositionStays keeps the prefab's own layout values, now
            // relative to the Canvas.
            obj.transform.SetParent(Canvas.transform, false);
            data.GetComponent<dataSave>().isHelpNow = true;
        }
        else
        {
            Destroy(GameObject.Find("helpPanel(Clone)"));
            data.GetComponent<dataSave>().isHelpNow = false;
        }
        
    }
}
