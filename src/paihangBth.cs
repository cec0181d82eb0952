/*
 * Toggles the paihang panel under the Canvas, first closing the help panel if it is open, and
 * tracks its state in dataSave. Once the panel exists, each of four Text objects named after a
 * score key is filled with that key's saved four-line string.
 */
using UnityEngine;
using UnityEngine.UI;

public class paihangBth : MonoBehaviour
{
    public GameObject paihangPanel;
    GameObject Canvas;
    GameObject data;
    string[] allPaiHang = new string[] { "简单休闲", "困难修仙", "简单修仙", "困难休闲" };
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
        if (!data.GetComponent<dataSave>().isPaiHangNow)
        {
            if (data.GetComponent<dataSave>().isHelpNow)
            {
                Destroy(GameObject.Find("helpPanel(Clone)"));
                data.GetComponent<dataSave>().isHelpNow = false;
            }

            GameObject obj = Instantiate(paihangPanel);
            obj.transform.SetParent(Canvas.transform, false);
            data.GetComponent<dataSave>().isPaiHangNow = true;

            for(int i = 0;i<4;i++)
            {
                // GameObject.Find returns only active objects, so this lookup needs the new panel
                // active and a child named exactly after each key.
                GameObject paihangGet = GameObject.Find(allPaiHang[i]);
                Text paihang = paihangGet.GetComponent<Text>();
                paihang.text = PlayerPrefs.GetString(allPaiHang[i]);
            }


        }
        
        else
        {
            Destroy(GameObject.Find("paihangPanel(Clone)"));
            data.GetComponent<dataSave>().isPaiHangNow = false;
        }

    }
}
