/*
 * Prepares the start scene. It optionally wipes all PlayerPrefs, clears both panel flags on
 * dataSave, and seeds the four score keys and the speed setting if they are unset. on_button_click
 * loads the run scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class onClick : MonoBehaviour
{
    public bool isDellAll;
    GameObject data;
    string[] allPaiHang = new string[]{ "简单休闲","困难修仙","简单修仙", "困难休闲"};
    // Start is called before the first frame update
    void Start()
    {
        if (isDellAll)
        {
            PlayerPrefs.DeleteAll();
        }
        data = GameObject.Find("dataObject");
        data.GetComponent<dataSave>().isHelpNow = false;
        data.GetComponent<dataSave>().isPaiHangNow = false;



        for (int i = 0;i<4;i++)
        {
            if(PlayerPrefs.GetString(allPaiHang[i])==string.Empty)
            {
                // Each key holds four lines of score and time pairs, the format that playerMove's
                // addPaiHang parses.
                PlayerPrefs.SetString(allPaiHang[i], "0 0.0s\n0 0.0s\n0 0.0s\n0 0.0s\n");
            }
           
        }
        
        // An unset isInit reads as 0, so a first launch starts with isSlow at 1.
        if(PlayerPrefs.GetInt("isInit")==0)
        {
            PlayerPrefs.SetInt("isSlow", 1);
            PlayerPrefs.SetInt("isInit", 1);
        }
        

    }
    public void on_button_click()
    {
        SceneManager.LoadScene("run");  
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    
}
