/*
 * Binds a UI Toggle to the enemy speed held in dataSave and remembers the choice in PlayerPrefs:
 * on gives 60, off gives fastSpeed.
 */
using UnityEngine;
using UnityEngine.UI;

public class isSlowToggle : MonoBehaviour
{
    public int fastSpeed = 100;
    GameObject data;
    // Start is called before the first frame update
    void Start()
    {
        data = GameObject.Find("dataObject");

        Toggle toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(OnChanged);
        // The saved state is restored only after onClick has set isInit; assigning isOn fires
        // OnChanged when the value changes, which rewrites enemySpeed.
        if (PlayerPrefs.GetInt("isInit") == 1)
        {
            if (PlayerPrefs.GetInt("isSlow") == 1)
            {
                toggle.isOn = true;
            }
            else
            {
                toggle.isOn = false;
            }
        }
        
    }
    void OnChanged(bool isOn)
    {
        if(isOn == false)
        {
            data.GetComponent<dataSave>().enemySpeed = fastSpeed;
            PlayerPrefs.SetInt("isSlow", 0);
        }
        else
        {
            data.GetComponent<dataSave>().enemySpeed = 60;
            PlayerPrefs.SetInt("isSlow", 1);
        }

    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
