using UnityEngine;

/// <summary>
/// Settings shared across scenes; found by the object name "dataObject", so that name must not
/// change.
/// </summary>
public class dataSave : MonoBehaviour
{
   
    public int appleNum;
    public int enemyNum;
    public int wallNum;
    /// <summary>
    /// 60 is the slow speed and 100 the fast one; playerMove names the mode by comparing against
    /// 100.
    /// </summary>
    public int enemySpeed = 60;
    public bool isHelpNow;
    public bool isPaiHangNow;
    // Start is called before the first frame update
    void Start()
    {
        // Keeps this object alive through scene loads so menu choices reach the "run" scene.
        DontDestroyOnLoad(this.gameObject);
    }
}
